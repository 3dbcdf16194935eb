/*
 * Drives the panel's formula-insert button, layout menus, cell context menu and save/open
 * commands, then checks the formulas written to the active sheet. Accounts, data items and periods
 * are picked on panel controls. Insert then selects a target cell and clicks btnInsertFormula. Row
 * reads a row's formulas as text. Fx builds the AcctData call expected for a literal account, item
 * and period, always with account set "1" and currency "*". Period reads the panel's absolute
 * period list, so expectations follow whatever periods the panel offers rather than fixed dates.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Ralratix.AcctAddIn.AutoFormulaMaker;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Ralratix.AcctAddIn.Tests
{
    public class PanelFormulaTests
    {
        /// <summary>
        /// Type.Missing fills the optional parameters of the Excel COM calls.
        /// </summary>
        private static readonly object M = Type.Missing;

        [Fact]
        public void InsertFormulaWritesAccountsByPeriodsWithTitlesAndFigures()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                h.SelectAccounts("1001", "4001");
                // Index 9 is the closing-balance item; its title and the QM code in the formulas
                // below confirm this.
                h.SelectItems("lstDataItem", 9);
                h.Ctl<RadioButton>("rdoAbsPeriod").Checked = true;
                h.SelectItems("lstAbsPeriod", 0, 1);
                string p0 = Period(h, 0), p1 = Period(h, 1);

                // Two accounts by two periods with one item: the item goes in the title row,
                // periods run across row 2, and each account gets its own row.
                Insert(h, "A1");

                Assert.Equal(new[] { "数据项名：", "期末余额", "", "" }, Row(h, 1, 4));
                Assert.Equal(new[] { "科目代码", "科目名称", p0, p1 }, Row(h, 2, 4));
                Assert.Equal(new[] { "1001", "库存现金", Fx("1001", "QM", p0), Fx("1001", "QM", p1) }, Row(h, 3, 4));
                Assert.Equal(new[] { "4001", "实收资本", Fx("4001", "QM", p0), Fx("4001", "QM", p1) }, Row(h, 4, 4));
                // Each written formula must calculate to a number, not to "$" or "?".
                foreach (string cell in new[] { "C3", "D3", "C4", "D4" })
                    Assert.IsType<double>(h.Cell(cell).Value2);
                Assert.Equal(GlobalData.NUMBER_FORMAT, h.Cell("D4").NumberFormat);
            }
        }

        [Fact]
        public void DataItemsByAccountsAcrossIsTheTransposeOfDown()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                h.SelectAccounts("1001", "4001");
                // Items 2 and 3 are the debit and credit movement items, JF and DF in the
                // formulas.
                h.SelectItems("lstDataItem", 2, 3);
                h.Ctl<RadioButton>("rdoAbsPeriod").Checked = true;
                string p0 = Period(h, 0);

                Insert(h, "A1");
                // With one period, the period goes into the title row, and accounts by items form
                // the table. In the default direction items run across and accounts run down.
                Assert.Equal(new[] { "会计期间：", p0 }, Row(h, 1, 2));
                Assert.Equal(new[] { "科目代码", "科目名称", "借方发生额", "贷方发生额" }, Row(h, 2, 4));
                Assert.Equal(new[] { "4001", "实收资本", Fx("4001", "JF", p0), Fx("4001", "DF", p0) }, Row(h, 4, 4));
                Assert.IsType<double>(h.Cell("D4").Value2);
                string[][] down = { Row(h, 2, 4), Row(h, 3, 4), Row(h, 4, 4) };

                // Switching to across swaps the table's axes, with the same title row above.
                h.Ctl<RadioButton>("rdoAcross").Checked = true;
                Insert(h, "A1");
                // down[i][j] came from row 2+i, column j. Across must put it at row 2+j, column i;
                // for example, the header at C2 (i=0, j=2) must reappear at A4.
                for (int i = 0; i < 3; i++)
                    for (int j = 0; j < 4; j++)
                        Assert.Equal(down[i][j], h.Formula(Addr(2 + j, i)));
            }
        }

        [Fact]
        public void CellReferencesGoIntoTheFormulaAndScaleMultipliesIt()
        {
            using (AddInHarness h = new AddInHarness())
            {
                // Adds one worksheet, renamed Sheet2, to hold the account-set cell (A1) and the
                // period cell (A2). Sheet1 is then reactivated so the insert lands there.
                Excel.Worksheet sheet2 = (Excel.Worksheet)h.App.Worksheets.Add(M, M, 1, M);
                sheet2.Name = "Sheet2";
                sheet2.get_Range("A1", M).Formula = "1";
                sheet2.get_Range("A2", M).Formula = "=AcctMonth(-1)";
                ((Excel.Worksheet)h.App.Worksheets["Sheet1"]).Activate();
                h.Cell("B1").Formula = "1001";
                h.OpenPanel();
                // Account, account set and period are all taken from cells: B1 on the active sheet
                // and A1 and A2 on Sheet2. The scale is 0.001.
                h.Ctl<CheckBox>("chkAcctByCell").Checked = true;
                h.Ctl<TextBox>("txtAcctByCell").Text = "B1";
                h.Ctl<CheckBox>("chkAcctSetByCell").Checked = true;
                h.Ctl<TextBox>("txtAcctSetByCell").Text = "A1";
                h.Ctl<ComboBox>("cboAcctSetSheet").SelectedItem = "Sheet2";
                h.Ctl<CheckBox>("chkDateByCell").Checked = true;
                h.Ctl<TextBox>("txtDateByCell").Text = "A2";
                h.Ctl<ComboBox>("cboDateSheet").SelectedItem = "Sheet2";
                h.Ctl<ComboBox>("cboScale").SelectedItem = "0.001";

                Insert(h, "A3");

                // The period header becomes a reference to Sheet2's period cell, quoted with the
                // sheet name.
                Assert.Equal(new[] { "科目代码", "科目名称", "='Sheet2'!A2" }, Row(h, 4, 3));
                // Each argument is a cell reference instead of a literal, and the chosen scale is
                // appended as "*0.001".
                Assert.Equal(new[] { "=B1", "=AcctName(B1, \"1\")",
                    "=AcctData(B1, \"QCJ\", 'Sheet2'!A2, 'Sheet2'!A1, \"*\")*0.001" }, Row(h, 5, 3));
                // AcctMonth(-1) shows the previous month as yyyyMM, and "=B1" shows the account
                // code.
                Assert.Equal(new[] { DateTime.Now.AddMonths(-1).ToString("yyyyMM"), "1001" }, new[] { h.Text("C4"), h.Text("A5") });
                double figure = (double)h.Cell("C5").Value2;
                // The scaled figure must stay within 0 to 100.
                Assert.InRange(figure, 0.0, 100.0);
            }
        }

        [Fact]
        public void PeriodsComeFromRelativeAbsoluteAndRangeChoices()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                h.SelectAccounts("1001");
                // With both titles off, row 1 holds only periods and row 2 holds only the
                // formulas.
                h.Ctl<CheckBox>("chkIncludeAcctTitle").Checked = false;
                h.Ctl<CheckBox>("chkIncludeDataTitle").Checked = false;

                // Relative items 0 and 1 become AcctMonth(0) and AcctMonth(-1). Their shown values
                // equal absolute list items 0 and 1.
                h.SelectItems("lstRelativePeriod", 0, 1);
                Insert(h, "A1");
                Assert.Equal(new[] { "=AcctMonth(0)", "=AcctMonth(-1)" }, Row(h, 1, 2));
                Assert.Equal(new[] { Period(h, 0), Period(h, 1) }, new[] { h.Text("A1"), h.Text("B1") });
                // With relative periods the AcctData period argument is the offset as a quoted
                // string, "0" or "-1".
                Assert.Equal(new[] { Fx("1001", "QCJ", "0"), Fx("1001", "QCJ", "-1") }, Row(h, 2, 2));
                Assert.IsType<double>(h.Cell("B2").Value2);

                h.Ctl<RadioButton>("rdoAbsPeriod").Checked = true;
                // Items 0 and 2 skip item 1, so only the chosen periods are written.
                h.SelectItems("lstAbsPeriod", 0, 2);
                Insert(h, "A4");
                Assert.Equal(new[] { Period(h, 0), Period(h, 2) }, Row(h, 4, 2));
                Assert.Equal(Fx("1001", "QCJ", Period(h, 2)), h.Formula("B5"));

                int year = DateTime.Now.Year;
                // The range runs from November of last year to February of this year, which gives
                // four months across the year boundary with zero-padded months: yyyy11, yyyy12,
                // then yyyy01 and yyyy02 of the new year.
                h.Ctl<RadioButton>("rdoAbsRange").Checked = true;
                h.Ctl<ComboBox>("cboStartYear").SelectedItem = (year - 1).ToString();
                h.Ctl<ComboBox>("cboStartMonth").SelectedItem = "11";
                h.Ctl<ComboBox>("cboEndYear").SelectedItem = year.ToString();
                h.Ctl<ComboBox>("cboEndMonth").SelectedItem = "2";
                Insert(h, "A7");
                string[] months = { (year - 1) + "11", (year - 1) + "12", year + "01", year + "02" };
                Assert.Equal(months, Row(h, 7, 4));
                Assert.Equal(Fx("1001", "QCJ", year + "02"), h.Formula("D8"));

                // btnSwitch reverses the period order for the next insert.
                Ui.Run(() => h.Ctl<Button>("btnSwitch").PerformClick());
                Insert(h, "A10");
                Assert.Equal(months.Reverse().ToArray(), Row(h, 10, 4));
            }
        }

        [Fact]
        public void InsertFormulaRefusesIncompleteOrThreeDimensionalChoicesWithoutWriting()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                // An empty selection list means no account is selected.
                h.Ctl<TreeViewMS>("tvAcct").SelectedNodes = new ArrayList();
                Refused(h, "必须选定至少一个科目");

                h.SelectAccounts("1001", "4001");
                h.Ctl<ListBox>("lstDataItem").ClearSelected();
                Refused(h, "必须选定至少一个数据项");

                h.SelectItems("lstDataItem", 0, 1);
                h.Ctl<ListBox>("lstRelativePeriod").ClearSelected();
                Refused(h, "必须选定至少一个会计期间");

                h.SelectItems("lstRelativePeriod", 0, 1);
                // Two accounts, two items and two periods would need three dimensions, so the
                // insert is refused.
                Refused(h, "公式只能 2维插入。不支持同时选定多科目、多数据项、多会计期.");

                h.Ctl<CheckBox>("chkAcctByCell").Checked = true;
                // The by-cell option is on, but no cell reference is given.
                h.Ctl<TextBox>("txtAcctByCell").Text = "";
                Refused(h, "必须指定会计科目所引用的单元");

                // One message per refusal, and nothing else was shown.
                Assert.Equal(5, Ui.Messages.Count);
            }
        }

        [Fact]
        public void CancelLeavesThePanelReadyAndToolbarUndoRestoresWhatTheInsertOverwrote()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                // C3 holds a value the insert will overwrite, so undo can be checked against it.
                h.Cell("C3").Formula = "old";
                Button insert = h.Ctl<Button>("btnInsertFormula");
                Button cancel = h.Ctl<Button>("btnCancelFormula");
                // The buttons are put into the in-progress state by hand; Cancel must restore the
                // ready state.
                insert.Visible = false;
                cancel.Visible = true;
                Ui.Run(() => cancel.PerformClick());
                Assert.True(insert.Visible);
                Assert.False(cancel.Visible);

                h.SelectAccounts("1001");
                Insert(h, "A1");
                Assert.StartsWith("=AcctData(\"1001\"", h.Formula("C3"));
                // The insert colours the header row; ColorIndex 37 on A2 is the mark that undo
                // must remove.
                Assert.Equal(37, h.Cell("A2").Interior.ColorIndex);

                ToolBar bar = h.Ctl<ToolBar>("toolBar1");
                // ToolBar has no click method for a single button, so its protected OnButtonClick
                // is invoked through reflection with the undo button.
                MethodInfo click = typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic);
                Ui.Run(() => click.Invoke(bar, new object[] { new ToolBarButtonClickEventArgs(h.Ctl<ToolBarButton>("tbtnUndo")) }));

                Assert.Equal("old", h.Formula("C3"));
                Assert.Equal("General", h.Cell("C3").NumberFormat);
                Assert.Equal(new[] { "", "", "" }, Row(h, 2, 3));
                // -4142 is Excel's xlColorIndexNone, so the header colour is gone along with the
                // values and number format.
                Assert.Equal(-4142, h.Cell("A2").Interior.ColorIndex);
            }
        }

        [Fact]
        public void TopBalanceLayoutListsTopAccountsWithSixItemsAndTotals()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                SearchTree(h, "现金");
                h.Ctl<RadioButton>("rdoAbsPeriod").Checked = true;
                string p0 = Period(h, 0);
                h.Cell("A1").Select();
                // The template menu writes nothing at A1 itself; the layout comes from the next
                // menu item.
                h.ClickMenu("mnuInsertTemplate");
                Assert.Equal("", h.Formula("A1"));
                h.ClickMenu("mnuInsertTopBalance");

                Assert.Equal("一级科目汇总表", h.Formula("D1"));
                // The account set goes in B2 and the period in F2, and every formula below refers
                // to those two cells.
                Assert.Equal(new[] { "账套", "1", "=AcctSetName(B2)", "", "会计期间", p0 }, Row(h, 2, 6));
                Assert.Equal("模拟数据", h.Text("C2"));
                Assert.Equal(new[] { "科目代码", "科目名称", "期初借方余额" }, Row(h, 3, 3));
                Assert.Equal("期末贷方余额", h.Formula("H3"));
                Assert.Equal(new[] { "1001", "库存现金", "=AcctData(\"1001\", \"QCJ\", F2, B2, \"*\")" }, Row(h, 4, 3));
                Assert.IsType<double>(h.Cell("C4").Value2);
                // Rows 4 to 10 hold the seven top-level accounts, ending with 6602.
                Assert.Equal("6602", h.Formula("A10"));
                Assert.Equal("=AcctData(\"6602\", \"QMD\", F2, B2, \"*\")", h.Formula("H10"));
                // The total row sits directly below the last account and sums C4:C10.
                Assert.Equal(new[] { "合计", "=SUM(C4:C10)" }, new[] { h.Formula("B11"), h.Formula("C11") });
                // The SUM must equal the sum of the seven figures to 6 decimal places.
                Assert.Equal(Enumerable.Range(4, 7).Sum(r => (double)h.Cell("C" + r).Value2), (double)h.Cell("C11").Value2, 6);
            }
        }

        [Fact]
        public void AcctVaryLayoutPointsFormulasAtItsAccountSetAndPeriodCellsWithOrWithoutCurrency()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                h.SelectAccounts("1001");
                h.Ctl<RadioButton>("rdoAbsPeriod").Checked = true;
                h.SelectItems("lstAbsPeriod", 0, 1);
                string p0 = Period(h, 0), p1 = Period(h, 1);
                h.Cell("A1").Select();
                h.ClickMenu("mnuInsertAcctVary");

                Assert.Equal("科目变动汇总表", h.Formula("D1"));
                // The account code sits in F2, and each formula takes the period from its own row
                // in column A.
                Assert.Equal(new[] { "账套", "1", "=AcctSetName(B2)", "", "会计科目", "1001", "=AcctName(F2, \"1\")" }, Row(h, 2, 7));
                Assert.Equal(new[] { "会计期间", "期初借方余额" }, Row(h, 3, 2));
                Assert.Equal(new[] { p0, "=AcctData(F2, \"QCJ\", A4, B2, \"*\")" }, Row(h, 4, 2));
                // The last item column, G, holds the closing credit balance QMD.
                Assert.Equal("=AcctData(F2, \"QMD\", A5, B2, \"*\")", h.Formula("G5"));
                Assert.Equal(p1, h.Formula("A5"));
                Assert.IsType<double>(h.Cell("B4").Value2);

                // With the currency name included, the layout changes: the account row comes
                // first, and the set row carries the currency in F and G.
                h.ClickMenu("mnuIncludeCurrencyName");
                h.Cell("A20").Select();
                h.ClickMenu("mnuInsertAcctVary");
                // The insert started at A20, so row 21 is the first row below the title.
                Assert.Equal(new[] { "会计科目", "1001", "=AcctName(B21, \"1\")" }, Row(h, 21, 3));
                Assert.Equal(new[] { "账套", "1", "=AcctSetName(B22)", "", "", "币种", "* 本位币" }, Row(h, 22, 7));
                // Formulas now refer to B21 for the account and B22 for the set.
                Assert.Equal(new[] { p0, "=AcctData(B21, \"QCJ\", A24, B22, \"*\")" }, Row(h, 24, 2));
                Assert.IsType<double>(h.Cell("B24").Value2);
            }
        }

        [Fact]
        public void AcctSumLayoutHasOneRowPerAccountSet()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                h.SelectAccounts("1001");
                h.Ctl<RadioButton>("rdoAbsPeriod").Checked = true;
                string p0 = Period(h, 0);
                h.Cell("A1").Select();
                h.ClickMenu("mnuInsertAcctSum");

                Assert.Equal("科目分账套汇总表", h.Formula("D1"));
                Assert.Equal(new[] { "会计科目", "1001", "=AcctName(B2, \"1\")" }, Row(h, 2, 3));
                Assert.Equal(new[] { "会计期间", p0 }, Row(h, 3, 2));
                Assert.Equal(new[] { "账套代码", "账套名称", "期初借方余额" }, Row(h, 4, 3));
                // In this layout each account-set row passes the set code as a literal rather than
                // a cell reference.
                Assert.Equal(new[] { "1", "模拟数据", "=AcctData(B2, \"QCJ\", B3, \"1\", \"*\")" }, Row(h, 5, 3));
                // The set code is stored as text "1", not as the number 1.
                Assert.Equal("1", h.Cell("A5").Value2);
                Assert.Equal("=AcctData(B2, \"QMD\", B3, \"1\", \"*\")", h.Formula("H5"));
                Assert.IsType<double>(h.Cell("C5").Value2);
            }
        }

        [Fact]
        public void SetLayoutListsTopAccountsByAccountSetForTheSelectedItem()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                SearchTree(h, "现金");
                h.SelectItems("lstDataItem", 9);
                h.Ctl<RadioButton>("rdoAbsPeriod").Checked = true;
                string p0 = Period(h, 0);
                h.Cell("A1").Select();
                h.ClickMenu("mnuInsertSet");

                Assert.Equal("各账套一级科目期末余额一览表", h.Formula("C1"));
                Assert.Equal(new[] { "会计期间", p0 }, Row(h, 2, 2));
                // The set code sits above its column in row 3, with the set name in the header row
                // below it.
                Assert.Equal(new[] { "", "", "1" }, Row(h, 3, 3));
                Assert.Equal("1", h.Cell("C3").Value2);
                Assert.Equal(new[] { "科目代码", "科目名称", "模拟数据" }, Row(h, 4, 3));
                // Accounts run down from row 5, with one column per account set.
                Assert.Equal(new[] { "1001", "库存现金", "=AcctData(\"1001\", \"QM\", B2, \"1\", \"*\")" }, Row(h, 5, 3));
                Assert.Equal(new[] { "6602", "管理费用", "=AcctData(\"6602\", \"QM\", B2, \"1\", \"*\")" }, Row(h, 11, 3));
                Assert.IsType<double>(h.Cell("C5").Value2);
                // Nothing is written below row 11, the seventh account row.
                Assert.Equal("", h.Formula("C12"));
            }
        }

        [Fact]
        public void CellMenuRefreshesAndExplainsAndGoesAwayWithThePanel()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.Cell("A1").Formula = Fx("1001", "QM", "202403");
                h.OpenPanel();
                // The formula was written before the panel opened, and it still shows "$" until a
                // refresh.
                h.WaitForExcelEvents();
                Assert.Equal("$", h.Text("A1"));

                CommandBar bar = h.App.CommandBars["Cell"];
                Assert.True(h.App.RightClick(h.Cell("A1")));
                // The add-in's four entries are the only controls on the Cell bar, in this order.
                Assert.Equal(new[] { "全表刷新", "仅保存结果", "公式说明", "取消插入" },
                    bar.Controls.Cast<CommandBarControl>().Select(c => c.Caption).ToArray());
                // The whole-sheet refresh recalculates A1 into a figure.
                Execute(bar, "全表刷新");
                Assert.IsType<double>(h.Cell("A1").Value2);

                h.App.RightClick(h.Cell("A1"));
                // A second right-click still gives four entries, so the entries are not added
                // again on each click.
                Assert.Equal(4, bar.Controls.Count);
                Execute(bar, "公式说明");
                frmFormulaExplain explain = Application.OpenForms.OfType<frmFormulaExplain>().Single();
                string text = AddInHarness.Field<TextBox>(explain, "txtExplain").Text;
                Assert.Contains("科目：1001 模拟科目", text);
                Assert.Contains("数据项：QM 期末余额", text);
                Assert.Contains("期间：202403", text);
                Assert.Contains("账套：1 模拟数据", text);

                // Closing the panel removes every entry from the Cell bar.
                Ui.Run(() => h.Panel.Close());
                Assert.Equal(0, bar.Controls.Count);
            }
        }

        [Fact]
        public void CellMenuUndoesTheInsertAndSavesAValuesOnlyWorkbook()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                h.WaitForExcelEvents();
                CommandBar bar = h.App.CommandBars["Cell"];
                h.Cell("C3").Formula = "old";
                h.SelectAccounts("1001");
                Insert(h, "A1");
                h.App.RightClick(h.Cell("C3"));
                // Undoing from the cell menu restores C3 and clears the title in A1.
                Execute(bar, "取消插入");
                Assert.Equal("old", h.Formula("C3"));
                Assert.Equal("", h.Formula("A1"));

                Insert(h, "A1");
                double figure = (double)h.Cell("C3").Value2;
                string path = Path.Combine(AddInHarness.WorkDir, "values.xlsx");
                File.Delete(path);
                h.App.RightClick(h.Cell("C3"));
                // The save dialog is answered with the path, and the values-only copy is written
                // there.
                Execute(bar, "仅保存结果", d => Ui.ChooseFile(d, path));

                Excel.Workbook saved = h.App.Workbooks.Open(path, M, M, M, M, M, M, M, M, M, M, M, M, M, M);
                Excel.Range cell = ((Excel.Worksheet)saved.Worksheets[1]).get_Range("C3", M);
                // The saved C3 holds the figure as a constant; its formula text is just the
                // number.
                Assert.Equal(figure, cell.Value2);
                Assert.Equal(figure.ToString(System.Globalization.CultureInfo.InvariantCulture), cell.Formula);
                Assert.Equal("数据项名：", ((Excel.Worksheet)saved.Worksheets[1]).get_Range("A1", M).Formula);

                string older = Path.Combine(AddInHarness.WorkDir, "values.xls");
                File.Delete(older);
                SaveFileDialog dialog = h.Ctl<SaveFileDialog>("saveFileDialog1");
                dialog.FileName = "";
                // Filter index 2 picks the second save type, which the format check shows is
                // xlExcel8 (.xls).
                dialog.FilterIndex = 2;
                h.ClickMenu("mnuSaveValueOnly", d => Ui.ChooseFile(d, older));
                Assert.Equal(Excel.XlFileFormat.xlExcel8, h.App.ActiveWorkbook.FileFormat);

                // Holding the file with FileShare.None makes the next save fail.
                using (new FileStream(older, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    Ui.Messages.Clear();
                    dialog.FileName = "";
                    h.ClickMenu("mnuSaveValueOnly", d => Ui.ChooseFile(d, older));
                    // The failure message names the path, and DisplayAlerts is back on afterwards.
                    Assert.Contains(older, Ui.Messages.Last());
                    Assert.True(h.App.DisplayAlerts);
                }
            }
        }

        [Fact]
        public void RemovePathAsksThenStripsTheAddInPathAndRecalculates()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                // The formula is prefixed with an add-in workbook path, which Excel cannot resolve
                // here.
                string withPath = "='D:\\x\\RalratixFunctions.xlam'!" + Fx("1001", "QM", "202403").Substring(1);
                h.Cell("A1").Formula = "='Sheet1'!C5+" + withPath.Substring(1);
                h.Cell("A2").Formula = withPath;
                h.Cell("B2").Formula = withPath.Replace("QM", "JF");
                // The unresolvable path shows as "#NAME?" until the path is removed.
                Assert.Equal("#NAME?", h.Text("A2"));

                try
                {
                    // Answering No to the prompt leaves every formula as it was. The finally block
                    // resets the answer to Yes even if the assertion fails.
                    Ui.Answer = DialogResult.No;
                    h.ClickMenu("mnuRemovePath");
                    Assert.Equal(withPath, h.Formula("A2"));
                }
                finally
                {
                    Ui.Answer = DialogResult.Yes;
                }
                h.ClickMenu("mnuRemovePath");

                // Two messages are recorded across the two runs.
                Assert.Equal(2, Ui.Messages.Count);
                // The path is stripped even inside a compound formula, while the ordinary sheet
                // reference is kept.
                Assert.Equal("='Sheet1'!C5+" + Fx("1001", "QM", "202403").Substring(1), h.Formula("A1"));
                Assert.Equal(Fx("1001", "QM", "202403"), h.Formula("A2"));
                Assert.Equal(Fx("1001", "JF", "202403"), h.Formula("B2"));
                Assert.IsType<double>(h.Cell("A2").Value2);
            }
        }

        [Fact]
        public void OpenTemplateMakesTheWorkbookActiveWithFunctionPathsRemoved()
        {
            using (AddInHarness h = new AddInHarness())
            {
                string path = Path.Combine(AddInHarness.WorkDir, "template.xlsx");
                File.Delete(path);
                // A separate Excel instance writes the template, so the harness's application only
                // ever opens it.
                Excel.Application other = new Excel.Application();
                Excel.Workbook book = other.Workbooks.Add(M);
                ((Excel.Worksheet)book.ActiveSheet).get_Range("B2", M).Formula =
                    "='C:\\Other\\RalratixFunctions.xlam'!" + Fx("1001", "QM", "202403").Substring(1);
                book.SaveAs(path, M, M, M, M, M, Excel.XlSaveAsAccessMode.xlNoChange, M, M, M, M, M);

                h.OpenPanel();
                h.WaitForExcelEvents();
                h.ClickMenu("mnuOpen", d => Ui.ChooseFile(d, path));

                // The template opens as a second workbook and becomes active, with the foreign
                // path stripped from its formula.
                Assert.Equal(2, h.App.Workbooks.Count);
                Assert.Equal("template.xlsx", h.App.ActiveWorkbook.Name);
                Assert.Equal(Fx("1001", "QM", "202403"), h.Formula("B2"));
                Assert.IsType<double>(h.Cell("B2").Value2);
            }
        }

        private static string Fx(string acct, string item, string period)
        {
            // For example, Fx("1001", "QM", "x") gives =AcctData("1001", "QM", "x", "1", "*").
            return "=AcctData(\"" + acct + "\", \"" + item + "\", \"" + period + "\", \"1\", \"*\")";
        }

        private static string Period(AddInHarness h, int index)
        {
            // Items are cast to string, so the list must hold period strings.
            return (string)h.Ctl<ListBox>("lstAbsPeriod").Items[index];
        }

        private static string Addr(int row, int col)
        {
            // Maps a zero-based column to a single letter, so it covers only A to Z; for example,
            // Addr(3, 2) gives "C3".
            return ((char)('A' + col)).ToString() + row;
        }

        private static string[] Row(AddInHarness h, int row, int cols)
        {
            // Returns the formula text of the first cols cells in the row, blank cells as "".
            return Enumerable.Range(0, cols).Select(c => h.Formula(Addr(row, c))).ToArray();
        }

        /// <summary>
        /// A search adds a second special top-level node (搜索结果) beside 常用.
        /// </summary>
        private static void SearchTree(AddInHarness h, string text)
        {
            h.Ctl<TextBox>("txtSearch").Text = text;
            Ui.Run(() => h.Ctl<Button>("btnSearch").PerformClick());
            // The count of nine top-level nodes after the search is the condition the layout tests
            // depend on.
            Assert.Equal(9, h.Ctl<TreeViewMS>("tvAcct").Nodes.Count);
        }

        private static void Insert(AddInHarness h, string cell)
        {
            // The selected cell is where the panel writes its block.
            h.Cell(cell).Select();
            Ui.Run(() => h.Ctl<Button>("btnInsertFormula").PerformClick());
        }

        private static void Refused(AddInHarness h, string message)
        {
            Insert(h, "A1");
            Assert.Equal(message, Ui.Messages.Last());
            // A used range of only $A$1 proves that the refused insert wrote nowhere on the sheet.
            Assert.Equal("$A$1", h.Sheet.UsedRange.get_Address(M, M, Excel.XlReferenceStyle.xlA1, M, M));
            Assert.Equal("", h.Formula("A1"));
        }

        private static void Execute(CommandBar bar, string caption, Action<Form> onDialog = null)
        {
            // The control is found by caption, and onDialog handles any dialog that Execute opens.
            CommandBarControl control = bar.Controls[caption];
            Ui.Run(() => control.Execute(), onDialog);
        }
    }
}
