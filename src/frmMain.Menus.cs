/*
 * Event handlers for the main add-in form's menus, toolbar, lists and tree. Most of them write
 * account, account-set or auxiliary-item codes and names into Excel starting at the active cell.
 * Each insert handler calls CheckWorkbook, then ExcelHelper.ClearCache, builds a one- or two-row
 * string array and passes it to ExcelHelper.InsertRange, with rdoAcross setting the direction and
 * a title checkbox adding headers. Other handlers save the workbook as plain values, strip the
 * add-in path from formulas, reload or save config, switch background images, and track
 * auxiliary-item choices in vCrossAcct. Nearly every handler catches its own exceptions and shows
 * them with MsgBox or on the status bar.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Win32;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;

namespace Ralratix.AcctAddIn
{
    partial class frmMain : Form
    {
        /// <summary>
        /// Stores the key of the chosen currency in vCurrencyCode. If the cast or key lookup fails,
        /// for example when nothing is selected, the error is shown and vCurrencyCode keeps its
        /// previous value.
        /// </summary>
        void cboCurrency_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                vCurrencyCode = ((KeyValuePair)cboCurrency.SelectedItem).Key;
            }
            catch(Exception exp)
            {
                MsgBox.ShowError(exp.Message);
            }
        }

        /// <summary>
        /// Swaps the start and end period by exchanging the selected indexes of the year and month
        /// combos. For example, start 2020/03 and end 2021/06 become start 2021/06 and end 2020/03.
        /// </summary>
        void btnSwitch_Click(object sender, EventArgs e)
        {
            try
            {
                int vIndex=cboStartYear.SelectedIndex;
                cboStartYear.SelectedIndex = cboEndYear.SelectedIndex;
                cboEndYear.SelectedIndex = vIndex;

                vIndex=cboStartMonth.SelectedIndex;
                cboStartMonth.SelectedIndex = cboEndMonth.SelectedIndex;
                cboEndMonth.SelectedIndex = vIndex;
            }
            catch(Exception exp)
            {
                MsgBox.ShowError(exp.Message);
            }
        }

        /// <summary>
        /// Writes the code and name of every top-level node of tvAcct. Child nodes are not visited,
        /// and nodes with no Tag or that TreeviewHelper marks as special are skipped.
        /// </summary>
        void mnuInsertTopAcct_Click(object sender, EventArgs e)
        {
            try
            {
                CheckWorkbook();
                ExcelHelper.ClearCache();
                Excel.Range vCell = vExcelApp.ActiveCell;

                // Screen updating stays off while cells are written, and the finally block turns
                // it back on even when an insert throws.
                vExcelApp.ScreenUpdating = false;

                if(chkIncludeAcctTitle.Checked)
                {
                    string[] arrTitles={"科目代码","科目名称"};
                    // The titles are laid out in the opposite orientation to the values. vCell
                    // then moves one cell, right when rdoAcross is checked and down otherwise, so
                    // the values start just past the title cell.
                    ExcelHelper.InsertRange(vCell, !rdoAcross.Checked, arrTitles);
                    if(rdoAcross.Checked)
                        vCell = vCell.get_Offset(0,1);
                    else
                        vCell = vCell.get_Offset(1,0);
                }

                // Row 0 holds account codes (the node Tags) and row 1 holds names. Columns are
                // filled in order by vCount, which counts only the nodes that are kept.
                string[,] arrValues = new string[2, tvAcct.Nodes.Count];
                int vCount = 0;
				for(int i=0;i<tvAcct.Nodes.Count;i++)
				{
					TreeNode theNode=tvAcct.Nodes[i];
					if(theNode.Tag!=null && !TreeviewHelper.IsSpecialNode(theNode))
					{
	                    arrValues[0, vCount] = (string)theNode.Tag;
	                    arrValues[1, vCount] = RemoveKeyFromText(theNode.Text, (string)theNode.Tag);
	                    vCount++;
					}
				}
                ExcelHelper.InsertRange(vCell, rdoAcross.Checked, arrValues);
            }
            catch(Exception exp)
            {
                MsgBox.ShowError(exp.Message);
            }
            finally
            {
                vExcelApp.ScreenUpdating = true;
            }
        }

        /// <summary>
        /// Shows the left context menu at the point saved by tvAcct_MouseClick, but only while
        /// ActualMouseRightClick is set. The flag is then cleared, so the menu opens once per
        /// flagged click.
        /// </summary>
        void tvAcct_MouseUp(object sender, MouseEventArgs e)
        {
            if (ActualMouseRightClick == true)
            {
                contextMenuLeft.Show(tvAcct, MouseLocation);
                ActualMouseRightClick = false;
            }
        }

        void tvAcct_MouseClick(object sender, MouseEventArgs e)
        {
            // Records the click point that tvAcct_MouseUp uses to place the context menu.
            MouseLocation = e.Location;
        }

        /// <summary>
        /// After the database setup dialog closes with OK, every account-set field and the currency
        /// code are cleared, the empty selection is written to the User config section, and config
        /// and user data are reloaded.
        /// </summary>
        void mnuDBSetup_Click(object sender, EventArgs e)
        {
            try
            {
                frmDBSetup oForm = new frmDBSetup();
                if (oForm.ShowDialog() == DialogResult.OK)
                {
                    vAcctProvider="";
                    vAcctSetCode="";
                    vAcctSetYear="";
                    vAcctSetStr="";
                    vSelectedAcctSets="";
                    vUseAcctSetList="0";
                    vAcctSetList="";
                    vCurrencyCode="";
                    // The empty selection is persisted before ReadConfig runs, so the reload
                    // cannot pick up the account-set selection from the previous database.
                    XMLTextHelper.SetConfigItem("User", "SelectedAcctSets", vSelectedAcctSets);
                    ReadConfig();
                    RefreshUserData();
                    // The caption is rebuilt from the agent name and the provider that ReadConfig
                    // just loaded.
                    this.Text = vAgentName + "*会计精灵 -- " + vAcctProvider;
                }
            }
            catch (Exception exp)
            {
                MsgBox.ShowError(exp.Message);
            }
        }

        /// <summary>
        /// Dispatches toolbar clicks by button Name to the matching menu handler, passing null for
        /// sender and args. Names not listed here do nothing.
        /// </summary>
        void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            try
            {
                switch(e.Button.Name)
                {
                    case "tbtnExit":
                        this.Close();
                        break;
                    case "tbtnHelp":
                        mnuManual_Click(null,null);
                        break;

                    case "tbtnResetForm":
                        mnuResetForm0_Click(null,null);
                        break;

                    case "tbtnOpen":
                        mnuOpen_Click(null,null);
                        break;

                    case "tbtnSaveValue":
                        mnuSaveValueOnly_Click(null,null);
                        break;

                    case "tbtnDBSetup":
                        mnuDBSetup_Click(null,null);
                        break;

                    case "tbtnOption":
                        mnuOption_Click(null,null);
                        break;

                    case "tbtnUndo":
                        mnuUndo_Click(null,null);
                        break;
                }
            }
            catch(Exception exp)
            {
                MsgBox.ShowError(exp.Message);
            }
        }

        /// <summary>
        /// Current settings are saved before the options dialog opens. They are read again with
        /// ReadConfig(1) after it closes, whatever result the dialog returns.
        /// </summary>
        void mnuOption_Click(object sender, EventArgs e)
        {
            try
            {
                SaveConfig();

                frmAcctOptions oForm=new frmAcctOptions();
                oForm.ShowDialog();
                ReadConfig(1);
            }
            catch(Exception exp)
            {
                MsgBox.ShowError(exp.Message);
            }
        }

        /// <summary>
        /// Restores the form to vDefaultSize. mnuResetForm_Click below restores vLastSize instead.
        /// </summary>
        void mnuResetForm0_Click(object sender, EventArgs e)
        {
            this.Size=vDefaultSize;
        }

        void mnuResetForm_Click(object sender, EventArgs e)
        {
            this.Size=vLastSize;
        }

        /// <summary>
        /// Converts every non-empty formula in every sheet of the active workbook into its current
        /// value, then saves under the chosen name. The open workbook itself loses its formulas,
        /// not only the saved file.
        /// </summary>
        void mnuSaveValueOnly_Click(object sender, EventArgs e)
        {
            try
            {
                saveFileDialog1.ValidateNames=true;
                saveFileDialog1.DefaultExt="xlsx";
                saveFileDialog1.Filter = "Excel 2007 工作簿|*.xlsx|Excel 99-2003 工作簿|*.xls";

                // Cancelling the dialog returns before any cell is changed.
                if(saveFileDialog1.ShowDialog()!=DialogResult.OK)
                    return;

                string vFileName=saveFileDialog1.FileName;

                foreach(Excel.Worksheet vSheet in vExcelApp.ActiveWorkbook.Worksheets)
                {
                    foreach(Excel.Range vCell in vSheet.UsedRange.Cells)
                    {
                        try
                        {
                            // Value2 is Excel's raw value, so dates are written back as serial
                            // numbers. A cell that fails to convert is skipped silently and the
                            // loop continues.
                            if(vCell.Formula.ToString().Trim()!=String.Empty)
                                vCell.Formula = vCell.Value2;
                        }
                        catch
                        {}
                    }
                }
                object missing = System.Type.Missing;
                // DisplayAlerts is turned off so Excel does not prompt, for example about
                // overwriting an existing file. The finally block restores the user's previous
                // setting.
                bool IsAlert=vExcelApp.DisplayAlerts;

                vExcelApp.DisplayAlerts=false;
                // The format follows the type chosen in the dialog, so an .xls file is written in
                // the older workbook format.
                try
                {
                    vExcelApp.ActiveWorkbook.SaveAs(vFileName,
                        saveFileDialog1.FilterIndex==2 ? Excel.XlFileFormat.xlExcel8 : Excel.XlFileFormat.xlOpenXMLWorkbook,
                        missing,missing,missing,missing,
                        Excel.XlSaveAsAccessMode.xlNoChange,
                        missing,missing,missing,missing,missing);
                }
                finally
                {
                    vExcelApp.DisplayAlerts=IsAlert;
                }
            }
            catch(Exception exp)
            {
                MsgBox.ShowError(exp.Message);
            }
        }

        /// <summary>
        /// Asks for confirmation before removing the add-in path from formulas. Any answer other
        /// than Yes leaves the workbook unchanged.
        /// </summary>
        void mnuRemovePath_Click(object sender, EventArgs e)
        {
            if(MsgBox.ShowQuestion("正常的插件公式中函数的安装路径不应显示。当打开别的用户创建的工作薄时，"+
                               "若对方插件安装的路径与您的不同，则可能会显示路径并提示修改。"+
                               "您希望现在自动消除函数路径吗？")==DialogResult.Yes)
            {
                RemovePath();
            }
        }
        /// <summary>
        /// Finds the path prefix once, from the first formula that mentions the add-in file, then
        /// removes that same prefix from every matching formula in every sheet of the active
        /// workbook.
        /// </summary>
        void RemovePath()
        {
            string vPath="";
            bool bRecalc=false;
            try
            {
                foreach(Excel.Worksheet vSheet in GlobalData.gbExcelApp.ActiveWorkbook.Worksheets)
                {
                    // Calculation is turned off for each sheet while its formulas are rewritten.
                    // The inner finally turns it back on even if the loop throws.
                    vSheet.EnableCalculation=false;
                    try
                    {
                        foreach(Excel.Range vCell in vSheet.UsedRange.Cells)
                        {
                            try
                            {
                                string fmt=vCell.Formula.ToString().Trim();
                                if(fmt!=String.Empty && fmt.IndexOf("RalratixFunctions.xlam")>0)
                                {
                                    // Only the first matching formula sets vPath. A workbook whose
                                    // formulas point to two different install paths has only the
                                    // first path removed.
                                    if(vPath==String.Empty)
                                    {
                                        int vName=fmt.IndexOf("RalratixFunctions.xlam");
                                        int vPos=fmt.IndexOf("!",vName);
                                        // The path runs from its opening quote, or from the start
                                        // of the operand when it is not quoted, up to and
                                        // including the "!" after the add-in file name. For
                                        // "=B2+'D:\x\RalratixFunctions.xlam'!Fn(A1)" it is
                                        // "'D:\x\RalratixFunctions.xlam'!". That prefix is then
                                        // stripped from every matching formula.
                                        int vStart=fmt[vPos-1]=='\'' ? fmt.LastIndexOf('\'',vName) : fmt.LastIndexOfAny("=(,+-*/&^<> ".ToCharArray(),vName)+1;
                                        // Unquoted example: in "=RalratixFunctions.xlam!Fn(A1)",
                                        // vName is 1, vPos is 23 and the "=" at index 0 gives
                                        // vStart 1. vPath is "RalratixFunctions.xlam!" and the
                                        // formula becomes "=Fn(A1)".
                                        vPath=fmt.Substring(vStart,vPos-vStart+1);
                                    }
                                    if(vPath!=String.Empty)
                                    {
                                        vCell.Formula=fmt.Replace(vPath,"");
                                        bRecalc=true;
                                    }
                                }
                            }
                            catch
                            {}
                        }
                    }
                    finally
                    {
                        vSheet.EnableCalculation=true;
                    }
                }
                // The workbook is recalculated through mnuCalcBook_Click only when at least one
                // formula was rewritten.
                if(bRecalc)
                    mnuCalcBook_Click(null,null);
            }
            catch(Exception exp)
            {
                MsgBox.ShowError(exp.Message);
            }
        }

        /// <summary>
        /// Runs ExcelHelper.Undo with calculation of the active sheet and screen updating turned
        /// off. Both are restored in the finally block whether or not the undo succeeds.
        /// </summary>
        void mnuUndo_Click(object sender, EventArgs e)
        {
            Excel.Worksheet vSheet=(Excel.Worksheet)GlobalData.gbExcelApp.ActiveSheet;
            try
            {
                vSheet.EnableCalculation=false;
                vExcelApp.ScreenUpdating = false;
                ExcelHelper.Undo();
            }
            catch(Exception exp)
            {
                MsgBox.ShowError(exp.Message);
            }
            finally
            {
                vExcelApp.ScreenUpdating = true;
                vSheet.EnableCalculation=true;
            }
        }

        void mnuAbout_Click(object sender, EventArgs e)
        {
            try
            {
                frmAbout oForm = new frmAbout();
                oForm.ShowDialog();
            }
            catch (Exception exp)
            {
                MsgBox.ShowError(exp.Message);
            }
        }

        /// <summary>
        /// Writes the selected account set's name, with its code removed by RemoveKeyFromText. When
        /// chkIncludeDataTitle is checked, a title goes before the name; otherwise only the active
        /// cell is set.
        /// </summary>
        void mnuInsertDBName_Click(object sender, EventArgs e)
        {
            try
            {
                CheckWorkbook();
                ExcelHelper.ClearCache();

                Excel.Range vCell = vExcelApp.ActiveCell;
                string vID = ((AcctDBInfo)cboAcctSets.SelectedItem).AcctCode;
                string vValue = RemoveKeyFromText(((AcctDBInfo)cboAcctSets.SelectedItem).AcctName, vID);
                if(chkIncludeDataTitle.Checked)
                    ExcelHelper.InsertRange(vCell,rdoAcross.Checked,"账套名称",vValue);
                else
                    ExcelHelper.SetCellValue(vCell,vValue);
            }
            catch (Exception exp)
            {
                MsgBox.ShowError(exp.Message);
            }
        }

        void mnuInsertDB_Click(object sender, EventArgs e)
        {
            try
            {
                CheckWorkbook();
                ExcelHelper.ClearCache();

                Excel.Range vCell = vExcelApp.ActiveCell;
                string vID = ((AcctDBInfo)cboAcctSets.SelectedItem).AcctCode;
                // Yonyou account sets are identified by set code plus year, so the stored code
                // becomes "code-year", for example "001-2015". The name is stripped of the set
                // code alone.
                if(vAcctProvider.IndexOf("用友")>=0)
                {
                    // 用友存入账套编码之外，还有一个账套年份编码
					vID = vID + "-" + cboAcctSetYear.SelectedItem.ToString();
                }
                // The name is stripped of the raw set code, not of vID, because vID may already
                // carry the year suffix.
                string vValue = RemoveKeyFromText(((AcctDBInfo)cboAcctSets.SelectedItem).AcctName, ((AcctDBInfo)cboAcctSets.SelectedItem).AcctCode);

                string[] valueArray = new string[2];
                // The leading apostrophe makes Excel store the code as text, so codes such as
                // "001" keep their leading zeros.
                valueArray[0] = "'" + vID;
                valueArray[1] = vValue;
                if(chkIncludeDataTitle.Checked)
                {
                    string[] arrTitles={"账套代码","账套名称"};
                    ExcelHelper.InsertRange(vCell, rdoAcross.Checked, arrTitles, valueArray);
                }
                else
                    ExcelHelper.InsertRange(vCell, rdoAcross.Checked, valueArray);
            }
            catch (Exception exp)
            {
                MsgBox.ShowError(exp.Message);
            }
        }

        /// <summary>
        /// Lists every account set in cboAcctSets, not only the selected one. Column i of the array
        /// holds the code and name of item i.
        /// </summary>
        void mnuInsertDBList_Click(object sender, EventArgs e)
        {
            try
            {
                CheckWorkbook();
                ExcelHelper.ClearCache();

                Excel.Range vCell = vExcelApp.ActiveCell;
                string[,] vValueArray = new string[2, cboAcctSets.Items.Count];
                for(int i=0;i<cboAcctSets.Items.Count;i++)
                {
                    string vID = ((AcctDBInfo)cboAcctSets.Items[i]).AcctCode;
                    // Under the same provider check as mnuInsertDB_Click, each code gets the
                    // single selected year from cboAcctSetYear. Every set in the list therefore
                    // shares that year.
                    if(vAcctProvider.IndexOf("用友")>=0)
                    {
                        // 用友存入账套编码之外，还有一个账套年份编码
                        vValueArray[0, i] = "'" + vID + "-" + cboAcctSetYear.SelectedItem.ToString();
                    }
                    else
                    {
                        vValueArray[0, i] = "'" + vID;
                    }
                    vValueArray[1, i] = RemoveKeyFromText(((AcctDBInfo)cboAcctSets.Items[i]).AcctName, vID);
                }
                if(chkIncludeDataTitle.Checked)
                {
                    string[] arrTitles={"账套代码","账套名称"};
                    ExcelHelper.InsertRange(vCell, rdoAcross.Checked, arrTitles, vValueArray);
                }
                else
                    ExcelHelper.InsertRange(vCell, rdoAcross.Checked, vValueArray);
            }
            catch (Exception exp)
            {
                MsgBox.ShowError(exp.Message);
            }
        }

        /// <summary>
        /// Removes every occurrence of KeyStr and every "&gt;" from TextStr, then trims. For
        /// example, "1001 Cash &gt;" with key "1001" gives "Cash". A key that also appears inside
        /// the name is removed there too. A null or empty KeyStr makes String.Replace throw, and
        /// callers catch it.
        /// </summary>
        string RemoveKeyFromText(string TextStr, string KeyStr)
        {
            return TextStr.Replace(KeyStr, "").Replace(">","").Trim();
        }
        /// <summary>
        /// Writes the names of all selected tree nodes as a single row or column, with an optional
        /// title.
        /// </summary>
        void mnuInsertAcctName_Click(object sender, EventArgs e)
        {
            try
            {
                CheckWorkbook();
                // The special-node exclusion runs before the null check, so the check sees the
                // selection as it is after that call.
                TreeviewHelper.ExcludeSpecialNode(tvAcct);
                if (tvAcct.SelectedNode == null)
				{
                    MsgBox.ShowError("请先选择科目");
                    return;
                }
                ExcelHelper.ClearCache();

                Excel.Range vCell = vExcelApp.ActiveCell;
                string vTitle = "科目名称";
                string[] vValues = new string[tvAcct.SelectedNodes.Count];
                int vCount = 0;
                foreach (TreeNode theNode in tvAcct.SelectedNodes)
                {
					vValues[vCount] = RemoveKeyFromText(theNode.Text,(string)theNode.Tag);
                    vCount++;
                }

                if (chkIncludeAcctTitle.Checked)
                {
                    ExcelHelper.InsertRange(vCell, rdoAcross.Checked, vTitle, vValues);
                }
                else
                {
                    ExcelHelper.InsertRange(vCell, rdoAcross.Checked, vValues);
                }
            }
            catch (Exception exp)
            {
                MsgBox.ShowError(exp.Message);
            }
        }

        /// <summary>
        /// Like mnuInsertAcctName_Click but writes two rows: node Tags as codes in row 0 and
        /// stripped names in row 1, with two titles when chkIncludeAcctTitle is checked.
        /// </summary>
        void mnuInsertAcct_Click(object sender, EventArgs e)
        {
            try
            {
                CheckWorkbook();
                TreeviewHelper.ExcludeSpecialNode(tvAcct);
                if (tvAcct.SelectedNode == null)
                {
                    MsgBox.ShowError("请先选择科目");
                    return;
                }
                ExcelHelper.ClearCache();

                Excel.Range vCell = vExcelApp.ActiveCell;
                string[,] vValues = new string[2, tvAcct.SelectedNodes.Count];
                int vCount = 0;
                foreach (TreeNode theNode in tvAcct.SelectedNodes)
                {
                    vValues[0, vCount] = (string)theNode.Tag;
                    vValues[1, vCount] = RemoveKeyFromText(theNode.Text,(string)theNode.Tag);
                    vCount++;
                }

                if (chkIncludeAcctTitle.Checked)
                {
                    string[] arrTitles={"科目代码","科目名称"};
                    ExcelHelper.InsertRange(vCell, rdoAcross.Checked, arrTitles, vValues);
                }
                else
                {
                    ExcelHelper.InsertRange(vCell, rdoAcross.Checked, vValues);
                }
            }
            catch (Exception exp)
            {
                MsgBox.ShowError(exp.Message);
            }
        }

        void mnuInsertSubNameOnly_Click(object sender, EventArgs e)
        {
            InsertSubName(0);
        }

        void mnuInsertSubName_Click(object sender, EventArgs e)
        {
            InsertSubName(1);
        }
        /// <summary>
        /// Writes the selected auxiliary items of lstAcctSub. Mode 0 strips each item's key from
        /// its text, and any other Mode writes the item text unchanged. The title, when used, is
        /// the current text of cboAcctSubClass.
        /// </summary>
        void InsertSubName(int Mode)
        {
            try
            {
                CheckWorkbook();
                if (lstAcctSub.SelectedItem == null)
                {
                    MsgBox.ShowError("请先选择项目");
                    return;
                }
                ExcelHelper.ClearCache();
                string[] vValues;

                Excel.Range vCell = vExcelApp.ActiveCell;

                // The array is sized to the selected-item count, and vCount fills it in selection
                // order.
                vValues = new string[lstAcctSub.SelectedItems.Count];

                int vCount = 0;
                foreach(KeyValuePair theItem in lstAcctSub.SelectedItems)
                {
                    if(Mode==0)
                        vValues[vCount] = RemoveKeyFromText(theItem.Value, theItem.Key);
                    else
                        vValues[vCount] = theItem.Value;
                    vCount++;
                }

                if (chkIncludeAcctTitle.Checked)
                {
                    string vTitle=cboAcctSubClass.Text;
                    ExcelHelper.InsertRange(vCell, rdoAcross.Checked, vTitle, vValues);
                }
                else
                {
                    ExcelHelper.InsertRange(vCell, rdoAcross.Checked, vValues);
                }


            }
            catch (Exception exp)
            {
                MsgBox.ShowError(exp.Message);
            }
        }

        /// <summary>
        /// Each code joins the selected account's Tag, the item-class key and the item key with
        /// "-". For example, account "1122", class "01" and item "003" give "1122-01-003".
        /// </summary>
        void mnuInsertSub_Click(object sender, EventArgs e)
        {
            try
            {
                CheckWorkbook();
                if (lstAcctSub.SelectedItem == null)
                {
                    MsgBox.ShowError("请先选择项目");
                    return;
                }
                ExcelHelper.ClearCache();
                Excel.Range vCell = vExcelApp.ActiveCell;

                string[,] vValues = new string[2, lstAcctSub.SelectedItems.Count];

                int vCount = 0;
                foreach(KeyValuePair theItem in lstAcctSub.SelectedItems)
                {
                    vValues[0, vCount] = tvAcct.SelectedNode.Tag.ToString() + "-" + ((KeyValuePair)cboAcctSubClass.SelectedItem).Key + "-" + theItem.Key;
                    vValues[1, vCount] = RemoveKeyFromText(theItem.Value,theItem.Key);
                    vCount++;
                }

                if(chkIncludeAcctTitle.Checked)
                {
                    // The two titles are the class name followed by fixed code and name suffixes.
                    string vTitle1 = cboAcctSubClass.Text+"代码";
                    string vTitle2 = cboAcctSubClass.Text+"名称";
                    string[] arrTitles={vTitle1,vTitle2};
                    ExcelHelper.InsertRange(vCell, rdoAcross.Checked, arrTitles, vValues);
                }
                else
                {
                    ExcelHelper.InsertRange(vCell, rdoAcross.Checked, vValues);
                }
            }
            catch (Exception exp)
            {
                MsgBox.ShowError(exp.Message);
            }
        }

        /// <summary>
        /// Same output as mnuInsertSub_Click, but for every item in lstAcctSub regardless of
        /// selection, and without the selection check.
        /// </summary>
        void mnuInsertSubAll_Click(object sender, EventArgs e)
        {
            try
            {
                CheckWorkbook();
                ExcelHelper.ClearCache();
                Excel.Range vCell = vExcelApp.ActiveCell;

                string[,] vValues = new string[2, lstAcctSub.Items.Count];

                int vCount = 0;
                foreach(KeyValuePair theItem in lstAcctSub.Items)
                {
                    vValues[0, vCount] = tvAcct.SelectedNode.Tag.ToString() + "-" + ((KeyValuePair)cboAcctSubClass.SelectedItem).Key + "-" + theItem.Key;
                    vValues[1, vCount] = RemoveKeyFromText(theItem.Value,theItem.Key);
                    vCount++;
                }

                if(chkIncludeAcctTitle.Checked)
                {
                    string vTitle1 = cboAcctSubClass.Text+"代码";
                    string vTitle2 = cboAcctSubClass.Text+"名称";
                    string[] arrTitles={vTitle1,vTitle2};
                    ExcelHelper.InsertRange(vCell, rdoAcross.Checked, arrTitles, vValues);
                }
                else
                {
                    ExcelHelper.InsertRange(vCell, rdoAcross.Checked, vValues);
                }
            }
            catch (Exception exp)
            {
                MsgBox.ShowError(exp.Message);
            }
        }

        /// <summary>
        /// The four colour menu items act as one exclusive group. Checking one unchecks the other
        /// three and sets the matching embedded background image. Unchecking runs these handlers,
        /// but they do nothing while their item is unchecked.
        /// </summary>
        void mnuLightBlue_CheckedChanged(object sender, EventArgs e)
        {
            if (mnuLightBlue.Checked)
            {
                mnuLightPink.Checked = false;
                mnuLightGreen.Checked = false;
                mnuDefaultColor.Checked = false;
                BackgroundImage=ImageHelper.GetEmbedImage("LightBlue.png");
            }
        }

        void mnuLightGreen_CheckedChanged(object sender, EventArgs e)
        {
            if (mnuLightGreen.Checked)
            {
                mnuLightPink.Checked = false;
                mnuLightBlue.Checked = false;
                mnuDefaultColor.Checked = false;
                BackgroundImage=ImageHelper.GetEmbedImage("LightGreen.png");
            }
        }

        void mnuLightPink_CheckedChanged(object sender, EventArgs e)
        {
            if (mnuLightPink.Checked)
            {
                mnuLightGreen.Checked = false;
                mnuLightBlue.Checked = false;
                mnuDefaultColor.Checked = false;
                BackgroundImage=ImageHelper.GetEmbedImage("LightPink.png");
            }
        }
        void mnuDefaultColor_CheckedChanged(object sender, EventArgs e)
        {
            if (mnuDefaultColor.Checked)
            {
                mnuLightPink.Checked = false;
                mnuLightGreen.Checked = false;
                mnuLightBlue.Checked = false;
                // The default colour clears the background image and does not load one.
                BackgroundImage=null;
            }
        }

        /// <summary>
        /// Checks the clicked menu item, which raises its CheckedChanged handler above. The cast
        /// requires sender to be a ToolStripMenuItem, so a call with a null sender fails.
        /// </summary>
        void mnuLightBlue_Click(object sender, EventArgs e)
        {
            ((ToolStripMenuItem)sender).Checked = true;
        }

        /// <summary>
        /// Config is saved on close. A failure is shown, but e.Cancel is not set, so the form still
        /// closes.
        /// </summary>
        void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                SaveConfig();
            }
            catch (Exception exp)
            {
                MsgBox.ShowError(exp.Message);
            }
        }

        /// <summary>
        /// Reloads the item list for the newly chosen class, using the class's Description.
        /// SetSubItemStatus(false) then restores any item remembered for that class.
        /// </summary>
        void cboAcctSubClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
				FillAcctSubList(((KeyValuePair)cboAcctSubClass.SelectedItem).Description);
				SetSubItemStatus(false);
            }
            catch (Exception exp)
            {
                MsgBox.ShowError(exp.Message);
            }
        }

        void lstAcctSub_Click(object sender, EventArgs e)
        {
            if (lstAcctSub.SelectedItem == null) return;
            try
            {
				SetSubItemStatus(true);
            }
            catch (Exception exp)
            {
                MsgBox.ShowError(exp.Message);
            }
        }

		/// <summary>
		/// Updates the status bar with the current auxiliary choice. With vUseCross, vCrossAcct
		/// keeps one chosen item per class. ForceChange true records the clicked item, and false
		/// reselects the remembered item with FindString, which matches by prefix. A class not yet
		/// in the dictionary is added with the current item.
		/// </summary>
		void SetSubItemStatus(bool ForceChange)
		{
			string vAcctCode = "含辅助核算科目代码：" + tvAcct.SelectedNode.Tag;

			string vCrossCode = ((KeyValuePair)cboAcctSubClass.SelectedItem).Key;
			string vItemCode=((KeyValuePair)lstAcctSub.SelectedItem).Key;
			if(vUseCross)
			{
				if(vCrossAcct.ContainsKey(vCrossCode))
				{
					if(ForceChange)
						vCrossAcct[vCrossCode]=vItemCode;
					else
						lstAcctSub.SelectedIndex=lstAcctSub.FindString(vCrossAcct[vCrossCode].ToString());
				}
				else
					vCrossAcct.Add(vCrossCode,vItemCode);

				// In cross mode, the status shows the account code followed by every class-item
				// pair from GetCrossExp. Otherwise it uses the same account-class-item code format
				// as mnuInsertSub_Click.
				statusLeft.Text = vAcctCode + "-" + GetCrossExp();
			}
			else
				statusLeft.Text = vAcctCode + "-" + vCrossCode + "-" + vItemCode;
		}

		/// <summary>
		/// Joins the entries of vCrossAcct as "class-item" pairs separated by "#", in the order its
		/// Keys enumerate. For example, classes 01→A and 02→B give "01-A#02-B". An empty dictionary
		/// gives "".
		/// </summary>
		string GetCrossExp()
		{
			string vFormula="";
			foreach(string vKey in vCrossAcct.Keys)
			{
				if(vFormula!="")
					vFormula+="#";
				vFormula+=vKey + "-" + vCrossAcct[vKey];
			}
			return vFormula;
		}

        void frmMain_BackColorChanged(object sender, EventArgs e)
        {
            // Keeps the auxiliary-item group box the same colour as the form.
            grpAcctSub.BackColor = this.BackColor;
        }

        /// <summary>
        /// Blocks switching to the auxiliary tab unless a non-special account is selected and its
        /// text contains "&gt;", which the code treats as the marker for accounts with auxiliary
        /// items.
        /// </summary>
        void tabDataPoint_Selecting(object sender, TabControlCancelEventArgs e)
        {
            try
            {
                if (tabDataPoint.SelectedIndex == 1)
                {
                    if (tvAcct.SelectedNode == null || TreeviewHelper.IsSpecialNode(tvAcct.SelectedNode))
                    {
                        statusLeft.Text = "必须先选定会计科目才能使用辅助核算项目";
                        e.Cancel = true;
                        return;
                    }
                    else if (tvAcct.SelectedNode.Text.IndexOf(">") < 0)
                    {
                        statusLeft.Text = "选定科目未设置使用辅助核算项目";
                        e.Cancel = true;
                        return;
                    }
                    // 把tag标签用于记录当前科目
                    string vAcctCode = (string)tvAcct.SelectedNode.Tag;
                    // txtSelectedAcct.Tag remembers which account the classes were loaded for, so
                    // FillAcctSubClass runs only when the selected account changes.
                    if((string)txtSelectedAcct.Tag != vAcctCode)
                    {
                        txtSelectedAcct.Tag=vAcctCode;
                        txtSelectedAcct.Text=RemoveKeyFromText(tvAcct.SelectedNode.Text,vAcctCode);

                        FillAcctSubClass(vAcctCode);
                    }
                }
            }
            catch (Exception exp)
            {
                // Errors go to the status bar instead of a message box, truncated to the first 40
                // characters.
                statusLeft.Text = exp.Message.Length > 40 ? exp.Message.Substring(0,40) : exp.Message;
            }
        }

        /// <summary>
        /// Refills the account-set combo so the change in code display takes effect, then restores
        /// the previous selected index. An empty combo is left as is.
        /// </summary>
        void mnuShowDbCode_CheckedChanged(object sender, EventArgs e)
        {
            if(cboAcctSets.Items.Count==0)
                return;

            try
            {
                int vIndex=cboAcctSets.SelectedIndex;
				FillAcctSets(vSelectedAcctSets);
                cboAcctSets.SelectedIndex=vIndex;
            }
            catch (Exception exp)
            {
                statusLeft.Text = exp.Message.Length > 40 ? exp.Message.Substring(0,40) : exp.Message;
            }
        }

        /// <summary>
        /// Rebuilds the account tree, then reselects the node whose Tag matches the one selected
        /// before. An empty tree returns at once.
        /// </summary>
        void mnuShowAcctCode_CheckedChanged(object sender, EventArgs e)
        {
            if(tvAcct.Nodes.Count==0)
                return;

            try
            {
                TreeNode vNode=tvAcct.SelectedNode;
                FillAcctTree();
                if(vNode!=null)
                    tvAcct.SelectedNode=TreeviewHelper.NodeSearch(tvAcct,vNode.Tag.ToString());
            }
            catch (Exception exp)
            {
                statusLeft.Text = exp.Message.Length > 40 ? exp.Message.Substring(0,40) : exp.Message;
            }
        }

        /// <summary>
        /// The account-set filter is refused while a custom account-set list is in use, that is,
        /// when vUseAcctSetList is "1".
        /// </summary>
        void btnDBFilter_Click(object sender, EventArgs e)
        {
            try
            {
                if(vUseAcctSetList=="1")
                {
                    MsgBox.ShowInfo("使用自定义账套目录时不必再设置账套权限");
                    return;
                }

                frmAcctSetFilter oForm = new frmAcctSetFilter();
                if (oForm.ShowDialog() == DialogResult.OK)
                {
                    // The result is held in a local that shares the field's name. An empty result
                    // leaves the combo untouched, and otherwise the combo is refilled and its
                    // first set is selected.
                    string vSelectedAcctSets=oForm.vSelectedAcctSets;
                    if(vSelectedAcctSets !="")
                    {
                        FillAcctSets(vSelectedAcctSets);
                        cboAcctSets.SelectedIndex=0;
                    }
                }
            }
            catch(Exception exp)
            {
                MsgBox.ShowError(exp.Message);
            }
        }
    }
}
