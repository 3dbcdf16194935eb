// Stand-in for the Office shared object model (Microsoft.Office.Core): only the members the add-in calls, working in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Core
{
    public enum MsoControlType
    {
        msoControlButton = 1
    }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    public class CommandBars
    {
        private readonly List<CommandBar> bars = new List<CommandBar>();

        internal CommandBars()
        {
            bars.Add(new CommandBar("Cell"));
        }

        public CommandBar this[object Index]
        {
            get
            {
                string name = (string)Index;
                CommandBar bar = bars.FirstOrDefault(b => string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase));
                // An unknown name adds a new empty bar here, whereas Office raises an error for a
                // command bar it does not have.
                if (bar == null)
                {
                    bar = new CommandBar(name);
                    bars.Add(bar);
                }
                return bar;
            }
        }
    }

    public class CommandBar
    {
        private readonly CommandBarControls controls;

        internal CommandBar(string name)
        {
            Name = name;
            controls = new CommandBarControls();
        }

        public string Name { get; private set; }

        public CommandBarControls Controls
        {
            get { return controls; }
        }
    }

    public class CommandBarControls : IEnumerable
    {
        private readonly List<CommandBarControl> items = new List<CommandBarControl>();

        internal CommandBarControls()
        {
        }

        public int Count
        {
            get { return items.Count; }
        }

        public CommandBarControl this[object Index]
        {
            get
            {
                string caption = (string)Index;
                CommandBarControl found = items.FirstOrDefault(c => string.Equals(c.Caption, caption, StringComparison.OrdinalIgnoreCase));
                if (found == null)
                {
                    throw new ArgumentException("No control with caption '" + caption + "'.");
                }
                return found;
            }
        }

        /// <summary>
        /// Id, Parameter and Temporary are ignored, and any Type other than a button gives a plain
        /// control with no Click event; Office uses Id to add its built-in controls.
        /// </summary>
        public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
        {
            bool button = Microsoft.Office.Interop.Excel.Arg.IsMissing(Type) || Convert.ToInt32(Type) == (int)MsoControlType.msoControlButton;
            CommandBarControl control = button ? new CommandBarButton(this) : new CommandBarControl(this);
            int before = Microsoft.Office.Interop.Excel.Arg.IsMissing(Before) ? 0 : Convert.ToInt32(Before);
            if (before >= 1 && before <= items.Count)
            {
                items.Insert(before - 1, control);
            }
            else
            {
                items.Add(control);
            }
            return control;
        }

        public IEnumerator GetEnumerator()
        {
            return items.ToList().GetEnumerator();
        }

        internal void Remove(CommandBarControl control)
        {
            items.Remove(control);
        }
    }

    public class CommandBarControl
    {
        private readonly CommandBarControls owner;

        internal CommandBarControl(CommandBarControls owner)
        {
            this.owner = owner;
        }

        public string Caption { get; set; }

        public string Tag { get; set; }

        public bool BeginGroup { get; set; }

        public void Delete(object Temporary)
        {
            owner.Remove(this);
        }

        public void Execute()
        {
            CommandBarButton button = this as CommandBarButton;
            if (button != null)
            {
                button.RaiseClick();
            }
        }
    }

    public class CommandBarButton : CommandBarControl
    {
        internal CommandBarButton(CommandBarControls owner)
            : base(owner)
        {
        }

        public event _CommandBarButtonEvents_ClickEventHandler Click;

        internal void RaiseClick()
        {
            _CommandBarButtonEvents_ClickEventHandler handler = Click;
            if (handler == null)
            {
                return;
            }
            // CancelDefault is handed to each handler but never read afterwards, since this stub
            // has no built-in action for it to stop.
            bool cancelDefault = false;
            foreach (_CommandBarButtonEvents_ClickEventHandler single in handler.GetInvocationList())
            {
                single(this, ref cancelDefault);
            }
        }
    }

    public class COMAddIns : IEnumerable
    {
        private readonly List<COMAddIn> items = new List<COMAddIn>();

        internal COMAddIns()
        {
        }

        public COMAddIn Add(string ProgId, object AutomationObject)
        {
            COMAddIn addIn = items.FirstOrDefault(a => string.Equals(a.ProgId, ProgId, StringComparison.OrdinalIgnoreCase));
            if (addIn == null)
            {
                addIn = new COMAddIn(ProgId);
                items.Add(addIn);
            }
            addIn.Object = AutomationObject;
            addIn.Connect = true;
            return addIn;
        }

        public IEnumerator GetEnumerator()
        {
            return items.ToList().GetEnumerator();
        }
    }

    public class COMAddIn
    {
        internal COMAddIn(string progId)
        {
            ProgId = progId;
        }

        public string ProgId { get; private set; }

        public bool Connect { get; set; }

        public object Object { get; set; }
    }
}
