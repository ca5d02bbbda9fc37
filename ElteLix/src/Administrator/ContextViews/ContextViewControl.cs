using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.ServiceProcess;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using SD = System.Diagnostics.Debug;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.Deployment;
using ElteLix.Administrator.Security;

namespace ElteLix.Administrator.ContextViews
{
    /// <summary>
    /// Provides passthrough methods for controls used by the context parent FormView.
    /// </summary>
    public class ContextViewControl : BaseUserControl
                                              , Microsoft.ManagementConsole.IFormViewControl
    {
        private FormView                     fromView;        
        protected Service                    DatabaseService;
        private List<Service>                monitorServiceList;

        // Used to lock down the modify operation.  
        private object lockObject;

        private bool databaseOnlineRefresh;
        private bool automaticRefresh;
        private bool processingOnlineOffline;
        private DatabaseOfflineControl databaseOfflineControl;
        private System.ComponentModel.IContainer components;
        private Type typeOfDataObject;
        private List<ContextViewMenuItem> taskPadActions = new List<ContextViewMenuItem>();
        private TaskPadActionList taskPadMenuItems;
        private ActionPaneState actionPane = new ActionPaneState();
        private ContextViewHost view;

        /// <summary>
        /// Constructor for context view control.
        /// </summary>
        public ContextViewControl()
        {
            if (Controller.Host.SystemType != SystemType.SecureServer)
            {
                throw new InvalidOperationException("This ContextViewControl only supports SecureServer");
            }

            InitializeComponent();
            lockObject = new object();
            monitorServiceList = new List<Service>();
            actionPane.Owner = this;
        }

        /// <summary>
        /// Constructor for the context view control of a data object type; the view becomes the
        /// main context view of that type.
        /// </summary>
        public ContextViewControl(Type typeOfDataObject)
            : this()
        {
            this.typeOfDataObject = typeOfDataObject;
            if (typeOfDataObject != null)
                DataObject.SetMainContextView(typeOfDataObject, this);
        }

        /// <summary>
        /// The type of the data objects this view shows.
        /// </summary>
        public Type TypeOfDataObject
        {
            get { return this.typeOfDataObject; }
        }

        /// <summary>
        /// The selection state that the action pane shows.
        /// </summary>
        public ActionPaneState ActionPane
        {
            get { return this.actionPane; }
        }

        /// <summary>
        /// The node and action pane settings of the view.
        /// </summary>
        public ContextViewHost View
        {
            get { return this.view ?? (this.view = new ContextViewHost(this)); }
        }

        /// <summary>
        /// Adds an action to the action pane of the form view, now or when the form view is attached.
        /// </summary>
        public void AddTaskPadAction(ContextViewMenuItem action)
        {
            this.taskPadActions.Add(action);
            if (this.fromView != null)
            {
                this.fromView.ActionsPaneItems.Add(PaneItem(action));
            }
        }

        private static ActionsPaneItem PaneItem(ContextViewMenuItem action)
        {
            return action.IsSeparator ? new ActionSeparator() : action.MmcActionPaneItem;
        }

        /// <summary>
        /// The actions of the action pane; an action added here is added through AddTaskPadAction.
        /// </summary>
        protected System.Collections.ObjectModel.Collection<ContextViewMenuItem> TaskPadMenuItems
        {
            get { return this.taskPadMenuItems ?? (this.taskPadMenuItems = new TaskPadActionList(this)); }
        }

        protected System.Collections.ObjectModel.Collection<ContextViewMenuItem> ActionsPaneCollection
        {
            get { return this.TaskPadMenuItems; }
        }

        protected System.Collections.ObjectModel.Collection<ContextViewMenuItem> ModifyActions
        {
            get { return this.TaskPadMenuItems; }
        }

        protected System.Collections.ObjectModel.Collection<ContextViewMenuItem> ActionsPaneItems
        {
            get { return this.TaskPadMenuItems; }
        }

        protected System.Collections.ObjectModel.Collection<ContextViewMenuItem> ContextActions
        {
            get { return this.TaskPadMenuItems; }
        }

        /// <summary>The action pane (its selection) under the name some views use.</summary>
        protected ActionPaneState TaskPad
        {
            get { return this.ActionPane; }
        }

        /// <summary>
        /// Enables or disables the action, in the grid menu and in the action pane.
        /// </summary>
        protected void SetMenuItemEnabledState(ContextViewMenuItem action, bool enabled)
        {
            if (action == null)
                return;
            action.Enabled = enabled;
            if (action.GridMenuItem != null)
                action.GridMenuItem.Enabled = enabled;
            SetActionEnabled(action.MmcActionPaneItem, enabled);
        }

        private class TaskPadActionList : System.Collections.ObjectModel.Collection<ContextViewMenuItem>
        {
            private readonly ContextViewControl owner;

            public TaskPadActionList(ContextViewControl owner)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, ContextViewMenuItem item)
            {
                base.InsertItem(index, item);
                this.owner.AddTaskPadAction(item);
            }
        }

