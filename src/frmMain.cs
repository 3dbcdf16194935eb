/*
 * Drives the add-in's main panel. It fills combo boxes and lists from provider strings whose
 * entries are separated by '|' and whose fields are separated by '^'. It keeps the chosen account
 * set, year and currency in shared fields that later loading and formula building read. Insertion
 * runs btnInsertFormula_Click, then ThreadInsertFormula, then CreateFormulas, then
 * CreateBatchFormulas and CreateBatchTitle, all on the calling thread; only the DataMover prefetch
 * runs on background threads. vActionCanceled is cleared when an insertion starts and checked
 * between steps. The right-click handlers share RightMenuClicked.
 */
using System;
using System.Timers;
using System.Drawing;
using System.Threading;
using System.Collections;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;


using Ralratix.AcctAddIn.AutoFormulaMaker;

namespace Ralratix.AcctAddIn
{
#region 会计精灵

	#region 会计精灵事件处理

	/// <summary>
	/// 主面板
	/// </summary>
	internal partial class frmMain : System.Windows.Forms.Form
	{
		#region 内部事件处理

		/// <summary>
		/// 获取账套年度
		/// </summary>
		private void FillAcctSetYear()
		{
			try
			{
				// Stores the selected set's code in the shared vAcctSetCode, which the currency,
				// sub-class, favorites and formula code later read.
				vAcctSetCode = ((AcctDBInfo)cboAcctSets.SelectedItem).AcctCode;

				cboAcctSetYear.Items.Clear();

				// The provider joins years with '|', so a trailing separator yields an empty
				// piece; the check below drops it.
				string[] years = AcctDataProvider.GetAcctSetYear(vAcctSetCode).Split('|');

				foreach (string year in years)
				{
					if (year!=String.Empty)
					{
						cboAcctSetYear.Items.Add(new KeyValuePair(year, year));
					}
				}

				// Selecting the first year can raise cboAcctSetYear_SelectedIndexChanged, which
				// reloads the tree and currencies for that year.
				cboAcctSetYear.SelectedIndex = 0;

			}
			catch(Exception exc)
			{
				MsgBox.ShowError(exc.Message);
			}
        }

		/// <summary>
		/// 绑定账套币别
		/// </summary>
		private void FillCurrency()
		{
			try
			{
				cboCurrency.Items.Clear();
				string strCur;
				// In simulated-data mode the list is a fixed single entry instead of a provider
				// query.
				if(vAcctProvider == "模拟数据")
				{
					// Uses the same "code^name" shape the provider returns, so the parsing below
					// serves both sources.
					strCur = "*^本位币";
				}
				else
				{
					strCur = AcctDataProvider.GetCurrency();
				}

				string[] cur = strCur.Split('|');				

				foreach(string temp in cur)
				{
					if(temp!=string.Empty)
					{
						try
						{
							// Code "*" marks the base currency and its name is replaced, so "*^X"
							// is shown as "* 本位币". An entry without '^' makes t[1] throw; the
							// inner catch reports it and the loop goes on to the next entry.
							string[] t = temp.Split('^');
							if (t[0] == "*")
							{
								t[1] = "本位币";
							}
							cboCurrency.Items.Add(new KeyValuePair(t[0], t[0] + " " + t[1]));
						}
						catch(Exception ex)
						{
							MsgBox.ShowError(ex.Message);
						}
					}
				}

				cboCurrency.SelectedIndex = 0;
				
			}
			catch(Exception exc)
			{
				MsgBox.ShowError(exc.Message);
			}

		}

		/// <summary>
		/// 绑定核算类别
		/// </summary>
		/// <param name="Acct"></param>
		private void FillAcctSubClass(string Acct)
		{
			// Entries are "code^name^third" for the account Acct in the current set.
			// Whitespace-only pieces are skipped, and the third field is passed through to
			// KeyValuePair unchanged.
			string[] ACs = AcctDataProvider.GetAcctSubClass(Acct, vAcctSetCode).Split('|');

			cboAcctSubClass.Items.Clear();

			foreach(string s in ACs)
			{
				if(s.Trim()!=string.Empty)
				{
					string[] temp = s.Split('^');
					cboAcctSubClass.Items.Add(new KeyValuePair(temp[0],temp[0] + " " + temp[1],temp[2] ));
				}
			}
			// The cross button is enabled only when more than one sub-class was loaded.
			if(cboAcctSubClass.Items.Count>1)
			{
				btnCross.Enabled = true;
			}
			else
			{
				btnCross.Enabled =false;
			}

			cboAcctSubClass.SelectedIndex = 0;
		}

		/// <summary>
		/// 绑定核算项目
		/// </summary>
		/// <param name="ItemClassID"></param>
		private void FillAcctSubList(string ItemClassID)
		{
			// 9 is passed when neither filter menu is checked, 1 for top items only and -1 for
			// detailed only. If both menus are checked, the top-only menu wins.
			int ItemLevel = 9;

			if (mnuTopItemOnly.Checked)
				ItemLevel = 1;
			else if (mnuDetailedItemOnly.Checked)
				ItemLevel = -1;

			string strAcctSub = AcctDataProvider.GetAcctSub(ItemClassID, ItemLevel);

			// An empty result keeps the previous list contents and only reports in the status bar.
			if(strAcctSub.Trim()=="")
			{
				statusLeft.Text= "未找到" + cboAcctSubClass.Text + "类别的核算项目";
				return;
			}

			string[] Items = strAcctSub.Split('|');
			lstAcctSub.Items.Clear();

			foreach(string item in Items)
			{
				if(item.Trim()!=string.Empty)
				{
					// The key is the item code, and the display text is the code and name joined
					// by two spaces.
					string[] temp = item.Split('^');
					lstAcctSub.Items.Add(new KeyValuePair(temp[0],
						temp[0] + "  " + temp[1]));
				}
			}

			lstAcctSub.SelectedIndex = 0;
		}

