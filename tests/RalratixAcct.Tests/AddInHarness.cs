using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ralratix.AcctAddIn.Tests
{
    /// <summary>
    /// Starts the add-in as the stand-in Excel does: an install folder below a fresh working
    /// folder, one empty workbook, ThisAddIn loaded and its automation object connected.
    /// </summary>
    internal class AddInHarness : IDisposable
    {
        /// <summary>
        /// The folder name carries the process id, so separate test processes get separate folders.
        /// Within one run it is reused by every harness and never emptied.
        /// </summary>
        public static readonly string WorkDir = CreateWorkDir();
        public static readonly string InstallDir = Path.Combine(WorkDir, "c:", "Ralratix", "AcctAddIn");
        public static readonly string DataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

        public Excel.Application App;
        public ThisAddIn AddIn;
        public RibbonButton Button;
        public frmMain Panel;

        private static string CreateWorkDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ralratix-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(dir);
            // From here on, relative paths resolve inside the work folder.
            Directory.SetCurrentDirectory(dir);
            return dir;
        }

        /// <summary>
        /// A fresh install folder (first-run config, demo chart, version) with the update server
        /// pointed at a closed local port unless a test names one.
        /// </summary>
        public AddInHarness(string serverUrl = "http://127.0.0.1:9/")
        {
            // This is reset here and in Dispose, so each harness starts in the work folder
            // whatever directory earlier code left current.
            Directory.SetCurrentDirectory(WorkDir);
            if (Directory.Exists(InstallDir))
                Directory.Delete(InstallDir, true);
            Directory.CreateDirectory(InstallDir);
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Install")))
                File.Copy(file, Path.Combine(InstallDir, Path.GetFileName(file)));
            // File.Copy does not overwrite, so this throws if the Install files already include a
            // Ralratix.config. It must follow the loop that brings in Ralratix.config0.
            File.Copy(Path.Combine(InstallDir, "Ralratix.config0"), Path.Combine(InstallDir, "Ralratix.config"));
            XMLTextHelper.SetConfigItem("login", "serverURL", serverUrl);
            // CreateSubKey opens the key when it already exists, so this only makes sure it is
            // there. The returned handle is closed at once.
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Shared").Close();

            // These statics outlive a harness, so they are reset before the add-in loads.
            // Ui.Answer is not reset and keeps whatever a test last set.
            AcctDataProvider.AcctSysProvider = "";
            AcctDataProvider.ClearCache();
            Ui.Messages.Clear();

            App = new Excel.Application();
            App.Workbooks.Add(Type.Missing);
            AddIn = new ThisAddIn();
            IRibbonExtension[] ribbons = AddIn.GetRibbonObjects();
            AddIn.Load(App);
            App.COMAddIns.Add("RalratixAcct", AddIn.GetAutomationObject());
            // First throws if no ribbon button has exactly this label, so the harness then fails
            // in its constructor.
            Button = ribbons.OfType<RibbonBase>().SelectMany(r => r.Tabs).SelectMany(t => t.Groups)
                .SelectMany(g => g.Items).OfType<RibbonButton>().First(b => b.Label == "会计精灵");
        }

        public static void SetConfig(string section, string item, string value)
        {
            XMLTextHelper.SetConfigItem(section, item, value);
        }

        /// <summary>
        /// Stores a SQL login to the SQL Server stand-in as 数据库配置 does.
        /// </summary>
        public static void UseDatabase(string provider, int port, string catalog)
        {
            System.Data.SqlClient.SqlConnection.ClearAllPools();
            SetConfig("DB", "Provider", provider);
            SetConfig("DB", "Server", "127.0.0.1," + port);
            SetConfig("DB", "Database", catalog);
            SetConfig("DB", "Integrated", "0");
            SetConfig("DB", "UserID", EnDecode.EncodeBase64("sa"));
            SetConfig("DB", "Password", EnDecode.EncodeBase64("x"));
        }

        /// <summary>
        /// The panel hooks Excel's events on its first timer tick after it opens.
        /// </summary>
        public void WaitForExcelEvents()
        {
            // Polling runs inside Ui.Run so dialogs raised by the first tick are answered.
            // Messages are pumped every 20 ms until the timer is disabled or 10 seconds pass, and
            // Assert.False fails the test on timeout.
            Timer timer = Ctl<Timer>("timerExcelEventHandler");
            DateTime end = DateTime.Now.AddSeconds(10);
            Ui.Run(() =>
            {
                while (timer.Enabled && DateTime.Now < end)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
            });
            Assert.False(timer.Enabled);
        }

        /// <summary>
        /// Clicks the ribbon button and returns the panel it opened.
        /// </summary>
        public frmMain OpenPanel()
        {
            Ui.Run(() => Button.PerformClick());
            // Single throws unless exactly one frmMain is open after the click.
            Panel = Application.OpenForms.OfType<frmMain>().Single();
            return Panel;
        }

        public T Ctl<T>(string name)
        {
            return Field<T>(Panel, name);
        }

        public static T Field<T>(object owner, string name)
        {
            // A private field of a base class is not found. A missing field gives null, and
            // GetValue then throws; a wrong T throws on the cast.
            FieldInfo field = owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            return (T)field.GetValue(owner);
        }

        /// <summary>
        /// Calls one of the panel's handlers as its control would.
        /// </summary>
        public void Click(string handler)
        {
            // Only non-public instance methods are searched. The handler gets the panel as sender
            // and EventArgs.Empty.
            MethodInfo method = typeof(frmMain).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic);
            Ui.Run(() => method.Invoke(Panel, new object[] { Panel, EventArgs.Empty }));
        }

        public void ClickMenu(string menuItem, Action<Form> onDialog = null)
        {
            ToolStripMenuItem item = Ctl<ToolStripMenuItem>(menuItem);
            Ui.Run(() => item.PerformClick(), onDialog);
        }

        public Excel.Worksheet Sheet
        {
            get { return (Excel.Worksheet)App.ActiveSheet; }
        }

        public Excel.Range Cell(string address)
        {
            return Sheet.get_Range(address, Type.Missing);
        }

        public string Formula(string address)
        {
            return (string)Cell(address).Formula;
        }

        public string Text(string address)
        {
            return (string)Cell(address).Text;
        }

        public void SelectAccounts(params string[] codes)
        {
            // Each code is tried with NodeSearch first, then by exact Tag match over the whole
            // tree. A code that neither finds fails the test. At least one code is needed, since
            // the first node becomes SelectedNode.
            TreeViewMS tree = Ctl<TreeViewMS>("tvAcct");
            ArrayList nodes = new ArrayList();
            foreach (string code in codes)
            {
                TreeNode node = TreeviewHelper.NodeSearch(tree, code) ?? FindNode(tree.Nodes, code);
                Assert.NotNull(node);
                nodes.Add(node);
            }
            tree.SelectedNode = (TreeNode)nodes[0];
            tree.SelectedNodes = nodes;
        }

        /// <summary>
        /// The search is depth-first, parents before children, and returns the first match. A
        /// non-string Tag makes the cast throw.
        /// </summary>
        public static TreeNode FindNode(TreeNodeCollection nodes, string tag)
        {
            foreach (TreeNode node in nodes)
            {
                if ((string)node.Tag == tag)
                    return node;
                TreeNode found = FindNode(node.Nodes, tag);
                if (found != null)
                    return found;
            }
            return null;
        }

        public void SelectItems(string listName, params int[] indexes)
        {
            ListBox list = Ctl<ListBox>(listName);
            // Clearing first leaves exactly the given indexes selected. An index outside the list
            // makes SetSelected throw.
            list.ClearSelected();
            foreach (int index in indexes)
                list.SetSelected(index, true);
        }

        public void Dispose()
        {
            // Closing runs through Ui.Run so any prompt raised while the panel closes is answered.
            if (Panel != null && !Panel.IsDisposed)
                Ui.Run(() => Panel.Close());
            // OpenForms is copied first because disposing a form removes it from that collection
            // during the loop.
            foreach (Form form in new ArrayList(Application.OpenForms))
                form.Dispose();
            AddIn.Unload();
            Directory.SetCurrentDirectory(WorkDir);
        }
    }

    /// <summary>
    /// Runs an action that may open modal windows: each message box is recorded and answered,
    /// each other dialog is handed to onDialog (or closed).
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// Every message box gets Answer, which persists across harnesses; only Messages is cleared
        /// by the constructor.
        /// </summary>
        public static readonly List<string> Messages = new List<string>();
        public static DialogResult Answer = DialogResult.Yes;

        public static void Run(Action action, Action<Form> onDialog = null)
        {
            HashSet<Form> handled = new HashSet<Form>();
            // A Windows Forms timer ticks on the UI thread, so it fires while a modal dialog's own
            // message loop runs inside action, or during DoEvents.
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form form in new ArrayList(Application.OpenForms))
                {
                    // handled keeps a dialog from being handled again on later ticks while it is
                    // still closing.
                    if (!form.Modal || !form.Visible || handled.Contains(form))
                        continue;
                    handled.Add(form);
                    Form dialog = form;
                    // A form counts as a message box when its type has a private instance field
                    // msgbox_text, whose value is recorded.
                    FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (text != null)
                    {
                        Messages.Add((string)text.GetValue(dialog));
                        // BeginInvoke posts the close to run after this tick returns, not while
                        // OpenForms is being walked.
                        dialog.BeginInvoke(new MethodInvoker(delegate { dialog.DialogResult = Answer; dialog.Close(); }));
                    }
                    else if (onDialog != null)
                        dialog.BeginInvoke(new MethodInvoker(delegate { onDialog(dialog); }));
                    else
                        dialog.BeginInvoke(new MethodInvoker(delegate { dialog.Close(); }));
                }
            };
            timer.Start();
            try
            {
                action();
                // DoEvents lets posted work, such as a pending close, run before the timer stops.
                Application.DoEvents();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
        }

        /// <summary>
        /// Fills a file dialog's name box and presses its Save or Open button.
        /// </summary>
        public static void ChooseFile(Form dialog, string path)
        {
            List<Control> all = new List<Control>();
            Collect(dialog, all);
            // Only a control of exactly type ComboBox with empty text takes the path, and then the
            // first button labelled Save or Open is pressed. First throws if either is absent.
            all.First(c => c.GetType() == typeof(ComboBox) && c.Text == "").Text = path;
            ((Button)all.First(c => c is Button && (c.Text == "Save" || c.Text == "Open"))).PerformClick();
        }

        public static void Collect(Control parent, List<Control> all)
        {
            foreach (Control c in parent.Controls)
            {
                all.Add(c);
                Collect(c, all);
            }
        }
    }
}