        /// <summary>
        /// Cleanup method. This method gets called by the console upon closing. Do not call this
        /// method explicitly. 
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns a bool indicating whether or not the database Service is currently running.
        /// </summary>
        public bool DatabaseServiceRunning
        {
            get
            {
                return DatabaseService.IsRunning;
            }
        }

        /// <summary>
        /// Gets/Sets the form view that spawned this control.
        /// </summary>
        public FormView FromView
        {
            get { return this.fromView; }
            set { this.fromView = value; }
        }

        /// <summary>
        /// Keeps a list of services that we are actively monitoring for status.
        /// </summary>
        protected List<Service> MonitorServiceList
        {
            get { return this.monitorServiceList; }
            private set { this.monitorServiceList = value; }
        }

        /// <summary>
        /// This bool indicates whether or not to automatically refresh the current view.  
        /// </summary>
        protected bool AutomaticRefresh
        {
            get { return this.automaticRefresh; }
            set { this.automaticRefresh = value; }
        }

        /// <summary>
        /// Indicates that the Databse has been set online, and that a refresh may proceed.
        /// </summary>
        public bool DatabaseOnlineRefresh
        {
            get
            {
                return this.databaseOnlineRefresh;
            }
            private set
            {
                this.databaseOnlineRefresh = value;
            }
        }

        /// <summary>
        /// This method is directly called by the derived ContextFormView parent control,
        /// whenever the service on control wishes to bring the database service online to fix 
        /// a Data Unavailable condition.  In this case the DataBaseOnline operation will 
        /// be performed, and that will indicate when a refresh on the parent ContextFormView
        /// should be reloaded.
        /// </summary>
        /// <param name="service"></param>
        public virtual void Online(ElteLix.Administrator.ContextViews.Servers.Service service)
        {
            if (service != null)
            {
                DatabaseService = service;
            }
            DatabaseOnlineRefresh = false;

            // Indicate that the ContextViewControl is required to be kept in sync with the current status.
            this.automaticRefresh = true;
            if (this.processingOnlineOffline == false)
            {
                this.ShowDatabaseOnline();
            }
        }

        /// <summary>
        /// Displays the database online Control.
        /// </summary>
        protected virtual void ShowDatabaseOnline()
        {
        }

        /// <summary>
        /// This method disables the MakeOnline / MakeOffline action.
        /// </summary>
        /// <param name="service"></param>
        public virtual void Offline(ElteLix.Administrator.ContextViews.Servers.Service service)
        {
            if (service != null)
            {
                this.DatabaseService = service;
            }

            // Indicate that the ContextViewControl is required to be kept in sync with the current status.
            this.automaticRefresh = true;
            if (this.processingOnlineOffline == false)
            {
                this.ShowDatabaseOffline();
            }
        }

        /// <summary>
        /// Displays the database online Control.
        /// </summary>
        protected virtual void ShowDatabaseOffline()
        {
        }

        public void CheckOnlineStatus()
        {
            if (this.automaticRefresh == true)
            {
                this.automaticRefresh = false;

                // We should only need to check and update the current status once.
                this.DatabaseService.UpdateServiceStatus();
                if (this.DatabaseService.IsRunning == true)
                {
                    this.Online(null);
                }
                if (this.DatabaseService.IsRunning == false)
                {
                    this.Offline(null);
                }
            }
        }
        /// <summary>
        /// Inherited from Microsoft.ManagementConsole.IFormViewControl interface. Assigns the container FromView object 
        /// to the FromView property.
        /// </summary>
        /// <param name="formView"></param>
        public virtual void Initialize(FormView formView)
        {
            this.fromView = formView;
            foreach (ContextViewMenuItem action in this.taskPadActions)
            {
                formView.ActionsPaneItems.Add(PaneItem(action));
            }
        }

