/*
 * What the context views ask of their surroundings: the logged-in user, the permission scope of an
 * action, the action pane state, the token strings of actions and menus, and small UI helpers.
 */
namespace ElteLix.Administrator.ContextViews
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using ElteLix.Administrator.Security;

    public enum ReferenceApplication
    {
        EvritroUprint,
        CentralConfiguration,
    }

    public enum MenuNodeChoice
    {
        CurrentNode,
        ParentNode,
    }

    public enum MenuPaneOption
    {
        Upate,
    }

    /// <summary>
    /// The administrator logged in to this console.
    /// </summary>
    public static class LoggedInUser
    {
        public static bool ReadOnlyUser { get; set; }

        public static ContextViews.ReferenceApplication ReferenceApplicationType { get; set; }

        public static class ReferenceApplication
        {
            public static readonly ResourceObject ConfigureSystem = new ResourceObject("Application", "ConfigureSystem");
        }

        public static class XmlMenu
        {
            /// <summary>
            /// Asks for the view of a node to be shown again after a menu action; the deleted or
            /// inserted objects have already left or joined the lists the views show.
            /// </summary>
            public static void RefreshView(string menuToken, MenuNodeChoice node, MenuPaneOption option)
            {
                ContextViewRefresh.OnRefresh(null, null);
            }
        }
    }

    public enum AdminGroup
    {
        UserType_Admin,
        UserType_FullAdmin,
    }

    /// <summary>
    /// The group of the administrator logged in to this console, set when he logs on.
    /// </summary>
    public static class LoggedInAdminInfo
    {
        public static AdminGroup AdminGroup { get; set; }
    }

    /// <summary>
    /// Checks a privilege of the logged-in administrator on a data object.
    /// </summary>
    public static class SecurityManager
    {
        public static bool hasPermission(string privilege, int resourceId, DataObject dataObject)
        {
            return LoggedInAdminInfo.AdminGroup == AdminGroup.UserType_FullAdmin || (dataObject != null && dataObject.HasPermission(privilege));
        }
    }

    /// <summary>
    /// The permission scope of the action being performed.
    /// </summary>
    public class Scope
    {
        private static readonly Stack<Scope> scopes = new Stack<Scope>();
        private readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
        private readonly List<ResourceObject> resourceObjects = new List<ResourceObject>();

        public static Scope GetInstance()
        {
            return new Scope();
        }

        public static Scope CallerScope
        {
            get { return CurrentScope; }
        }

        public static Scope CurrentScope
        {
            get
            {
                lock (scopes)
                {
                    if (scopes.Count == 0)
                    {
                        scopes.Push(new Scope());
                    }
                    return scopes.Peek();
                }
            }
        }

        public static void CurrentPop()
        {
            lock (scopes)
            {
                if (scopes.Count > 0)
                {
                    scopes.Pop();
                }
            }
        }

        public bool IsPermittedFor(ResourceObject resourceObject, string privilege)
        {
            var principal = Thread.CurrentPrincipal as Principal;
            // A presentation element that names no resource type is granted by the ADMIN grant alone.
            if (string.IsNullOrEmpty(resourceObject.GetResourceType()))
                resourceObject = new ResourceObject("ADMIN", string.Empty);
            return principal != null && principal.HasPermission(resourceObject, privilege);
        }

        public void Sink(IEnumerable<ResourceObject> resourceObjects)
        {
            if (resourceObjects != null)
            {
                this.resourceObjects.AddRange(resourceObjects);
            }
        }

        public void AddTokenStructure(string token, string value)
        {
            this.tokens[token] = value;
        }
    }

    /// <summary>
    /// What is selected in the view, for the actions of the action pane.
    /// </summary>
    public class ActionPaneState
    {
        public ActionPaneState()
        {
            this.ActionsResultNode = new ResultNode();
            this.SelectedObjects = new List<DataObject>();
        }

        public event EventHandler ControlsUpdated;

        public List<DataObject> SelectedObjects { get; set; }

        public Type ScopeNodeType { get; set; }

        /// <summary>The view whose action pane this is.</summary>
        internal ContextViewControl Owner { get; set; }

        /// <summary>Adds the action to the view's action pane.</summary>
        public void AddAction(ContextViewMenuItem action)
        {
            this.Owner.AddTaskPadAction(action);
        }

        public ResultNode ActionsResultNode { get; private set; }

        public void UpdateControls()
        {
            if (this.ControlsUpdated != null)
            {
                this.ControlsUpdated(this, EventArgs.Empty);
            }
        }

        public class ResultNode
        {
            public Type ScopeNodeType { get; set; }
        }
    }

    /// <summary>
    /// The scope node a view is connected to, with its action pane settings.
    /// </summary>
    public partial class ContextViewHost
    {
        private readonly ContextViewControl control;

        public ContextViewHost(ContextViewControl control)
        {
            this.control = control;
        }

        public ConnectedScopeNode ConnectedNode { get; set; }

        /// <summary>The data objects selected in the hosted view.</summary>
        public DataObject[] SelectedDataObjects
        {
            get { return (control.ActionPane.SelectedObjects ?? new List<DataObject>()).ToArray(); }
        }

        /// <summary>The window that holds the hosted view (the owner of its dialogs).</summary>
        public IWin32Window Form
        {
            get { return control.FindForm() ?? (IWin32Window)control; }
        }

        public class ConnectedScopeNode
        {
            public ActionsPaneState ActionsPaneSettings { get; set; }
        }

        public class ActionsPaneState
        {
            public ActionsPaneState()
            {
                this.Actions = new Dictionary<string, object>();
            }

            public Dictionary<string, object> Actions { get; private set; }

            public object SelectedAction { get; set; }
        }
    }

    public static class MenuTokenStrings
    {
        public const string DataObjectViewSplitter = "DataObjectViewSplitter";
        public const string Delete = "Delete";
        public const string Get = "Get";
        public const string JobAdmin_MaxJobSizeForArchiving = "MaxJobSizeForArchiving";
        public const string JobAdmin_OversizeJobAction = "OversizeJobAction";
        public const string JobAdmin_OldJobAction = "OldJobAction";
        public const string JobAdmin_SaveOldJobs = "SaveOldJobs";
        public const string JobAdmin_OldJobHoldingPeriod = "OldJobHoldingPeriod";
    }

    public static class Presentation
    {
        public const string DataObjectDeleteSureDialogText = "DataObjectDeleteSureDialogText";
        public const string RecordsRefreshInfo = "RecordsRefreshInfo";
    }

    public static class FlatDialog
    {
        public static DialogResult DoOkCancel(string text)
        {
            return MessageBox.Show(text, AdminGlobal.ApplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }

        public static DialogResult DoOk(string text)
        {
            return MessageBox.Show(text, AdminGlobal.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    /// <summary>
    /// The console's per-user settings, kept under its registry root.
    /// </summary>
    public static class Association
    {
        public static object Get(string section, string name)
        {
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(AdminGlobal.RegistryRoot + "\\" + section))
            {
                return key == null ? null : key.GetValue(name);
            }
        }
    }

    public class SplitterHelper
    {
        private readonly Splitter splitter;

        public SplitterHelper(Splitter splitter)
        {
            this.splitter = splitter;
        }

        public void Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.FillRectangle(SystemBrushes.ControlDark, 0, 0, this.splitter.Width, 1);
        }
    }

    public static class ThreadJumping
    {
        /// <summary>Whether the caller runs where the console's controls live.</summary>
        public static bool Verify()
        {
            return AdminGlobal.SynchronizationContext == null || SynchronizationContext.Current == AdminGlobal.SynchronizationContext;
        }
    }

    /// <summary>
    /// The resource objects that decide whether a menu action is shown.
    /// </summary>
    public static class ResourceTypeMappings
    {
        public static ResourceObject GetMenuItemResourceObject(string actionName)
        {
            return actionName == null ? null : new ResourceObject("Action", actionName);
        }
    }

    public static class ExceptionExtensions
    {
        public static void LogException(this Exception exception)
        {
            System.Diagnostics.Trace.TraceError(exception.ToString());
        }
    }

    /// <summary>
    /// The console's error log.
    /// </summary>
    public static class PSLog
    {
        public static void ExceptionHandler(Exception exception)
        {
            System.Diagnostics.Trace.TraceError(exception.ToString());
        }

        public static void Error(Exception exception, string source, string message)
        {
            System.Diagnostics.Trace.TraceError("{0}: {1}: {2}", source, message, exception);
        }
    }

    public static class ExceptionManager
    {
        public static void HandleException(Exception exception)
        {
            System.Diagnostics.Trace.TraceError(exception.ToString());
        }
    }
}

namespace ElteLix.Administrator.Security
{
    /// <summary>
    /// The client interfaces through which a data object is updated.
    /// </summary>
    public static class Interface
    {
        public enum InterfaceType
        {
            FAT_Interface,
        }
    }

    /// <summary>
    /// The names of the actions and privileges the context views check and record.
    /// </summary>
    public static class TokenStrings
    {
        public const string Action = "Action";
        public const string Click = "Click";
        public const string ColumnName_Color = "Color";
        public const string Delete = "Delete";
        public const string Get = "Get";
        public const string Insert = "Insert";
        public const string SystemConfigStore = "SystemConfigStore";
        public const string Wait = "Wait";
    }
}
