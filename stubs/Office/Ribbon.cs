// Stand-in for the VSTO ribbon (Microsoft.Office.Tools.Ribbon): only the members the add-in calls, working in memory.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Microsoft.Office.Tools.Ribbon
{
    public interface IRibbonExtension
    {
    }

    /// <summary>
    /// Only the large size is named here; the VSTO enum also has RibbonControlSizeRegular as 0, the
    /// value a button's ControlSize holds until it is set.
    /// </summary>
    public enum RibbonControlSize
    {
        RibbonControlSizeLarge = 1
    }

    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);

    public class RibbonControlEventArgs : EventArgs
    {
    }

    public class RibbonBase : Component, IRibbonExtension
    {
        private readonly List<RibbonTab> tabs = new List<RibbonTab>();

        public IList<RibbonTab> Tabs
        {
            get { return tabs; }
        }
    }

    public class RibbonTab
    {
        private readonly List<RibbonGroup> groups = new List<RibbonGroup>();

        public string Label { get; set; }

        public string Name { get; set; }

        public IList<RibbonGroup> Groups
        {
            get { return groups; }
        }
    }

    public class RibbonGroup
    {
        private readonly List<RibbonControl> items = new List<RibbonControl>();

        public string Label { get; set; }

        public string Name { get; set; }

        public IList<RibbonControl> Items
        {
            get { return items; }
        }
    }

    public class RibbonControl
    {
        public string Name { get; set; }

        public string Label { get; set; }
    }

    public class RibbonButton : RibbonControl
    {
        public event RibbonControlEventHandler Click;

        public System.Drawing.Image Image { get; set; }

        public bool ShowImage { get; set; }

        public RibbonControlSize ControlSize { get; set; }

        public void PerformClick()
        {
            RibbonControlEventHandler handler = Click;
            if (handler != null)
            {
                handler(this, new RibbonControlEventArgs());
            }
        }
    }
}
