/*
 * Drives the devices view: it builds the task-pad actions, enables them from the current
 * selection, and runs them on the selected ControlledDevice objects. The make/model and
 * online-state actions wrap the selected devices in ControlledDeviceSnmpRefresh entries and pass
 * them to SNMPQueryExecute. That method shows a wait dialog, collects the refresh types reported
 * by SnmpDataRefreshed events and returns them combined. Archive asks for a CSV file name, then
 * writes the selected devices' rows to that file and their transaction log to a second file in the
 * same folder. The records reload afterwards. Helper types carry the per-device refresh request,
 * the SNMP event arguments, an SNMP-refreshable check and a logger that forwards SNMP messages to
 * the system log.
 */
using System;
using ElteLix.AssetManagement.Library;
using Queue = ElteLix.Administrator.ContextViews.Queues.Queue;
using Action = System.Action;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.PrinterDevices;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.Wizards.DeviceConfigurationAssistant;
using ElteLix.Administrator.Library;
using ElteLix.Administrator.Security;

using DevExpress.XtraGrid.Columns;

using ElteLix.Administrator.Utilities;

using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;

using ElteLix.Uniprint.BaseComClient;
using System.Data;


namespace ElteLix.Administrator.ContextViews.Devices
{
    [RefreshDataObjectPolicy]
    partial class DevicesDataView : DataObjectView
    {
        /// <summary>
        /// The base is given ControlledDevice as the object type, and the actions below cast the
        /// selected data objects to ControlledDevice.
        /// </summary>
        public DevicesDataView()
            : base(typeof(ControlledDevice))
        {
        }

        #region Public Methods

        /// <summary>
        /// Each action property is set once by AddInsertAction or AddActions and read by
        /// UpdateActions to enable or disable it.
        /// </summary>
        public ContextViewMenuItem InsertDeviceAction { get; private set; }
        public ContextViewMenuItem ArchiveAction { get; private set; }
        public ContextViewMenuItem SendTestPageAction { get; private set; }
        public ContextViewMenuItem OverviewAction { get; private set; }
        public ContextViewMenuItem RetrieveMakeModelAction { get; private set; }
        public ContextViewMenuItem RunOnlineStateCheckAction { get; private set; }

        /// <summary>
        /// Adds the configuration-assistant entry, stores it in InsertDeviceAction and enables it
        /// at once; UpdateActions later keeps it enabled only when nothing is selected.
        /// </summary>
        public override void AddInsertAction()
        {
            ContextViewMenuItem menuItem = InsertDeviceAction = new ContextViewMenuItem(Resources.DevicesDataView_DeviceConfigurationAssistant,
                                                                                   Resources.DevicesDataView_DeviceConfigurationAssistantDescription,
                                                                                   null);
            menuItem.Click += OnCreateControlledDevice;
            menuItem.Enabled = true;

            TaskPadMenuItems.Add(menuItem);
        }

        /// <summary>
        /// Creates the other actions disabled and adds them after the insert action in the order
        /// shown at the end; UpdateActions enables each when the selection fits.
        /// </summary>
        public override void AddActions()
        {
            AddInsertAction();

            ContextViewMenuItem menuItem0 = new ContextViewMenuItem(Resources.DevicesDataView_DeviceRetrieveMakeModelAndCapabilities,
                                                                    Resources.DevicesDataView_DeviceRetrieveMakeModelAndCapabilitiesDescription,
                                                                    null);
            menuItem0.Click += RetrieveMakeModel;
            menuItem0.Enabled = false;
            RetrieveMakeModelAction = menuItem0; 
            
            ContextViewMenuItem menuItemRunOnlineStateCheck = new ContextViewMenuItem(Resources.DevicesDataView_RunOnlineStateCheck,
                                                                    Resources.DevicesDataView_RunOnlineStateCheckDescription,
                                                                    null);
            menuItemRunOnlineStateCheck.Click += RunOnlineStateCheck;
            menuItemRunOnlineStateCheck.Enabled = false;
            RunOnlineStateCheckAction = menuItemRunOnlineStateCheck;

            ContextViewMenuItem menuItem1 = new ContextViewMenuItem(Resources.DevicesDataView_SendTestPage,
                                                                    Resources.DevicesDataView_SendTestPageDescription,
                                                                    null);
            menuItem1.Click += SendTestPage;
            menuItem1.Enabled = false;
            SendTestPageAction = menuItem1;

            ContextViewMenuItem menuItem2 = new ContextViewMenuItem(Resources.DevicesDataView_ArchiveDevices,
                                                                    Resources.DevicesDataView_ArchiveDevicesDescription,
                                                                    null);
            menuItem2.Click += Archive;
            menuItem2.Enabled = false;
            ArchiveAction = menuItem2;

            ContextViewMenuItem menuItem3 = new ContextViewMenuItem(Resources.DevicesDataView_DeviceOverview,
                                                                    Resources.DevicesDataView_DeviceOverviewDescription,
                                                                    null);
            menuItem3.Click += Overview;
            menuItem3.Enabled = false;
            OverviewAction = menuItem3;

            TaskPadMenuItems.Add(menuItem0);
            TaskPadMenuItems.Add(menuItemRunOnlineStateCheck);
            TaskPadMenuItems.Add(menuItem1);
            TaskPadMenuItems.Add(menuItem2);
            TaskPadMenuItems.Add(menuItem3);
            AddPrintMigrationAction();
        }

