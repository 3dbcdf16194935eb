/*
 * Menu handlers for the main form that write report blocks into the active Excel sheet. The larger
 * report handlers read the account tree, data-item list, account-set combo and period controls,
 * then write a title and parameter rows starting at the active cell. Next they write grids of
 * AcctData formulas whose arguments refer back to those parameter cells by address, so editing a
 * coloured cell changes the whole grid. They share vExcelApp, vAcctSetCode, vCurrencyCode,
 * vAcctProvider and the rdoAcross layout choice, and follow the same order: CheckWorkbook,
 * ClearCache, screen updating and AllowPrepareWorkbook switched off, then both restored in a
 * finally. Other handlers reverse the period list, manage tree selection, check for and download
 * updates, open the guide, the licence dialog or a template, and report errors as the first 40
 * characters in the status bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;

using Microsoft.Office.Interop.Excel;
namespace Ralratix.AcctAddIn
{
    partial class frmMain : Form
    {
        /// <summary>
        /// Colour for labels and headings. The const compiles only because ExcelHelper.TITLE_COLOR
        /// is itself a compile-time constant, cast here to the interop enum.
        /// </summary>
        private const XlColorIndex ColorIndexTitle = (XlColorIndex)ExcelHelper.TITLE_COLOR;
        /// <summary>
        /// Colour for the parameter cells (account-set code, period, account) whose addresses the
        /// AcctData and AcctName formulas reference; it marks the cells a user edits to change the
        /// report.
        /// </summary>
        private const XlColorIndex ColorIndexInput = (XlColorIndex)ExcelHelper.REFER_COLOR;

        #region 插入会计科目
        /// <summary>
        /// 插入期初余额
        /// </summary>
        private void mnuInsertTopBalance_Click(object sender, EventArgs e)
        {
          try
          {
            // Runs before any cell is touched, so if it throws, the catch reports the error and
            // nothing is written.
            CheckWorkbook();
            // BaseFormulaCell is a shared form field. A null active cell becomes an error message
            // in the status bar instead of a write.
            BaseFormulaCell = vExcelApp.ActiveCell;
            if (BaseFormulaCell == null)
            {
                throw new ApplicationException("未选定基点单元!");
            }

            // Repaint stays off for the whole block and is turned back on in the finally, even
            // after an exception.
            vExcelApp.ScreenUpdating = false;

            #region 获取选中会计科目

            // Only root nodes are counted, not their children. Special nodes are skipped both here
            // and in the fill loop, so TopCount equals the number of filled slots: four roots with
            // one special node give three codes.
            int TopCount = tvAcct.Nodes.Cast<TreeNode>().Count(n => !TreeviewHelper.IsSpecialNode(n));
            string[] Accts = new string[TopCount];
            //先准备科目名称表格
            string[,] AcctCellValues = new string[TopCount, 2];

            int AcctCount = 0;
            for (int i = 0; i < tvAcct.Nodes.Count; i++)
            {
                TreeNode n = tvAcct.Nodes[i];
                if (TreeviewHelper.IsSpecialNode(n))
                {
                    continue;
                }
                // Tag holds the account code. Column 0 of the name table gets the code, and column
                // 1 gets the node text with that code removed.
                Accts[AcctCount] = (string)n.Tag;
                AcctCellValues[AcctCount, 0] = Accts[AcctCount];
                AcctCellValues[AcctCount, 1] = RemoveKeyFromText(n.Text, (String)n.Tag);
                AcctCount++;
            }

            #endregion

            #region 获取选中数据项目
            //Present the typeItem
            string[] RelateName = new string[6];
            string[] RelateValue = new string[6];
            // Takes the first six data items in list order, whatever is selected. With fewer than
            // six items, Items[i] throws and the catch reports it.
            for (int i = 0; i < 6; i++)
            {
                // Key is the item name passed into AcctData formulas, and ToString is the caption
                // written as the heading.
                RelateName[i] = ((KeyValuePair)lstDataItem.Items[i]).Key;
                RelateValue[i] = lstDataItem.Items[i].ToString();
            }
            ExcelHelper.ClearCache();
            #endregion

            // range0 is a moving write cursor: the title goes three columns to the right on the
            // first row, and each later block moves it down one row.
            Range range0 = vExcelApp.ActiveCell;
            #region 插入方案及期间
            //写入方案等
            ExcelHelper.SetCellValue(range0.get_Offset(0, 3), "一级科目汇总表", ColorIndexTitle);
            range0 = range0.get_Offset(1, 0);

            string sPeriod = GetCurrentPeriod();
            // The token AcctSetCode is replaced by the address of the cell one column right, which
            // receives the account-set code. With range0 at A2, the formula points at B2, so
            // editing B2 changes the name shown.
            string sAcctSetFormulas = "=AcctSetName(AcctSetCode)";
            string AcctSetCode = ExcelHelper.GetCellAddress(range0.get_Offset(0, 1));
            sAcctSetFormulas = sAcctSetFormulas.Replace("AcctSetCode", AcctSetCode);

            string[] RelateValues;
            if (mnuIncludeCurrencyName.Checked)
            {
                // The leading apostrophe makes Excel store the code as text, keeping leading
                // zeros. In both arrays the period is at index 5, which the period lookups below
                // rely on.
                RelateValues = new string[] { "账套", "'" + vAcctSetCode, sAcctSetFormulas, "", "会计期间", sPeriod, "币种", cboCurrency.Text };
            }
            else
            {
                RelateValues = new string[] { "账套", "'" + vAcctSetCode, sAcctSetFormulas, "", "会计期间", sPeriod };
            }

            ExcelHelper.InsertRange(range0, true, RelateValues);

            #endregion

            #region 以科目,方案和数据项为条件提取数据
            //Insert AcctData or Formula here
            ExcelHelper.SetCellColor(range0.get_Offset(0, 1), ColorIndexInput);
            // Offset 5 is the cell that received sPeriod. Every formula takes its address, and the
            // next statement reads its value back.
            string sPeriodAddress = ExcelHelper.GetCellAddress(range0.get_Offset(0, 5));
           
            // The period is read back from the sheet as Excel stored it, and this is the value the
            // DataMover thread uses.
            string sSelectPeriod = Convert.ToString(range0.get_Offset(0, 5).Value2);
            ExcelHelper.SetCellColor(range0.get_Offset(0, 5), ColorIndexInput);
            range0 = range0.get_Offset(1, 0);

            RelateValues = new string[] { "科目代码", "科目名称" };
            // The layout flag is the negation of rdoAcross, as for the other two-caption header
            // rows in this file.
            ExcelHelper.InsertRange(range0, !this.rdoAcross.Checked, ColorIndexTitle, RelateValues);
            // Unless the provider is the simulated-data one, DataMover.GetBatchData runs on a
            // background thread with the same accounts, item keys, period and currency as the
            // formulas. The handler does not wait for it, and IsBackground keeps it from holding
            // the process open.
            if (this.vAcctProvider != "模拟数据")
            {
                DataMover DataMover = new DataMover();
                DataMover.Accts = Accts;
                DataMover.DataItems = RelateName;
                DataMover.Period = sSelectPeriod;
                DataMover.AcctSetCode = vAcctSetCode;
                DataMover.CurrencyCode = vCurrencyCode;
                Thread DataMoverThread = new Thread(DataMover.GetBatchData);
                DataMoverThread.IsBackground = true;
                DataMoverThread.Start();
            }
            //Insert Function
            string[,] RelateFormulas = new string[Accts.Length, 6];
            // One formula per account (row) and data item (column). The account code, item key and
            // currency are literals, while the period and account set are cell addresses, giving
            // =AcctData("<code>", "<item>", <period cell>, <set cell>, "<currency>").
            for (int i = 0; i < Accts.Length; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    RelateFormulas[i, j] = "=AcctData(\"" + Accts[i] + "\", \"" + RelateName[j] + "\", " + sPeriodAddress + ", " + AcctSetCode + ", \"" + vCurrencyCode + "\")";
                }
            }

            //插入提取的公式
            if (this.rdoAcross.Checked)
            {
                // Across layout, relative to range0: the account code/name grid starts at (0,1),
                // item captions run down from (2,0), and formulas start at (2,1).
                Range range1 = range0.get_Offset(0, 1);
                ExcelHelper.InsertRange(range1, false, ColorIndexTitle, AcctCellValues);
                range1 = range0.get_Offset(2, 0);
                ExcelHelper.InsertRange(range1, false, ColorIndexTitle, RelateValue);
                range1 = range0.get_Offset(2, 1);
                ExcelHelper.InsertRange(range1, false, XlColorIndex.xlColorIndexNone, RelateFormulas);

                string[] SumFormulas = new string[RelateName.Length];
                for (int i = 0; i < SumFormulas.Length; i++)
                {
                    // Each total sums one row of the formula block across all accounts. With
                    // range1 at C5 and three accounts, i = 0 gives SUM(C5:E5).
                    SumFormulas[i] = "=SUM(" + ExcelHelper.GetCellAddress(range1.get_Offset(i, 0)) + ":" + ExcelHelper.GetCellAddress(range1.get_Offset(i, Accts.Length - 1)) + ")";
                }
                // The totals column sits just past the last account column. It starts at row
                // offset 1, one row above the formula block, with the total label passed
                // alongside.
                range1 = range0.get_Offset(1, Accts.Length + 1);
                ExcelHelper.InsertRange(range1, false, "合计", SumFormulas);
            }
            else
            {
                Range range1;
                // Down layout: the account grid starts at (1,0), item captions run across from
                // (0,2), and formulas start at (1,2).
                range1 = range0.get_Offset(1, 0);
                ExcelHelper.InsertRange(range1, true, ColorIndexTitle, AcctCellValues);
                range1 = range0.get_Offset(0, 2);
                ExcelHelper.InsertRange(range1, true, ColorIndexTitle, RelateValue);

                range1 = range0.get_Offset(1, 2);
                ExcelHelper.InsertRange(range1, true, XlColorIndex.xlColorIndexNone, RelateFormulas);

                string[] SumFormulas = new string[RelateName.Length];
                for (int i = 0; i < SumFormulas.Length; i++)
                {
                    // Each total sums one column over all account rows. With range1 at C4 and
                    // three accounts, i = 0 gives SUM(C4:C6).
                    SumFormulas[i] = "=SUM(" + ExcelHelper.GetCellAddress(range1.get_Offset(0, i)) + ":" + ExcelHelper.GetCellAddress(range1.get_Offset(Accts.Length - 1, i)) + ")";
                }
                // The totals row sits directly under the last account row, starting one column in,
                // with the label passed alongside.
                range1 = range0.get_Offset(Accts.Length + 1, 1);
                ExcelHelper.InsertRange(range1, true, "合计", SumFormulas);
            }
            #endregion
            }
            catch (Exception ex)
            {
                // Only the first 40 characters of the message reach the status bar, so a
                // 55-character message is cut to 40.
                statusLeft.Text = ex.Message.Length > 40 ? ex.Message.Substring(0, 40) : ex.Message;
            }
            finally
            {
                vExcelApp.ScreenUpdating = true;
            }
        }

        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Clears the login icon, then restores Excel's state. Because the form is already
                // closed, a failure is only written to the log with the #00101 prefix.
                ThisAddIn.SetLoginIcon(false);
                RestoreExcelStatus();
            }
            catch (Exception ex)
            {
                XMLTextHelper.WriteLog("#00101 frmMain_Closed got problem:" + ex.Message);
            }
        }

        /// <summary>
        /// 双击时将期间列表倒序排列
        /// </summary>
        private void lstRelativePeriod_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Reverses the list in place: items are copied out, the list is cleared, and they are
            // re-added last to first. The old selection is then restored, and a failure while
            // reselecting still leaves the list reversed.
            ListBox lstPeriod = (ListBox)sender;
            object selectedItem = lstPeriod.SelectedItem;
            object[] items = new object[lstPeriod.Items.Count];
            lstPeriod.Items.CopyTo(items, 0);
            lstPeriod.Items.Clear();
            for (int i = items.Length - 1; i >= 0; i--)
            {
                lstPeriod.Items.Add(items[i]);
            }
            try
            {
                lstPeriod.SelectedItem = selectedItem;
            }
            catch { }
        }

        /// <summary>
        /// Returns "-" plus vAcctSetYear when the provider name contains the literal below,
        /// otherwise an empty string. It is appended to the set code inside AcctName formulas, so
        /// set code S and year Y become "S-Y".
        /// </summary>
        private string GetAcctSetYearExp()
        {
            string ret = "";
            if (vAcctProvider.IndexOf("用友") >= 0)
            {
                ret = "-" + vAcctSetYear;
            }
            return ret;
        }

        /// <summary>
        /// 插入科目变动
        /// </summary>
        private void mnuInsertAcctVary_Click(object sender, EventArgs e)
        {
          try
          {
            CheckWorkbook();
            string sAcct;
            string sAcctName;
            // The account comes either from a cell reference the user typed or from the node
            // selected in the tree.
            if (chkAcctByCell.Checked)
            {
                if (txtAcctByCell.Text.Trim() == string.Empty)
                {
                    throw new Exception("必须指定会计科目所引用的单元");
                }

                string sTxtCell = "";
                if (cboAcctSheet.Text.Trim() == "")
                {
                    sTxtCell = txtAcctByCell.Text;
                }
                else
                {
                    // The sheet name is wrapped in single quotes so names with spaces still work:
                    // sheet Data and cell B3 give 'Data'!B3. sAcct then becomes =' Data'!B3
                    // without the space, so the account cell mirrors that cell.
                    sTxtCell = "'" + cboAcctSheet.Text + "'!" + txtAcctByCell.Text;
                }
                sAcct = "=" + sTxtCell;
                // The name formula already points at the referenced cell, so the AcctCode
                // replacement below finds no token and leaves it unchanged.
                sAcctName = "=AcctName(" + sTxtCell + ", \"" + vAcctSetCode + GetAcctSetYearExp() + "\")";
            }
            else
            {
                TreeNode n = tvAcct.SelectedNode;
                if (n == null || TreeviewHelper.IsSpecialNode(n))
                {
                    throw new ApplicationException("未选定科目!");
                }
                sAcct = n.Tag.ToString();
                // AcctCode is a token, replaced below by the address of the cell that receives the
                // account code.
                sAcctName = "=AcctName(AcctCode, \"" + vAcctSetCode + GetAcctSetYearExp() +"\")";
            }
            // This static flag is off while the block is written, and the finally sets it back to
            // true on every exit path.
            AcctDataProvider.AllowPrepareWorkbook = false;

            vExcelApp.ScreenUpdating = false;

            #region 插入列公式
            ExcelHelper.ClearCache();
            Range range0 = vExcelApp.ActiveCell;
            ExcelHelper.SetCellValue(range0.get_Offset(0, 3), "科目变动汇总表", ColorIndexTitle);
            range0 = range0.get_Offset(1, 0);

            string sAcctSet = "=AcctSetName(AcctSetCode)";
            string[] RelateValues;
            Range rangeAcctAddr;
            string sAddress;
            string sAcctSetAddress;
            // With currency, the account row comes first and the account-set row second, putting
            // the account at (0,1) and the set code at (1,1). Without currency, a single row holds
            // the set code at (0,1) and the account at (0,5).
            if (mnuIncludeCurrencyName.Checked)
            {
                rangeAcctAddr = range0.get_Offset(0, 1);
                sAddress = ExcelHelper.GetCellAddress(rangeAcctAddr);
                sAcctSetAddress = ExcelHelper.GetCellAddress(range0.get_Offset(1, 1));
                sAcctName = sAcctName.Replace("AcctCode", sAddress);
                sAcctSet = sAcctSet.Replace("AcctSetCode", sAcctSetAddress);
                RelateValues = new string[] { "会计科目", sAcct, sAcctName };
                ExcelHelper.InsertRange(range0, true, RelateValues);
                range0 = range0.get_Offset(1, 0);
                // This row is written by the shared InsertRange after the if, on the row range0
                // has just moved to.
                RelateValues = new string[] { "账套", "'" + vAcctSetCode, sAcctSet, "", "", "币种", cboCurrency.Text };
            }
            else
            {
                rangeAcctAddr = range0.get_Offset(0, 5);
                sAddress = ExcelHelper.GetCellAddress(rangeAcctAddr);
                sAcctSetAddress = ExcelHelper.GetCellAddress(range0.get_Offset(0, 1));
                sAcctName = sAcctName.Replace("AcctCode", sAddress);
                sAcctSet = sAcctSet.Replace("AcctSetCode", sAcctSetAddress);
                RelateValues = new string[] { "账套", "'" + vAcctSetCode, sAcctSet,"", "会计科目", sAcct, sAcctName };
            }
            // Writes the last row built: the account-set row in the currency case, since range0
            // has already moved down, or the combined row otherwise.
            ExcelHelper.InsertRange(range0, true, RelateValues);
            // In both branches the set code is at offset 1 of the row just written, and
            // rangeAcctAddr holds the account cell, so both inputs get the input colour.
            ExcelHelper.SetCellColor(range0.get_Offset(0, 1), ColorIndexInput);
            ExcelHelper.SetCellColor(rangeAcctAddr, ColorIndexInput);

            range0 = range0.get_Offset(1, 0);
            ExcelHelper.SetCellValue(range0, "会计期间", ColorIndexTitle);

            //Present the typeItem
            string[] RelateName = new string[6];
            string[] ItemValues = new string[6];
            for (int i = 0; i < 6; i++)
            {
                RelateName[i] = ((KeyValuePair)lstDataItem.Items[i]).Key;
                ItemValues[i] = lstDataItem.Items[i].ToString();
            }

            //Present the resultItem
            string[] RelateValue;
            string[] CurrentPeriods = GetPeriods();
            // If GetPeriods returns zero or one period, twelve relative periods -1 to -12 are used
            // instead, all written as AcctMonth formulas whatever rdoRelativePeriod says.
            if (CurrentPeriods.Length <= 1)
            {
                CurrentPeriods = new string[] { "-1", "-2", "-3", "-4", "-5", "-6", "-7", "-8", "-9", "-10", "-11", "-12" };

                RelateValue = new string[] { "=AcctMonth(-1)", "=AcctMonth(-2)", "=AcctMonth(-3)", "=AcctMonth(-4)", "=AcctMonth(-5)", "=AcctMonth(-6)", "=AcctMonth(-7)", "=AcctMonth(-8)", "=AcctMonth(-9)", "=AcctMonth(-10)", "=AcctMonth(-11)", "=AcctMonth(-12)" };

            }
            else
            {
                RelateValue = new string[CurrentPeriods.Length];
                for (int i = 0; i < RelateValue.Length; i++)
                {
                    // Relative periods become AcctMonth(offset) formulas, and absolute periods are
                    // written as plain values.
                    if (rdoRelativePeriod.Checked)
                    {
                        RelateValue[i] = "=AcctMonth(" + CurrentPeriods[i] + ")";
                    }
                    else
                    {
                        RelateValue[i] = CurrentPeriods[i];
                    }
                }
            }
            //准备要写入的函数
            string[,] RelateFormulas = new string[CurrentPeriods.Length, 6];
            for (int i = 0; i < CurrentPeriods.Length; i++)
            {
                // Each formula row references its own period header cell: (0, i+1) in the across
                // layout, (i+1, 0) in the down layout. With range0 at A5 across, period 0 is B5.
                Range rangeCurPeriodAddr;
                if (rdoAcross.Checked)
                {
                    rangeCurPeriodAddr = range0.get_Offset(0, i + 1);
                }
                else
                {
                    rangeCurPeriodAddr = range0.get_Offset(i + 1, 0);
                }
                string curPeriodAddress = ExcelHelper.GetCellAddress(rangeCurPeriodAddr);

                for (int j = 0; j < 6; j++)
                {
                    // The account and account set are cell addresses, so editing either coloured
                    // cell recalculates the grid. The data item and currency are literals.
                    RelateFormulas[i, j] = "=AcctData(" + sAddress + ", \"" + RelateName[j] + "\", " + curPeriodAddress + ", " + sAcctSetAddress + ", \"" + vCurrencyCode + "\")";
                }
            }
            // Across: periods run along row 0 from column 1 and item captions down column 0. Down:
            // the two lists swap. In both layouts formulas start at (1,1), with the layout flag
            // paired to each case.
            if (rdoAcross.Checked)
            {
                //到指定单元格写入公式
                ExcelHelper.InsertRange(range0.get_Offset(0, 1), true, ColorIndexTitle, RelateValue);
                ExcelHelper.InsertRange(range0.get_Offset(1, 0), false, ColorIndexTitle, ItemValues);
                Range range1 = range0.get_Offset(1, 1);
                ExcelHelper.InsertRange(range1, false, XlColorIndex.xlColorIndexNone, RelateFormulas);
            }
            else
            {
                //到指定单元格写入公式
                ExcelHelper.InsertRange(range0.get_Offset(1, 0), false, ColorIndexTitle, RelateValue);
                ExcelHelper.InsertRange(range0.get_Offset(0, 1), true, ColorIndexTitle, ItemValues);
                Range range1 = range0.get_Offset(1, 1);
                ExcelHelper.InsertRange(range1, true, XlColorIndex.xlColorIndexNone, RelateFormulas);
            }

            #endregion
            }
            catch (Exception ex)
            {
                statusLeft.Text = ex.Message.Length > 40 ? ex.Message.Substring(0, 40) : ex.Message;
            }
            finally
            {
                // Both settings are restored on every exit path, including after an exception.
                AcctDataProvider.AllowPrepareWorkbook = true;
                vExcelApp.ScreenUpdating = true;
            }
        }
        #endregion
        #region 插入科目账套汇总
        /// <summary>
        /// 插入科目账套汇总
        /// </summary>
        private void mnuInsertAcctSum_Click(object sender, EventArgs e)
        {
          try
          {
            // Must succeed before any cell is written; a failure lands in the status-bar catch.
            CheckWorkbook();
            string sAcct;
            string sAcctName;
            if (chkAcctByCell.Checked)
            {
                if (txtAcctByCell.Text.Trim() == string.Empty)
                {
                    throw new Exception("必须指定会计科目所引用的单元");
                }

                string sTxtCell = "";
                if (cboAcctSheet.Text.Trim() == "")
                {
                    sTxtCell = txtAcctByCell.Text;
                }
                else
                {
                    sTxtCell = "'" + cboAcctSheet.Text + "'!" + txtAcctByCell.Text;
                }
                sAcct = "=" + sTxtCell;
                sAcctName = "=AcctName(" + sTxtCell + ", \"" + vAcctSetCode + GetAcctSetYearExp() + "\")";
            }
            else
            {
                TreeNode n = tvAcct.SelectedNode;
                if (n == null || TreeviewHelper.IsSpecialNode(n))
                {
                    throw new ApplicationException("未选定科目!");
                }
                sAcct = n.Tag.ToString();
                // acctAddr is a token, replaced below by the address of the cell that receives
                // sAcct.
                sAcctName = "=AcctName(acctAddr, \"" + vAcctSetCode + GetAcctSetYearExp() + "\")";
            }
            AcctDataProvider.AllowPrepareWorkbook = false;

            vExcelApp.ScreenUpdating = false;

            #region 插入列公式
            ExcelHelper.ClearCache();
            Range range0 = vExcelApp.ActiveCell;
            ExcelHelper.SetCellValue(range0.get_Offset(0, 3), "科目分账套汇总表", ColorIndexTitle);
            range0 = range0.get_Offset(1, 0);

            // Despite its name, this holds the address of offset (0,1) on the account row, where
            // sAcct is written. It feeds both AcctName and the first AcctData argument.
            string sAcctSetAddress = ExcelHelper.GetCellAddress(range0.get_Offset(0, 1));
            sAcctName = sAcctName.Replace("acctAddr", sAcctSetAddress);

            string[] RelateValues;
            RelateValues = new string[] { "会计科目", sAcct, sAcctName };
            ExcelHelper.InsertRange(range0, true, RelateValues);
            ExcelHelper.SetCellColor(range0.get_Offset(0, 1), ColorIndexInput);
            string sPeriod = GetCurrentPeriod();
            range0 = range0.get_Offset(1, 0);
            // The period goes at (0,1) of the next row. With currency, the currency label and name
            // sit further right on the same row.
            if (mnuIncludeCurrencyName.Checked)
            {
                RelateValues = new string[] { "会计期间", sPeriod, "", "", "", "", "币种", cboCurrency.Text };
            }
            else
            {
                RelateValues = new string[] { "会计期间", sPeriod };
            }
            ExcelHelper.InsertRange(range0, true, RelateValues);
            Range range1 = range0.get_Offset(0, 1);
            // Every AcctData formula below references this period cell by address.
            string sPeriodAddress = ExcelHelper.GetCellAddress(range1);
            ExcelHelper.SetCellColor(range1, ColorIndexInput);

            range0 = range0.get_Offset(1, 0);
          
            RelateValues = new string[] { "账套代码", "账套名称" };
            ExcelHelper.InsertRange(range0, !this.rdoAcross.Checked, ColorIndexTitle, RelateValues);

            //Present the typeItem
            string[] ItemNames = new string[6];
            string[] ItemValues = new string[6];
            for (int i = 0; i < 6; i++)
            {
                ItemNames[i] = ((KeyValuePair)lstDataItem.Items[i]).Key;
                ItemValues[i] = lstDataItem.Items[i].ToString();
            }
            //Present the resultItem
            string[] AcctSetCodes = new string[cboAcctSets.Items.Count];
            string[,] AcctSetFormulas = new string[2, cboAcctSets.Items.Count];
            string[,] RelateFormulas = new string[cboAcctSets.Items.Count, 6];
            for (int i = 0; i < cboAcctSets.Items.Count; i++)
            {
                AcctDBInfo AcctSet = (AcctDBInfo)cboAcctSets.Items[i];
                AcctSetCodes[i] = AcctSet.AcctCode;
                AcctSetFormulas[0, i] = "'" + AcctSetCodes[i];
                AcctSetFormulas[1, i] = RemoveKeyFromText(AcctSet.AcctName, AcctSet.AcctCode);
                for (int j = 0; j < 6; j++)
                {
                    // The account and period are cell addresses, but the account-set code is a
                    // literal, so each row of the grid is fixed to one set.
                    RelateFormulas[i, j] = "=AcctData(" + sAcctSetAddress + ", \"" + ItemNames[j] + "\", " + sPeriodAddress + ", \"" + AcctSetCodes[i] + "\", \"" + vCurrencyCode + "\")";
                }
            }

            // Across: the set grid starts at (0,1), item captions run down from (2,0), and
            // formulas start at (2,1). Down: sets start at (1,0), captions at (0,2), and formulas
            // at (1,2).
            if (this.rdoAcross.Checked)
            {
                ExcelHelper.InsertRange(range0.get_Offset(0, 1), true, ColorIndexTitle, AcctSetFormulas);
                ExcelHelper.InsertRange(range0.get_Offset(2, 0), false, ColorIndexTitle, ItemValues);
                range1 = range0.get_Offset(2, 1);
                ExcelHelper.InsertRange(range1, false, XlColorIndex.xlColorIndexNone, RelateFormulas);
            }
            else
            {
                ExcelHelper.InsertRange(range0.get_Offset(1, 0), false, ColorIndexTitle, AcctSetFormulas);
                ExcelHelper.InsertRange(range0.get_Offset(0, 2), true, ColorIndexTitle, ItemValues);
                range1 = range0.get_Offset(1, 2);
                ExcelHelper.InsertRange(range1, true, XlColorIndex.xlColorIndexNone, RelateFormulas);
            }
            #endregion
            }
            catch (Exception ex)
            {
                // The status-bar write is itself guarded, so a failure while reporting cannot
                // escape the handler.
                try
                {
                    statusLeft.Text = ex.Message.Length > 40 ? ex.Message.Substring(0, 40) : ex.Message;
                }
                catch { }
            }
            finally
            {
                AcctDataProvider.AllowPrepareWorkbook = true;
                vExcelApp.ScreenUpdating = true;
            }
        }

        #endregion


        private void mnuInsertPeriod_Click(object sender, EventArgs e)
        {
          try
          {
            CheckWorkbook();
            // An empty period list shows an error and writes nothing; unlike the account-change
            // report, there is no twelve-period default here.
            string[] CurrentPeriods = GetPeriods();
            if (CurrentPeriods.Length == 0)
            {
                MsgBox.ShowError("请先选择会计期间");
                return;
            }

            if (rdoRelativePeriod.Checked)
            {
                for (int i = 0; i < CurrentPeriods.Length; i++)
                {
                    // In relative mode each offset is rewritten in place as an AcctMonth formula.
                    CurrentPeriods[i] = "=AcctMonth(" + CurrentPeriods[i] + ")";
                }
            }

            ExcelHelper.ClearCache();
            Range range0 = vExcelApp.ActiveCell;
            // With the title box checked, the period caption is passed to the label overload
            // together with the periods; otherwise only the periods are written.
            if (chkIncludePeriodTitle.Checked)
            {
                string sData = "会计期间";
                ExcelHelper.InsertRange(range0, rdoAcross.Checked, sData, CurrentPeriods);
            }
            else
            {
                ExcelHelper.InsertRange(range0, rdoAcross.Checked, CurrentPeriods);
            }
        }
        catch (Exception ex)
        {
          statusLeft.Text = ex.Message.Length > 40 ? ex.Message.Substring(0, 40) : ex.Message;
        }
        }

        #region 获取选定科目

        /// <summary>
        /// 获取一个科目的所有父级科目名称, 返回的不是全称
        /// </summary>
        /// <param name="CurNode"></param>
        /// <returns></returns>
        private string GetNodeParentName(TreeNode CurNode)
        {
            // Walks from the node's parent up to the root, joining names nearest-first with " * ".
            // For C under B under A it returns "B * A", and for a root node it returns "".
            string ret = "";
            while (CurNode.Parent != null)
            {
                CurNode = CurNode.Parent;
                string sMidName = RemoveKeyFromText(CurNode.Text, (string)CurNode.Tag);
                if (ret != string.Empty)
                {
                    ret = ret + " * " + sMidName;
                }
                else
                {
                    ret = sMidName;
                }
            }
            return ret;
        }

        /// <summary>
        /// 获取科目的全称,多级科目用'-'连接起来
        /// </summary>
        /// <param name="CurNode"></param>
        /// <returns></returns>
        private string GetNodeFullName(TreeNode CurNode)
        {
            string ret = "";
            string[] names;
            // Splitting and walking backwards puts the ancestors root-first, so C under B under A
            // becomes "A-B-C". For a root node the split gives one empty string, ret stays empty,
            // and only the node's own name is returned.
            names = GetNodeParentName(CurNode).Split(new string[] { " * " }, StringSplitOptions.None);
            for (int i = names.Length - 1; i >= 0; i--)
            {
                if (ret == "")
                {
                    ret = names[i];
                }
                else
                {
                    ret = ret + "-" + names[i];
                }
            }
            string sLastName = RemoveKeyFromText(CurNode.Text, (string)CurNode.Tag);
            if (ret == "")
            {
                ret = sLastName;
            }
            else
            {
                ret = ret + "-" + sLastName;
            }
            return ret;
        }


        #endregion

        private void mnuInsertFullName_Click(object sender, EventArgs e)
        {
          try
          {
            CheckWorkbook();
            // ExcludeSpecialNode runs on the tree before the selection is checked and read.
            TreeviewHelper.ExcludeSpecialNode(tvAcct);
            if (tvAcct.SelectedNode == null)
            {
                MsgBox.ShowError("请先选择科目");
                return;
            }
            ExcelHelper.ClearCache();
            Range range0 = vExcelApp.ActiveCell;
            string sData = "科目名称";
            // One full name per entry in SelectedNodes, in the order that collection gives.
            string[] sFullNames = new string[tvAcct.SelectedNodes.Count];
            int i = 0;
            foreach (TreeNode n in tvAcct.SelectedNodes)
            {
                sFullNames[i] = GetNodeFullName(n);
                i++;
            }

            if (chkIncludeAcctTitle.Checked)
            {
                ExcelHelper.InsertRange(range0, rdoAcross.Checked, sData, sFullNames);
            }
            else
            {
                ExcelHelper.InsertRange(range0, rdoAcross.Checked, sFullNames);
            }
        }
        catch (Exception ex)
        {
          statusLeft.Text = ex.Message.Length > 40 ? ex.Message.Substring(0, 40) : ex.Message;
        }
        }
        private void mnuInsertDataName_Click(object sender, EventArgs e)
        {
          try
          {
            CheckWorkbook();
            // With nothing selected, an error is shown and the handler returns; otherwise the
            // captions of all selected items are written.
            if (lstDataItem.SelectedItem == null)
            {
                MsgBox.ShowError("请先选择数据项目");
                return;
            }
            ExcelHelper.ClearCache();
            Range range0 = vExcelApp.ActiveCell;

            string[] sValues = new string[lstDataItem.SelectedItems.Count];
            for (int i = 0; i < lstDataItem.SelectedItems.Count; i++)
            {
                sValues[i] = lstDataItem.SelectedItems[i].ToString();
            }
            if (chkIncludeDataTitle.Checked)
            {
                string sData = "数据项名";
                ExcelHelper.InsertRange(range0, rdoAcross.Checked, sData, sValues);
            }
            else
            {
                ExcelHelper.InsertRange(range0, rdoAcross.Checked, sValues);
            }
        }
        catch (Exception ex)
        {
          statusLeft.Text = ex.Message.Length > 40 ? ex.Message.Substring(0, 40) : ex.Message;
        }
        }
        private void mnuInsertSubClassName_Click(object sender, EventArgs e)
        {
          try
          {
            CheckWorkbook();
            ExcelHelper.ClearCache();
            Range range0 = vExcelApp.ActiveCell;
            // The combo text is written as shown, and the caption choice follows
            // chkIncludeAcctTitle here.
            string sValue = cboAcctSubClass.Text;
            if (chkIncludeAcctTitle.Checked)
            {
                string sData = "核算类别";
                ExcelHelper.InsertRange(range0, rdoAcross.Checked, sData, sValue);
            }
            else
            {
                ExcelHelper.SetCellValue(range0, sValue);
            }
        }
        catch (Exception ex)
        {
          statusLeft.Text = ex.Message.Length > 40 ? ex.Message.Substring(0, 40) : ex.Message;
        }
        }
        private void mnuInsertCurrencyName_Click(object sender, EventArgs e)
        {
          try
          {
            CheckWorkbook();
            ExcelHelper.ClearCache();
            Range range0 = vExcelApp.ActiveCell;

            // The caption choice follows chkIncludeDataTitle here.
            string sValue = cboCurrency.Text;
            if (chkIncludeDataTitle.Checked)
            {
                string sData = "币种";
                ExcelHelper.InsertRange(range0, rdoAcross.Checked, sData, sValue);
            }
            else
            {
                ExcelHelper.SetCellValue(range0, sValue);
            }
        }
        catch (Exception ex)
        {
          statusLeft.Text = ex.Message.Length > 40 ? ex.Message.Substring(0, 40) : ex.Message;
        }
        }
        private void mnuUpdate_Click(object sender, EventArgs e)
        {
          try
          {
            // An empty string means no newer version was found.
            string sNewVer = CheckNewUpdate();
            if (sNewVer != "")
            {
                UpdateRalratix(sNewVer);
            }
            else
            {
                MsgBox.ShowInfo("您的会计精灵已是最新版本.");
            }
        }
        catch (Exception ex)
        {
          statusLeft.Text = ex.Message.Length > 40 ? ex.Message.Substring(0, 40) : ex.Message;
        }
        }
        private string CheckNewUpdate()
        {
            // Both strings are parsed with System.Version and compared numerically, so "2.10"
            // counts as newer than "2.9". Text that cannot be parsed throws, and mnuUpdate's catch
            // reports it.
            string sWebVer = RalratixWeb.ReadWebVersion();
            string sLocalVer = XMLTextHelper.GetLocalVersion();
            if (new Version(sWebVer).CompareTo(new Version(sLocalVer)) > 0)
            {
                return sWebVer;
            }
            else
            {
                return "";
            }
        }
        private void UpdateRalratix(string WebVer)
        {
            // The current status text is saved for the finally. DoEvents lets the downloading
            // message paint before the downloads block the UI thread.
            string StatusMsg = this.statusLeft.Text;
            statusLeft.Text = "Downloading......";
            System.Windows.Forms.Application.DoEvents();
            this.Cursor = Cursors.WaitCursor;
            try
            {
                string InstallDir = GlobalData.ADDIN_DIRECTORY;
                // Each file goes into the Updates subfolder of the add-in directory. The local
                // version record changes only after every download returns, so a failed download
                // leaves it as it was and the exception passes to mnuUpdate.
                RalratixWeb.DownloadFile("Updates/RalratixAcct.dll", InstallDir + @"\Updates\RalratixAcct.dll");
                RalratixWeb.DownloadFile("Updates/RalratixFunctions.xlam", InstallDir + @"\Updates\RalratixFunctions.xlam");
                RalratixWeb.DownloadFile("Updates/Readme.txt", InstallDir + @"\Updates\Readme.txt");
                RalratixWeb.DownloadFile("Updates/RalratixUserGuide.pdf", InstallDir + @"\Updates\RalratixUserGuide.pdf");
                RalratixWeb.DownloadFile("Updates/TechSupport.docx", InstallDir + @"\Updates\TechSupport.docx");
                RalratixWeb.DownloadFile("Updates/RalratixVer.xml", InstallDir + @"\Updates\RalratixVer.xml");
                XMLTextHelper.UpdateLocalVersion(WebVer);
                MsgBox.ShowInfo("新的会计精灵版本 " + WebVer + " 已下载成功. Excel重启时生效.");
                statusLeft.Text = "Ready";
            }
            finally
            {
                // The cursor and the saved status text are restored in every case.
                this.Cursor = Cursors.Default;
                this.statusLeft.Text = StatusMsg;
            }
        }
        private void mnuManual_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the user guide PDF from the add-in directory with the shell's default
                // program; any failure, such as a missing file, is ignored.
                System.Diagnostics.Process.Start(GlobalData.ADDIN_DIRECTORY+@"\RalratixUserGuide.pdf");
            }
            catch { }
        }
        private void mnuValid_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog is modal. After it closes, the menu item is hidden if the licence
                // status is full authorization.
                frmValidRalratix formValid = new frmValidRalratix();
                formValid.ShowDialog();
                if (ValidationHelper.LicenseStatus == LicenseStatus.FullAuthorization)
                {
                    mnuValid.Visible = false;
                }
            }
            catch (Exception ex)
            {
                MsgBox.ShowError(ex.Message);
            }
        }

        private void mnuInsertSet_Click(object sender, EventArgs e)
        {
          try
          {
            CheckWorkbook();

            #region 获取选中科目
            // Builds the same root-account list as the top-balance report: codes in order, plus a
            // code/name table.
            int TopCount = tvAcct.Nodes.Cast<TreeNode>().Count(n => !TreeviewHelper.IsSpecialNode(n));
            string[] Accts = new string[TopCount];
            //先准备科目名称表格
            string[,] AcctCellValues = new string[TopCount, 2];

            int AcctCount = 0;
            for (int i = 0; i < tvAcct.Nodes.Count; i++)
            {
                TreeNode n = tvAcct.Nodes[i];
                if (TreeviewHelper.IsSpecialNode(n))
                {
                    continue;
                }
                Accts[AcctCount] = (string)n.Tag;
                AcctCellValues[AcctCount, 0] = Accts[AcctCount];
                AcctCellValues[AcctCount, 1] = RemoveKeyFromText(n.Text, (String)n.Tag);

                AcctCount++;
            }

            #endregion
            AcctDataProvider.AllowPrepareWorkbook = false;

            vExcelApp.ScreenUpdating = false;
            ExcelHelper.ClearCache();
            #region 插入标题名称和会计期间
            //范围参数
            Range range0 = vExcelApp.ActiveCell;

            // Uses the single selected data item; with nothing selected, the cast or the Key
            // access throws and the catch reports it. Key goes into the formulas and Value into
            // the title.
            string DataItemName = ((KeyValuePair)lstDataItem.SelectedItem).Key;
            string DataItemValue = ((KeyValuePair)lstDataItem.SelectedItem).Value;
            //插入标题名
            string sTitle = "各账套一级科目" + DataItemValue + "一览表";
            ExcelHelper.SetCellValue(range0.get_Offset(0, 2), sTitle, ColorIndexTitle);
            range0 = range0.get_Offset(1, 0);

            string sCurPeriod = GetCurrentPeriod();
            string[] RelateValues;
            if (mnuIncludeCurrencyName.Checked)
            {
                RelateValues = new string[] { "会计期间", sCurPeriod, "", "币种", cboCurrency.Text };
            }
            else
            {
                RelateValues = new string[] { "会计期间", sCurPeriod };
            }

            ExcelHelper.InsertRange(range0, true, RelateValues);
            // Every formula below references this period cell, and its value is also what each
            // DataMover receives.
            string sCurPeriodAddr = ExcelHelper.GetCellAddress(range0.get_Offset(0, 1));
            ExcelHelper.SetCellColor(range0.get_Offset(0, 1), ColorIndexInput);

            range0 = range0.get_Offset(1, 0);

            #endregion

            #region 插入会计科目

            //方案名插入形式，横排插入还是竖排插入
            string[,] RelateValues2 = new string[2, 2] { { "", "" }, { "科目代码", "科目名称" } };
            // A 2x2 header with an empty first row and the two captions in the second.
            ExcelHelper.InsertRange(range0, !this.rdoAcross.Checked, ColorIndexTitle, RelateValues2);

            //Present the resultItem

            string[] AcctSetCodes = new string[cboAcctSets.Items.Count];
            // Row 0 holds each set code with an apostrophe, and row 1 holds the set name with the
            // code removed.
            string[,] AcctSetNames = new string[2, cboAcctSets.Items.Count];
            // Rows are account sets and columns are accounts, all for the one selected data item.
            string[,] RelateFormulas = new string[cboAcctSets.Items.Count, Accts.Length];
            for (int i = 0; i < cboAcctSets.Items.Count; i++)
            {
                AcctDBInfo AcctSet = (AcctDBInfo)cboAcctSets.Items[i];
                AcctSetCodes[i] = AcctSet.AcctCode;
                AcctSetNames[0, i] = "'" + AcctSetCodes[i];
                AcctSetNames[1, i] = RemoveKeyFromText(AcctSet.AcctName, AcctSet.AcctCode);

                for (int j = 0; j < Accts.Length; j++)
                {
                    RelateFormulas[i, j] = "=AcctData(\"" + Accts[j] + "\", \"" + DataItemName + "\", " + sCurPeriodAddr + ", \"" + AcctSetCodes[i] + "\", \"" + vCurrencyCode + "\")";
                }
                // Starts one background DataMover per account set, each with all accounts and only
                // the selected item; the loop does not wait for any of them.
                if (this.vAcctProvider != "模拟数据")
                {
                    DataMover DataMover = new DataMover();
                    DataMover.Accts = Accts;
                    DataMover.DataItems = new string[] { DataItemName };
                    DataMover.Period = ExcelHelper.GetCellValue(sCurPeriodAddr);
                    DataMover.AcctSetCode = AcctSetCodes[i];
                    DataMover.CurrencyCode = vCurrencyCode;
                    Thread DataMoverThread = new Thread(DataMover.GetBatchData);
                    DataMoverThread.IsBackground = true;
                    DataMoverThread.Start();
                }
            }

            // Across: the account grid starts at (0,2) and the set grid at (2,0). Down: the two
            // swap places. Formulas start at (2,2) in both layouts.
            if (this.rdoAcross.Checked)
            {
                ExcelHelper.InsertRange(range0.get_Offset(0, 2), false, ColorIndexTitle, AcctCellValues);
                ExcelHelper.InsertRange(range0.get_Offset(2, 0), false, ColorIndexTitle, AcctSetNames);
                range0 = range0.get_Offset(2, 2);
                ExcelHelper.InsertRange(range0, true, XlColorIndex.xlColorIndexNone, RelateFormulas);
            }
            else
            {
                ExcelHelper.InsertRange(range0.get_Offset(2, 0), true, ColorIndexTitle, AcctCellValues);
                ExcelHelper.InsertRange(range0.get_Offset(0, 2), true, ColorIndexTitle, AcctSetNames);
                range0 = range0.get_Offset(2, 2);
                ExcelHelper.InsertRange(range0, false, XlColorIndex.xlColorIndexNone, RelateFormulas);
            }
            #endregion
            }
            catch (Exception ex)
            {
                statusLeft.Text = ex.Message.Length > 40 ? ex.Message.Substring(0, 40) : ex.Message;
            }
            finally
            {
                AcctDataProvider.AllowPrepareWorkbook = true;
                vExcelApp.ScreenUpdating = true;
            }
        }
        private void mnuExpand_Click(object sender, EventArgs e)
        {
            tvAcct.ExpandAll();
        }

        private void mnuCollapse_Click(object sender, EventArgs e)
        {
            tvAcct.CollapseAll();
        }

        private void mnuSelectAll_Click(object sender, EventArgs e)
        {
            try
            {
                // Selects every node, then expands the tree; any exception is swallowed.
                TreeviewHelper.SelectAllNodes(tvAcct);
                tvAcct.ExpandAll();
            }
            catch { }
        }

        private void mnuSelectChildren_Click(object sender, EventArgs e)
        {
            try
            {
                // With no node selected, curNode is null and the resulting exception is swallowed
                // by the empty catch.
                TreeNode curNode = tvAcct.SelectedNode;
                TreeviewHelper.SelectChildNodes(curNode);
                curNode.ExpandAll();
            }
            catch { }
        }

        private void mnuOpen_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog starts in the Templates subfolder of the add-in directory, and
                // clearing FileName stops a previous choice from being prefilled.
                openFileDialog1.InitialDirectory = GlobalData.ADDIN_DIRECTORY + @"\Templates";
                openFileDialog1.DefaultExt = "xlsx";
                openFileDialog1.FileName = "";
                openFileDialog1.Filter = "Excel 2007 工作簿|*.xlsx|Excel 99-2003 工作簿|*.xls";
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    string fileSelected = openFileDialog1.FileName;
                    // Type.Missing fills each optional parameter of Workbooks.Open so Excel's
                    // defaults apply; a failure to open is ignored.
                    vExcelApp.Workbooks.Open(fileSelected,
                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                }
            }
            catch { }
        }
    }
}
