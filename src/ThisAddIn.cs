/*
 * Handles start-up and holds the ribbon, main panel and automation object in static fields so
 * other classes can reach them through static calls. Start-up stores the Excel application in
 * GlobalData before calling ValidationHelper.ValidRalratix.
 */
using System;
using Microsoft.Office.Tools.Ribbon;

namespace Ralratix.AcctAddIn
{
    public partial class ThisAddIn
    {
        private static RalratixRibbon vRibbon;
        private static frmMain vMainForm;
        private static RalratixAddIn vAddInUtilities;

        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            GlobalData.gbExcelApp = this.Application;
            ValidationHelper.ValidRalratix();
        }

        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
        }

        protected override object RequestComAddInAutomationService()
        {
            // The object is created once, and each later request gets the same instance.
            if (vAddInUtilities == null)
                vAddInUtilities = new RalratixAddIn();
            return vAddInUtilities;
        }

        protected override IRibbonExtension[] CreateRibbonObjects()
        {
            vRibbon = new RalratixRibbon();
            return new IRibbonExtension[] { vRibbon };
        }

        /// <summary>
        /// Opens the panel, or brings the open one to the front.
        /// </summary>
        internal static void ShowMainForm()
        {
            // IsDisposed covers a panel the user has closed, which leaves the field holding a
            // disposed form.
            if (vMainForm == null || vMainForm.IsDisposed)
            {
                vMainForm = new frmMain();
                vMainForm.Show();
            }
            else
            {
                vMainForm.Activate();
            }
        }

        public static void SetLoginIcon(bool LoggedIn)
        {
            // Does nothing until CreateRibbonObjects has run.
            if (vRibbon != null)
                vRibbon.btnRalratix.Image = ImageHelper.GetEmbedImage(LoggedIn ? "LoginIn.png" : "LoginOut.png");
        }
    }
}
