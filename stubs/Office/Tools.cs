// Stand-in for the VSTO runtime (Microsoft.Office.Tools): the add-in base class and what the host calls on it.
using System;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Tools
{
    public class AddInBase
    {
        public event EventHandler Startup;

        public event EventHandler Shutdown;

        public object HostApplication { get; private set; }

        public void Load(object application)
        {
            HostApplication = application;
            Initialize();
            EventHandler handler = Startup;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void Unload()
        {
            EventHandler handler = Shutdown;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public object GetAutomationObject()
        {
            return RequestComAddInAutomationService();
        }

        public IRibbonExtension[] GetRibbonObjects()
        {
            return CreateRibbonObjects();
        }

        protected virtual void Initialize()
        {
        }

        protected virtual object RequestComAddInAutomationService()
        {
            return null;
        }

        protected virtual IRibbonExtension[] CreateRibbonObjects()
        {
            return new IRibbonExtension[0];
        }
    }
}

namespace Microsoft.Office.Tools.Excel
{
    // Stand-in for VSTO's Microsoft.Office.Tools.Excel: the namespace only; nothing in it is used.
    internal class NamespaceAnchor
    {
    }
}
