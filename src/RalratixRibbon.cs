/*
 * Builds the ribbon from its designer part; the button opens the main panel, and any exception
 * from that appears in an error box.
 */
using Microsoft.Office.Tools.Ribbon;

namespace Ralratix.AcctAddIn
{
    partial class RalratixRibbon : RibbonBase
    {
        public RalratixRibbon()
        {
            InitializeComponent();
        }

        private void btnRalratix_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                ThisAddIn.ShowMainForm();
            }
            catch (System.Exception exc)
            {
                MsgBox.ShowError(exc.Message);
            }
        }
    }
}
