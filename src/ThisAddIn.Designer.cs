namespace Ralratix.AcctAddIn
{
    public partial class ThisAddIn : Microsoft.Office.Tools.AddInBase
    {
        internal Microsoft.Office.Interop.Excel.Application Application;

        public ThisAddIn()
        {
            this.InternalStartup();
        }

        protected override void Initialize()
        {
            base.Initialize();
            this.Application = (Microsoft.Office.Interop.Excel.Application)this.HostApplication;
        }

        private void InternalStartup()
        {
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }
    }
}
