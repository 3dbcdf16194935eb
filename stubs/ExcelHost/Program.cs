// Stand-in for the Excel program, doing the host's part only: loads the add-in, clicks its ribbon button, runs the message loop, prints the active sheet.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelHost
{
    internal static class Program
    {
        [STAThread]
        private static int Main()
        {
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput(), new UTF8Encoding(false)) { AutoFlush = true });
            try
            {
                Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Shared").Close();

                Excel.Application app = new Excel.Application();
                app.Workbooks.Add(Type.Missing);

                Type addInType = Assembly.Load("RalratixAcct").GetTypes()
                    .Single(t => t.IsSubclassOf(typeof(AddInBase)) && !t.IsAbstract);
                AddInBase addIn = (AddInBase)Activator.CreateInstance(addInType);
                IRibbonExtension[] ribbons = addIn.GetRibbonObjects();
                addIn.Load(app);
                app.COMAddIns.Add("RalratixAcct", addIn.GetAutomationObject());

                RibbonButton button = ribbons.OfType<RibbonBase>()
                    .SelectMany(r => r.Tabs).SelectMany(t => t.Groups).SelectMany(g => g.Items)
                    .OfType<RibbonButton>().First(b => b.Label == "会计精灵");
                button.PerformClick();

                // Let the modeless window appear, then pump messages until every form is closed.
                DateTime deadline = DateTime.Now.AddSeconds(5);
                while (System.Windows.Forms.Application.OpenForms.Count == 0 && DateTime.Now < deadline)
                {
                    System.Windows.Forms.Application.DoEvents();
                    Thread.Sleep(10);
                }
                while (System.Windows.Forms.Application.OpenForms.Count > 0)
                {
                    System.Windows.Forms.Application.DoEvents();
                    Thread.Sleep(10);
                }
                addIn.Unload();

                app.CalculateFull();
                Excel.Worksheet sheet = (Excel.Worksheet)app.ActiveSheet;
                foreach (Excel.Range cell in sheet.UsedRange.Cells)
                {
                    string formula = (string)cell.Formula;
                    if (formula.Length > 0)
                    {
                        string address = cell.get_Address(false, false, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
                        Console.Out.WriteLine(address + "\t" + formula + "\t" + cell.Text);
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                Exception cause = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                Console.Error.WriteLine(cause.Message);
                return 1;
            }
        }
    }
}
