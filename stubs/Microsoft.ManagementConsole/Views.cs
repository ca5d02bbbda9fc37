// Stand-in for MMC 3.0's library (Microsoft.ManagementConsole): result-pane views and their descriptions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.ManagementConsole
{
    /// <summary>A view shown in the result pane for a scope node.</summary>
    public class View
    {
        private readonly ActionsPaneItemCollection actionsPaneItems = new ActionsPaneItemCollection();
        private SelectionData selectionData = new SelectionData();

        public View()
        {
            actionsPaneItems.Changed += Changed;
        }

        public ScopeNode ScopeNode { get; internal set; }

        public ActionsPaneItemCollection ActionsPaneItems { get { return actionsPaneItems; } }

        public SelectionData SelectionData
        {
            get { return selectionData; }
            set { selectionData = value ?? new SelectionData(); Changed(); }
        }

        /// <summary>Whether the host shows the status bar under this view.</summary>
        public bool ShowStatusBar { get; set; } = true;

        /// <summary>Tells the host that what the view shows has changed, so it redraws the view's actions.</summary>
        public void MarkDirty()
        {
            Changed();
        }

        protected virtual void OnInitialize(AsyncStatus status)
        {
        }

        protected virtual void OnShow()
        {
        }

        protected virtual void OnHide()
        {
        }

        protected virtual void OnShutdown(SyncStatus status)
        {
        }

        /// <summary>Raised when the view's actions, selection or state changed.</summary>
        internal event System.Action ViewChanged;

        internal void Changed()
        {
            System.Action handler = ViewChanged;
            if (handler != null)
            {
                handler();
            }
        }

        internal void Initialize(AsyncStatus status)
        {
            OnInitialize(status);
        }

        internal void Show()
        {
            OnShow();
        }

        internal void Hide()
        {
            OnHide();
        }

        internal void Shutdown()
        {
            OnShutdown(new SyncStatus());
        }
    }

    /// <summary>A view whose content is a WinForms control of the description's ControlType.</summary>
    public class FormView : View
    {
        public Control Control { get; set; }

        public object Invoke(Delegate method)
        {
            return Invoke(method, new object[0]);
        }

        /// <summary>Runs the delegate on the thread of the view's control.</summary>
        public object Invoke(Delegate method, object[] args)
        {
            if (Control != null && Control.IsHandleCreated && Control.InvokeRequired)
            {
                return Control.Invoke(method, args);
            }
            return method.DynamicInvoke(args);
        }

        /// <summary>Redraws the view's control and has the host redraw the view's actions.</summary>
        public void Refresh()
        {
            if (Control != null && Control.IsHandleCreated && Control.InvokeRequired)
            {
                Control.BeginInvoke((MethodInvoker)Control.Refresh);
            }
            else if (Control != null)
            {
                Control.Refresh();
            }
            Changed();
        }

        /// <summary>Ends the view's pending work (the tool's exit code is the console's to show): the host redraws the view's actions.</summary>
        public void ConfirmAllPendingFormActions(int exitCode)
        {
            Changed();
        }
    }

    public interface IFormViewControl
    {
        void Initialize(FormView view);
    }

    /// <summary>Describes a view that a scope node offers; the host creates the view from it.</summary>
    public class ViewDescription
    {
        public string DisplayName { get; set; }

        public object Tag { get; set; }

        public Type ViewType { get; set; }

        /// <summary>The action node that a taskpad view opens on.</summary>
        public string ActionNodeTaskpad { get; set; }

        /// <summary>The content of the view once the host created it (a form view's control).</summary>
        public object ViewData { get; internal set; }
    }

    public class FormViewDescription : ViewDescription
    {
        public FormViewDescription(Type controlType)
        {
            ControlType = controlType;
        }

        public Type ControlType { get; set; }

        /// <summary>Creates the view, its control, and initializes both, as MMC does when the view is shown.</summary>
        internal FormView CreateView(ScopeNode node)
        {
            FormView view = (FormView)Activator.CreateInstance(ViewType ?? typeof(FormView), true);
            view.ScopeNode = node;
            Control control = (Control)Activator.CreateInstance(ControlType, true);
            view.Control = control;
            ViewData = control;
            IFormViewControl formViewControl = control as IFormViewControl;
            if (formViewControl != null)
            {
                formViewControl.Initialize(view);
            }
            view.Initialize(new AsyncStatus());
            return view;
        }
    }

    public class HtmlViewDescription : ViewDescription
    {
        public Uri Url { get; set; }
    }

    public enum MessageViewIcon
    {
        None,
        Information,
        Warning,
        Error,
        Question
    }

    public class MessageViewDescription : ViewDescription
    {
        public string Title { get; set; }

        public string Body { get; set; }

        public MessageViewIcon Icon { get; set; }
    }

    /// <summary>A view the snap-in draws itself; the host shows its name.</summary>
    public class CustomViewDescription : ViewDescription
    {
    }

    public class ViewDescriptionCollection : IEnumerable
    {
        private readonly List<ViewDescription> items = new List<ViewDescription>();
        private int defaultIndex;

        internal event System.Action Changed;

        public int Count { get { return items.Count; } }

        public ViewDescription this[int index] { get { return items[index]; } }

        public int DefaultIndex
        {
            get { return defaultIndex; }
            set { defaultIndex = value; OnChanged(); }
        }

        public int Add(ViewDescription description)
        {
            items.Add(description);
            OnChanged();
            return items.Count - 1;
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        private void OnChanged()
        {
            System.Action handler = Changed;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