		/// <summary>
		/// 获取所有表
		/// </summary>
		private void FillWorkSheets()
		{
			try
			{
				// Each sheet combo starts with an empty entry. A blank sheet makes GetAcctSetValue
				// and CreateFormulas use the bare cell address.
				cboAcctSheet.Items.Clear();
				cboAcctSheet.Items.Add("");
				cboAcctSetSheet.Items.Clear();
				cboAcctSetSheet.Items.Add("");
				cboDateSheet.Items.Clear();
				cboDateSheet.Items.Add("");

				// Ensures a workbook and a worksheet exist so the loop below has sheets to list.
				if(vExcelApp.Workbooks.Count == 0)
				{
					vExcelApp.Workbooks.Add(Type.Missing);
				}
				if(vExcelApp.Worksheets.Count == 0)
				{
					vExcelApp.Worksheets.Add(
						Type.Missing, Type.Missing, 1, Type.Missing);
				}

				// Excel sheet collections are 1-based, so the index runs from 1 to Count
				// inclusive. The same name goes into all three combos.
				for (int vInd = 1; vInd <= vExcelApp.Sheets.Count; vInd++)
					{
						cboAcctSheet.Items.Add(
							((Excel.Worksheet)vExcelApp.Sheets[vInd]).Name);
						cboAcctSetSheet.Items.Add(
							((Excel.Worksheet)vExcelApp.Sheets[vInd]).Name);
						cboDateSheet.Items.Add(
							((Excel.Worksheet)vExcelApp.Sheets[vInd]).Name);
					}
			}
			catch(Exception exc)
			{
				MsgBox.ShowError(exc.Message);
			}

		}

		/// <summary>
		/// 处理有时候启动时不会发生事件的
		/// </summary>
		private void timerExcelEventHandler_Tick(object sender, System.EventArgs e)
		{
			// If SetExcelEventHandler throws, the timer stays enabled and the next tick tries
			// again. After the first success the timer turns itself off.
			try
			{
				SetExcelEventHandler();
				statusLeft.Text= "Ready";
				timerExcelEventHandler.Enabled = false;
			}
			catch(Exception exc)
			{
				MsgBox.ShowError(exc.Message);
			}
		}
		/// <summary>
		/// 准备账套数据目录
		/// </summary>
		/// <param name="wb"></param>
		private void WorkBookOpen(Excel.Workbook wb)
		{
			try
			{
				// Failures from RemovePath are swallowed, so opening a workbook is not interrupted
				// by it.
				RemovePath();
            }
			catch
			{}
		}