        /// <summary>Offers the print migration assistant (where it is built).</summary>
        partial void AddPrintMigrationAction();

        /// <summary>
        /// Builds a standalone assistant entry. Each click opens a new assistant modally over
        /// parent and calls refreshAction only when the dialog closes with OK.
        /// </summary>
        public static ContextViewMenuItem BuildDeviceConfigurationAssistantMenuItem(IWin32Window parent, Action refreshAction, string resName, string resDescription)
        {
            ContextViewMenuItem menuItem = new ContextViewMenuItem(resName, resDescription, null);

            menuItem.Click += delegate(object sender, EventArgs e)
                {
                    var printerWizard = new DeviceConfigurationAssistant();
                    
                    var result = printerWizard.ShowDialog(parent);

                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        refreshAction();
                    }
                };

            menuItem.Enabled = true;

            return menuItem;
        }

        /// <summary>
        /// Enables actions by selection count. Insert needs no selection; test page and archive
        /// need one or more items; overview needs exactly one. The two SNMP actions need the first
        /// selected object to be a controlled device with an Oid. Two selected devices, for
        /// example, enable test page and archive but not overview.
        /// </summary>
        public override void UpdateActions()
        {
            DataObject[] selectedObjects = View.SelectedDataObjects;

            // Create Controlled Device only works when no items are selected.
            SetMenuItemEnabledState(InsertDeviceAction, selectedObjects.Length == 0);

            // Archive and test page enabled when one or more items are selected
            bool itemsSeleted =  (selectedObjects.Length >= 1);
            SetMenuItemEnabledState(SendTestPageAction, itemsSeleted);
            SetMenuItemEnabledState(ArchiveAction, itemsSeleted);
            
            // Overview enabled only when 1 item is selected
            SetMenuItemEnabledState(OverviewAction, (selectedObjects.Length == 1));

            // Only the first selected object is tested. Other selected items need not be SNMP
            // refreshable for the actions to enable; those without an Oid are filtered out when
            // the action runs.
            bool firstSelected = selectedObjects.Length >= 1 && selectedObjects[0].IsSnmpRefreshable();

            SetMenuItemEnabledState(RetrieveMakeModelAction, firstSelected);
            SetMenuItemEnabledState(RunOnlineStateCheckAction, firstSelected);
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Unlike the OK-gated entry from BuildDeviceConfigurationAssistantMenuItem, this refreshes
        /// the records whatever the dialog returns.
        /// </summary>
        private void OnCreateControlledDevice(object sender, EventArgs e)
        {
            var wizard = new DeviceConfigurationAssistant();
            wizard.ShowDialog(View.Form);

            this.RefreshRecordsNoThrow();
        }

        /// <summary>
        /// Display the Device Overview Page.
        /// </summary>
        /// <param name="sender">The sender or this action.</param>
        /// <param name="e">Additional information regarding this action.</param>
        public void Overview(object sender, EventArgs e)
        {
            View.ActivateViewByName(Resources.Device_CategoryOverview);
        }

        /// <summary>
        /// Devices without an Oid are left out of the refresh. The records reload only when
        /// SNMPQueryExecute returns something other than NoChange.
        /// </summary>
        public void RetrieveMakeModel(object item, EventArgs args)
        {
            // Cast throws if any selected object is not a ControlledDevice.
            var selectedControlledDevices = View.SelectedDataObjects.Cast<ControlledDevice>();

            var collection = from device in selectedControlledDevices
                             where device.Oid != null
                             select new ControlledDeviceSnmpRefresh(device, SnmpDataRefreshType.MakeModel);

            var types = DevicesDataView.SNMPQueryExecute(collection, Resources.BulkOperation_MakeModelRetrieval, Resources.WaitDialog_MakeModelStatus);

            if (types != SnmpDataRefreshType.NoChange)
                RefreshRecordsNoThrow();
        }

        /// <summary>
        /// Runs the online-state refresh for the selected devices that have an Oid and ignores the
        /// returned refresh type. It then reports on every selected device, including any without
        /// an Oid.
        /// </summary>
        public void RunOnlineStateCheck(object item, EventArgs args)
        {
            var selectedDevices = View.SelectedDataObjects.Cast<ControlledDevice>();

            var collection = from device in selectedDevices
                             where device.Oid != null
                             select new ControlledDeviceSnmpRefresh(device, SnmpDataRefreshType.OnlineState);

            DevicesDataView.SNMPQueryExecute(collection, Resources.BulkOperation_OnlineStateCheck, Resources.WaitDialog_OnlineStatus);

            DevicesDataView.DisplayOnlineStateCheckResult(selectedDevices);
        }

        //Called to display the on line state test results.
        public static void DisplayOnlineStateCheckResult(IEnumerable<ControlledDevice> devices)
        {
            // Shows one message box per device, a warning for each offline device and an
            // information box for each online one, so three selected devices give three dialogs.
            foreach (ControlledDevice device in devices)
            {
                if (!device.IsOnLine())
                {
                    // Display warning about device being offline.
                    MessageBox.Show(Resources.DialogContents_DeviceOfflineCriticalSuppress, Resources.DialogTitle_DeviceOfflineCautionSuppress, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    // Need to inform user that selected devices online/offline status has been refreshed.
                    //Display message that all has been completed without error.
                    MessageBox.Show(Resources.DialogContents_DeviceOnlineCriticalSuppress, Resources.DialogTitle_DeviceOnlineStateCriticalSuppress, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

            }
        }

        /// <summary>
        /// Runs the SNMP refresh for the given entries behind a modal wait dialog and returns the
        /// OR of every UpdatesOccuredTo raised meanwhile. SNMP engine ids are set first for the
        /// devices that pass an online check, then UpdateSnmpData processes all entries. An
        /// exception whose message or inner message equals the cancel text is swallowed; any other
        /// exception is rethrown. The event handler is removed in the finally block.
        /// </summary>
        public static SnmpDataRefreshType SNMPQueryExecute(IEnumerable<ControlledDeviceSnmpRefresh> collection, string title, string statusText)
        {
            SNMPLogger logger = new SNMPLogger();

            Microsoft.ManagementConsole.Advanced.WaitDialog waitDialog = null;
            // The dialog's cancel callback sets this event, and it is disposed when this using
            // block ends; the watcher thread below stops on either.
            using(ManualResetEvent waitDialogComplete = new ManualResetEvent(false))
            {
                // Kludge: Work-around an intermittent issue with WaitDialogComplete.
                ThreadPool.QueueUserWorkItem(
                    (stateObject) =>
                    {
                        // Polls once a second. It exits when the event is set, its handle is
                        // invalid or it has been disposed. Otherwise it calls WaitDialogComplete
                        // after each timeout or other exception.
                        while (true)
                        {
                            // If we have an invalid handle, we were created on a pool thread and ended 
                            // after the dialog was started, so we can exit.
                            // Alternatively, if the dialog is no longer running, we can exit.
                            try
                            {
                                if ((waitDialogComplete.SafeWaitHandle.IsInvalid) || (waitDialogComplete.WaitOne(1000, false)))
                                {
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                if (ex is ObjectDisposedException)
                                {
                                    break;
                                }
                            }

                            // Workaround an intermittent issue with WaitDialogComplete.
                            waitDialog.WaitDialogComplete();
                        }
                    });

                // Starts at NoChange, and each event ORs its flags in, so the result holds the
                // combined flags of all events.
                SnmpDataRefreshType refreshType = SnmpDataRefreshType.NoChange;
                EventHandler<SnmpDataRefreshEventArgs> handler = 
                    (sender, e) => 
                    { 
                        refreshType |= e.UpdatesOccuredTo;
                        // Each event adds an integer share of 100; with three entries each adds
                        // 100 / 3 = 33. Count() enumerates the collection again on every event.
                        // Progress is set to 100 after the work in any case.
                        waitDialog.Progress += 100 / collection.Count();
                    };
                    
                SnmpDataRefresh.SnmpDataRefreshed += handler;

                using(waitDialog = new Microsoft.ManagementConsole.Advanced.WaitDialog())
                {
                    waitDialog.Title = title;
                    waitDialog.StatusText = statusText;
                    // Cancelling the dialog sets the event, which ends the watcher loop.
                    waitDialog.CancelWaitCallback = (_) => waitDialogComplete.Set();
                    waitDialog.CancelToolTip = string.Empty;

                    waitDialog.StartWaitor();

                    try
                    {
                        waitDialog.Progress = 0;

                        var controlledDevices = from d in collection
                                                select d.ControlledDevice;

                        // Engine ids are set only for devices that answer the online check at this
                        // point, and the same logger is used for both steps.
                        ControlledDevice.SetSNMPEngineIds(from d in controlledDevices
                                                        where d.IsOnLine(logger)
                                                        select d.PrinterInterface, logger);

                        ControlledDevice.UpdateSnmpData(collection, logger);

                        waitDialog.Progress = 100;
                    }
                    catch (Exception ex)
                    {
                        // Cancelized exceptions can come from batch messages - exit silently
                        if ((ex.Message != Resources.Message_Operation_Cancelized) &&
                            (ex.InnerException == null || (ex.InnerException.Message != Resources.Message_Operation_Cancelized)))
                        {
                            // Any other failure is rethrown after the finally block removes the
                            // handler.
                            throw;
                        }
                    }
                    finally
                    {
                        SnmpDataRefresh.SnmpDataRefreshed -= handler;
                    }
                
                }

                // Reached after the work finishes or is cancelled; after a cancel it returns the
                // flags that arrived before it.
                return refreshType;
            }

        }

        /// <summary>
        /// Asks once for the whole selection, passing line breaks and the device count into the
        /// message format, then sends a page to each device in turn; Cancel sends none.
        /// </summary>
        public void SendTestPage(object item, EventArgs args)
        {
            IList<ControlledDevice> devices = View.SelectedDataObjects.Cast<ControlledDevice>().ToList<ControlledDevice>();
            if (MessageBox.Show(string.Format(Resources.ControlledDevice_SendTestPage, "\n", devices.Count, "\n"),
                                Resources.DialogTitle_QuestionTitle,
                                MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Question) == DialogResult.Cancel)
            {
                return;
            }

            foreach (ControlledDevice device in devices)
            {
                device.SendTestPage();
            }
        }

        /// <summary>
        /// Collects the selected devices into an archive job, sets an expected finish time from the
        /// estimate for that count, and hands the job to ArchiveWorker, whose callback reloads the
        /// records.
        /// </summary>
        public void Archive(object item, EventArgs args)
        {
            // Get the Devices to archive
            DataObject[] devices = View.SelectedDataObjects;

            ArchiveJobList job = new ArchiveJobList();

            job.DevicesToArchive = (from device in devices.Cast<ControlledDevice>() select device).ToList();

            // Set the anticipated finish time to display to the user
            job.AnticipatedFinishTime = DateTime.Now.AddMinutes(ArchiveJob.ArchiveJobMinutesEstimate(devices.Length));

            // Create and start the worker. The callback simple prompts the user if the 
            // archive needs to be retried after a failure.
            ArchiveWorker worker = new ArchiveWorker(job, Resources.ArchiveJob_Devices, Resources.ArchiveJob_ArchiveDevices);
            worker.Start(ArchiveWorkerCallback);
        }

        /// <summary>
        /// ArchiveWorker.Start calls this after its task whatever Succeeded ended as, but not when
        /// the save dialog was cancelled.
        /// </summary>
        private void ArchiveWorkerCallback(ArchiveWorker worker, object state)
        {
            RefreshRecordsNoThrow();
        }

        /// <summary>
        /// Loads device rows through LoadQueueList from job.ArchiveMinimumId. It asks for the first
        /// device's id when SelectBy is SelectOne and 0 otherwise. When rows come back,
        /// ArchiveMinimumId moves to one past the last row's id, so a last id of 41 makes the next
        /// read start at 42, and the count is logged.
        /// </summary>
        private static DataTable GetArchiveDeviceList(PSComDBClient dbClient, ArchiveJobList job)
        {
            DataSet dataset = dbClient.LoadQueueList(Queue.ColumnName.id,                                                      // Table name
                                                     job.SelectBy == ArchiveJobList.SelectOne ? job.DevicesToArchive[0].Id : 0,      // EntryId
                                                     0,                                                                        // MaxEntries
                                                     0,                                                                        // Offset
                                                     null,                                                                     // EntryList
                                                     job.ArchiveMinimumId);                                                    // Minimum Device ID

            // Data case when we archive
            if (dataset.Tables[0].Rows.Count > 0)
            {
                job.ArchiveMinimumId = dataset.Tables[0].Rows[dataset.Tables[0].Rows.Count - 1].Field<int>(Queue.ColumnName.id) + 1;
                job.ArchiveMessage(TraceLevel.Info, string.Format(Resources.ArchiveJob_TransactionCount, dataset.Tables[0].Rows.Count, job.ArchiveMinimumId)); 
            }

            return dataset.Tables[0];
        }

        /// <summary>
        /// Yields log tables page by page. With SelectAll it pages through the whole queue log;
        /// otherwise it pages through each job device's log by device name. Each next call passes
        /// the last row's id as it is, so a page ending at id 500 starts the next request at 500.
        /// </summary>
        private static IEnumerable<DataTable> GetArchiveDeviceTransactions(PSComDBClient dbClient, ArchiveJobList job)
        {
            if (job.SelectBy == ArchiveJobList.SelectAll)
            {
                int minimumId = 0;
                while (true)
                {
                    DataTable table = dbClient.GetQueueDataLogList(0,
                                                                   0,
                                                                   0,
                                                                   null,
                                                                   minimumId).Tables[0];
                    if (table.Rows.Count == 0)
                    {
                        // yield break ends the whole sequence, so the per-device loop below runs
                        // only when SelectBy is not SelectAll.
                        yield break;
                    }

                    minimumId = table.Rows[table.Rows.Count - 1].Field<int>(Queue.ColumnName.id);
                    Trace.TraceInformation(Resources.ArchiveJob_TransactionCount, table.Rows.Count, minimumId);

                    yield return table;
                }
            }

            foreach (ControlledDevice device in job.DevicesToArchive)
            {
                int deviceMinimumId = 0;
                while (true)
                {
                    DataTable table = dbClient.GetQueueDataLogList(0,
                                                                   null,
                                                                   0,
                                                                   device.Name,
                                                                   deviceMinimumId).Tables[0];
                    if (table.Rows.Count == 0)
                    {
                        // An empty page ends only this device; the next device starts again from
                        // id 0.
                        break;
                    }

                    deviceMinimumId = table.Rows[table.Rows.Count - 1].Field<int>(Queue.ColumnName.id);
                    Trace.TraceInformation(Resources.ArchiveJob_TransactionCount, table.Rows.Count, deviceMinimumId);

                    yield return table;
                }
            }
        }

        /// <summary>
        /// Get the column information for the Devices table.
        /// </summary>
        /// <returns>The column information (description, data format).</returns>
        private static ArchiveColumnFormat[] GetDeviceColumnInfo()
        {
            // Column order, type and heading for the device CSV; ArchiveWorker passes this array
            // to ArchiveHelper together with the merged device rows.
            return new ArchiveColumnFormat[]
            {
                new ArchiveColumnFormat( Queue.ColumnName.id, ArchiveColumnFormat.Type.Number, ArchiveColumnFormat.Alignment.Left, Resources.Device_Column_id ),
                new ArchiveColumnFormat( Queue.ColumnName.name, ArchiveColumnFormat.Type.String, ArchiveColumnFormat.Alignment.Left, Resources.Device_Column_name ),
                new ArchiveColumnFormat( Queue.ColumnName.server, ArchiveColumnFormat.Type.Number, ArchiveColumnFormat.Alignment.Left, Resources.ControlledDevice_Column_server ),
                new ArchiveColumnFormat( Queue.ColumnName.def_cost_rule_id, ArchiveColumnFormat.Type.Number, ArchiveColumnFormat.Alignment.Left, Resources.ControlledDevice_Column_def_cost_rule_id ),
                new ArchiveColumnFormat( Queue.ColumnName.password, ArchiveColumnFormat.Type.String, ArchiveColumnFormat.Alignment.Left, Resources.Device_Column_password ),
                new ArchiveColumnFormat( Queue.ColumnName.weight, ArchiveColumnFormat.Type.Number, ArchiveColumnFormat.Alignment.Left, Resources.Device_Column_weight ),
                new ArchiveColumnFormat( Queue.ColumnName.hold_period, ArchiveColumnFormat.Type.Number, ArchiveColumnFormat.Alignment.Left, Resources.Device_Column_hold_period ),
                new ArchiveColumnFormat( Queue.ColumnName.printer_type, ArchiveColumnFormat.Type.Number, ArchiveColumnFormat.Alignment.Left, Resources.Device_Column_printer_type ),
                new ArchiveColumnFormat( Queue.ColumnName.designated_server, ArchiveColumnFormat.Type.Number, ArchiveColumnFormat.Alignment.Left, Resources.ControlledDevice_Column_designated_server ),
                new ArchiveColumnFormat( Queue.ColumnName.active, ArchiveColumnFormat.Type.Boolean, ArchiveColumnFormat.Alignment.Left, Resources.ControlledDevice_Column_active ),
                new ArchiveColumnFormat( Queue.ColumnName.visible, ArchiveColumnFormat.Type.Boolean, ArchiveColumnFormat.Alignment.Left, Resources.ControlledDevice_Column_visible ),
                new ArchiveColumnFormat( Queue.ColumnName.queue_dispatcher, ArchiveColumnFormat.Type.Boolean, ArchiveColumnFormat.Alignment.Left, Resources.ControlledDevice_Column_queue_dispatcher ),
                new ArchiveColumnFormat( Queue.ColumnName.queue_datatype, ArchiveColumnFormat.Type.String, ArchiveColumnFormat.Alignment.Left, Resources.ControlledDevice_Column_queue_datatype ),
                new ArchiveColumnFormat( Queue.ColumnName.def_datatype, ArchiveColumnFormat.Type.String, ArchiveColumnFormat.Alignment.Left, Resources.ControlledDevice_Column_def_datatype ),
                new ArchiveColumnFormat( Queue.ColumnName.agent_address, ArchiveColumnFormat.Type.String, ArchiveColumnFormat.Alignment.Left, Resources.ControlledDevice_Column_agent_address ),
                new ArchiveColumnFormat( Queue.ColumnName.verbose, ArchiveColumnFormat.Type.Boolean, ArchiveColumnFormat.Alignment.Left, Resources.ControlledDevice_Column_verbose ),
                new ArchiveColumnFormat( Queue.ColumnName.application, ArchiveColumnFormat.Type.String, ArchiveColumnFormat.Alignment.Left, Resources.ControlledDevice_Column_application ),
                new ArchiveColumnFormat( Queue.ColumnName.use, ArchiveColumnFormat.Type.Boolean, ArchiveColumnFormat.Alignment.Left, Resources.ControlledDevice_Column_use ),
                new ArchiveColumnFormat( Queue.ColumnName.loglevel, ArchiveColumnFormat.Type.Number, ArchiveColumnFormat.Alignment.Left, Resources.ControlledDevice_Column_loglevel ),
                new ArchiveColumnFormat( Queue.ColumnName.max_to_login, ArchiveColumnFormat.Type.Number, ArchiveColumnFormat.Alignment.Left, Resources.ControlledDevice_Column_max_to_login ),
                new ArchiveColumnFormat( Queue.ColumnName.device_status, ArchiveColumnFormat.Type.Number, ArchiveColumnFormat.Alignment.Left, Resources.ControlledDevice_Column_device_status ),
                new ArchiveColumnFormat( Queue.ColumnName.acct_level, ArchiveColumnFormat.Type.String, ArchiveColumnFormat.Alignment.Left, Resources.ControlledDevice_Column_acct_level ),
                new ArchiveColumnFormat( Queue.ColumnName.expression_rule_id, ArchiveColumnFormat.Type.Number, ArchiveColumnFormat.Alignment.Left, Resources.ControlledDevice_Column_expression_rule_id ),
                new ArchiveColumnFormat( Queue.ColumnName.dyn_weight_expression_rule_id, ArchiveColumnFormat.Type.Number, ArchiveColumnFormat.Alignment.Left, Resources.ControlledDevice_Column_dyn_weight_expression_rule_id ),
                new ArchiveColumnFormat( Queue.ColumnName.dyn_hold_expression_rule_id, ArchiveColumnFormat.Type.Number, ArchiveColumnFormat.Alignment.Left, Resources.ControlledDevice_Column_dyn_hold_expression_rule_id ),
                new ArchiveColumnFormat( Queue.ColumnName.management_zone, ArchiveColumnFormat.Type.Number, ArchiveColumnFormat.Alignment.Left, Resources.Device_Column_management_zone ) 
            };
        }

        /// <summary>
        /// Get the column information for the DeviceLogs table.
        /// </summary>
        /// <returns>The column information (description, data format).</returns>
        private static ArchiveColumnFormat[] GetDeviceTransactionColumnInfo()
        {
            // The transaction file uses DeviceLog's column layout.
            return DeviceLog.GetArchiveColumns();
        }

        #endregion Protected Methods

        /// <summary>
        /// Overrideable method determines the actual list of items that will
        /// show up in a column's filter drop down list. Default implementation
        /// returns up to filterLimit sorted values for the column.
        /// </summary>
        protected override object[] FilterItems(GridColumn column, int limit)
        {
            // The null entry goes ahead of the base items, which keep their own order.
            return AddNullString(base.FilterItems(column, limit));
        }

        protected override void UpdateDetailView(List<DataObject> selectedObjects)
        {
            base.UpdateDetailView(selectedObjects);
        }

        /// <summary>The filter items with an entry for rows that hold no value, first.</summary>
        private static object[] AddNullString(object[] items)
        {
            // Base items A and B, for example, give the null entry, A, B.
            return new object[] { new GridColumnFilterItem(Resources.ContextView_NullIdentifier, null) }.Concat(items).ToArray();
        }

        /// <summary>
        /// Archives the job's devices and their transaction log to CSV files that the user names, behind the wait dialog.
        /// </summary>
        private class ArchiveWorker : Library.ArchiveWorker
        {
            /// <summary>
            /// The job whose device list and CSV name the task reads; Start also changes its
            /// SelectBy.
            /// </summary>
            private readonly ArchiveJobList job;

            /// <summary>
            /// The base gets the title and status joined by one space, so A and B give "A B".
            /// </summary>
            public ArchiveWorker(ArchiveJobList job, string title, string statusText)
                : base(title + " " + statusText, null)
            {
                this.job = job;
            }

            /// <summary>
            /// Returns without running the task or calling back when the save dialog is not
            /// confirmed. Otherwise the transaction file name is job.GetTransactionFilename applied
            /// to the chosen file name, in the same folder. The task writes both files and sets
            /// Succeeded, and the callback runs after DoTask.
            /// </summary>
            public void Start(Action<ArchiveWorker, object> callback)
            {
                using (SaveFileDialog dialog = new SaveFileDialog { Filter = "CSV (*.csv)|*.csv" })
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                        return;
                    job.CsvFilename = dialog.FileName;
                }

                string transactionFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(job.CsvFilename),
                                                                job.GetTransactionFilename(System.IO.Path.GetFileName(job.CsvFilename)));
                DoTask((worker, state) => PSComDBClient.Execute(dbClient =>
                {
                    DataTable devices = new DataTable();
                    foreach (ControlledDevice device in job.DevicesToArchive)
                    {
                        // Each device is read through its own one-device SelectOne job, so the
                        // shared job's ArchiveMinimumId does not move; Merge appends every result
                        // into one table.
                        devices.Merge(GetArchiveDeviceList(dbClient, new ArchiveJobList { SelectBy = ArchiveJobList.SelectOne, DevicesToArchive = new List<ControlledDevice> { device } }));
                    }
                    new Library.ArchiveHelper(GetDeviceColumnInfo()).ArchiveTo(devices, job.CsvFilename, true, false);

                    DataTable transactions = new DataTable();
                    // Set before the transaction read, so GetArchiveDeviceTransactions skips the
                    // all-queue branch and reads each selected device's log by name.
                    job.SelectBy = ArchiveJobList.SelectOne;
                    foreach (DataTable table in GetArchiveDeviceTransactions(dbClient, job))
                    {
                        transactions.Merge(table);
                    }
                    new Library.ArchiveHelper(GetDeviceTransactionColumnInfo()).ArchiveTo(transactions, transactionFile, true, false);
                    // Set only after both files are written; an exception before this leaves it at
                    // whatever the base had.
                    Succeeded = true;
                }), null);

                callback(this, null);
            }
        }

        /// <summary>
        /// Archive job holding the devices selected in this data view.
        /// </summary>
        class ArchiveJobList : ArchiveJob
        {
            /// <summary>
            /// Select all devices.
            /// </summary>
            public const int SelectAll = 0;

            /// <summary>
            /// Select one device.
            /// </summary>
            public const int SelectOne = 1;

            /// <summary>
            /// Archive all printers.
            /// </summary>
            public const int AllPrinters = 1;

            /// <summary>
            /// Aarchive all copiers.
            /// </summary>
            public const int AllCopiers = 2;

            /// <summary>
            /// The controlled devices associated with this job.
            /// </summary>
            private List<ControlledDevice> devicesToArchive;

            /// <summary>When the archive is expected to be done.</summary>
            public DateTime AnticipatedFinishTime { get; set; }

            /// <summary>The first device id the next list read starts at.</summary>
            public int ArchiveMinimumId { get; set; }

            /// <summary>Writes a message of the archive to the system log.</summary>
            public void ArchiveMessage(TraceLevel level, string message)
            {
                // Forwards the message and level straight to the system logger;
                // GetArchiveDeviceList calls it after each non-empty read.
                SystemLoggerMgr.Instance.Log(message, level);
            }

            /// <summary>
            /// The list of devices to archive
            /// </summary>
            public List<ControlledDevice> DevicesToArchive
            {
                get
                {
                    return devicesToArchive;
                }

                set
                {
                    devicesToArchive = value;
                }
            }
        }
    }

    /// <summary>
    /// Pairs one controlled device with the kind of SNMP data to refresh; the one-argument
    /// constructor asks for None.
    /// </summary>
    internal class ControlledDeviceSnmpRefresh
    {
        public ControlledDevice ControlledDevice;
        public SnmpDataRefreshType SnmpDataRefreshType;

        public ControlledDeviceSnmpRefresh(ControlledDevice controlledDevice)
            : this(controlledDevice, SnmpDataRefreshType.None)
        {
        }

        public ControlledDeviceSnmpRefresh(ControlledDevice controlledDevice, SnmpDataRefreshType snmpDataRefreshType)
        {
            this.ControlledDevice = controlledDevice;
            this.SnmpDataRefreshType = snmpDataRefreshType;
        }

        /// <summary>The state the last online check read; the device counts as online when the printer answered ready or busy.</summary>
        public PrinterOnlineState PrinterOnlineState
        {
            get { return printerOnlineState; }
            set
            {
                printerOnlineState = value;
                // Ready or Busy counts as online and every other printer status as offline; a Busy
                // printer therefore shows Online in Device.ConnectionStatus.
                ControlledDevice.SnmpOnlineState = value.Status == IFDRConfigurationClient5.PrinterStatus.Ready || value.Status == IFDRConfigurationClient5.PrinterStatus.Busy
                    ? OnlineState.Online : OnlineState.Offline;
            }
        }

        private PrinterOnlineState printerOnlineState;
    }

    internal static class SnmpRefreshableExtensions
    {
        /// <summary>Whether the object is a device that is checked over SNMP.</summary>
        public static bool IsSnmpRefreshable(this DataObject dataObject)
        {
            // UpdateActions applies this to the first selected object to enable the two SNMP
            // actions, and RetrieveMakeModel and RunOnlineStateCheck filter entries with the same
            // Oid test.
            ControlledDevice device = dataObject as ControlledDevice;
            return device != null && device.Oid != null;
        }
    }

    internal class SnmpDataRefreshEventArgs : EventArgs
    {
        public SnmpDataRefreshEventArgs() { }
        /// <summary>
        /// Carries the flags that SNMPQueryExecute ORs into its result; the parameterless
        /// constructor leaves them at the enum's default.
        /// </summary>
        public SnmpDataRefreshEventArgs(SnmpDataRefreshType updatesOccuredTo) { UpdatesOccuredTo = updatesOccuredTo; }

        public SnmpDataRefreshType UpdatesOccuredTo { get; set; }
    }

    internal class SNMPLogger : ElteLix.AssetManagement.Library.Logging.FormattedLogger
    {
        protected override void Log(MessageType messageType, string message)
        {
            // Maps each message type to the trace level of the same name; any other type is
            // dropped without logging.
            switch (messageType)
            {
                case MessageType.Error:
                    SystemLoggerMgr.Instance.Log(message, TraceLevel.Error);
                    break;
                case MessageType.Warning:
                    SystemLoggerMgr.Instance.Log(message, TraceLevel.Warning);
                    break;
                case MessageType.Info:
                    SystemLoggerMgr.Instance.Log(message, TraceLevel.Info);
                    break;
                case MessageType.Verbose:
                    SystemLoggerMgr.Instance.Log(message, TraceLevel.Verbose);
                    break;
            }
        }
    }
}
