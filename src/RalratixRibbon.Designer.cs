namespace Ralratix.AcctAddIn
{
    partial class RalratixRibbon
    {
        internal Microsoft.Office.Tools.Ribbon.RibbonTab tabRalratix;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpRalratix;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnRalratix;

        private void InitializeComponent()
        {
            this.tabRalratix = new Microsoft.Office.Tools.Ribbon.RibbonTab();
            this.grpRalratix = new Microsoft.Office.Tools.Ribbon.RibbonGroup();
            this.btnRalratix = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            // 
            // tabRalratix
            // 
            this.tabRalratix.Groups.Add(this.grpRalratix);
            this.tabRalratix.Label = "会计精灵";
            this.tabRalratix.Name = "tabRalratix";
            // 
            // grpRalratix
            // 
            this.grpRalratix.Items.Add(this.btnRalratix);
            this.grpRalratix.Label = "会计精灵";
            this.grpRalratix.Name = "grpRalratix";
            // 
            // btnRalratix
            // 
            this.btnRalratix.ControlSize = Microsoft.Office.Tools.Ribbon.RibbonControlSize.RibbonControlSizeLarge;
            this.btnRalratix.Image = ImageHelper.GetEmbedImage("LoginOut.png");
            this.btnRalratix.Label = "会计精灵";
            this.btnRalratix.Name = "btnRalratix";
            this.btnRalratix.ShowImage = true;
            this.btnRalratix.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnRalratix_Click);
            // 
            // RalratixRibbon
            // 
            this.Tabs.Add(this.tabRalratix);
        }
    }
}