		/// <summary>
		/// 右键 全表刷新 
		/// </summary>
		/// <param name="Ctrl"></param>
		/// <param name="CancelDefault"></param>
		private void mnuCalculateBook_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			// Setting CancelDefault suppresses Excel's own handling of the command-bar click.
			CancelDefault = true;
			// The flag keeps the action from running more than once; this handler and its siblings
			// set it true and do not clear it.
			if (RightMenuClicked==false)
			{
				mnuCalcBook_Click(null,null);
				RightMenuClicked = true;
			}			
		}
		/// <summary>
		/// 右键 仅保存结果
		/// </summary>
		/// <param name="Ctrl"></param>
		/// <param name="CancelDefault"></param>
		private void mnuSaveValueOnlyBook_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			CancelDefault = true;
			if (RightMenuClicked==false)
			{
				mnuSaveValueOnly_Click(null,null);
				RightMenuClicked = true;
			}			
		}

		/// <summary>
		/// 右键 公式说明
		/// </summary>
		/// <param name="Ctrl"></param>
		/// <param name="CancelDefault"></param>
		private void mnuFxDescription_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			CancelDefault = true;
			if (RightMenuClicked==false)
			{
				try
				{
					// Hands the current function, the set and currency combos and the mouse
					// position to the explanation form, which opens modeless.
					frmFormulaExplain frmFt = new frmFormulaExplain(vCurrentFunction, cboAcctSets, cboCurrency,
						vMousePosition);
					frmFt.Show();
				}
				catch(Exception exc)
				{
					MsgBox.ShowError(exc.Message);
				}
				RightMenuClicked = true;
			}		
			
		}

		/// <summary>
		/// 右键 取消  法记事账插入公式
		/// </summary>
		/// <param name="Ctrl"></param>
		/// <param name="CancelDefault"></param>
		private void mnuUndoInsert_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			CancelDefault = true;
			if (RightMenuClicked==false)
			{
				mnuUndo_Click(null,null);
				RightMenuClicked = true;
			}			
		}

		/// <summary>
		/// 刷新当前表
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mnuCalcBook_Click(object sender, System.EventArgs e)
		{
			/// 刷新当前表
			try
			{
				/// 停止屏幕刷新提高效率
				vExcelApp.ScreenUpdating = false;

				// Clears the provider cache and prepares the workbook before CalculateFull, so a
				// full recalculation fetches fresh data. The finally block restores screen
				// updating even on error.
				AcctDataProvider.ClearCache();
				AcctDataProvider.PrepareWorkbook();
				vExcelApp.CalculateFull();
			}
			catch(Exception exc)
			{
				MsgBox.ShowError(exc.Message);
			}
			finally
			{
				vExcelApp.ScreenUpdating = true;
			}
		
		}

		/// <summary>
		/// 检查是否打开工作簿,
		/// </summary>
		private void CheckWorkbook()
		{
			// 如果没有打开的工作簿的话打开一个
			if(vExcelApp.Workbooks.Count == 0)
			{
				vExcelApp.Workbooks.Add(Type.Missing);
			}
		}

		/// <summary>
		/// 开始建立公式
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnInsertFormula_Click(object sender, System.EventArgs e)
		{
			// Ensures a workbook exists before ActiveSheet and ActiveCell are read.
			CheckWorkbook();
            // 若非授权用户，则限制可插入公式的数量
            if (vAcctProvider != "模拟数据" && ValidationHelper.LicenseStatus == -1)//-1------不是授权用户
			{
				try
				{
					Excel.Worksheet ws = (Excel.Worksheet)vExcelApp.ActiveSheet;
					// For license status -1 outside simulated mode, the used range's Formula array
					// length counts its cells, and more than MAX_BATCH_FORMULA blocks insertion.
					// For a single-cell range Formula is not an Array, the cast throws, and the
					// empty catch lets insertion continue.
					if (((Array)ws.UsedRange.Formula).Length > MAX_BATCH_FORMULA)
					{
						MsgBox.ShowInfo("您的会计精灵已经过期，虽可继续使用但部分功能将受到限制！\n请尽快联系您的服务商索取验证码。");
						return;
					}
				}
				catch
				{
				}
			}
			try
			{

				// The active cell is the base cell; CreateBatchTitle reads ActiveCell again as its
				// starting point.
				BaseFormulaCell = vExcelApp.ActiveCell;
				if(BaseFormulaCell==null)
				{
					throw(new ApplicationException("未选定基点单元!"));
				}
				ThreadInsertFormula();
			}
			catch(Exception exc)
			{
				MsgBox.ShowError(exc.Message);
			}
		}

		private void btnCancelFormula_MouseHover(object sender, System.EventArgs e)
		{
			btnCancelFormula.Cursor = Cursors.Hand;
		}
		/// <summary>
		/// 取消公式插入
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCancelFormula_Click(object sender, System.EventArgs e)
		{
			// The cancel flag stays set until the next insertion starts.
			vActionCanceled = true;
			try
			{
				// Restores the insert button and hides cancel. The status text and cursor are
				// reset here because insertion may still be unwinding.
				btnInsertFormula.Visible = true;
				btnCancelFormula.Visible = false;

				statusLeft.Text = "ready";
				this.Cursor =Cursors.Default;
			}
			catch
			{}

		}

		/// <summary>
		/// 插入公式线程
		/// </summary>
		private void ThreadInsertFormula()
		{
			// Because CreateFormulas runs synchronously here, a cancel click takes effect only
			// when the form can process it. The loops then see the flag at their next check.
			vActionCanceled = false;
			statusLeft.Text = "正插入公式.........";
			try
			{
				this.Cursor =Cursors.WaitCursor;

				/// 停止屏幕刷新提高效率
				vExcelApp.ScreenUpdating = false;

				// Clears ExcelHelper's cache before CreateFormulas reads cell values through it.
				ExcelHelper.ClearCache();

				CreateFormulas();
			}
			catch(Exception exc)
			{
				MsgBox.ShowError(exc.Message);
			}
			finally
			{
				// Status, cursor and screen updating are restored whether CreateFormulas finishes,
				// returns on cancel or throws.
				statusLeft.Text = "Ready";
				this.Cursor =Cursors.Default;
				vExcelApp.ScreenUpdating = true;
			}
		}

		/// <summary>
		/// 获取会计账套的值
		/// </summary>
		/// <param name="ExpStr"></param>
		/// <returns></returns>
		private string GetAcctSetValue(ref string ExpStr)
		{
			// Produces two values. ExpStr is the text written into formulas, and the return value
			// is the code used now. Unchecked, both are vAcctSetCode. Checked, ExpStr is a cell
			// reference such as B2 and the result is that cell's current value.
			ExpStr = vAcctSetCode;
			string AcctSetCode = vAcctSetCode;

			
			if(chkAcctSetByCell.Checked)
			{
				if(txtAcctSetByCell.Text.Trim()==string.Empty)
				{
					throw(new Exception("必须指定会计账套所引用的单元"));
				}
				if(cboAcctSetSheet.Text.Trim()=="")
				{
					ExpStr = txtAcctSetByCell.Text;
					AcctSetCode =
                            ExcelHelper.GetCellValue(txtAcctSetByCell.Text);
				}
				else
				{
					// The sheet name is quoted so names with spaces work. Sheet "Data 1" with cell
					// B2 gives 'Data 1'!B2.
					ExpStr = "'" + cboAcctSetSheet.Text 
							 + "'!"
							 + txtAcctSetByCell.Text;
					AcctSetCode =
						ExcelHelper.GetCellValue(cboAcctSetSheet.Text,txtAcctSetByCell.Text);
				}
			}
			return AcctSetCode;
		}

		/// <summary>
		/// 开始建立公式
		/// </summary>
		private void CreateFormulas()
		{
			#region 获取 会计科目数组或单元内容数组,和科目集与会计期之单元内容数组
			// Accts holds what goes into formulas, either codes or cell references. AcctNames[i,0]
			// and [i,1] hold the code and name title texts. AcctCode and AcctPeriod keep cell
			// values read now, which only the prefetch uses.
			string[] Accts;//用于保存科目数组
			string[,] AcctNames;//用于界面命名 2维数据
			string AcctSetExp = ""; //用于带入账套表达式
			string AcctSetCode = GetAcctSetValue(ref AcctSetExp);

			string AcctCode ="";
			string AcctPeriod ="";
			
			if(chkAcctByCell.Checked)//选择从单元取科目
			{
				if(txtAcctByCell.Text.Trim()==string.Empty)
				{
					throw(new Exception("必须指定会计科目所引用的单元"));
				}
				string fullCell = "";
				if(cboAcctSheet.Text.Trim()=="")
				{
					fullCell = txtAcctByCell.Text ;
					AcctCode =
						ExcelHelper.GetCellValue(txtAcctByCell.Text);
				}
				else
				{
					fullCell = "'" + cboAcctSheet.Text 
						+ "'!"
						+ txtAcctByCell.Text;
					AcctCode =
						ExcelHelper.GetCellValue(cboAcctSheet.Text,
						txtAcctByCell.Text);
				}
				// From a cell there is exactly one account, namely the reference. Its code title
				// is "=ref", and its name title calls AcctName with the set code, plus "-year"
				// when vAcctSetYear is non-empty. For example, =AcctName('S'!A1, "001-2006").
				Accts = new string[]{fullCell};
				
				AcctNames = new string[1,2];
				AcctNames[0,0] = "=" + Accts[0];				

				if(vAcctSetYear!="")
				{
					AcctNames[0,1] = "=AcctName(" + fullCell + ", \"" + vAcctSetCode + "-" + vAcctSetYear + "\")";
				}
				else
				{
					AcctNames[0,1] = "=AcctName(" + fullCell + ", \"" + vAcctSetCode + "\")";
				}
			}
			else
			{
				if(tabDataPoint.SelectedTab == tabAcct)
				{
					// Special nodes are removed from the selection first, so they are neither
					// counted nor emitted. Each node's Tag is taken as the code.
					TreeviewHelper.ExcludeSpecialNode(tvAcct);//将特殊栏点去掉

					int vCount = tvAcct.SelectedNodes.Count;

					Accts = new string[vCount];
					AcctNames = new string[vCount,2];

					for(int i=0; i<vCount; i++)
					{
						TreeNode Node = (TreeNode) tvAcct.SelectedNodes[i];

						Accts[i] = Node.Tag.ToString();

						AcctNames[i,0] = Accts[i];
						AcctNames[i,1] = RemoveKeyFromText(Node.Text, Accts[i]);
					}
				}
				else
				{
					// On the sub-item tab the account is the tree's selected node. Cross mode
					// yields one combined "acct-crossExp" entry. Otherwise there is one entry per
					// selected item, as "acct-class-item", e.g. 1122, class 01 and item 003 give
					// "1122-01-003".
					string vAcct = tvAcct.SelectedNode.Tag.ToString();
					if(vUseCross)
					{
						Accts = new string[1];
						AcctNames = new string[1,2];

						Accts[0] = vAcct + "-" + GetCrossExp();
						AcctNames[0,0] = Accts[0];
						AcctNames[0,1] = "=AcctName(\"" + Accts[0] + "\", \"" + vAcctSetCode + "\")";

					}
					else
					{
						Accts = new string[lstAcctSub.SelectedItems.Count];
						AcctNames = new string[lstAcctSub.SelectedItems.Count,2];

						vAcct = vAcct + "-" + ((KeyValuePair)cboAcctSubClass.SelectedItem).Key;
						for(int i=0; i<lstAcctSub.SelectedItems.Count; i++)
						{
							Accts[i] = vAcct + "-" + ((KeyValuePair)lstAcctSub.SelectedItems[i]).Key;
							AcctNames[i,0] = Accts[i];
							AcctNames[i,1] = RemoveKeyFromText(((KeyValuePair)lstAcctSub.SelectedItems[i]).Value,((KeyValuePair)lstAcctSub.SelectedItems[i]).Key);
						}
					}
				}
			}
			// Each of the three dimensions must have at least one entry, or the insertion stops
			// with an error.
			if(Accts.Length<1)
			{
                throw (new Exception("必须选定至少一个科目"));
			}

			string[] DataItems = new string[lstDataItem.SelectedItems.Count];
			string[] DataItemNames = new string[lstDataItem.SelectedItems.Count];
			for(int i=0; i<lstDataItem.SelectedItems.Count; i++)
			{
				DataItems[i] = ((KeyValuePair)lstDataItem.SelectedItems[i]).Key;
				// Data item titles use the list item's ToString, while the formula uses its Key.
				DataItemNames[i] = lstDataItem.SelectedItems[i].ToString();
			}
			if(DataItems.Length<1)
			{
                throw (new Exception("必须选定至少一个数据项"));
			}
			// 期间
			string[] AcctPeriods;
			if(chkDateByCell.Checked)
			{
				if(txtDateByCell.Text.Trim()==string.Empty)
				{
					throw(new Exception("必须指定会计期间所引用的单元"));
				}
				string fullCell = "";
				if(cboDateSheet.Text.Trim()=="")
				{
					fullCell = txtDateByCell.Text;
					AcctPeriod = 
						ExcelHelper.GetCellValue(txtDateByCell.Text);
				}
				else
				{
					fullCell = "'" + cboDateSheet.Text 
						+ "'!"
						+ txtDateByCell.Text;
					AcctPeriod = 
						ExcelHelper.GetCellValue(cboDateSheet.Text,txtDateByCell.Text);
				}

				// A period from a cell is a single reference. The value read into AcctPeriod
				// serves only the prefetch.
				AcctPeriods = new string[1]{fullCell}; 
			}
			else
			{
				AcctPeriods = GetPeriods();
			}
			
			if(AcctPeriods.Length<1)
			{
                throw (new Exception("必须选定至少一个会计期间"));
			}


			// The grid is two-dimensional, so at most two of accounts, data items and periods may
			// have more than one entry.
			if(Accts.Length >1 && DataItems.Length>1 && AcctPeriods.Length>1)
			{
                throw (new Exception("公式只能 2维插入。不支持同时选定多科目、多数据项、多会计期."));
			}

			// 申用 横向竖向
			string[] AcctPeriodNames = new string[AcctPeriods.Length];

			// Period titles are "=ref" in cell mode and "=AcctMonth(n)" for relative offsets.
			// Otherwise they are the period text itself, such as 200603.
			for(int i=0; i<AcctPeriodNames.Length; i++)
			{
				if(chkDateByCell.Checked)
				{
					AcctPeriodNames[i] = "=" + AcctPeriods[i];
				}
				else
				{
					if(rdoRelativePeriod.Checked)
					{
						AcctPeriodNames[i] = "=AcctMonth("
							+ AcctPeriods[i] + ")";
					}
					else
					{
						AcctPeriodNames[i] = AcctPeriods[i];
					}
				}
			}

			#endregion
			// For licensed status outside simulated mode, starts one background DataMover per
			// non-blank period and substitutes cell values for references. Formula building below
			// does not wait for these threads, and cancel is checked before each start.
			if(vAcctProvider != "模拟数据" && ValidationHelper.LicenseStatus >= 0)
			{
				foreach (string qPeriod in AcctPeriods)
				{
					if (vActionCanceled == true)
					{
						return;
					}
					if (qPeriod.Trim()!="")
					{
						DataMover mover = new DataMover();
						if(chkAcctSetByCell.Checked)
						{
							mover.AcctSetCode = AcctSetCode;
						}
						else
						{
							mover.AcctSetCode = vAcctSetCode;
						}
                        
						if(chkAcctByCell.Checked)
						{
							mover.Accts = new string[]{AcctCode};
						}
						else
						{
							mover.Accts = Accts;
						}
						if(chkDateByCell.Checked)
						{
							mover.Period = AcctPeriod;
						}
						else
						{
							mover.Period = qPeriod;
						}
						mover.DataItems = DataItems;
						mover.CurrencyCode = vCurrencyCode;

						Thread t = new Thread(new ThreadStart(mover.GetBatchData));
						t.IsBackground = true;
						t.Start();
					}
				}
			}

			// Mode 0 enables the placeholder handling for dimensions taken from cells.
			CreateBatchFormulas(Accts, AcctNames,
				DataItems, DataItemNames,
				AcctSetExp,
				AcctPeriods, AcctPeriodNames,
				0);
		}

		/// <summary>
		/// 建立批量插入公式
		/// </summary>
		/// <param name="Accts"></param>
		/// <param name="AcctNames"></param>
		/// <param name="DataItems"></param>
		/// <param name="DataItemNames"></param>
		/// <param name="AcctSetCode"></param>
		/// <param name="AcctPeriods"></param>
		/// <param name="AcctPeriodNames"></param>
		/// <param name="Mode"></param>
		private void CreateBatchFormulas(string[] Accts, string[,] AcctNames, string[] DataItems, 
			string[] DataItemNames, string AcctSetCode, string[] AcctPeriods, 
			string[] AcctPeriodNames, int Mode)
		{
            // When a dimension comes from a cell, FormulaBuilder receives the placeholder
            // "AcctSetCode", "ACCT" or "PERIOD". Each quoted placeholder is later replaced by the
            // reference, so "\"ACCT\"" becomes 'S'!A1 and the formula follows the cell.
            FormulaBuilder fMaker = new FormulaBuilder();
            
            if(Mode ==0 && chkAcctSetByCell.Checked)
			{
				fMaker.AcctSetCode = "AcctSetCode";
			}
			else
			{
				fMaker.AcctSetCode = AcctSetCode;
			}
			fMaker.DataItems = DataItems;
			fMaker.CurrencyCode = vCurrencyCode;
			
			if(Mode==0 && chkAcctByCell.Checked)
			{
				fMaker.Accts = new string[]{"ACCT"};
			}
			else
			{
				fMaker.Accts = Accts;
			}
			if(Mode == 0 && chkDateByCell.Checked)
			{
				fMaker.AcctPeriods = new string[]{"PERIOD"};
			}
			else
			{
				fMaker.AcctPeriods = AcctPeriods;
			}

			///会计总账公式数组
			ArrayList Fxarr = fMaker.GetFormulas();
			
			///确定批量插入坐标差索引
			int ExcludeDirection = 0;
			// Chooses which offset is dropped from the grid. Value 0 means a single data item,
			// with accounts by periods. Value 1 means several data items and one period, with
			// accounts by items. Value 2 means several items and several periods, with periods by
			// items; there the earlier check guarantees one account.
			if (DataItems.Length > 1)
			{
				ExcludeDirection++;
				if (AcctPeriods.Length > 1)
				{
					ExcludeDirection++;
				}
			}

			if(vActionCanceled==true)
			{
				return;
			}
			///创建科目代码、科目名称、数据项代码、会计期间标题
			Excel.Range cell = CreateBatchTitle(ExcludeDirection,AcctNames, DataItemNames,AcctPeriodNames);

			///开始根据已获得的公式数组进行计算, 并根据方向差 来创建公式
			Excel.Range formulaCell = cell;
			foreach (CellFormula fx in Fxarr)
			{
				if(vActionCanceled==true)
				{
					return;
				}
				int O1 = fx.AcctOffset;
				int O2 = fx.DataItemOffset;
				int O3 = fx.PeriodOffset;


				int mX=0;
				int mY=0;
				// The offset pairs follow ExcludeDirection. In case 0, account offset 2 with
				// period offset 1 gives mX=2 and mY=1.
				if(ExcludeDirection == 0)
				{
					mX = O1;
					mY = O3;
				}
				else if(ExcludeDirection ==1)
				{
					mX = O1;
					mY = O2;
				}
				else
				{
					mX = O3;
					mY = O2;
				}

				// Down puts mX on rows and mY on columns, and across transposes them. With mX=2
				// and mY=1, down targets row+2 and col+1, while across targets row+1 and col+2.
				if(rdoDown.Checked)
				{
					formulaCell = cell.get_Offset(mX,mY);
				}
				else
				{
					formulaCell = cell.get_Offset(mY,mX);
				}

				string value = fx.Formula;

				if(Mode ==0 && chkAcctSetByCell.Checked)
				{
					value = value.Replace("\"AcctSetCode\"",AcctSetCode);
				}
				if(Mode ==0 && chkAcctByCell.Checked)
				{
					value = value.Replace("\"ACCT\"",Accts[0]);
				}
				if(Mode == 0 && chkDateByCell.Checked)
				{
					value = value.Replace("\"PERIOD\"",AcctPeriods[0]);
				}

				// Scale "1" leaves the formula as is. Any other scale text is appended as a
				// multiplier, giving "=formula*1000" for scale 1000.
				if(cboScale.Text=="1")
				{
					ExcelHelper.SetCellFormula(formulaCell, "=" + value + "");					
				}
				else
				{
					ExcelHelper.SetCellFormula(formulaCell, "=" + value + "*" + cboScale.Text);					
				}
			}
		}
		/// <summary>
		/// 批量科目标题单元 二维数据
		/// </summary>
		/// <param name="AcctNames"></param>
		/// <param name="DataItemNames"></param>
		/// <param name="AcctPeriodNames"></param>
		/// <param name="excludeDirection"></param>
		private Excel.Range CreateBatchTitle(int excludeDirection, string[,] AcctNames, 
			string[] DataItemNames, string[] AcctPeriodNames)
		{
			// Returns the origin cell of the formula grid after any title rows and columns. With
			// no title box checked, it returns the active cell unchanged.
			Excel.Range cell = vExcelApp.ActiveCell;
			//插入科目标题信息
			if (chkIncludeAcctTitle.Checked||chkIncludeDataTitle.Checked||chkIncludePeriodTitle.Checked)
			{
				string[] tAcctPeriodNames =  new string[1];
				string[] tDataItemNames = new string[1];

				#region 插入横纵向标题
				string[] tHeader;
				bool uAcct, uDate, uData;

				// Maps the checkboxes to three roles. uData is a single fixed header line for the
				// one-valued dimension. uAcct and uDate are the two axis title sets. In case 0 the
				// data item is fixed, and accounts and periods form the axes.
				if(excludeDirection==0)
				{
					tDataItemNames = AcctPeriodNames;
					tHeader = new string[]{"数据项名：",DataItemNames[0]};
					
					uAcct = chkIncludeAcctTitle.Checked;
					uDate = chkIncludePeriodTitle.Checked;
					uData = chkIncludeDataTitle.Checked;
				}
				else if (excludeDirection ==1)
				{
					tDataItemNames = DataItemNames;
					tHeader = new string[]{"会计期间：", AcctPeriodNames[0]};

					uAcct = chkIncludeAcctTitle.Checked;
					uDate = chkIncludeDataTitle.Checked;
					uData = chkIncludePeriodTitle.Checked;

				}
				else
				{
					tAcctPeriodNames = AcctPeriodNames;
					tDataItemNames = DataItemNames;
					tHeader = new string[]{"会计科目：",AcctNames[0,0],AcctNames[0,1]};

					uAcct = chkIncludePeriodTitle.Checked;
					uDate = chkIncludeDataTitle.Checked;
					uData = chkIncludeAcctTitle.Checked;
				}
                // The fixed header takes one line, and the grid start moves down one row in either
                // direction.
                if (uData == true)
				{
					ExcelHelper.InsertRange(cell,true,tHeader);
					cell = cell.get_Offset(1,0);
				}
				// When both axes are titled, corner labels go in the shared corner cell.
				if(uAcct && uDate)
				{
					if (excludeDirection==0 || excludeDirection==1)
					{
						string[] tHeader2 = new string[]{"科目代码", "科目名称"};
						ExcelHelper.InsertRange(cell,(rdoAcross.Checked==false),
							ExcelHelper.TITLE_COLOR,tHeader2);
					}
					else
					{
						string tHeader2 = "会计期间";
						ExcelHelper.SetCellValue(cell,tHeader2,ExcelHelper.TITLE_COLOR);
					}
				}

				Excel.Range tcell = cell;				
				int O1=0, O2=0;

				// Across mode puts account titles (or periods in case 2) along the top, shifted
				// one column right when labels also run down column 0. O1 becomes the title depth,
				// so in case 0 with both shown the origin is (2,1).
				if(rdoAcross.Checked)
				{
					if(uAcct)
					{
						if(uDate)
						{
							O2 = 1;
						}						
						tcell = cell.get_Offset(0,O2);
						if(excludeDirection==0 || excludeDirection==1)
						{
						ExcelHelper.InsertRange(tcell,false,
							ExcelHelper.TITLE_COLOR, AcctNames);
						}
						else
						{
                        ExcelHelper.InsertRange(tcell,true,
							ExcelHelper.TITLE_COLOR, tAcctPeriodNames); 
						}

						O1 = GetHeaderOffset(excludeDirection);
					}
					if(uDate)
					{
						O2 = 1;
						tcell = cell.get_Offset(O1,0);
						ExcelHelper.InsertRange(tcell,false,
							ExcelHelper.TITLE_COLOR,tDataItemNames);						
					}
				}
				else
				{
					// Down mode transposes this. Account titles start one row down when labels
					// also span row 0, O2 becomes the title width, and with both shown in case 0
					// the origin is (1,2).
					if(uAcct)
					{
						if(uDate)
						{
							O1 = 1;
						}
						tcell = cell.get_Offset(O1,0);
						if(excludeDirection==0 || excludeDirection==1)
						{
							ExcelHelper.InsertRange(tcell,true,
							ExcelHelper.TITLE_COLOR, AcctNames);
						}
						else
						{
							ExcelHelper.InsertRange(tcell,false,
							ExcelHelper.TITLE_COLOR, tAcctPeriodNames);
						}
						O2 = GetHeaderOffset(excludeDirection);
					}
					if(uDate)
					{
						O1 = 1;
						tcell = cell.get_Offset(0,O2);
						ExcelHelper.InsertRange(tcell,true,
							ExcelHelper.TITLE_COLOR,tDataItemNames);
					}
				}
				cell = cell.get_Offset(O1,O2);
				#endregion
            }
			return cell;
		}
		/// <summary>
		/// 计算偏移量
		/// </summary>
		/// <param name="ExcludeDirection"></param>
		/// <returns></returns>
		private int GetHeaderOffset(int ExcludeDirection)
		{
			// Returns 2 when account titles (code and name) occupy the header, and 1 when the
			// period list occupies it in case 2.
			int i = 1;
			if (ExcludeDirection==0 || ExcludeDirection==1)
			{
				i = 2;
			}
			return i;
		}

		/// <summary>
		/// 返回当前公式要取的会计期
		/// </summary>
		/// <returns></returns>
		private string GetCurrentPeriod()
		{
			// An absolute range gives the start year with a two-digit month, so 2006 and "3" give
			// "200603".
			if(rdoAbsRange.Checked)
			{
				int vMonth = Convert.ToInt32(cboStartMonth.Text);
				return cboStartYear.Text + vMonth.ToString("00");
			}
			else if(rdoAbsPeriod.Checked)
			{
				return lstAbsPeriod.SelectedItem.ToString();
			}
			else
			{
				// Strips 月 and turns 本 into 0, so an item such as 本月 becomes =AcctMonth(0).
				return "=AcctMonth("+
					lstRelativePeriod.SelectedItem.ToString().Replace("月","").Replace("本","0")
					+")";
			}
		}

		/// <summary>
		/// 返回需要建立的会计期数据
		/// </summary>
		/// <returns></returns>
		private string[] GetPeriods()
		{
			string[] R;
			if(rdoAbsRange.Checked)
			{
				int vStartYear = Convert.ToInt32(cboStartYear.Text);
				int vEndYear = Convert.ToInt32(cboEndYear.Text);

				int vStartMonth = Convert.ToInt32(cboStartMonth.Text);
				int vEndMonth = Convert.ToInt32(cboEndMonth.Text);

				string vResult = "";
				bool IsAscending = true;
				// The order is descending when the start comes after the end; otherwise months are
				// listed in ascending order.
				if(vStartYear>vEndYear || (vStartYear==vEndYear && vStartMonth > vEndMonth))
					IsAscending = false;

				// Starts in the start year at the start month and breaks at the end month in the
				// end year. For example, 2005/11 to 2006/02 gives 200511|200512|200601|200602.
				if(IsAscending)
				{
					for(int i=vStartYear; i<=vEndYear; i++)
					{
						for(int j=1; j<=12; j++)
						{
							if(i==vStartYear && j<vStartMonth)
								continue;

							if(vResult =="")
								vResult = i.ToString("0000") + j.ToString("00");
							else
								vResult = vResult + "|" + i.ToString("0000") + j.ToString("00");

							if(i==vEndYear && j==vEndMonth)
								break;
						}
					}
				}
				else
				{
					// 时间降序的话
					for(int i=vStartYear; i>=vEndYear; i--)
					{
						// Mirrors the ascending loop with months 12 down to 1, so 2006/02 to
						// 2005/11 gives 200602|200601|200512|200511.
						for(int j=12; j>=1; j--)
						{
							if(i==vStartYear && j>vStartMonth)
								continue;
							
							if(vResult =="")
								vResult = i.ToString("0000") + j.ToString("00");
							else
								vResult = vResult + "|" + i.ToString("0000") + j.ToString("00");

							if(i==vEndYear && j==vEndMonth)
								break;
						}
					}
				}
				R = vResult.Split('|');
			}
			else // 绝对 相对时间
			{
				ListBox TempList;
				if(rdoAbsPeriod.Checked)
				{
					TempList = lstAbsPeriod;
				}
				else
				{
					TempList = lstRelativePeriod;
				}
				R = new string[TempList.SelectedItems.Count];
				for(int i=0; i<TempList.SelectedItems.Count;i++)
				{
					// Applies the same text conversion as GetCurrentPeriod, so relative items
					// become offsets such as 0.
					R[i] = TempList.SelectedItems[i].ToString().Replace("月","").Replace("本","0");
				}
			}
			return R;
		}
		#endregion

		#region 科目树、数据项树外的其他工具
