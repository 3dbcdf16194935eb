/*
 * Drives the add-in's dialogs end to end through AddInHarness. Each test opens the panel and then
 * opens a dialog from a menu or button. A callback fills in the dialog's controls and clicks them
 * while the dialog is shown. The test then checks what was written to the config file through
 * XMLTextHelper and what the panel shows afterwards. Get and Click reach a form's private controls
 * by field name, and SetNames reads the panel's account-set combo box. The tests share the config
 * file and static state such as AcctDataProvider and Ui.Messages, so each one works inside its own
 * harness, which the using block disposes at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using SqlServerStandIn;
using Xunit;

namespace Ralratix.AcctAddIn.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// A complete AcctData call with account, data item, period, account set and currency
        /// arguments. The explain test writes it as a cell formula; the test dialog uses
        /// Substring(1) to drop the leading "=" before typing it.
        /// </summary>
        private const string AcctDataFormula = "=AcctData(\"1001\", \"QM\", \"202403\", \"1\", \"*\")";

        /// <summary>
        /// Read as raw bytes, both to prove that Cancel rewrites nothing and to prove that the
        /// plain password never appears in the file text.
        /// </summary>
        private static readonly string ConfigFile = Path.Combine(AddInHarness.InstallDir, "Ralratix.config");

        /// <summary>
        /// Reads a control by its field name through AddInHarness.Field, so the tests need no
        /// public accessors on the forms. T must match the field's declared control type.
        /// </summary>
        private static T Get<T>(Form form, string name)
        {
            return AddInHarness.Field<T>(form, name);
        }

        private static void Click(Form form, string button)
        {
            // PerformClick runs the button's click handler as if the user had clicked it, so OK or
            // Cancel can end the dialog from inside the callback.
            Get<Button>(form, button).PerformClick();
        }

        private static string[] SetNames(AddInHarness h)
        {
            // Casts every combo item to AcctDBInfo and keeps the combo's order, so the expected
            // arrays below are order-sensitive.
            return h.Ctl<ComboBox>("cboAcctSets").Items.Cast<AcctDBInfo>().Select(s => s.AcctName).ToArray();
        }

        [Fact]
        public void DBSetupOkStoresSettingsThePanelReadsAndCancelChangesNothing()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                // The callback runs while the setup dialog is open; all control edits must happen
                // before btnOK closes it.
                h.ClickMenu("mnuDBSetup", delegate(Form form)
                {
                    Get<ComboBox>(form, "cboProvider").SelectedItem = "模拟数据";
                    Get<TextBox>(form, "txtServer").Text = "127.0.0.1,14330";
                    Get<TextBox>(form, "txtDatabase").Text = "KDCatalog";
                    // Choosing SQL login rather than integrated security is what makes the stored
                    // Integrated flag "0".
                    Get<RadioButton>(form, "rdoSQL").Checked = true;
                    Get<TextBox>(form, "txtUserID").Text = "sa";
                    Get<TextBox>(form, "txtPassword").Text = "Pa55word!";
                    Get<TextBox>(form, "txtAgentName").Text = "某某公司";
                    Get<CheckBox>(form, "chkUseAcctSetList").Checked = true;
                    // The list is typed as CRLF-separated lines, each with five caret-separated
                    // fields. The assertion below shows it stored with every CRLF replaced by "|",
                    // including a trailing "|".
                    Get<TextBox>(form, "txtAcctSetList").Text = "1^01^甲账套^DB1^SQLSERVER\r\n2^02^乙账套^DB2^SQLSERVER\r\n";
                    Click(form, "btnOK");
                });

                Assert.Equal("模拟数据", XMLTextHelper.GetConfigItem("DB", "Provider"));
                Assert.Equal("127.0.0.1,14330", XMLTextHelper.GetConfigItem("DB", "Server"));
                Assert.Equal("KDCatalog", XMLTextHelper.GetConfigItem("DB", "Database"));
                Assert.Equal("0", XMLTextHelper.GetConfigItem("DB", "Integrated"));
                // UserID and Password are stored Base64-encoded and must be decoded before
                // comparing. That encoding is why the raw password text is absent from the file.
                Assert.Equal("sa", EnDecode.DecodeBase64(XMLTextHelper.GetConfigItem("DB", "UserID")));
                Assert.Equal("Pa55word!", EnDecode.DecodeBase64(XMLTextHelper.GetConfigItem("DB", "Password")));
                Assert.DoesNotContain("Pa55word!", File.ReadAllText(ConfigFile));
                Assert.Equal("某某公司", XMLTextHelper.GetConfigItem("User", "AgentName"));
                Assert.Equal("1", XMLTextHelper.GetConfigItem("User", "UseAcctSetList"));
                Assert.Equal("1^01^甲账套^DB1^SQLSERVER|2^02^乙账套^DB2^SQLSERVER|", XMLTextHelper.GetConfigItem("User", "AcctSetList"));

                // The panel re-read the config: login decoded into the connection, custom sets listed, agent in the title.
                Assert.Contains("Data Source=127.0.0.1,14330;", AcctDataProvider.DBConnectionBase);
                // OK makes the panel re-read the config. The connection string therefore carries
                // the decoded login, not the stored encoded form.
                Assert.Contains("User ID=sa;Password=Pa55word!", AcctDataProvider.DBConnectionBase);
                Assert.Equal(new[] { "甲账套", "乙账套" }, SetNames(h));
                // The title is built as agent name + "*" + the fixed caption + " -- " + provider.
                Assert.Equal("某某公司*会计精灵 -- 模拟数据", h.Panel.Text);

                // Snapshot taken before the second dialog, so the Cancel path can be checked byte
                // for byte.
                byte[] before = File.ReadAllBytes(ConfigFile);
                string shownPassword = null;
                string shownList = null;
                h.ClickMenu("mnuDBSetup", delegate(Form form)
                {
                    // Values are captured inside the callback because the dialog's controls are
                    // gone once it closes.
                    shownPassword = Get<TextBox>(form, "txtPassword").Text;
                    shownList = Get<TextBox>(form, "txtAcctSetList").Text;
                    Get<TextBox>(form, "txtAgentName").Text = "别的公司";
                    Get<CheckBox>(form, "chkUseAcctSetList").Checked = false;
                    Click(form, "btnCancel");
                });

                // Reopening the dialog shows the password decoded and the set list with its CRLF
                // separators restored from the "|"-joined stored form.
                Assert.Equal("Pa55word!", shownPassword);
                Assert.Equal("1^01^甲账套^DB1^SQLSERVER\r\n2^02^乙账套^DB2^SQLSERVER\r\n", shownList);
                // Even though the agent name and the list checkbox were edited, Cancel leaves the
                // file byte-identical and the panel's title and sets unchanged.
                Assert.Equal(before, File.ReadAllBytes(ConfigFile));
                Assert.Equal("某某公司*会计精灵 -- 模拟数据", h.Panel.Text);
                Assert.Equal(new[] { "甲账套", "乙账套" }, SetNames(h));
            }
        }

        [Fact]
        public void OptionsOkSavesTheFlagAndThePanelReloadsIt()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                TreeViewMS tree = h.Ctl<TreeViewMS>("tvAcct");
                // With ShowAcctCode on, which this check relies on being the starting state, node
                // text is "code name".
                Assert.Equal("1001 库存现金", AddInHarness.FindNode(tree.Nodes, "1001").Text);

                h.ClickMenu("mnuOption", delegate(Form form)
                {
                    Get<CheckBox>(form, "chkShowAcctCode").Checked = false;
                    Click(form, "btnOK");
                });

                // OK writes "0", and the panel re-reads it. The menu check mark and every node
                // label follow, including the deeper node 10020101, which shows its name only.
                Assert.Equal("0", XMLTextHelper.GetConfigItem("Options", "ShowAcctCode"));
                Assert.False(h.Ctl<ToolStripMenuItem>("mnuShowAcctCode").Checked);
                Assert.Equal("库存现金", AddInHarness.FindNode(tree.Nodes, "1001").Text);
                Assert.Equal("基本户", AddInHarness.FindNode(tree.Nodes, "10020101").Text);
            }
        }

        [Fact]
        public void AcctSetFilterNarrowsThePanelToTheCheckedSets()
        {
            // The folder name includes the process id, so parallel test processes do not share a
            // scratch folder.
            string folder = Path.Combine(Path.GetTempPath(), "ralratix-dialogs-" + System.Diagnostics.Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(folder);
            // The demo database script is copied next to the catalog so the server can serve both
            // from one folder.
            File.Copy(Path.Combine(AddInHarness.DataDir, "AIS_DEMO.sql"), Path.Combine(folder, "AIS_DEMO.sql"), true);
            // The catalog lists three account sets with codes 001, 002 and 003, all pointing at
            // the same AIS_DEMO database. The filter therefore changes only which sets are listed,
            // not the data behind them.
            File.WriteAllText(Path.Combine(folder, "KDCatalog.sql"),
                "CREATE TABLE t_ad_kdAccount_gl (FAcctID int, FAcctNumber varchar(30), FAcctName nvarchar(80), FDBName varchar(128), FDBType varchar(20));\n"
                + "INSERT INTO t_ad_kdAccount_gl VALUES (1, '001', '演示公司', 'AIS_DEMO', 'SQLSERVER');\n"
                + "INSERT INTO t_ad_kdAccount_gl VALUES (2, '002', '分公司', 'AIS_DEMO', 'SQLSERVER');\n"
                + "INSERT INTO t_ad_kdAccount_gl VALUES (3, '003', '三公司', 'AIS_DEMO', 'SQLSERVER');\n");
            try
            {
                // Port 0 is passed and the actual port is read back from server.Port after Start,
                // for use in the config.
                using (TdsServer server = new TdsServer(folder, 0))
                using (AddInHarness h = new AddInHarness())
                {
                    server.Start();
                    // Points the add-in's DB settings at the local server with this provider name
                    // before the panel loads its account sets.
                    AddInHarness.UseDatabase("金蝶K3", server.Port, "KDCatalog");
                    h.OpenPanel();
                    Assert.Equal(new[] { "演示公司", "分公司", "三公司" }, SetNames(h));

                    List<string> listed = new List<string>();
                    // Ui.Run performs the click and hands any dialog it opens to the callback.
                    Ui.Run(() => h.Ctl<Button>("btnDBFilter").PerformClick(), delegate(Form form)
                    {
                        CheckedListBox sets = Get<CheckedListBox>(form, "clbAcctSets");
                        foreach (AcctDBInfo set in sets.Items)
                            listed.Add(set.AcctCode + (sets.GetItemChecked(listed.Count) ? "+" : "-"));
                        // Unchecks 002, the second set. Every set starts checked, as the "+" marks
                        // assert.
                        sets.SetItemChecked(1, false);
                        Click(form, "btnOK");
                    });

                    Assert.Equal(new[] { "001+", "002+", "003+" }, listed);
                    // Selected codes are stored comma-wrapped with leading and trailing commas:
                    // 001 and 003 give ",001,003,". The same string is pushed into
                    // AcctDataProvider.
                    Assert.Equal(",001,003,", XMLTextHelper.GetConfigItem("User", "SelectedAcctSets"));
                    Assert.Equal(",001,003,", AcctDataProvider.SelectedAcctSets);
                    Assert.Equal(new[] { "演示公司", "三公司" }, SetNames(h));
                    // After filtering, the combo selects its first remaining set.
                    Assert.Equal(0, h.Ctl<ComboBox>("cboAcctSets").SelectedIndex);
                    Assert.Empty(Ui.Messages);

                    h.ClickMenu("mnuDBSetup", delegate(Form form)
                    {
                        Get<ComboBox>(form, "cboProvider").SelectedItem = "模拟数据";
                        Click(form, "btnOK");
                    });
                    // Switching the provider back through setup clears the stored selection to ""
                    // and leaves only the provider's single set.
                    Assert.Equal("", XMLTextHelper.GetConfigItem("User", "SelectedAcctSets"));
                    Assert.Equal(new[] { "模拟数据" }, SetNames(h));
                }
            }
            finally
            {
                // Runs even when an assertion fails, so the scratch folder with its scripts is
                // always removed.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void FormulaExplainFromTheCellMenuNamesEachPartOfTheCall()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                h.Cell("B2").Formula = AcctDataFormula;
                // Lets Excel's pending events run before the right-click, so the cell menu is
                // checked only after the add-in has had its chance to react.
                h.WaitForExcelEvents();
                Assert.True(h.App.RightClick(h.Cell("B2")));
                // The menu entry is found by caption; Controls["..."] throws if no control has
                // that caption.
                CommandBarControl item = h.App.CommandBars["Cell"].Controls["公式说明"];
                Ui.Run(() => item.Execute());

                // Single fails if the explain form did not open or opened more than once.
                Form explain = Application.OpenForms.OfType<AutoFormulaMaker.frmFormulaExplain>().Single();
                string text = Get<TextBox>(explain, "txtExplain").Text;
                Assert.Contains("函数：AcctData", text);
                Assert.Contains("科目：1001 模拟科目", text);
                Assert.Contains("数据项：QM 期末余额", text);
                Assert.Contains("期间：202403", text);
                Assert.Contains("账套：1 模拟数据", text);
                // Each line of the explanation pairs a raw argument with its resolved name; "*"
                // resolves to the base-currency label.
                Assert.Contains("币种：* 本位币", text);
                Click(explain, "btnClose");
                // Closing through btnClose disposes the form rather than hiding it.
                Assert.True(explain.IsDisposed);
            }
        }

        [Fact]
        public void WrongValidationCodeIsRefusedAndLeavesTheLicenceAlone()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                // Licence state is snapshotted so the failed validation can be shown to change
                // nothing.
                int status = ValidationHelper.LicenseStatus;
                ToolStripMenuItem valid = h.Ctl<ToolStripMenuItem>("mnuValid");
                Assert.True(valid.Available);

                string shownId = null;
                h.ClickMenu("mnuValid", delegate(Form form)
                {
                    // The dialog shows ValidationHelper.RalratixID, which is compared after the
                    // dialog closes.
                    shownId = Get<TextBox>(form, "txtRalratixID").Text;
                    Get<TextBox>(form, "txtValidCode").Text = "WRONG!";
                    // The wrong code is refused with a message box that Ui records. Cancel then
                    // closes the dialog.
                    Click(form, "btnValid");
                    Click(form, "btnCancel");
                });

                Assert.Equal(ValidationHelper.RalratixID, shownId);
                // Exactly one message means btnValid reported the error once and Cancel added
                // none.
                Assert.Equal(new[] { "验证码错误，请核对后重新输入！" }, Ui.Messages);
                Assert.Equal(status, ValidationHelper.LicenseStatus);
                Assert.True(valid.Available);
            }
        }

        [Fact]
        public void AboutShowsTheInstalledVersion()
        {
            using (AddInHarness h = new AddInHarness())
            {
                // The version file is written before OpenPanel, and the About label shows its key
                // attribute after a fixed prefix.
                File.WriteAllText(Path.Combine(AddInHarness.InstallDir, "RalratixVer.xml"),
                    "<RalratixVersion><Version key=\"3.2.1\" /></RalratixVersion>");
                h.OpenPanel();
                string shown = null;
                h.ClickMenu("mnuAbout", delegate(Form form)
                {
                    shown = Get<Label>(form, "lblVersion").Text;
                    Click(form, "btnOK");
                });

                Assert.Equal("版本：3.2.1", shown);
            }
        }

        [Fact]
        public void TestDialogAnswersTypedFunctionsAndNameErrorForUnknownOnes()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                List<string> results = new List<string>();
                h.ClickMenu("mnuTest", delegate(Form form)
                {
                    // Three calls: the Test function, AcctData typed without its "=", and a name
                    // the dialog does not know.
                    foreach (string call in new[] { "Test(7)", AcctDataFormula.Substring(1), "NoSuchFunction(1)" })
                    {
                        Get<TextBox>(form, "txtFunction").Text = call;
                        Click(form, "btnRun");
                        // The result is read after each run, because the same result box is reused
                        // for every call.
                        results.Add(Get<TextBox>(form, "txtResult").Text);
                    }
                    Click(form, "btnClose");
                });

                Assert.Equal(3, results.Count);
                Assert.Equal("会计精灵 7", results[0]);
                // Parsed with the invariant culture, so the check does not depend on the machine's
                // decimal separator; the raw text is the failure message.
                Assert.True(double.Parse(results[1], System.Globalization.CultureInfo.InvariantCulture) > 0, results[1]);
                // An unknown function gets Excel's "#NAME?" text in the result box rather than a
                // message box, which is why Ui.Messages stays empty.
                Assert.Equal("#NAME?", results[2]);
                Assert.Empty(Ui.Messages);
            }
        }
    }
}
