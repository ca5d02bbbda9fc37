/*
 * Provides the administrator view for print groups and adds an Overview action to the top of its
 * task pad. The action is enabled only when no selected group has null queues or a queue that is
 * Paused, Offline or in Error. When the action runs, it checks the first selected group's queues
 * and opens the overview node. AddActions must run before UpdateActions can set the action's
 * state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.ServiceProcess;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Shared.Library;

namespace ElteLix.Administrator.ContextViews.PrintGroups
{
    class PrintGroupDataView : DataObjectView
    {
        public PrintGroupDataView()
            : base(typeof(PrintGroup))
        {
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // PrintGroupDataView
            // 
            Name = "PrintGroupDataView";
            Size = new System.Drawing.Size(134, 96);
            ResumeLayout(false);

        }

        public override bool CanEnableDeleteAction(List<DataObject> selectedObjects)
        {
            return base.CanEnableDeleteAction(selectedObjects);
        }

        /// <summary>
        /// Stays null until AddActions runs, which is why UpdateActions checks it.
        /// </summary>
        public ContextViewMenuItem OverviewAction
        {
            get;
            private set;
        }

        public override void AddActions()
        {
            base.AddActions();
            // Inserting at index 0 puts Overview first in the task pad, with Ctrl+O as its
            // shortcut.
            TaskPadMenuItems.Insert(0, OverviewAction = new ContextViewMenuItem(SR.GetString("DataObjectView.Action.Overview.DisplayName"), new EventHandler(Overview), Shortcut.CtrlO));
        }

        public void Overview(object sender, System.EventArgs e)
        {
            // Only the first selected group is checked, even when several are selected.
            PrintGroup pg = SelectedObjects.Cast <PrintGroup>().FirstOrDefault();
            if (pg == null)
                return;

            // A zero count or a null first entry both count as having no queues.
            if (pg.GetRelatedQueueCount() == 0 || pg.RelatedQueues[0] == null)
            {
                MessageBox.Show("No queues are assigned to this Print Group.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                if (!Queue.AreAllQueuesRunning(pg.RelatedQueues))
                {
                    MessageBox.Show("Not all Queues are running." , "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }else
                {
                    // Searches from the snap-in root; if no OverviewNode is found, nothing
                    // happens.
                    Microsoft.ManagementConsole.ScopeNode overview = QueueDataView.FindNode<OverviewNode>(AdminGlobal.adminSnapIn.RootNode);
                    if (overview != null)
                        overview.PerformDefaultAction();
                }
            }
        }

        public override void UpdateActions()
        {
            base.UpdateActions();
            if (OverviewAction != null)
                OverviewAction.Enabled = !SelectedObjects.Cast<PrintGroup>().Any(ShouldDisableAction);
        }

        private static bool ShouldDisableAction(PrintGroup printGroup)
        {
            // Each queue is cast to Device to read its connection status.
            return printGroup.RelatedQueues == null || printGroup.RelatedQueues.Exists(
                q => ((Device)q).ConnectionStatus == Device.Status.Paused || ((Device)q).ConnectionStatus == Device.Status.Offline || ((Device)q).ConnectionStatus == Device.Status.Error);
        }
    }

}
