/*
 * Checks the worksheet functions and the add-in's first-run state through AddInHarness. Formulas
 * are written into cells and their values read back, both before and after the panel is opened.
 * The error path yields "?". The last test checks that the panel's undo puts back the cells an
 * insert overwrote.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace Ralratix.AcctAddIn.Tests
{
    public class FunctionTests
    {
        [Fact]
        public void AcctDataAnswersDollarBeforeThePanelAndAFigureAfter()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.Cell("A1").Formula = "=AcctData(\"1001\", \"QM\", \"202403\", \"1\", \"*\")";
                // Before the panel is open, AcctData answers the placeholder "$" instead of a
                // figure.
                Assert.Equal("$", h.Cell("A1").Value2);

                h.OpenPanel();
                // CalculateFull forces A1 to recompute now that the panel is open; without it the
                // cell would keep "$".
                h.App.CalculateFull();
                Assert.IsType<double>(h.Cell("A1").Value2);
                Assert.True((double)h.Cell("A1").Value2 > 0);
            }
        }

        [Fact]
        public void EachWorkbookFunctionAnswersThroughTheAutomationObject()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                h.Cell("A1").Formula = "=AcctName(\"1001\", \"1\", 1)";
                h.Cell("A2").Formula = "=AcctInfo(\"1001\", \"Level\", \"1\")";
                h.Cell("A3").Formula = "=AcctSetName(\"1\")";
                h.Cell("A4").Formula = "=CurrencyName(\"*\", \"1\")";
                h.Cell("A5").Formula = "=Test(5)";

                Assert.Equal("模拟科目", h.Text("A1"));
                // An info key the data source has nothing for yields GlobalData.NO_STRDATA_FOUND
                // as text.
                Assert.Equal(GlobalData.NO_STRDATA_FOUND, h.Text("A2"));
                Assert.Equal("模拟数据", h.Text("A3"));
                Assert.Equal("人民币", h.Text("A4"));
                Assert.Equal("会计精灵 5", h.Text("A5"));
            }
        }

        [Fact]
        public void AnErrorInsideAFunctionGivesQuestionMark()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                // The period "abc" is not a valid period, and the exception inside the function is
                // reported as "?" in the cell.
                h.Cell("A1").Formula = "=AcctData(\"1001\", \"QM\", \"abc\", \"1\", \"*\")";
                Assert.Equal("?", h.Text("A1"));
            }
        }

        [Fact]
        public void FirstRunLeavesTrialStatusAndWritesItsStatusData()
        {
            using (AddInHarness h = new AddInHarness())
            {
                // The status file path is built from the local application data folder.
                string statusFile = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
                    + @"\Microsoft\Windows\UsrClassLck.dat";
                Assert.Equal(LicenseStatus.Trial, ValidationHelper.LicenseStatus);
                Assert.True(File.Exists(statusFile));
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Shared"))
                {
                    // The registry value holds the same text as the status file, so the two copies
                    // must agree.
                    Assert.Equal(File.ReadAllText(statusFile), (string)key.GetValue("OfficeUIStatus"));
                }
                // The config's Data/Status entry is written as well and must not be empty.
                Assert.NotEqual("", XMLTextHelper.GetConfigItem("Data", "Status"));
            }
        }

        [Fact]
        public void UndoRestoresWhatAnInsertOverwrote()
        {
            using (AddInHarness h = new AddInHarness())
            {
                h.OpenPanel();
                // A1 starts with a formula so that undo has something to restore.
                h.Cell("A1").Formula = "=AcctMonth(0)";
                h.Cell("A1").Select();

                h.ClickMenu("mnuInsertDataName");
                // Inserting data names at A1 overwrites A1 with a title and fills A2 below it.
                Assert.Equal("数据项名", h.Formula("A1"));
                Assert.Equal("期初借方余额", h.Formula("A2"));

                // Undo restores the overwritten A1 formula and empties A2, which was blank before
                // the insert.
                h.ClickMenu("mnuUndo");
                Assert.Equal("=AcctMonth(0)", h.Formula("A1"));
                Assert.Equal("", h.Formula("A2"));
            }
        }
    }
}
