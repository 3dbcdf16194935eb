/*
 * Lets the user pick a sub-ledger class, accounts and items in a dialog, then writes a summary
 * report at the active Excel cell. The report has a title, a row for the account set and period,
 * header blocks, and a grid of worksheet formulas. Before the grid is written, a background thread
 * batch-loads the same composite account keys the formulas use. Workbook preparation and screen
 * updating are switched off while this runs and are restored in finally. The other handlers toggle
 * two item filters that exclude each other, run a one-shot update check, open a link and switch
 * cross mode.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using System.Diagnostics;
using System.Threading;

namespace Ralratix.AcctAddIn
{
    partial class frmMain : Form
    {
        #region 显示用户界面
        //核算项目汇总表
        private void mnuAcctSub_Click(object sender, EventArgs e)
        {
            string vSubClassCode = "";
            string vSubClassName = "";

            try
            {

                // The dialog is built for the current account set; it supplies the class code and
                // name, the chosen accounts and the chosen items.
                frmAcctSubRpt vForm = new frmAcctSubRpt(vAcctSetCode);

                if (vForm.ShowDialog() == DialogResult.OK)
                {
                    vSubClassCode = vForm.SelectedSubClass;
                    vSubClassName = vForm.SelectedSubClassName;
                    KeyValuePair[] vAccts = vForm.SelectedAccts;
                    KeyValuePair[] vSubItems = vForm.SelectedItems;

                    InsertAcctSub(vSubClassCode, vSubClassName, vAccts, vSubItems);
                    
                }
                vForm.Dispose();
            }
            catch (Exception ex)
            {
                // Errors from building or showing the dialog appear in a message box;
                // InsertAcctSub reports its own errors in the status bar instead.
                MsgBox.ShowError( ex.Message );
            }


        }

        //产生核算项目与科目二维表报表
        private void InsertAcctSub(string SubClassCode, string SubClassName, KeyValuePair[] acctSelected, KeyValuePair[] itemSelected)
        {
            //SubClassCode 全车子车间代码
            //SubClassName 核算项目名称 车间
            //acctSelected[].Value [0] Key 科目代码  [1] Value 科目名称
            //itemSelected[].Value [0]: Key:子车间代码  Value :子车间名称

            try
            {
                CheckWorkbook();

                // vAcctArray feeds formula generation, while vAcctArray2 becomes a two-column
                // header of code and name.
                string[] vAcctArray = new string[acctSelected.Length];
                string[,] vAcctArray2 = new string[acctSelected.Length, 2];

                //设置相关参数
                for (int i = 0; i < acctSelected.Length; i++)
                {
                    KeyValuePair vAcct = acctSelected[i];
                    vAcctArray[i] = vAcct.Key;
                    //第二行表头: 科目代码  科目名称
                    vAcctArray2[i, 0] = vAcctArray[i];
                    // The name column takes the account's display text after RemoveKeyFromText is
                    // applied with its code.
                    vAcctArray2[i, 1] = RemoveKeyFromText(vAcct.Value, vAcct.Key);
                }


                //禁用系统
                AcctDataProvider.AllowPrepareWorkbook = false;      //关闭预创建工作簿功能
                vExcelApp.ScreenUpdating = false;
                ExcelHelper.ClearCache();                         //清空单元格数值数组缓存


                // Every later write is placed by offsets from this anchor cell, which moves down
                // as rows are filled.
                Range vRange = vExcelApp.ActiveCell;

                //获取值数目：子车间个数值
                //获取值数目：子车间名称
                string[] vDataItems = new string[lstDataItem.SelectedItems.Count];
                string[] vDataItemNames = new string[lstDataItem.SelectedItems.Count];
                for (int i = 0; i < lstDataItem.SelectedItems.Count; i++)
                {
                    // Data items come from this form's list, not from the dialog. Key becomes the
                    // formula argument and ToString becomes the header text.
                    vDataItems[i] = ((KeyValuePair)(lstDataItem.SelectedItems[i])).Key;
                    vDataItemNames[i] = lstDataItem.SelectedItems[i].ToString();
                }


                /////////////////////////////////////////////////
                //以下为写入数据
                /////////////////////////////////////////////////

                //输标题
                string vTitle = SubClassName + "核算汇总表";
                // The title goes four columns to the right of the anchor; the anchor then moves
                // down one row.
                ExcelHelper.SetCellValue(vRange.get_Offset(0, 4), vTitle, ExcelHelper.TITLE_COLOR);
                vRange = vRange.get_Offset(1, 0);

                //插入账套基本信息
                string vPeriod = GetCurrentPeriod();
                // Formulas refer to the account-set cell (offset 1) and the period cell (offset 5)
                // by address instead of copying their values.
                string vAcctSetCellAddress = ExcelHelper.GetCellAddress(vRange.get_Offset(0, 1));
                string vPeriodCellAddress = ExcelHelper.GetCellAddress(vRange.get_Offset(0, 5));
                string[] vBaseInfo;
                if (mnuIncludeCurrencyName.Checked)
                {
                    // Indices 1 and 5 of this array match the offsets behind the two addresses
                    // above. The leading apostrophe makes Excel store the code as text. The
                    // currency pair is appended only when the menu option is checked.
                    vBaseInfo = new string[] { "账套", "'" + vAcctSetCode, "=AcctSetName(" + vAcctSetCellAddress + ")", "", //账套代码，账套名称
                                                                                                                         "会计期间", vPeriod, //年初等期间
                                                                                                                                           "币种", cboCurrency.Text}; //币种
                }
                else
                {
                    vBaseInfo = new string[] { "账套", "'" + vAcctSetCode, "=AcctSetName(" + vAcctSetCellAddress + ")", "", //账套代码，账套名称
                                                                                                                         "会计期间", vPeriod}; //年初等期间
                }
                ExcelHelper.InsertRange(vRange, true, vBaseInfo);
                ExcelHelper.SetCellColor(vRange.get_Offset(0, 1), ExcelHelper.REFER_COLOR);        //账套名称显示为淡黄色
                ExcelHelper.SetCellColor(vRange.get_Offset(0, 5), ExcelHelper.REFER_COLOR);        //会计期间显示为淡黄色
                vRange = vRange.get_Offset(1, 0);


                //输入核算项目
                string[,] vSubHead = new string[,] { { "", "" }, { "科目代码", "科目名称" } };
                // The first row of this header is blank so that it lines up with the item-name row
                // of vAcctFormula2.
                ExcelHelper.InsertRange(vRange, !rdoAcross.Checked, ExcelHelper.TITLE_COLOR, vSubHead);

                //生成公式
                string[] vValueItems = new string[itemSelected.Length * vDataItems.Length + 1];
                // Row 0 holds item names and row 1 holds data-item names. With 2 items and 3 data
                // items, the width is 2 × 3 + 1 = 7.
                string[,] vAcctFormula2 = new string[2, itemSelected.Length * vDataItems.Length + 1];

                vValueItems[0] = "";
                vAcctFormula2[0, 0] = "";
                vAcctFormula2[1, 0] = "级别";

                int vColNum = 0;
                // Index 0 holds each account's level formula, and the remaining indices hold one
                // AcctData formula per item and data item pair.
                string[,] vFormula = new string[itemSelected.Length * vDataItems.Length + 1, vAcctArray.Length];
                // The count leaves out the level formulas. For example, 50 accounts × 10 items × 4
                // data items gives 2000. If the user declines, the method returns after the title,
                // info row and first header are already written, and finally still restores the
                // settings.
                int vFormulaNum = itemSelected.Length * vDataItems.Length * vAcctArray.Length;
                if (vFormulaNum > MAX_FORMULA)
                {
                    if (MsgBox.ShowQuestion("您选择的参数将生成" + vFormulaNum.ToString() + "+ 个公式，计算可能较慢。确信应插入公式吗") != DialogResult.Yes)
                    {
                        return;
                    }
                }
                
                // Entry i * itemSelected.Length + j holds the key for account i and item j.
                string[] vSubAccts = new string[vAcctArray.Length * itemSelected.Length];    //vValueItems 可能有重复代码，无法作为缓存词典的健值

                //遍历科目,子车间。生成公式
                for (int i = 0; i < vAcctArray.Length; i++)
                {
                    // Column 0 of each account asks AcctInfo for the account's level, using the
                    // account set in the referenced cell.
                    vFormula[0, i] = "=AcctInfo(\"" + vAcctArray[i] + "\", \"Level\", " + vAcctSetCellAddress + ")";

                    //生成背景数据
                    for (int j = 0; j < itemSelected.Length; j++)
                    {
                        KeyValuePair vValueItem = itemSelected[j];
                        // This one string goes both into vSubAccts for preloading and into the
                        // AcctData formula, so the preloaded keys match the formulas' keys.
                        string vSubAcctCode = vAcctArray[i] + "-" + SubClassCode + "-" + vValueItem.Key;
                        vSubAccts[i * itemSelected.Length + j] = vSubAcctCode;

                        // Column 0 holds the level row, so each item's block starts at 1. With 4
                        // data items, item j=2 fills columns 9 to 12, and 3 items need 3 × 4 + 1 =
                        // 13 columns.
                        vColNum = j * vDataItems.Length + 1;

                        // Only the first column of each item block gets the item name; the other
                        // cells in that row stay null.
                        vAcctFormula2[0, vColNum] = vValueItem.Value;

                        //减少一次循环
                        for (int k = 0; k < vDataItems.Length; k++)
                        {
                            vAcctFormula2[1, vColNum + k] = vDataItemNames[k];

                            // The period and account set are passed as cell references, but the
                            // currency code is written in as a fixed string.
                            vFormula[vColNum + k, i] = "=AcctData(\"" + vSubAcctCode + "\", \""
                                + vDataItems[k] + "\", "
                                + vPeriodCellAddress + ", "
                                + vAcctSetCellAddress + ", \""
                                + vCurrencyCode + "\")";
                        }
                    }
                }

                //以下预先调入数据
                if (vAcctProvider != "模拟数据")
                {
                    DataMover vMover = new DataMover();
                    vMover.Accts = vSubAccts;
                    vMover.DataItems = vDataItems;
                    // The period is read back from the cell just written, so the loader uses the
                    // same value the formulas will see.
                    vMover.Period = ExcelHelper.GetCellValue(vPeriodCellAddress);
                    vMover.AcctSetCode = vAcctSetCode;
                    vMover.CurrencyCode = vCurrencyCode;

                    // The thread is not joined, so the formulas go in while loading goes on. Being
                    // a background thread, it does not keep the process alive.
                    Thread vDataThreadQuick = new Thread(new ThreadStart(vMover.GetBatchData));
                    vDataThreadQuick.IsBackground = true;
                    vDataThreadQuick.Start();
                }


                //插入科目与核算项目信息
                if (rdoAcross.Checked) //横排列
                {
                    // In across mode, account headers start two columns right of the anchor and
                    // item headers start two rows down. The formula grid fills the corner at
                    // (2,2), and the else branch flips every orientation flag.
                    ExcelHelper.InsertRange(vRange.get_Offset(0, 2), false, ExcelHelper.TITLE_COLOR, vAcctArray2);
                    ExcelHelper.InsertRange(vRange.get_Offset(2, 0), false, ExcelHelper.TITLE_COLOR, vAcctFormula2);
                    vRange = vRange.get_Offset(2, 2);
                    ExcelHelper.InsertRange(vRange, true, XlColorIndex.xlColorIndexNone, vFormula);
                }
                else
                {
                    ExcelHelper.InsertRange(vRange.get_Offset(2, 0), true, ExcelHelper.TITLE_COLOR, vAcctArray2);
                    ExcelHelper.InsertRange(vRange.get_Offset(0, 2), true, ExcelHelper.TITLE_COLOR, vAcctFormula2);
                    vRange = vRange.get_Offset(2, 2);
                    ExcelHelper.InsertRange(vRange, false, XlColorIndex.xlColorIndexNone, vFormula);
                }

                return;
            }
            catch (Exception ex)
            {
                // Errors are cut to 40 characters and shown only in the status bar.
                this.statusLeft.Text = ex.Message.Length > 40 ? ex.Message.Substring(0, 40) : ex.Message;
                return;
            }
            finally
            {
                //恢复设置
                AcctDataProvider.AllowPrepareWorkbook = true;
                vExcelApp.ScreenUpdating = true;
            }
        }
        #endregion

        #region 事件与方法具体实现
        //选择只显示顶层核算项目
        private void mnuTopItemOnly_Click(object sender, EventArgs e)
        {
            // Checking one filter clears the other. The item list is then rebuilt by calling the
            // selection handler directly with null arguments.
            if (mnuTopItemOnly.Checked == true)
            {
                mnuDetailedItemOnly.Checked = false;
            }
            cboAcctSubClass_SelectedIndexChanged(null, null);
        }

        //选择只显示最末级核算项目
        private void mnuDetailedItemOnly_Click(object sender, EventArgs e)
        {
            if (mnuDetailedItemOnly.Checked == true)
            {
                mnuTopItemOnly.Checked = false;
            }
            cboAcctSubClass_SelectedIndexChanged(null, null);
        }

        //timer时间到一次性自动检查服务器新版本
        private void timerCheckNewVersion_Tick(object sender, EventArgs e)
        {
            // The timer is disabled first, so the check runs once even if it throws. An empty
            // string means no new version.
            this.timerCheckNewVersion.Enabled = false;
            try
            {
                string vVersion = this.CheckNewUpdate();
                if( vVersion != "" )
                {
                    UpdateRalratix(vVersion);
                }
            }
            catch
            { }

        }

        //打开链接地址
        private void lnkRalratix_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The link text is handed to the shell to open, and any failure is ignored.
                System.Diagnostics.Process.Start(this.lnkRalratix.Text);
            }
            catch
            { 
             }
        }

        private void btnCross_Click(object sender, EventArgs e)
        {
            try
            {
                // Turning cross mode on limits the list to a single selection. Turning it off
                // clears the stored cross accounts and brings back extended multi-select.
                vUseCross = ! vUseCross;
                if (vUseCross)
                {
                    btnCross.ForeColor = Color.Navy;
                    this.lstAcctSub.SelectionMode = SelectionMode.One;
                }
                else
                {
                    vCrossAcct.Clear();
                    btnCross.ForeColor = Color.Gray;
                    this.lstAcctSub.SelectionMode = SelectionMode.MultiExtended;
                }
                SetSubItemStatus(false);
            }
            catch
            { }
        }

        #endregion

        /// <summary>
        /// The designer's components are disposed only on explicit disposal, then the base form
        /// cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
