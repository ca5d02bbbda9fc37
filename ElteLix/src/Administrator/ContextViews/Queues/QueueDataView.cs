using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList.Nodes;
using Microsoft.ManagementConsole;
using ElteLix.Administrator.ContextViews.Printers;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Communications.Contracts;
using ElteLix.Library.Utility;
namespace ElteLix.Administrator.ContextViews.Queues
{
    partial class QueueDataView : DataObjectView
    {
        public QueueDataView() : base(typeof(Queue)) { InitializeComponent(); }

        private void InitializeComponent()
        {
        }

        public override void Initialize(FormView parentSelectionFormView)
        {
            base.Initialize(parentSelectionFormView);
        }

        /// <summary>
        /// Called just prior to the removal of a service.
        /// </summary>
        /// <param name="service"></param>
        public override void Offline(Servers.Service service)
        {
            base.Offline(service);
        }

        protected override object[] FilterItems(GridColumn column, int limit)
        {
            return base.FilterItems(column, limit);
        }

        public ContextViewMenuItem TestPopupsAction { get; private set; }
        public ContextViewMenuItem OverviewAction { get; private set; }
        public ContextViewMenuItem RestoreWindowsPrinterObjectAction { get; private set; }
        /// <summary>
        /// Adds all actions to this view's action pane. 
        /// </summary>
        public override void AddActions()
        {
            base.AddActions();

            // allow stuck queue to be restored here
            ActionsPaneCollection.Add(RestoreWindowsPrinterObjectAction = new ContextViewMenuItem("Restore Object",
                                                        "Restore printer queue object in the Windows driver", 
                                                        RestoreWindowsPrinterObject)
            );
            ActionsPaneCollection.Add(OverviewAction = new ContextViewMenuItem("Switch to Printers",
                                                        "See printer actions for this queue", 
                                                        Overview)
            );
        }
        
        public override void UpdateActions()
        {
            int selectedCount = SelectedObjects != null ? SelectedObjects.Count : 0;

            bool enable = (selectedCount == 1);
            RestoreWindowsPrinterObjectAction.Enabled = enable;
            OverviewAction.Enabled = enable;
        }

        #region OverriddenMethods
        /// <summary>
        /// A custom implementation of FormView.UpdateDetailView(). 
        /// </summary>
        /// <param name="selectedObjects">The currently selected objects</param>
        protected override void UpdateDetailView(List<DataObject> selectedObjects)
        {
            base.UpdateDetailView(selectedObjects);
        }
        #endregion OverriddenMethods

        #region LblMenuItems

        public void Overview(object item, EventArgs args)
        {
            Selection.Clear();
            DataObject dataObject = SelectedObject as Queue;
            ScopeNode overview = FindNode<OverviewNode>(AdminGlobal.adminSnapIn.RootNode);
            if (dataObject != null && overview != null)
                overview.PerformDefaultAction();
        }

        /// <summary>The first node of the type below the parent (the Switch to Printers and print group overview actions open it).</summary>
        internal static ScopeNode FindNode<T>(ScopeNode parent) where T : ScopeNode
        {
            foreach (ScopeNode child in parent.Children)
            {
                ScopeNode found = child as T ?? FindNode<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }

        public virtual void RestoreWindowsPrinterObject(object item, EventArgs args)
        {
            if (Confirm(Messages.confirm_restore_printer_object))
            {
                foreach (DataObject dataObject in Selection)
                {
                    if (dataObject is Queue) ((Queue)dataObject).RestoreWindowsPrinterObject();
                }
                ErrorCheck(true);
            }
        }

        // Left out of the build (README): written against a tracking web service, task-list view and server
        // messaging that this program does not have, and nothing creates TestPopupsAction.
#if QUEUE_POPUP_TRACKING
        /// <summary>
        /// function to test evritro popup messages to be sent
        /// </summary>
        /// <param name="item"></param>
        /// <param name="args"></param>
        public void TestPopups(object item, EventArgs args)
        {
            Selection.Clear();
            DataObject dataObject = SelectedObject as Queue;
            Queue queue = (Queue)dataObject;

            IEnumerable<Server> printServers;
            if (queue.ApplicationType == Queue.APP_TYPE_RDOC)
            {
                printServers = TasklistView.ContextViewTreeView.TopNode.GetNodes()
                                                .Select(node => node.TreeNodeData as Server)
                                                .Where(server => server != null
                                                                 && server.IAm(Servers.Server.ParentHWType.Monitor)
                                                                 && server.Services.Find(typeof(Tracking2)) != null);
                // Now send message to only the EC monitor server(s) that we can find
                foreach (Server newServer in printServers)
                    newServer.SendMessage(CommandID.STATUS_PRINT_ERROR);

            }
            else
            {
                Tracking mm = (Tracking)SoapClient.Instance(Servers.Server.Find().FromName(SelectedObject.ParentName), typeof(Tracking));
                mm.SendPopup(true);
            }
        }
#endif

        #endregion LblMenuItems

        #region PrivateMethods
        private static bool isPrintServer(Server server)
        {
            return server.HasService(Server.PrintServerServiceName);
        }

        private void initializeMenuItems()
        {
        }

        private static bool checkDataObject(DataObject dataObject)
        {
            return (dataObject as Queue != null);
        }

        private static Server convertDataObjectToPrintServer(DataObject dataObject)
        {
            return dataObject as Server;
        }
        #endregion PrivateMethods

    }
}
