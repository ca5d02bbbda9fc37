/*
 * The MMC view that lists servers, plus the form view that hosts it. ServerServicesControl reads
 * the server list from the database, filtered by operation mode and by the remote-update flag, and
 * sorts it. RePopulateServers matches the existing per-server wrappers in ContentPanel against
 * that list. OnRefresh either refreshes one server's panel or refreshes the scope-node tree. When
 * the system state changes, the content is cleared and rebuilt. ServerServicesFormView creates the
 * control in OnInitialize, stores it in ScopeNode.Tag and adds the remove-server and filter
 * actions. Its RemoveServer runs the removal procedure and refreshes the view on success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;

using ElteLix.Administrator.Security;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.ContextViews.SystemSettings;
using static ElteLix.Administrator.ServersViewContext.ServerContentPanel;
using ElteLix.Administrator.Controls;
using static ElteLix.Administrator.Resources;
using ElteLix.Library.Configuration;
using ElteLix.Shared.Library;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ServersViewContext
{
    [ToolboxItem(false)]
    public partial class ServerServicesControl : ElteLix.Administrator.ContextViews.ContextViewControl
    {
        private ContextMenu contextMenu;
        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                SystemProperties.StateChanged -= new EventHandler<StateChangedEventArgs>(SystemProperties_StateChanged);
                // The error flag is reset on disposal, so the form view reports no error
                // afterwards.
                this.HasErrorCondition = false;
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServerServicesPanel = new VerticalCollapsablePanelGroup();
            this.autoSizeVerticalLayoutPanel1 = new AutoSizeVerticalLayoutPanel();
            this.ContentPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // ServerServicesPanel
            // 
            this.ServerServicesPanel.AutoFit = false;
            this.ServerServicesPanel.AutoScroll = true;
            this.ServerServicesPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ServerServicesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ServerServicesPanel.Location = new System.Drawing.Point(0, 0);
            this.ServerServicesPanel.Name = "ServerServicesPanel";
            this.ServerServicesPanel.Padding = new System.Windows.Forms.Padding(1);
            this.ServerServicesPanel.Size = new System.Drawing.Size(400, 370);
            this.ServerServicesPanel.TabIndex = 0;
            // 
            // autoSizeVerticalLayoutPanel1
            // 
            this.autoSizeVerticalLayoutPanel1.AutoClose = false;
            this.autoSizeVerticalLayoutPanel1.AutoScroll = true;
            this.autoSizeVerticalLayoutPanel1.AutoSize = true;
            this.autoSizeVerticalLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.autoSizeVerticalLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.autoSizeVerticalLayoutPanel1.Name = "autoSizeVerticalLayoutPanel1";
            this.autoSizeVerticalLayoutPanel1.Size = new System.Drawing.Size(400, 370);
            this.autoSizeVerticalLayoutPanel1.TabIndex = 0;
            // 
            // ContentPanel
            // 
            this.ContentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ContentPanel.Location = new System.Drawing.Point(0, 20);
            this.ContentPanel.Name = "ContentPanel";
            this.ContentPanel.Size = new System.Drawing.Size(400, 350);
            this.ContentPanel.TabIndex = 3;
            // 
            // ServerServicesControl
            // 
            this.Controls.Add(this.ContentPanel);
            this.Name = "ServerServicesControl";
            this.Size = new System.Drawing.Size(400, 370);
            this.ResumeLayout(false);

        }
        #endregion


        private System.ComponentModel.IContainer components;
        private VerticalCollapsablePanelGroup ServerServicesPanel;
        private AutoSizeVerticalLayoutPanel autoSizeVerticalLayoutPanel1;
        private System.Windows.Forms.Panel ContentPanel;
        #endregion

        #region Predicates

        /// <summary>
        /// Used only for sorting: servers in the live one-way mode are placed ahead of all others.
        /// </summary>
        private static Func<Server, bool> isServer = s => s.OperationMode == Server.OperationModeEnum.PS_LIVE_ONE_WAY;
        /// <summary>
        /// Sort key: the lower-cased server name, so that names compare without regard to case.
        /// </summary>
        private static Func<Server, string> separator = s => s.ServerName.ToLowerInvariant();
        private static Func<Service, bool> isRemoteService = svc => svc.IsRemote;

        #endregion Predicates

        /// <summary>
        /// When true, servers with remote update disabled are also listed; the setter rebuilds the
        /// list at once.
        /// </summary>
        private bool showUpdaterOnlyServers;
        private bool repopulate;

        public ServerServicesControl()
            : base(typeof(Server))
        {
            InitializeComponent();

            this.Dock = DockStyle.Fill;
            this.AutoScroll = true;
        }

        /// <summary>
        /// The static StateChanged subscription is made after base initialization, because the
        /// handler uses FormView.
        /// </summary>
        public override void Initialize(FormView formView)
        {
            base.Initialize(formView);
            SystemProperties.StateChanged += new EventHandler<StateChangedEventArgs>(SystemProperties_StateChanged);
            RePopulateServers();
        }
        void SystemProperties_StateChanged(object sender, System.EventArgs e)
        {
            // Only a state change that marks the state as modified clears and rebuilds the view.
            if (SystemProperties.StateModified)
            {
                // Remove the current controls
                while (ContentPanel.Controls.Count > 0)
                {
                    // Always takes index 0, because each removal shifts the rest down.
                    // Controls.Remove does not dispose the removed control.
                    Control control = ContentPanel.Controls[0];

                    ContentPanel.Controls.Remove(control);
                    control.Dispose();
                }

                // Refresh the FormView
                this.FromView.Refresh();

                RePopulateServers();

                // Our visible controls have changed.
                OnRefresh(null, new ActionEventArgs(this.FromView.ScopeNode, null));
            }
        }

        /// <summary>
        /// Looks up a child scope node by name. It then walks up through every known parent and
        /// asks each Node to refresh its children asynchronously; the callback runs the target
        /// node's default action and selects it.
        /// </summary>
        private void SelectActionNode(string actionNode)
        {
            ScopeNode node = FromView.ScopeNode.ScopeNodes[actionNode] as ScopeNode;
            ScopeNodeRefreshDelegate refreshDelegate = delegate(object o)
            {
                node.PerformDefaultAction();
                node.SelectedScopeNode = node;
            };
            ScopeNode tree = node;
            // Select the parent Node
            while (tree.IsParentKnown)
            {
                tree = tree.ParentNode;
                if (tree is Node) (tree as Node).RefreshChildren(refreshDelegate, AsyncStatus.Update);
            }
        }
        /// <summary>
        /// The server resource object comes first, followed by the shared objects from TypeHelper.
        /// </summary>
        protected override List<ResourceObject> GetContextViewResourceObjects()
        {
            List<ResourceObject> resObjs = new List<ResourceObject>();
            resObjs.Add(new ServerResourceObject());
            resObjs.AddRange(TypeHelper.GetResourceObjects());
            return resObjs;
        }

        /// <summary>
        /// Runs in two modes. A ServerResourceObject callback argument refreshes only the panel
        /// with the same server id. Any other argument refreshes the scope-node tree when the
        /// selection is valid or the action was the delete-server menu.
        /// </summary>
        public void OnRefresh(object item, ActionEventArgs args)
        {
            if (args.CallbackArg != null && args.CallbackArg is ServerResourceObject)
            {
                ServerResourceObject sro = args.CallbackArg as ServerResourceObject;
                // Replaces a non-empty selection with a fresh copy of itself.
                if (!FromView.SelectionData.Empty)
                {
                    FromView.SelectionData = new SelectionData(FromView.SelectionData);
                }
                foreach (Control control in ContentPanel.Controls)
                {
                    EnumEcoControlsDelegate(control, ecg =>
                    {
                        if (ecg.Controls.Count > 0)
                        {
                            // Each content wrapper is expected to hold its ServerContentPanel as
                            // its first child; the direct cast throws for any other control type.
                            ServerContentPanel scp = (ServerContentPanel)ecg.Controls[0];
                            if (scp != null)
                            {
                                if (scp.ServerID == sro.ServerId)
                                {
                                    scp.UpdateServices();
                                }
                            }
                        }
                        // else do nothing
                    });
                }
            }
            else
            {
                // The tree refresh runs when the selection is non-empty and either has error code
                // 0 or more than one target, or when the action is the delete-server menu.
                // RemoveServer passes its own action arguments here, so a removal meets the second
                // test.
                if ((!this.FromView.SelectionData.Empty && (this.FromView.SelectionData.ErrorCode == 0 || this.FromView.SelectionData.Targets.Count > 1)) || (args.Action != null && args.Action.DisplayName == ObjectNames.DeleteServerMenu))
                {
                    // The parent nodes are refreshed synchronously, and each completion runs the
                    // server-services node's default action.
                    ScopeNode node = FromView.ScopeNode.ScopeNodes[ObjectNames.ScopeNode_ServerServices] as ScopeNode;
                    ScopeNodeRefreshDelegate refreshScopeNodeDelegate = delegate(object o)
                    {
                        node.PerformDefaultAction();
                    };
                    ScopeNode tree = node;
                    // Select the parent Node
                    while (tree.IsParentKnown)
                    {
                        tree = tree.ParentNode;
                        (tree as Node).RefreshChildren(refreshScopeNodeDelegate, AsyncStatus.Synchronous);
                    }
                }
            }
        }
        /// <summary>
        /// Matches the existing wrappers against a fresh server list. A first pass removes wrappers
        /// with no child or whose server is no longer listed. Only if nothing was removed does a
        /// second pass refresh the listed servers.
        /// </summary>
        private void RePopulateServers()
        {
            // The list is read into an array once, so the id lookups below do not query again.
            Server[] connectedServers = GetServerList().ToArray();
            bool isDirty = false;
            HasErrorCondition = false;
            this.SuspendLayout();
            try
            {
                foreach (Control control in ContentPanel.Controls.Cast<Control>().ToArray())
                {
                    // A return inside the callback leaves only the callback for the current
                    // control; the outer loop carries on.
                    EnumEcoControlsDelegate(control, ecg =>
                    {
                        if (ecg.Controls.Count > 0)
                        {
                            ServerContentPanel scp = (ServerContentPanel)ecg.Controls[0];
                            if (scp != null)
                            {
                                // FirstOrDefault returns null when no listed server has this id,
                                // which means the server is gone.
                                if (connectedServers.Where(cs => cs.ServerId == scp.ServerID).FirstOrDefault() == null)
                                { // Server was removed.
                                    ContentPanel.Controls.Remove(ecg);
                                    ecg.Dispose();
                                    ContentPanel.Refresh();
                                    isDirty = true;
                                    HasErrorCondition = false;
                                    return;
                                }
                            }
                            //else do nothing
                        }
                        else
                        {
                            // A wrapper with no child cannot be matched to a server, so it is
                            // removed as well.
                            ContentPanel.Controls.Remove(ecg);
                            ecg.Dispose();
                            ContentPanel.Refresh();
                            isDirty = true;
                            HasErrorCondition = false;
                            return;
                        }
                    });
                }
                // The second pass runs only when the first pass removed nothing, so every wrapper
                // still present has a first child to cast.
                if (!isDirty)
                {
                    foreach (Control control in ContentPanel.Controls)
                    {
                        HasErrorCondition = false;
                        EnumEcoControlsDelegate(control, ecg =>
                        {
                            ServerContentPanel scp = (ServerContentPanel)ecg.Controls[0];
                            if (scp != null)
                            {
                                if (connectedServers.Where(cs => cs.ServerId == scp.ServerID).FirstOrDefault() != null)
                                {
                                    (ecg as ExpandablePanel).AutoFit = false;
                                    // AutoFit is turned off on the wrapper before the listed
                                    // server's panel refreshes its services.
                                    scp.UpdateServices();
                                    isDirty = false;
                                    HasErrorCondition = false;
                                    return;
                                }
                            }
                            else
                            {
                                isDirty = true;
                                HasErrorCondition = false;
                                return;
                            }
                        });
                        // At most one wrapper is removed in this pass, because the loop breaks
                        // right after the removal.
                        if (isDirty)
                        {
                            ContentPanel.Controls.Remove(control);
                            control.Dispose();
                            ContentPanel.Refresh();
                            break;
                        }
                    }
                }
                // The server's panel (it loads the server directly) is added when the view has none.
                if (ContentPanel.Controls.Count == 0 && connectedServers.Length > 0)
                {
                    ExpandablePanel wrapper = new ExpandablePanel(ObjectNames.ScopeNode_ServerServices, false);
                    wrapper.Dock = DockStyle.Top;
                    wrapper.Controls.Add(new ServerContentPanel());
                    ContentPanel.Controls.Add(wrapper);
                }
            }
            finally
            {
                this.ResumeLayout();
            }

            // The layout pass runs after ResumeLayout, so the sizes changed above are applied.
            this.ServerServicesPanel.PerformLayout();
        }


        /// <summary>
        /// ServerServicesFormView.HasErrorCondition returns this flag; every path shown sets it to
        /// false.
        /// </summary>
        public bool HasErrorCondition
        {
            get;
            set;
        }

        /// <summary>
        /// Commits each server panel in order and returns false at the first panel that reports
        /// failure. Every child of ContentPanel must be an ExpandablePanel, because the 'as' result
        /// is used without a null check.
        /// </summary>
        public override bool ValidateChildren()
        {
            foreach (Control control in ContentPanel.Controls)
            {
                var ex = control as ExpandablePanel;

                if (ex.Controls.Count > 0)
                {
                    var scp = ex.Controls[0] as ServerContentPanel;
                    if (!scp.UpdateDatabase())
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public bool ShowUpdaterOnlyServers
        {
            get { return this.showUpdaterOnlyServers; }
            set
            {
                this.showUpdaterOnlyServers = value;
                this.RePopulateServers();
            }
        }

        /// <summary>
        /// Keeps servers in live one-way or offline mode, and also requires remote update to be
        /// enabled unless ShowUpdaterOnlyServers is true. The sort puts live servers first: a live
        /// server "Beta" gets the key "0beta" and an offline "alpha" gets "1alpha", so Beta comes
        /// first.
        /// </summary>
        public IEnumerable<Server> GetServerList(bool repopulate = false)
        {
            using (PSComDBClient psdbclient = new PSComDBClient())
            {
                return Server.GetServerList(psdbclient, (ssd) =>
                                               (ssd.OperationMode == (Int16)Server.ProcOperationMode.PS_LIVE_ONE_WAY ||
                                                ssd.OperationMode == (Int16)Server.ProcOperationMode.PS_OFFLINE) &&
                                               (ShowUpdaterOnlyServers || !ssd.RemoteUpdateDisabled))
                    .OrderBy(s => isServer(s) ? "0" + separator(s) : "1" + separator(s));
            }
        }
    }

    /// <summary>
    /// Hosts ServerServicesControl in the MMC scope node and owns the two actions that operate on
    /// it.
    /// </summary>
    class ServerServicesFormView : ContextFormView
    {
        protected ServerServicesControl serverServicesNodeControl;

        protected Microsoft.ManagementConsole.Action removeServerAction;
        protected Microsoft.ManagementConsole.Action filterWorkstationsAction;
        public ServerServicesFormView()
            : base()
        {
        }

        /// <summary>
        /// The order matters. The base runs first, then the actions and the control are created,
        /// and the labels are set last, because UpdateFilterActionStrings reads both the control
        /// and the filter action.
        /// </summary>
        protected override void OnInitialize(AsyncStatus status)
        {
            base.OnInitialize(status);

            removeServerAction = new Microsoft.ManagementConsole.Action(ObjectNames.DeleteServerMenu,
                                            ObjectNames.DeleteServerMenuDescription,
                                            -1,
                                            ActionFlags.ShowOnMenu);
            removeServerAction.Activated += new EventHandler<ActionEventArgs>(RemoveServer);

            // This starting label is overwritten straight away by UpdateFilterActionStrings at the
            // end of OnInitialize.
            filterWorkstationsAction = new Microsoft.ManagementConsole.Action(StringTable.Get(173933),
                                            "",
                                            -1,
                                            ActionFlags.ShowOnTaskPad);
            filterWorkstationsAction.Activated += FilterWorkstationsToggle;

            serverServicesNodeControl = new ServerServicesControl();
            this.ScopeNode.Tag = serverServicesNodeControl;

            this.ActionsPaneItems.Add(new EvritroActionItem(removeServerAction));
            this.ActionsPaneItems.Add(new EvritroActionItem(filterWorkstationsAction));

            UpdateFilterActionStrings();
        }

        /// <summary>
        /// The label describes what the next click will do. When the flag is on, clicking removes
        /// the servers with remote update disabled, so the label offers the narrower list.
        /// </summary>
        private void UpdateFilterActionStrings()
        {
            if (this.serverServicesNodeControl.ShowUpdaterOnlyServers)
            {
                this.filterWorkstationsAction.DisplayName = StringTable.Get(173933);
                this.filterWorkstationsAction.Description = "Show only servers and workstations running ElteLix";
            }
            else
            {
                this.filterWorkstationsAction.DisplayName = StringTable.Get(174003);
                this.filterWorkstationsAction.Description = "Show servers, workstations and remote updater workstations";
            }
        }

        /// <summary>
        /// The property setter rebuilds the list before the labels change. The static notification
        /// and MarkDirty then tell other listeners and MMC about the change.
        /// </summary>
        private void FilterWorkstationsToggle(object sender, ActionEventArgs e)
        {
            this.serverServicesNodeControl.ShowUpdaterOnlyServers = !this.serverServicesNodeControl.ShowUpdaterOnlyServers;

            UpdateFilterActionStrings();
            ServerServicesControl.OnShowUpdaterServersChanged();

            this.MarkDirty();
        }

        public override bool HasErrorCondition()
        {
            return this.serverServicesNodeControl.HasErrorCondition;
        }

        /// <summary>
        /// Shows the picker only when removable servers exist. It calls the removal procedure with
        /// the chosen server's id, password and salt, and refreshes only when the procedure reports
        /// result 0.
        /// </summary>
        void RemoveServer(object sender, ActionEventArgs e)
        {
            try
            {
                Server[] availableServers = GetSecondaryServers();

                // With no candidates, an information message is shown and no dialog opens.
                if (availableServers == null || availableServers.Length <= 0)
                {
                    PSMessageBox.Show(1042, StringTable.Get(60214), MessageBoxIcon.Information);
                    return;
                }

                RemoveServerForm form = new RemoveServerForm(availableServers);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    Server selectedServer = form.SelectedServer;
                    using (PSComDBClient dbClient = new PSComDBClient())
                    {
                        List<PSComDBParameter> inParameters = PSParameterArray.Input(DbNames.ServerIdParameter, selectedServer.ServerId.ToString(), DbNames.PasswordParameter, selectedServer.AdministratorPassword, DbNames.SaltParameter, selectedServer.AdministratorSalt);
                        PSComDBParameter saltResultsParm = PSParameterFactory.Output(DbNames.EncryptedParameter, System.Data.SqlDbType.VarBinary);
                        PSComDBParameter resultsParm = PSParameterFactory.Output(DbNames.ResultParameter, System.Data.SqlDbType.SmallInt);
                        PSComDBParameter messageParm = PSParameterFactory.Output(DbNames.MessageParameter, System.Data.SqlDbType.VarChar);
                        // The order of the outputs matters: index 1 is the result and index 2 is
                        // the message, and ErrorOccurred reads those two.
                        List<PSComDBParameter> outParameters = PSParameterArray.Output(saltResultsParm, resultsParm, messageParm);
                        dbClient.ExecuteNonQuery(DbNames.RemoveServerProcedure, inParameters, outParameters);

                        string message = null;
                        Int16 results = 0;
                        PSException.ErrorOccurred(out message, out results, outParameters[1], outParameters[2]);

                        // A non-zero result ends here without any notification or refresh.
                        if (results == 0)
                        {
                            ServiceManager.NotifyServer(DbNames.RemoveServerNotification);

                            // The action arguments from the menu are passed on, so OnRefresh sees
                            // the delete-server action and refreshes the tree.
                            serverServicesNodeControl.OnRefresh(sender, e);
                            this.MarkDirty();
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Error(ex);

                // A PSException up to three InnerException levels deep is treated as already
                // reported and returns silently.
                if (ex is PSException
                    || (ex.InnerException != null && ex.InnerException is PSException)
                    || (ex.InnerException != null && ex.InnerException.InnerException != null && ex.InnerException.InnerException is PSException)
                    || (ex.InnerException != null && ex.InnerException.InnerException != null && ex.InnerException.InnerException.InnerException != null && ex.InnerException.InnerException.InnerException is PSException))
                {
                    return;
                }

                // Any other failure shows a generic error box instead of propagating.
                PSMessageBox.Show(0, StringTable.Get(60164), MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Unlike GetServerList, this also includes updater-mode servers, and it lists only
        /// available servers.
        /// </summary>
        private Server[] GetSecondaryServers()
        {
            using (PSComDBClient psDBClient = new PSComDBClient())
            {
                return Server.GetServerList(psDBClient, (ssd) => ssd.Available && (ssd.OperationMode == (Int16)Server.ProcOperationMode.PS_LIVE_ONE_WAY
                    || ssd.OperationMode == (Int16)Server.ProcOperationMode.PS_OFFLINE || ssd.OperationMode == (Int16)Server.ProcOperationMode.PS_UPDATER));
            }
        }

        /// <summary>
        /// The base refresh runs first, then the server panels, and the view is marked dirty last.
        /// </summary>
        public override void Refresh(object item, ActionEventArgs args)
        {
            base.Refresh(item, args);

            serverServicesNodeControl.OnRefresh(item, args);

            this.MarkDirty();
        }
    }
}
