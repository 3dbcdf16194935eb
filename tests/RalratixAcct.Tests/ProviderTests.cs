/*
 * Drives the add-in panel through AddInHarness against a TdsServer started per test over the
 * sample databases, for the Kingdee provider and both Yonyou providers. Each test starts its own
 * server, stores a connection for one provider and opens the panel. It then works the lists,
 * account tree, sub-ledger tab, worksheet formulas and menus, checking cell values and texts and
 * usually that Ui.Messages stays empty. The helpers build AcctData calls for period 202403 and
 * account set 001, write them down column A, and set the panel to an absolute period with chosen
 * data items. Some tests stop the server and clear SQL pools, so any figure after that can only
 * come from the add-in's own cache.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SqlServerStandIn;
using Xunit;

namespace Ralratix.AcctAddIn.Tests
{
    /// <summary>
    /// 金蝶 and 用友 providers against the SQL Server stand-in and the sample databases
    /// (tests/data/README.md): lists, sub-ledger tab, figures, 全表刷新, prefetch, 核算项目汇总表, expired cap.
    /// </summary>
    public class ProviderTests
    {
        /// <summary>
        /// Positions in lstDataItem, passed to SetPeriodAndItems; with QM selected, the inserted
        /// formula carries the "QM" item code, as the cross-mode and prefetch tests show.
        /// </summary>
        private const int QM = 9, JL = 6;

        [Fact]
        public void KingdeeListsItsAccountSetChartWithLevelsAndSubLedgerMarkAndCurrencies()
        {
            // Nested usings dispose the harness before the server, so the panel closes while the
            // server is still up.
            using (TdsServer server = StartServer())
            using (AddInHarness h = Open(server, "金蝶K3"))
            {
                // The title names the chosen provider. Kingdee account sets have no year, so the
                // year list holds one placeholder and stays disabled.
                Assert.Equal("*会计精灵 -- 金蝶K3", h.Panel.Text);
                Assert.Equal(new[] { "演示公司" }, Texts(h.Ctl<ComboBox>("cboAcctSets").Items));
                Assert.Equal("001", ((AcctDBInfo)h.Ctl<ComboBox>("cboAcctSets").SelectedItem).AcctCode);
                Assert.Equal(new[] { "N/A" }, Texts(h.Ctl<ComboBox>("cboAcctSetYear").Items));
                Assert.False(h.Ctl<ComboBox>("cboAcctSetYear").Enabled);
                // Kingdee codes nest with dots. Here 1122 alone must end its node text with ">",
                // while 1001 and 6602 must not.
                AssertChart(h, "1002", "1002.01", "1002.01.01", new[] { "1122" }, new[] { "1001", "6602" });
                Assert.Equal(new[] { "* 本位币", "RMB 人民币", "USD 美元" }, Texts(h.Ctl<ComboBox>("cboCurrency").Items));
                Assert.Empty(Ui.Messages);
            }
        }

        [Theory]
        [InlineData("用友U8")]
        [InlineData("用友通")]
        public void YonyouListsItsAccountSetYearsChartAndCurrencies(string provider)
        {
            using (TdsServer server = StartServer())
            using (AddInHarness h = Open(server, provider))
            {
                Assert.Equal(new[] { "演示公司" }, Texts(h.Ctl<ComboBox>("cboAcctSets").Items));
                // Yonyou account sets are per year, so the year combo is enabled and lists the
                // sample year.
                Assert.Equal(new[] { "2024" }, Texts(h.Ctl<ComboBox>("cboAcctSetYear").Items));
                Assert.True(h.Ctl<ComboBox>("cboAcctSetYear").Enabled);
                // Yonyou codes nest by length without separators, and 6602 carries the ">" mark
                // here that it lacks under Kingdee.
                AssertChart(h, "1002", "100201", "10020101", new[] { "1122", "6602" }, new[] { "1001", "2202" });
                ComboBox currency = h.Ctl<ComboBox>("cboCurrency");
                // Currencies are KeyValuePair items with the empty key first and selected, whereas
                // Kingdee lists plain texts and uses "*".
                Assert.Equal(new[] { "", "美元" }, currency.Items.Cast<KeyValuePair>().Select(c => c.Key));
                Assert.Equal("", ((KeyValuePair)currency.SelectedItem).Key);
                Assert.Empty(Ui.Messages);
            }
        }

        [Fact]
        public void KingdeeFiguresForEachKindOfDataItem()
        {
            using (TdsServer server = StartServer())
            using (AddInHarness h = Open(server, "金蝶K3"))
            {
                // Values come back in call order, one per row of column A, so each expected value
                // pairs with the call at the same position.
                object[] values = Compute(h,
                    Data("1001", "QM", "*"), Data("2202", "QMD", "*"),
                    Data("6001", "SY", "*"), Data("6602", "SYL", "*"), Data("1001", "SY", "*"),
                    Data("2202", "NC", "*"),
                    Data("1001", "JFW", "RMB"), Data("6001", "DFW", "RMB"), Data("1122-001-01.001", "JFW", "RMB"),
                    Data("1122-001-01.001", "QM", "*"), Data("1122-001-01", "QM", "*"), Data("1122-002-02", "JF", "*"),
                    "AcctName(\"1002.01.01\", \"001\", 1)", "AcctName(\"1122-001-01.001\", \"001\", 0)",
                    "AcctName(\"1122-001\", \"001\", 0)", "AcctSetName(\"001\")", Data("1001", "XX", "*"));

                // Sub-ledger codes add class and item codes to the account with dashes; the
                // unknown item code "XX" yields "?".
                Assert.Equal(new object[] { 6199.5, 11500.0, 11000.0, 8800.5, 0.0, 15000.0, 500.0, 2500.0, 2000.0,
                    9000.0, 27000.0, 5000.0, "银行存款_工商银行_基本户", "应收账款-客户-甲公司", "应收账款-客户", "演示公司", "?" }, values);
            }
        }

        [Fact]
        public void YonyouFiguresForEachKindOfDataItem()
        {
            using (TdsServer server = StartServer())
            using (AddInHarness h = Open(server, "用友U8"))
            {
                // Yonyou calls pass an empty currency. "1122-C-001#D-01" joins two class/item
                // pairs with "#" to ask for a cross figure.
                object[] values = Compute(h,
                    Data("1001", "QM", ""), Data("2202", "QMD", ""),
                    Data("1001", "JL", ""), Data("6001", "DL", ""),
                    Data("2202", "NC", ""),
                    Data("1001", "JFW", ""), Data("6001", "DFW", ""), Data("1001", "DFW", ""), Data("1122-C-001", "JFW", ""),
                    Data("1122-C-001", "QM", ""), Data("1122-D-01", "QM", ""), Data("6602-00-02", "QM", ""),
                    Data("1122-C-001#D-01", "QM", ""),
                    "AcctName(\"10020101\", \"001\", 1)", "AcctName(\"1122-C-001\", \"001\", 0)",
                    "AcctSetName(\"001\")", Data("1001", "SY", ""));

                // "SY", which Kingdee answers, is not a Yonyou item and yields "?" in the last
                // position.
                Assert.Equal(new object[] { 6199.5, 11500.0, 3500.0, 25000.0, 15000.0, 500.0, 2500.0, 0.0, 2000.0,
                    9000.0, 9000.0, 6900.0, 9000.0, "银行存款-基本户", "应收账款-客户-甲公司", "演示公司", "?" }, values);
            }
        }

        [Fact]
        public void SubLedgerTabListsClassesAndItemLevelsAndCrossModeInsertsTheCrossFigure()
        {
            using (TdsServer server = StartServer())
            using (AddInHarness h = Open(server, "金蝶K3"))
            {
                TabControl tabs = h.Ctl<TabControl>("tabDataPoint");
                ComboBox classes = h.Ctl<ComboBox>("cboAcctSubClass");
                ListBox items = h.Ctl<ListBox>("lstAcctSub");
                // 1001 has no sub-ledger classes, so the switch to the sub tab is refused and the
                // account tab stays selected.
                h.SelectAccounts("1001");
                tabs.SelectedTab = h.Ctl<TabPage>("tabSub");
                Assert.Same(h.Ctl<TabPage>("tabAcct"), tabs.SelectedTab);

                // 1122 has classes, so the switch succeeds and the tab lists its classes and the
                // items at every level.
                h.SelectAccounts("1122");
                tabs.SelectedTab = h.Ctl<TabPage>("tabSub");
                Assert.Same(h.Ctl<TabPage>("tabSub"), tabs.SelectedTab);
                Assert.Equal(new[] { "001 客户", "002 部门" }, Texts(classes.Items));
                Assert.Equal(new[] { "01  华东区", "01.001  甲公司", "01.002  乙公司" }, Texts(items.Items));
                // The two level filters exclude each other: choosing detailed-only unchecks
                // top-only and leaves only leaf items.
                h.ClickMenu("mnuTopItemOnly");
                Assert.Equal(new[] { "01  华东区" }, Texts(items.Items));
                h.ClickMenu("mnuDetailedItemOnly");
                Assert.False(h.Ctl<ToolStripMenuItem>("mnuTopItemOnly").Checked);
                Assert.Equal(new[] { "01.001  甲公司", "01.002  乙公司" }, Texts(items.Items));

                // Cross mode puts the item list into single selection. One item is clicked under
                // each class and the insert combines both into one "#"-joined code.
                Ui.Run(() => h.Ctl<Button>("btnCross").PerformClick());
                Assert.Equal(SelectionMode.One, items.SelectionMode);
                ClickItem(items, 0);
                classes.SelectedIndex = 1;
                ClickItem(items, 0);
                SetPeriodAndItems(h, QM);
                Insert(h, "A1");

                // Substring(1) drops the leading "=". A2 stays empty because cross mode writes a
                // single combined figure.
                Assert.Equal(Data("1122-001-01.001#002-01", "QM", "*"), h.Formula("A1").Substring(1));
                Assert.Equal(9000.0, h.Cell("A1").Value2);
                Assert.Equal("", h.Formula("A2"));
            }
        }

        [Fact]
        public void SubLedgerItemSearchSelectsMatchesAndListInsertsWriteThem()
        {
            using (TdsServer server = StartServer())
            using (AddInHarness h = Open(server, "用友U8"))
            {
                // 6602 is used here because under Yonyou it carries sub-ledger classes.
                h.SelectAccounts("6602");
                h.Ctl<TabControl>("tabDataPoint").SelectedTab = h.Ctl<TabPage>("tabSub");
                Assert.Equal(new[] { "00 研发项目", "D 部门" }, Texts(h.Ctl<ComboBox>("cboAcctSubClass").Items));
                h.Ctl<ComboBox>("cboAcctSubClass").SelectedIndex = 1;
                // Search selects every item whose text contains the term, here a department and
                // its child.
                h.Ctl<TextBox>("txtSearch").Text = "销售";
                Ui.Run(() => h.Ctl<Button>("btnSearch").PerformClick());
                Assert.Equal(new[] { "01  销售部", "0101  销售一部" }, Texts(h.Ctl<ListBox>("lstAcctSub").SelectedItems));

                // Each insert menu starts at its own cell, spaced so that two-column outputs (E
                // into F, H into I) do not run over the next start cell.
                string[] menus = { "mnuInsertSubName", "mnuInsertSubNameOnly", "mnuInsertSub", "mnuInsertSubAll", "mnuInsertSubClassName" };
                string[] cells = { "A1", "C1", "E1", "H1", "K1" };
                for (int i = 0; i < menus.Length; i++)
                {
                    h.Cell(cells[i]).Select();
                    h.ClickMenu(menus[i]);
                }

                Assert.Equal(new[] { "D 部门", "01  销售部", "0101  销售一部", "" }, Column(h, "A", 4));
                Assert.Equal(new[] { "D 部门", "销售部", "销售一部", "" }, Column(h, "C", 4));
                Assert.Equal(new[] { "D 部门代码", "6602-D-01", "6602-D-0101", "" }, Column(h, "E", 4));
                Assert.Equal(new[] { "D 部门名称", "销售部", "销售一部", "" }, Column(h, "F", 4));
                // The all-items insert adds 管理部, which the search did not select, so it writes
                // every item of the class.
                Assert.Equal(new[] { "D 部门代码", "6602-D-01", "6602-D-0101", "6602-D-02" }, Column(h, "H", 4));
                Assert.Equal(new[] { "D 部门名称", "销售部", "销售一部", "管理部" }, Column(h, "I", 4));
                Assert.Equal(new[] { "核算类别", "D 部门", "", "" }, Column(h, "K", 4));
                Assert.Empty(Ui.Messages);
            }
        }

        [Fact]
        public void CalcBookClearsTheCacheAndRefetchesEveryAccountAndItemOfTheSheetInABatch()
        {
            using (TdsServer server = StartServer())
            using (AddInHarness h = Open(server, "金蝶K3"))
            {
                // Fills A1:A3, and the cache, from the current balances.
                Compute(h, Data("1001", "QM", "*"), Data("1002", "JF", "*"), Data("6001", "SY", "*"));
                // Changes the balance behind A1 directly in the database. A full Excel
                // recalculation still shows the old figure, so the add-in answers from its cache.
                Execute(server, "AIS_DEMO", "UPDATE T_Balance SET FEndBalance = 7000 WHERE FAccountID = 1 AND FPeriod = 3");
                h.App.CalculateFull();
                Assert.Equal(6199.5, h.Cell("A1").Value2);

                // 全表刷新 clears the cache and refetches, so A1 now shows 7000.
                h.ClickMenu("mnuCalcBook");
                Assert.Equal(new object[] { 7000.0, 15000.0, 11000.0 }, Column(h, "A", 3, true));

                // With the server gone, these new pairs of the sheet's accounts and items can only
                // be answered if the refresh fetched every account with every item in one batch.
                server.Stop();
                // Discards pooled connections so that an open pooled connection cannot hide the
                // stopped server.
                SqlConnection.ClearAllPools();
                Assert.Equal(new object[] { 134500.0, 1500.0, 0.0 },
                    Compute(h, Data("1002", "QM", "*"), Data("1001", "JF", "*"), Data("1001", "SY", "*")));
                Assert.Empty(Ui.Messages);
            }
        }

        [Fact]
        public void InsertingFormulasStartsAPrefetchThatFillsTheCache()
        {
            using (TdsServer server = StartServer())
            using (AddInHarness h = Open(server, "用友U8"))
            {
                // Three accounts times two data items give six formulas, the cache count awaited
                // below.
                h.SelectAccounts("1001", "1002", "2202");
                SetPeriodAndItems(h, QM, JL);
                // With calculation off, inserted cells are not computed, so any cached result must
                // come from the background prefetch.
                h.Sheet.EnableCalculation = false;
                Insert(h, "A1");
                // Accounts go down the rows and items across the columns. B3 is 2202 with QM, so
                // column A holds JL: columns follow the list order, not the argument order.
                Assert.Equal(Data("2202", "QM", ""), h.Formula("B3").Substring(1));

                // Reads the private static result cache by reflection to see how far the prefetch
                // has got.
                Hashtable cache = (Hashtable)typeof(AcctDataProvider).GetField("vFormulaResult",
                    BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                Stopwatch watch = Stopwatch.StartNew();
                // Polls for up to ten seconds; if the prefetch is slower, the loop ends anyway and
                // the value asserts below fail instead.
                while (cache.Count < 6 && watch.ElapsedMilliseconds < 10000)
                    Thread.Sleep(50);
                server.Stop();
                SqlConnection.ClearAllPools();
                // Turning calculation back on computes all six cells with the server down, so each
                // value must already be in the cache.
                h.Sheet.EnableCalculation = true;

                Assert.Equal(new object[] { 3500.0, 28000.0, 10000.0 }, Column(h, "A", 3, true));
                Assert.Equal(new object[] { 6199.5, 134500.0, 11500.0 }, Column(h, "B", 3, true));
            }
        }

        [Fact]
        public void SubLedgerSummaryReportLaysOutChosenAccountsAndItemsWithTheirFigures()
        {
            using (TdsServer server = StartServer())
            using (AddInHarness h = Open(server, "金蝶K3"))
            {
                // The panel's absolute period and QM item become the report's period and figure.
                SetPeriodAndItems(h, QM);
                h.Cell("A1").Select();
                // The callback gets the report dialog while it is shown, checks one account and
                // the two detail items, and confirms with OK.
                h.ClickMenu("mnuAcctSub", form =>
                {
                    Assert.Equal(new[] { "001 客户", "002 部门" }, Texts(AddInHarness.Field<ComboBox>(form, "cboSubClass").Items));
                    CheckedListBox accts = AddInHarness.Field<CheckedListBox>(form, "clbAccts");
                    CheckedListBox subItems = AddInHarness.Field<CheckedListBox>(form, "clbItems");
                    Assert.Equal(new[] { "1122 应收账款" }, Texts(accts.Items));
                    Assert.Equal(new[] { "01 华东区", "01.001 甲公司", "01.002 乙公司" }, Texts(subItems.Items));
                    accts.SetItemChecked(0, true);
                    subItems.SetItemChecked(1, true);
                    subItems.SetItemChecked(2, true);
                    AddInHarness.Field<Button>(form, "btnOK").PerformClick();
                });

                // Layout: title in E1, account set and period in row 2, item names in row 3,
                // headings in row 4, then one row per account from row 5.
                Assert.Equal("客户核算汇总表", h.Text("E1"));
                Assert.Equal(new[] { "账套", "001", "演示公司", "", "会计期间", "202403" }, Row(h, 2, "ABCDEF"));
                Assert.Equal(new[] { "", "", "", "甲公司", "乙公司" }, Row(h, 3, "ABCDE"));
                Assert.Equal(new[] { "科目代码", "科目名称", "级别", "期末余额", "期末余额" }, Row(h, 4, "ABCDE"));
                Assert.Equal(new[] { "1122", "应收账款", "1" }, Row(h, 5, "ABC"));
                // Figure cells refer to F2 for the period and B2 for the account set, so editing
                // those header cells changes every figure.
                Assert.Equal("=AcctData(\"1122-001-01.001\", \"QM\", F2, B2, \"*\")", h.Formula("D5"));
                Assert.Equal(9000.0, h.Cell("D5").Value2);
                Assert.Equal(18000.0, h.Cell("E5").Value2);
                Assert.Empty(Ui.Messages);
            }
        }

        [Fact]
        public void ExpiredTrialRefusesToInsertOnceTheSheetHoldsMoreThanTheCap()
        {
            // LicenseStatus is static and shared, so it is saved here and restored in finally,
            // whatever the outcome.
            int status = ValidationHelper.LicenseStatus;
            try
            {
                using (TdsServer server = StartServer())
                using (AddInHarness h = Open(server, "金蝶K3"))
                {
                    // B1:B100 already hold 100 formulas. The first insert is still allowed; the
                    // second, once the sheet holds more, is refused with an expiry message.
                    for (int row = 1; row <= 100; row++)
                        h.Cell("B" + row).Formula = "=Test(1)";
                    ValidationHelper.LicenseStatus = LicenseStatus.Expired;
                    h.SelectAccounts("1001");
                    SetPeriodAndItems(h, QM);

                    Insert(h, "A1");
                    Assert.Equal(6199.5, h.Cell("A1").Value2);
                    Assert.Empty(Ui.Messages);

                    Insert(h, "A2");
                    Assert.Equal("", h.Formula("A2"));
                    Assert.Contains("过期", Assert.Single(Ui.Messages));
                }
            }
            finally
            {
                ValidationHelper.LicenseStatus = status;
            }
        }

        /// <summary>
        /// Each test gets its own server over AddInHarness.DataDir, and callers read its port from
        /// server.Port.
        /// </summary>
        private static TdsServer StartServer()
        {
            TdsServer server = new TdsServer(AddInHarness.DataDir, 0);
            server.Start();
            return server;
        }

        /// <summary>
        /// Stores the connection as 数据库配置 does (SQL login) and opens the panel.
        /// </summary>
        private static AddInHarness Open(TdsServer server, string provider)
        {
            AddInHarness h = new AddInHarness();
            try
            {
                // Kingdee connections name KDCatalog as their system database and Yonyou ones
                // UFSystem.
                AddInHarness.UseDatabase(provider, server.Port, provider.StartsWith("金蝶") ? "KDCatalog" : "UFSystem");
                h.OpenPanel();
                return h;
            }
            catch
            {
                // The caller's using never receives the harness if opening fails, so it is
                // disposed here before the error is rethrown.
                h.Dispose();
                throw;
            }
        }

        private static void Execute(TdsServer server, string catalog, string sql)
        {
            // Connects directly to the test server with the same SQL login, bypassing the add-in,
            // to change data behind its cache.
            using (SqlConnection conn = new SqlConnection("Data Source=127.0.0.1," + server.Port
                + ";Initial Catalog=" + catalog + ";User ID=sa;Password=x"))
            {
                conn.Open();
                // A positive row count shows that the statement really hit a row.
                Assert.True(new SqlCommand(sql, conn).ExecuteNonQuery() > 0);
            }
        }

        private static string Data(string acct, string item, string currency)
        {
            // Period 202403 and account set 001 are fixed and match the period that
            // SetPeriodAndItems selects.
            return "AcctData(\"" + acct + "\", \"" + item + "\", \"202403\", \"001\", \"" + currency + "\")";
        }

        /// <summary>
        /// Writes each call into column A from A1 down and returns the values Excel computed.
        /// </summary>
        private static object[] Compute(AddInHarness h, params string[] calls)
        {
            object[] values = new object[calls.Length];
            for (int i = 0; i < calls.Length; i++)
            {
                // Each value is read right after its formula is written, so every call runs
                // against the cache as the calls above it left it.
                h.Cell("A" + (i + 1)).Formula = "=" + calls[i];
                values[i] = h.Cell("A" + (i + 1)).Value2;
            }
            return values;
        }

        private static void AssertChart(AddInHarness h, string top, string second, string third, string[] marked, string[] plain)
        {
            TreeNodeCollection nodes = h.Ctl<TreeViewMS>("tvAcct").Nodes;
            // The third-level code must sit exactly two levels below a root node: parent and
            // grandparent Tags are the given codes, and the grandparent has no parent.
            TreeNode node = AddInHarness.FindNode(nodes, third);
            Assert.Equal(new[] { second, top }, new[] { (string)node.Parent.Tag, (string)node.Parent.Parent.Tag });
            Assert.Null(node.Parent.Parent.Parent);
            // Marked accounts end their node text with ">"; plain ones must not contain it
            // anywhere.
            Assert.All(marked, code => Assert.EndsWith(">", AddInHarness.FindNode(nodes, code).Text));
            Assert.All(plain, code => Assert.DoesNotContain(">", AddInHarness.FindNode(nodes, code).Text));
        }

        /// <summary>
        /// Absolute period 202403, the given data items, no titles.
        /// </summary>
        private static void SetPeriodAndItems(AddInHarness h, params int[] dataItems)
        {
            h.Ctl<RadioButton>("rdoAbsPeriod").Checked = true;
            // 202403 is selected by its index in the period list. Titles are switched off so that
            // inserted blocks hold only formulas, starting at the selected cell.
            h.SelectItems("lstAbsPeriod", h.Ctl<ListBox>("lstAbsPeriod").Items.IndexOf("202403"));
            h.SelectItems("lstDataItem", dataItems);
            foreach (string title in new[] { "chkIncludeAcctTitle", "chkIncludeDataTitle", "chkIncludePeriodTitle" })
                h.Ctl<CheckBox>(title).Checked = false;
        }

        private static void Insert(AddInHarness h, string cell)
        {
            h.Cell(cell).Select();
            Ui.Run(() => h.Ctl<Button>("btnInsertFormula").PerformClick());
        }

        private static void ClickItem(ListBox list, int index)
        {
            list.SelectedIndex = index;
            // Setting SelectedIndex does not raise Click, so the protected OnClick is called by
            // reflection to run the list's click handlers.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { EventArgs.Empty });
        }

        private static string[] Texts(IEnumerable items)
        {
            // Items are compared by their ToString text.
            return items.Cast<object>().Select(i => i.ToString()).ToArray();
        }

        private static object[] Column(AddInHarness h, string column, int rows, bool values)
        {
            // values chooses raw Value2 over displayed text; rows count from 1.
            return Enumerable.Range(1, rows).Select(r => values ? h.Cell(column + r).Value2 : h.Text(column + r)).ToArray();
        }

        private static string[] Column(AddInHarness h, string column, int rows)
        {
            return Column(h, column, rows, false).Cast<string>().ToArray();
        }

        private static string[] Row(AddInHarness h, int row, string columns)
        {
            // Each character of columns is one column letter, so only single-letter columns work.
            return columns.Select(c => h.Text(c.ToString() + row)).ToArray();
        }
    }
}