/// <summary>
/// 显示选择的科目代码-科目名称
/// </summary>
/// <param name="sender"></param>
/// <param name="e"></param>
		private void tvAcct_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			try
			{
				statusLeft.Text = "科目代码：";
				// For a special node only the prefix stays on the status bar, and cross mode is
				// left unchanged.
				if(!TreeviewHelper.IsSpecialNode(tvAcct.SelectedNode))
				{
					string AcctCode = (string)tvAcct.SelectedNode.Tag;
					string AcctName =
						RemoveKeyFromText(tvAcct.SelectedNode.Text,AcctCode);
					statusLeft.Text += AcctCode + " " + AcctName;

					// Choosing a real account turns cross mode off and clears the stored cross
					// selections.
					vUseCross = false;
					this.btnCross.ForeColor = Color.Gray;
					vCrossAcct.Clear();
				}
			}
			catch
			{}
		}

		/// <summary>
		/// 加入收藏
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mnuAddFavorite_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(!TreeviewHelper.IsSpecialNode(tvAcct.SelectedNode))
				{
					// Favorites are keyed per account set by "Acct_" plus the code, so each set
					// keeps its own list.
					FavoriteDataItem.Add2Favorite("Acct_" + vAcctSetCode ,
						tvAcct.SelectedNode);
				}
			}
			catch(Exception exc)
			{
				MsgBox.ShowError(exc.Message);
			}
		}

		/// <summary>
		/// 移走收藏
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mnuRemoveFavorite_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(!TreeviewHelper.IsSpecialNode(tvAcct.SelectedNode))
				{
					FavoriteDataItem.RemoveFavorite("Acct_" + vAcctSetCode ,
						tvAcct.SelectedNode);
				}
			}
			catch(Exception exc)
			{
				MsgBox.ShowError(exc.Message);
			}
		}


		/// <summary>
		/// 退出
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// 测试
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mnuTest_Click(object sender, System.EventArgs e)
		{
			try
			{
				frmTest frm = new frmTest();
				frm.ShowDialog();	
			}	
			catch(Exception exc)
			{
				MsgBox.ShowError(exc.Message);
			}
		}
		#endregion

		#region  日期部分的四个选择方钮的处理
		/// <summary>
		/// Each period radio shows only its matching selector, and GetPeriods reads the same
		/// radios.
		/// </summary>
		private void rdoAbsRange_CheckedChanged(object sender, System.EventArgs e)
		{
			lstAbsPeriod.Visible = false;
		  lstRelativePeriod.Visible = false;
		  panelRange.Visible = true;
		}

		private void rdoAbsolutePeriod_CheckedChanged(object sender, System.EventArgs e)
		{
			lstAbsPeriod.Visible = true;
			lstRelativePeriod.Visible = false;
			panelRange.Visible = false;
		}

		private void rdoRelativePeriod_CheckedChanged(object sender, System.EventArgs e)
		{
			lstAbsPeriod.Visible = false;
			lstRelativePeriod.Visible = true;
			panelRange.Visible = false;
		}
		#endregion

		private void txtSearch_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			// The key is trimmed and upper-cased, and a blank key does nothing.
			string vKey = txtSearch.Text.ToUpper().Trim();
			if(vKey=="")
			{
				return;
			}
			try
			{
				if(tabDataPoint.SelectedTab == tabAcct)
				{
					TreeviewHelper.SearchTreeView(tvAcct, vKey);
				}
				else
				{
					this.lstAcctSub.SelectedItems.Clear();
					int firstIndex = -1;
					// Selects every sub-item whose display text contains the key, then scrolls to
					// the first match.
					for(int vI=0; vI<lstAcctSub.Items.Count; vI++)
					{
						KeyValuePair vItem = (KeyValuePair)lstAcctSub.Items[vI];

						if(vItem.Value.IndexOf(vKey) >= 0)
						{
							this.lstAcctSub.SelectedItems.Add(vItem);
							if(firstIndex<0)
							{
								firstIndex = vI;
							}
						}
					}
					lstAcctSub.TopIndex = firstIndex;
				}
			}
			catch(Exception exc)
			{
				MsgBox.ShowError(exc.Message);
			}
		}

		private void cboAcctSets_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{				
				string code = ((AcctDBInfo)cboAcctSets.SelectedItem).AcctCode;
				// Reloads only when the code actually changes, then points the provider's
				// connection at the new set.
				if(vAcctSetCode != code)
				{
					vAcctSetCode = code;
					AcctDataProvider.SetAcctDBConnection(vAcctSetCode);

                    // 针对用友新安2006界面的显示操作
                    if (vAcctProvider.IndexOf("用友") >= 0)
					{
						// For the 用友 provider, the tree and currencies load through the year
						// handler. Other providers get a fixed N/A year and load immediately.
						this.FillAcctSetYear();
						this.cboAcctSetYear.Enabled = true;
					}
					else
					{
						this.cboAcctSetYear.Items.Clear();
						this.cboAcctSetYear.Items.Add(new KeyValuePair("0","N/A"));
						this.cboAcctSetYear.SelectedIndex = 0;
						this.cboAcctSetYear.Enabled = false;
					    FillAcctTree();
						FillCurrency();
					}
					tabDataPoint.SelectedTab = tabAcct;
				}
			}
			catch(Exception exc)
			{
				MsgBox.ShowError(exc.Message);
			}
		}

		private void cboAcctSetYear_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Only the 用友 provider uses years. The year is stored, the connection is reopened for
			// that set and year, and the tree and currencies are reloaded; vAcctSetYear also feeds
			// AcctName titles.
			if(vAcctProvider.IndexOf("用友") >= 0)
			{
				vAcctSetYear = cboAcctSetYear.SelectedItem.ToString();

				AcctDataProvider.SetAcctDBConnection(vAcctSetCode,vAcctSetYear);

				FillAcctTree();
				FillCurrency();
			}
		}

	}
	#endregion
	#endregion
}
