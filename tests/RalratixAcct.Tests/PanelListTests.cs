/*
 * Drives the accounting panel end to end through AddInHarness and checks the results. Each test
 * writes any config it needs with SetConfig, then opens the panel, clicks menu items or sets
 * controls, and asserts on control state, worksheet formulas, saved config, Favorite.xml and the
 * messages gathered in Ui.Messages. Every harness sits in a using block, so it is disposed even
 * when an assertion fails. The two update tests also start an UpdateServer, a local HttpListener
 * that serves a version file and the update files. Its URL goes to the harness, and its request
 * counts show how many fetches and downloads took place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace Ralratix.AcctAddIn.Tests
{
    public class PanelListTests
    {
        /// <summary>
        /// Two records, each ending in '|', with fields split by '^'; the tests expect the second
        /// field (001, B02) as the set code and the third as the name shown in the combo.
        /// </summary>
        private const string TwoSets = "1^001^甲账套^db1^1|2^B02^乙账套^db2^1|";

        /// <summary>
        /// These files are served under Updates/ and compared after a download; the server writes
        /// the version XML into RalratixVer.xml and placeholder text into the others.
        /// </summary>
        private static readonly string[] UpdateFiles =
        {
            "RalratixAcct.dll", "RalratixFunctions.xlam", "Readme.txt", "RalratixUserGuide.pdf", "TechSupport.docx", "RalratixVer.xml"
        };

        // The custom account-set list fills the set combo, codes show on mnuShowDbCode, the demo currency.
        [Fact]
        public void CustomSetListFillsSetsShowsCodesOnMenuAndOffersBaseCurrency()
        {
            using (AddInHarness h = new AddInHarness())
            {
                // The config is written before OpenPanel so that the panel reads it as it opens.
                AddInHarness.SetConfig("User", "UseAcctSetList", "1");
                AddInHarness.SetConfig("User", "AcctSetList", TwoSets);
                h.OpenPanel();
                ComboBox sets = h.Ctl<ComboBox>("cboAcctSets");
                Assert.Equal(new[] { "甲账套", "乙账套" }, Texts(sets.Items));
                // With nothing else chosen, the first set in the list is the current one.
                Assert.Equal("001", h.Ctl<string>("vAcctSetCode"));

                h.ClickMenu("mnuShowDbCode");
                // Once codes are shown, each item becomes the code, one space, then the name, and
                // the selected text follows the same form.
                Assert.Equal(new[] { "001 甲账套", "B02 乙账套" }, Texts(sets.Items));
                Assert.Equal("001 甲账套", sets.Text);

                // Switching to index 1 makes B02 current, and the tree is expected to hold that
                // set's accounts, 660202 among them.
                Ui.Run(() => sets.SelectedIndex = 1);
                Assert.Equal("B02", h.Ctl<string>("vAcctSetCode"));
                Assert.NotNull(AddInHarness.FindNode(h.Ctl<TreeViewMS>("tvAcct").Nodes, "660202"));
                // The test expects the base currency, code "*", to be the only currency entry and
                // already selected.
                Assert.Equal(new[] { "* 本位币" }, Texts(h.Ctl<ComboBox>("cboCurrency").Items));
                Assert.Equal("* 本位币", h.Ctl<ComboBox>("cboCurrency").Text);
                Assert.Equal("*", h.Ctl<string>("vCurrencyCode"));
            }
        }

        // SelectedAcctSets keeps only the permitted sets; none permitted leaves no set and no tree.
        [Fact]
        public void PermittedSetFilterKeepsOnlyNamedSets()
        {
            using (AddInHarness h = new AddInHarness())
            {
                AddInHarness.SetConfig("User", "UseAcctSetList", "1");
                AddInHarness.SetConfig("User", "AcctSetList", TwoSets);
                // The permitted codes are wrapped in commas; only B02 is named, so only 乙账套
                // remains and becomes current.
                AddInHarness.SetConfig("User", "SelectedAcctSets", ",B02,");
                h.OpenPanel();
                Assert.Equal(new[] { "乙账套" }, Texts(h.Ctl<ComboBox>("cboAcctSets").Items));
                Assert.Equal("B02", h.Ctl<string>("vAcctSetCode"));
                Assert.NotNull(AddInHarness.FindNode(h.Ctl<TreeViewMS>("tvAcct").Nodes, "1001"));

                // The panel is closed and reopened so that the changed settings are read again at
                // open.
                Ui.Run(() => h.Panel.Close());
                AddInHarness.SetConfig("User", "UseAcctSetList", "0");
                // With the custom list off and only ",9," permitted, the test expects no matching
                // set, so both the combo and the tree stay empty.
                AddInHarness.SetConfig("User", "SelectedAcctSets", ",9,");
                h.OpenPanel();
                Assert.Empty(h.Ctl<ComboBox>("cboAcctSets").Items);
                Assert.Empty(h.Ctl<TreeViewMS>("tvAcct").Nodes);
            }
        }

        // Favourites go under ====常用==== and into Favorite.xml, survive reopening, and one is removed from both.
        [Fact]
        public void FavouritesAreKeptInFavoriteXmlAcrossReopenAndRemoved()
        {
            using (AddInHarness h = new AddInHarness())
            {
                string file = Path.Combine(AddInHarness.InstallDir, "Favorite.xml");
                h.OpenPanel();
                // Each SelectAccounts followed by mnuAddFavorite adds one favourite, and they keep
                // the order in which they were added.
                h.SelectAccounts("10020101");
                h.ClickMenu("mnuAddFavorite");
                h.SelectAccounts("1001");
                h.ClickMenu("mnuAddFavorite");
                // Root finds the one top-level node with this tag; Single throws if there is none
                // or more than one.
                TreeNode favourites = Root(h.Ctl<TreeViewMS>("tvAcct"), "Favorite");
                Assert.Equal("====常用====", favourites.Text);
                Assert.Equal(new[] { "10020101", "1001" }, Tags(favourites.Nodes));
                // The XPath matches children of /Favorite/Acct_1 by their DataID attribute; a
                // count of 2 means one element per favourite.
                Assert.Equal(2, Load(file).SelectNodes("/Favorite/Acct_1/*[@DataID='10020101' or @DataID='1001']").Count);

                Ui.Run(() => h.Panel.Close());
                h.OpenPanel();
                TreeViewMS tree = h.Ctl<TreeViewMS>("tvAcct");
                favourites = Root(tree, "Favorite");
                Assert.Equal(new[] { "10020101", "1001" }, Tags(favourites.Nodes));
                // After reopening, the favourite's text is built from the saved data: the account,
                // then its ancestors up to the top level, with the exact separators shown.
                Assert.Equal("10020101 基本户*100201 工商银行 * 1002 银行存款", favourites.Nodes[0].Text);

                // Both the single and the multi selection are set so that the favourite is the
                // current and only selection when it is removed.
                tree.SelectedNode = favourites.Nodes[0];
                tree.SelectedNodes = new ArrayList { favourites.Nodes[0] };
                h.ClickMenu("mnuRemoveFavorite");
                Assert.Equal(new[] { "1001" }, Tags(favourites.Nodes));
                // Favourite elements are named DP plus the account code, so only the removed one
                // should be missing.
                Assert.Null(Load(file).SelectSingleNode("//DP10020101"));
                Assert.NotNull(Load(file).SelectSingleNode("//DP1001"));
                // Removing a favourite leaves the account itself in the main tree, still under its
                // parent.
                Assert.NotNull(AddInHarness.FindNode(tree.Nodes, "10020101").Parent);
                // No message may appear anywhere in the add, reopen and remove flow.
                Assert.Empty(Ui.Messages);
            }
        }

        // Expand, collapse, select all accounts, select a node with its children.
        [Fact]
        public void ExpandCollapseSelectAllAndSelectChildren()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                TreeViewMS tree = h.Ctl<TreeViewMS>("tvAcct");
                TreeNode bank = AddInHarness.FindNode(tree.Nodes, "1002");
                // mnuExpand opens every level, so a third-level node such as 10020101 is expanded
                // as well.
                h.ClickMenu("mnuExpand");
                Assert.True(bank.IsExpanded);
                Assert.True(AddInHarness.FindNode(tree.Nodes, "10020101").IsExpanded);
                h.ClickMenu("mnuCollapse");
                Assert.False(bank.IsExpanded);

                h.ClickMenu("mnuSelectAll");
                // Select all is expected to pick 17 nodes and to leave out the favourites root.
                Assert.Equal(17, tree.SelectedNodes.Count);
                Assert.DoesNotContain("Favorite", Tags(tree.SelectedNodes));

                h.SelectAccounts("100201");
                h.ClickMenu("mnuSelectChildren");
                // The node comes first and its descendants follow depth-first, and the node is
                // left expanded.
                Assert.Equal(new[] { "100201", "10020101", "1002010101", "1002010102", "10020102" }, Tags(tree.SelectedNodes));
                Assert.True(AddInHarness.FindNode(tree.Nodes, "100201").IsExpanded);
            }
        }

        // Unticking mnuShowAcctCode rebuilds the tree without codes and keeps the selected account.
        [Fact]
        public void HidingAccountCodesRebuildsTreeKeepingSelection()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                TreeViewMS tree = h.Ctl<TreeViewMS>("tvAcct");
                Assert.Equal("1002 银行存款", AddInHarness.FindNode(tree.Nodes, "1002").Text);
                h.SelectAccounts("1002010101");
                // Codes show by default, as the check above proves, so this click turns them off.
                h.ClickMenu("mnuShowAcctCode");
                Assert.False(h.Ctl<ToolStripMenuItem>("mnuShowAcctCode").Checked);
                Assert.Equal("银行存款", AddInHarness.FindNode(tree.Nodes, "1002").Text);
                Assert.Equal("人民币户", AddInHarness.FindNode(tree.Nodes, "1002010101").Text);
                // The tree is rebuilt, yet the same account, found by its tag, stays selected.
                Assert.Equal("1002010101", (string)tree.SelectedNode.Tag);
            }
        }

        // Search puts matching accounts with their parents under one ====搜索结果==== node.
        [Fact]
        public void SearchListsMatchesUnderOneSearchNode()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                TreeViewMS tree = h.Ctl<TreeViewMS>("tvAcct");
                // 10020101 基本户 also contains 户 but has children, and it is not among the expected
                // results.
                Search(h, "户");
                TreeNode result = Root(tree, "Search");
                Assert.Equal("====搜索结果====", result.Text);
                Assert.Equal(new[] { "1002010101", "1002010102", "10020102", "112201", "112202" }, Tags(result.Nodes));
                // A result's text is the account followed by each ancestor, joined by " * ".
                Assert.Equal("1002010101 人民币户 * 10020101 基本户 * 100201 工商银行 * 1002 银行存款", result.Nodes[0].Text);

                Search(h, "费");
                // A second search replaces the results node rather than adding another one.
                Assert.Single(tree.Nodes.Cast<TreeNode>(), n => (string)n.Tag == "Search");
                Assert.Equal(new[] { "660201", "660202" }, Tags(Root(tree, "Search").Nodes));
            }
        }

        // Account names (down), full names (down), codes and names (across), top-level table (across).
        [Fact]
        public void AccountListsGoDownOrAcross()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                h.SelectAccounts("1001", "10020101");
                // Down is the default direction here, so a header is written and then one row per
                // selected account.
                Insert(h, "A1", "mnuInsertAcctName");
                Insert(h, "C1", "mnuInsertFullName");
                Assert.Equal(new[] { "科目名称", "库存现金", "基本户" }, Column(h, "A", 1, 3));
                // The full name joins the ancestor names with '-', for example 银行存款-工商银行-基本户.
                Assert.Equal(new[] { "科目名称", "库存现金", "银行存款-工商银行-基本户" }, Column(h, "C", 1, 3));

                h.Ctl<RadioButton>("rdoAcross").Checked = true;
                // Across puts the header in column A, codes on row 5 and names on row 6.
                Insert(h, "A5", "mnuInsertAcct");
                Assert.Equal(new[] { "科目代码", "1001", "10020101" }, Row(h, 5, "ABC"));
                Assert.Equal(new[] { "科目名称", "库存现金", "基本户" }, Row(h, 6, "ABC"));

                Insert(h, "A8", "mnuInsertTopAcct");
                Assert.Equal(new[] { "科目代码", "1001", "1002", "1122", "2202", "4001", "6001", "6602", "" }, Row(h, 8, "ABCDEFGHI"));
                Assert.Equal(new[] { "科目名称", "库存现金", "银行存款", "应收账款", "应付账款", "实收资本", "主营业务收入", "管理费用", "" }, Row(h, 9, "ABCDEFGHI"));
            }
        }

        // Account-set name (down), code and name (across), the set list (down) from the custom list; codes kept as text.
        [Fact]
        public void AccountSetNameCodeAndList()
        {
            using (AddInHarness h = new AddInHarness())
            {
                AddInHarness.SetConfig("User", "UseAcctSetList", "1");
                AddInHarness.SetConfig("User", "AcctSetList", TwoSets);
                h.OpenPanel();
                Insert(h, "A1", "mnuInsertDBName");
                Assert.Equal(new[] { "账套名称", "甲账套" }, Column(h, "A", 1, 2));

                // The set list fills two columns, codes in D and names in E, for every set in the
                // custom list.
                Insert(h, "D1", "mnuInsertDBList");
                // "001" reads back with its leading zeros, which shows the code was stored as
                // text.
                Assert.Equal(new[] { "账套代码", "001", "B02" }, Column(h, "D", 1, 3));
                Assert.Equal(new[] { "账套名称", "甲账套", "乙账套" }, Column(h, "E", 1, 3));

                h.Ctl<RadioButton>("rdoAcross").Checked = true;
                Insert(h, "A5", "mnuInsertDB");
                Assert.Equal(new[] { "账套代码", "001" }, Row(h, 5, "AB"));
                Assert.Equal(new[] { "账套名称", "甲账套" }, Row(h, 6, "AB"));
            }
        }

        // Data-item names and currency name (across), relative periods as =AcctMonth(...) (across), absolute as yyyyMM (down).
        [Fact]
        public void DataItemCurrencyAndPeriodLists()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                h.Ctl<RadioButton>("rdoAcross").Checked = true;
                // Indexes 0 and 2 pick the first and third data items.
                h.SelectItems("lstDataItem", 0, 2);
                Insert(h, "A1", "mnuInsertDataName");
                Assert.Equal(new[] { "数据项名", "期初借方余额", "借方发生额" }, Row(h, 1, "ABC"));
                Insert(h, "A2", "mnuInsertCurrencyName");
                Assert.Equal(new[] { "币种", "* 本位币" }, Row(h, 2, "AB"));

                h.SelectItems("lstRelativePeriod", 0, 2);
                Insert(h, "A3", "mnuInsertPeriod");
                // Relative periods become AcctMonth formulas; indexes 0 and 2 are expected to give
                // offsets 0 and -2.
                Assert.Equal(new[] { "会计期间", "=AcctMonth(0)", "=AcctMonth(-2)" }, Row(h, 3, "ABC"));

                h.Ctl<RadioButton>("rdoDown").Checked = true;
                h.Ctl<RadioButton>("rdoAbsPeriod").Checked = true;
                h.SelectItems("lstAbsPeriod", 0, 1);
                Insert(h, "E1", "mnuInsertPeriod");
                // Absolute periods are written as yyyyMM text; indexes 0 and 1 give this month and
                // the month before.
                Assert.Equal(new[] { "会计期间", DateTime.Now.ToString("yyyyMM"), DateTime.Now.AddMonths(-1).ToString("yyyyMM") }, Column(h, "E", 1, 3));
            }
        }

        // Nothing chosen in the tree, the data items or the periods is refused with a message.
        [Fact]
        public void ListInsertsRefuseAnEmptyChoice()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                TreeViewMS tree = h.Ctl<TreeViewMS>("tvAcct");
                // The tree's single and multi selection are both cleared, so no account counts as
                // chosen.
                tree.SelectedNode = null;
                tree.SelectedNodes = new ArrayList();
                h.Ctl<ListBox>("lstDataItem").ClearSelected();
                h.Ctl<ListBox>("lstRelativePeriod").ClearSelected();
                Insert(h, "A1", "mnuInsertAcctName");
                Insert(h, "A1", "mnuInsertDataName");
                Insert(h, "A1", "mnuInsertPeriod");
                // One message per refused insert, in click order, and A1 stays empty.
                Assert.Equal(new[] { "请先选择科目", "请先选择数据项目", "请先选择会计期间" }, Ui.Messages);
                Assert.Equal("", h.Formula("A1"));
            }
        }

        // Skin, size and option flags are saved on closing by 退出 and read back on reopening.
        [Fact]
        public void SettingsAreSavedOnExitAndReadOnReopen()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                // The new size is worked out from the size the panel opened with, so it differs
                // from what is saved.
                Size size = new Size(h.Panel.Width + 90, h.Panel.Height + 40);
                h.ClickMenu("mnuLightBlue");
                Assert.NotNull(h.Panel.BackgroundImage);
                // Picking a skin gives the panel a background image and unticks the default
                // colour.
                Assert.False(h.Ctl<ToolStripMenuItem>("mnuDefaultColor").Checked);
                h.ClickMenu("mnuShowAcctCode");
                h.ClickMenu("mnuShowDbCode");
                h.Panel.Size = size;
                // Exiting through the menu disposes the panel, and the asserts below read what was
                // saved as it closed.
                h.ClickMenu("mnuExit");
                Assert.True(h.Panel.IsDisposed);
                // The skin is saved by name, the size as whole numbers and the option flags as "1"
                // or "0".
                Assert.Equal("LightBlue", XMLTextHelper.GetConfigItem("Window", "Skin"));
                Assert.Equal(size.Width.ToString(), XMLTextHelper.GetConfigItem("Window", "Width"));
                Assert.Equal(size.Height.ToString(), XMLTextHelper.GetConfigItem("Window", "Height"));
                Assert.Equal("0", XMLTextHelper.GetConfigItem("Options", "ShowAcctCode"));
                Assert.Equal("1", XMLTextHelper.GetConfigItem("Options", "ShowDbCode"));

                frmMain panel = h.OpenPanel();
                Assert.True(h.Ctl<ToolStripMenuItem>("mnuLightBlue").Checked);
                Assert.NotNull(panel.BackgroundImage);
                Assert.Equal(size, panel.Size);
                Assert.Equal("银行存款", AddInHarness.FindNode(h.Ctl<TreeViewMS>("tvAcct").Nodes, "1002").Text);
                // The saved ShowDbCode flag shows the default set with its code in front of its
                // name.
                Assert.Equal("1 模拟数据", h.Ctl<ComboBox>("cboAcctSets").Text);

                h.ClickMenu("mnuDefaultColor");
                Assert.Null(panel.BackgroundImage);
                // A plain Close after choosing the default colour saves an empty skin.
                Ui.Run(() => panel.Close());
                Assert.Equal("", XMLTextHelper.GetConfigItem("Window", "Skin"));
            }
        }

        // mnuResetForm0 gives the designed size, mnuResetForm the size the panel opened with.
        [Fact]
        public void ResetFormGivesDefaultOrLastSize()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                // This is taken at the first open, before the test writes any saved size.
                Size designed = h.Panel.Size;
                Ui.Run(() => h.Panel.Close());
                Size last = new Size(designed.Width + 120, designed.Height + 60);
                AddInHarness.SetConfig("Window", "Width", last.Width.ToString());
                AddInHarness.SetConfig("Window", "Height", last.Height.ToString());
                frmMain panel = h.OpenPanel();
                Assert.Equal(last, panel.Size);

                panel.Size = new Size(designed.Width + 30, designed.Height + 30);
                // mnuResetForm0 returns to the designed size, and mnuResetForm to the size saved
                // at open, not the current one.
                h.ClickMenu("mnuResetForm0");
                Assert.Equal(designed, panel.Size);
                h.ClickMenu("mnuResetForm");
                Assert.Equal(last, panel.Size);
            }
        }

        // 软件更新 downloads the newer version's files and records it; the same version is reported as current.
        [Fact]
        public void UpdateDownloadsNewerVersionAndReportsCurrentOne()
        {
            // The server is created first so that its URL can be given to the harness, and it is
            // disposed after the harness.
            using (UpdateServer server = new UpdateServer("9.9.9"))
            using (AddInHarness h = new AddInHarness(server.Url))
            {
                h.OpenPanel();
                h.Ctl<System.Windows.Forms.Timer>("timerCheckNewVersion").Enabled = false; // the automatic check has its own test
                h.ClickMenu("mnuUpdate");
                // A newer version on the server means the update is downloaded and the message is
                // shown.
                Assert.Equal(new[] { "新的会计精灵版本 9.9.9 已下载成功. Excel重启时生效." }, Ui.Messages);
                foreach (string name in UpdateFiles)
                {
                    Assert.Equal(server.Content(name), File.ReadAllText(Path.Combine(AddInHarness.InstallDir, "Updates", name)));
                }
                Assert.Equal("9.9.9", LocalVersion());

                // On the second click the versions match: the version file is fetched again but no
                // update file is downloaded.
                Ui.Messages.Clear();
                h.ClickMenu("mnuUpdate");
                Assert.Equal(new[] { "您的会计精灵已是最新版本." }, Ui.Messages);
                Assert.Equal(2, server.Count("RalratixVer.xml"));
                Assert.Equal(1, server.Count("Updates/RalratixAcct.dll"));
            }
        }

        // The automatic check runs once after the panel opens and downloads a newer version.
        [Fact]
        public void AutomaticCheckDownloadsNewerVersionOnce()
        {
            using (UpdateServer server = new UpdateServer("9.9.9"))
            using (AddInHarness h = new AddInHarness(server.Url))
            {
                h.OpenPanel();
                System.Windows.Forms.Timer timer = h.Ctl<System.Windows.Forms.Timer>("timerCheckNewVersion");
                Assert.True(timer.Enabled);
                // A WinForms Timer ticks only through the message loop, so messages are pumped on
                // the UI thread until the timer disables itself or 8 seconds pass; the last
                // DoEvents handles anything still queued.
                Ui.Run(() =>
                {
                    DateTime until = DateTime.Now.AddSeconds(8);
                    while (timer.Enabled && DateTime.Now < until)
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }
                    Application.DoEvents();
                });
                Assert.False(timer.Enabled);
                Assert.Equal("9.9.9", LocalVersion());
                // One version fetch and one download show that the check ran exactly once.
                Assert.Equal(1, server.Count("RalratixVer.xml"));
                Assert.Equal(1, server.Count("Updates/RalratixAcct.dll"));
                Assert.Equal(new[] { "新的会计精灵版本 9.9.9 已下载成功. Excel重启时生效." }, Ui.Messages);
            }
        }

        /// <summary>
        /// The cell is selected first because the insert menus write at the active cell.
        /// </summary>
        private static void Insert(AddInHarness h, string cell, string menuItem)
        {
            h.Cell(cell).Select();
            h.ClickMenu(menuItem);
        }

        private static void Search(AddInHarness h, string text)
        {
            h.Ctl<TextBox>("txtSearch").Text = text;
            Ui.Run(() => h.Ctl<Button>("btnSearch").PerformClick());
        }

        /// <summary>
        /// Builds addresses down one column, e.g. ("A", 1, 3) reads A1, A2 and A3.
        /// </summary>
        private static string[] Column(AddInHarness h, string column, int first, int count)
        {
            return Enumerable.Range(first, count).Select(r => h.Formula(column + r)).ToArray();
        }

        /// <summary>
        /// Each character is one column letter, so ("ABC", 5) reads A5, B5 and C5; columns with two
        /// letters can't be named here.
        /// </summary>
        private static string[] Row(AddInHarness h, int row, string columns)
        {
            return columns.Select(c => h.Formula(c.ToString() + row)).ToArray();
        }

        private static string[] Texts(IEnumerable items)
        {
            return items.Cast<object>().Select(i => i.ToString()).ToArray();
        }

        /// <summary>
        /// Every tag is cast to string, so a node whose tag is not a string throws.
        /// </summary>
        private static string[] Tags(IEnumerable nodes)
        {
            return nodes.Cast<TreeNode>().Select(n => (string)n.Tag).ToArray();
        }

        private static TreeNode Root(TreeView tree, string tag)
        {
            return tree.Nodes.Cast<TreeNode>().Single(n => (string)n.Tag == tag);
        }

        /// <summary>
        /// The file is read fresh from disk on each call, so assertions see what the add-in has
        /// written up to that point.
        /// </summary>
        private static XmlDocument Load(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            return doc;
        }

        /// <summary>
        /// Reads the key attribute of the Version element in the installed version file.
        /// </summary>
        private static string LocalVersion()
        {
            return Load(Path.Combine(AddInHarness.InstallDir, "RalratixVer.xml")).SelectSingleNode("//Version/@key").Value;
        }

        /// <summary>
        /// A static HTTP server on 127.0.0.1 holding RalratixVer.xml and Updates/, counting requests.
        /// </summary>
        private sealed class UpdateServer : IDisposable
        {
            /// <summary>
            /// The listener runs its requests on the Serve thread.
            /// </summary>
            private readonly HttpListener listener = new HttpListener();
            /// <summary>
            /// Each server gets its own temp folder, named with a new Guid.
            /// </summary>
            private readonly string root = Path.Combine(Path.GetTempPath(), "ralratix-update-" + Guid.NewGuid().ToString("N"));
            /// <summary>
            /// Read by Count on the test thread and written by Serve, so every access is under a
            /// lock on this list.
            /// </summary>
            private readonly List<string> requests = new List<string>();
            public readonly string Url;

            public UpdateServer(string version)
            {
                // The version file uses the same shape that LocalVersion reads.
                string xml = "<RalratixVersion><Version key=\"" + version + "\" /></RalratixVersion>";
                Directory.CreateDirectory(Path.Combine(root, "Updates"));
                File.WriteAllText(Path.Combine(root, "RalratixVer.xml"), xml);
                foreach (string name in UpdateFiles)
                {
                    File.WriteAllText(Path.Combine(root, "Updates", name), name == "RalratixVer.xml" ? xml : "new " + name);
                }
                // Binding to port 0 lets the system pick a free port; the probe then releases it
                // for HttpListener.
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = "http://127.0.0.1:" + port + "/";
                // HttpListener prefixes must end with '/', which Url does.
                listener.Prefixes.Add(Url);
                listener.Start();
                Thread thread = new Thread(Serve);
                // A background thread does not keep the test process running.
                thread.IsBackground = true;
                thread.Start();
            }

            public string Content(string updateFile)
            {
                return File.ReadAllText(Path.Combine(root, "Updates", updateFile));
            }

            public int Count(string path)
            {
                lock (requests)
                {
                    return requests.Count(r => r == path);
                }
            }

            /// <summary>
            /// GetContext blocks until a request arrives; when Dispose closes the listener it
            /// throws, and the loop ends.
            /// </summary>
            private void Serve()
            {
                while (true)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch
                    {
                        return;
                    }
                    // The path is kept relative, e.g. "Updates/RalratixAcct.dll", and it is
                    // recorded before the lookup, so requests for missing files count too.
                    string path = context.Request.Url.AbsolutePath.TrimStart('/');
                    lock (requests)
                    {
                        requests.Add(path);
                    }
                    // URL slashes become directory separators so the path maps into the temp
                    // folder.
                    string file = Path.Combine(root, path.Replace('/', Path.DirectorySeparatorChar));
                    if (File.Exists(file))
                    {
                        byte[] data = File.ReadAllBytes(file);
                        // The length is set before the body is written.
                        context.Response.ContentLength64 = data.Length;
                        context.Response.OutputStream.Write(data, 0, data.Length);
                    }
                    else
                    {
                        context.Response.StatusCode = 404;
                    }
                    // Closing the response sends it, including a 404 with no body.
                    context.Response.Close();
                }
            }

            public void Dispose()
            {
                // The listener is closed first so that Serve stops, and then the folder is
                // deleted.
                listener.Close();
                Directory.Delete(root, true);
            }
        }
    }
}