        /// <summary>
        /// Support for settings the system actions based on user actions.
        /// </summary>
        /// <param name="actionPaneItem"></param>
        /// <param name="enabled"></param>
        private void SetActionEnabled(ActionsPaneItem actionPaneItem, Boolean enabled)
        {
            Microsoft.ManagementConsole.Action action = actionPaneItem as Microsoft.ManagementConsole.Action;
            if (action != null)
            {
                action.Enabled = enabled;
            }
        }

        /// <summary>
        /// This method enables and disables all of the actions under construction.
        /// </summary>
        /// <param name="enabled"></param>
        public void SetActionEnabledState(Boolean enabled)
        {
            if (this.FromView != null)
            {
                foreach (ActionsPaneItem actionPaneItem in this.FromView.ActionsPaneItems)
                {
                    SetActionEnabled(actionPaneItem, enabled);
                }
            }
        }

        /// <summary>
        /// This method allows the controls to monitor or track the status of a service.
        /// </summary>
        /// <param name="service"></param>
        public void MonitorService(ElteLix.Administrator.ContextViews.Servers.Service service)
        {
            if (this.MonitorServiceList.Contains(service) == false)
            {
                this.MonitorServiceList.Add(service);
            }
        }

        /// <summary>
        /// This method is generally called by the FormView, as the ContextViewControl will watch the onine status vai. 
        /// CheckOnlineStatus().  This method enables the status update behaviors.
        /// </summary>
        public void BeginStatusMonitoring()
        {
            this.automaticRefresh = true;
        }

        /// <summary>
        /// This method disables the Automatic Status Update
        /// </summary>
        public void EndStatusMonitoring()
        {
            this.automaticRefresh = false;
        }

        /// <summary>
        /// This method allows the controls to monitor or track the status of a service.
        /// </summary>
        /// <param name="serviceName"></param>
        public void MonitorService(String serviceName)
        {
            if (this.DatabaseService == null)
            {
                this.DatabaseService = Service.GetInstance(serviceName);
            }

            this.MonitorService(this.DatabaseService);
        }

        /// <summary>
        /// Callback passed to the service object to handle and event indicating a status has changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void service_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Exists":
                    if (this.databaseOfflineControl != null)
                    {
                        this.databaseOfflineControl.DatabaseExists = ((Service)sender).Exists;
                    }
                    break;
                case "CanPauseAndContinue":
                    if (this.DatabaseService.IsRunning == true)
                    {
                        // If the service is running then update the panel to display the PAUSE action if necessary
                        this.Online(this.DatabaseService);
                    }
                    else if ((this.DatabaseService.CanPauseAndContinue == true) && (this.DatabaseService.IsStopped == false))
                    {
                        // If the service is paused then update the panel to display the RESUME action if necessary
                        this.Offline(this.DatabaseService);
                    }
                    else
                    {
                        // Forcing the service offline indicates that the user needs to start the service, but cannot apply a PAUSE action.
                        this.Offline(this.DatabaseService);
                    }

                    break;
                case "_controlsAccepted":
                    if (this.DatabaseService.IsRunning == true)
                    {
                        // If the service is running then update the panel to display the PAUSE action if necessary
                        this.Online(this.DatabaseService);
                    }
                    else if ((this.DatabaseService.CanPauseAndContinue == true) && (this.DatabaseService.IsStopped == false))
                    {
                        // If the service is paused then update the panel to display the RESUME action if necessary
                        this.Offline(this.DatabaseService);
                    }
                    else
                    {
                        // Forcing the service offline indicates that the user needs to start the service, but cannot apply a PAUSE action.
                        this.Offline(this.DatabaseService);
                    }

                    break;
            }
        }

        /// <summary>
        /// Called by server host to access the array of @ResourceObjects that determine if
        /// an action context view menu should be shown.
        /// </summary>
        /// <param name="action">The ActionsPaneExtendedItem is used by the derived classes
        /// to determine which action context menu array should be returned.</param>
        /// <returns>An array of @ResoureObjects that determines whether or not a Context 
        /// Sensitive Action should be shown to the Administrator.</returns>
        protected IEnumerable<ResourceObject> ContextViewMenuItem_ResourceObjects(
     ActionsPaneExtendedItem action)
        {
            return GetContextViewResourceObjects();
        }

        /// <summary>
        /// Called by subordinate ContextViewControls to retrieve an array of ResourceObjects, which
        /// determines if the action shows or hides.
        /// </summary>
        /// <returns></returns>
        protected virtual List<ResourceObject> GetContextViewResourceObjects()
        {
            return new List<ResourceObject>();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
