/*
 * Grid view of queued print jobs with actions to print, delete, move jobs to another print group
 * and search for unprocessed jobs. AddActions creates the menu items, and UpdateActions reattaches
 * the print and move handlers only while jobs are selected. Delete splits the selection into
 * queued jobs, which are deleted directly, and other jobs, which the device cancels first; it then
 * marks the ids deleted and refreshes this view and the device list. Print and MoveToPrintGroup
 * pass the selection to Utilities, which groups jobs by host server under a wait dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Com;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    [RefreshDataObjectPolicy(AutoRefreshDataView = true)]
    internal partial class QueuedPrintJobDataView : PrintJobDataView
    {
        /// <summary>
        /// Tells the base view that its rows are QueuedPrintJob objects.
        /// </summary>
        public QueuedPrintJobDataView() : base(typeof(QueuedPrintJob)) { }

        /// <summary>
        /// Menu items are stored so UpdateActions can attach handlers to them again after the
        /// selection changes.
        /// </summary>
        public ContextViewMenuItem PrintAction { get; private set; }
        public ContextViewMenuItem MoveToPrintGroupAction { get; private set; }
        public ContextViewMenuItem MoveToPrinterAction { get; private set; }

        public override void AddActions()
        {
            base.AddActions();
            PrintAction = AddMenuItem(I18nStrings.printJob, Print);
            MoveToPrintGroupAction = AddMenuItem(I18nStrings.jobMoveToPrintGroup, MoveToPrintGroup);
            // The find item is not stored, so UpdateActions does not change it.
            AddMenuItem(I18nStrings.btnFindUnprocessedPrintJobs, FindUnprocessedPrintJobs);
        }

        public override void UpdateActions()
        {
            base.UpdateActions();
            // With an empty selection these two items get no handler here.
            if (SelectedPrintJobs.Count() > 0)
            {
                PrintAction.AddAction(Print);
                MoveToPrintGroupAction.AddAction(MoveToPrintGroup);
            }
        }

        /// <summary>
        /// The total comes from the print job service, not from the rows loaded in the grid.
        /// </summary>
        public override int TotalRecordCount()
        {
            return Controller.PrintJobService.GetQueuedPrintJobCount();
        }

        protected override bool DeleteSelectedObjectsAsks
        {
            get { return false; }
        }

        protected override bool DeleteSelectedObjects()
        {
            List<string> queuedJobIds = new List<string>();
            List<string> cancelJobIds = new List<string>();
            // The ModelName setting decides which status is skipped: for the six listed models
            // timed-out jobs are dropped, for any other value or a missing setting cancelling jobs
            // are dropped. Example: with "Lite" a TimedOut job is dropped but a Cancelling one is
            // kept.
            var toDelete = from jobs in SelectedObjects
                           where ConfigurationManager.AppSettings.Get("ModelName") == "Accounting" || 
                           ConfigurationManager.AppSettings.Get("ModelName") == "Quota" ||
                           ConfigurationManager.AppSettings.Get("ModelName") == "Controlled Cost Recovery" ||
                           ConfigurationManager.AppSettings.Get("ModelName") == "Chargeback" ||
                           ConfigurationManager.AppSettings.Get("ModelName") == "Office Printer" ||
                           ConfigurationManager.AppSettings.Get("ModelName") == "Lite"
                           ? ((QueuedPrintJob)jobs).Status != PrintJobStatus.TimedOut : ((QueuedPrintJob)jobs).Status != PrintJobStatus.Cancelling
                           select (QueuedPrintJob)jobs;
            // Evaluates the query once, so the settings lookups are not repeated by the count and
            // the loop.
            toDelete = toDelete.ToList();
            if (toDelete.Count() > 0)
            {
                // The status of this device decides whether queued jobs can be deleted.
                ControlledDevice printer = Controller.DataObject as ControlledDevice;

                foreach (QueuedPrintJob queuedPrintJob in toDelete.ToList())
                {
                    // A queued job is deleted directly unless the device is Unknown or Offline, in
                    // which case a warning is shown for that job and its id is skipped; jobs in
                    // any other status go to the cancel list.
                    if (queuedPrintJob.Status == PrintJobStatus.Queued)
                    {
                        if (printer.Status == ControlledDeviceStatus.Unknown || printer.Status == ControlledDeviceStatus.Offline)
                        {
                            PSServerException exception = new PSServerException(I18nStrings.errDeleteqQueuedpJobsWhenPrinterIsUnknownOrOffline, 0, printer.DeviceName);
                            ErrorLogger.LogException(string.Format("{0} - {1}", ErrorLogger.GetExceptionType(exception), exception.Message), exception);
                            MessageBoxEx msgBox = new MessageBoxEx(exception.Message,
                                                       I18nStrings.warning,
                                                       MessageBoxButtons.OK,
                                                       MessageBoxIcon.Information,
                                                       0);
                            msgBox.ShowDialog();
                        }
                        else
                        {
                            queuedJobIds.Add(queuedPrintJob.Id.ToString());
                        }
                    }
                    else
                    {
                        cancelJobIds.Add(queuedPrintJob.Id.ToString());
                    }

                    // An audit entry is written for every job in the filtered list, including
                    // queued jobs skipped because the device was unknown or offline.
                    EventLogService.Write(EventLogFileCategory.ADMINISTRATOR, EventLogLevel.NORMAL,
                        string.Format(CultureInfo.InvariantCulture,
                        "0016 Delete Queued Print Job, user={0}, jobRef={1}",
                        queuedPrintJob.GetSubmitDetailsXml(),
                        queuedPrintJob.PrintJobReference,
                        Controller.DataObject));
                }

                // The cancel call is made even when cancelJobIds is empty, and the ids it returns
                // join the queued ids that are marked deleted.
                queuedJobIds.AddRange(((ControlledDevice)Controller.DataObject).CancelPrintJob(cancelJobIds));
                // Views are refreshed only when the service reports success, and that result is
                // also the method's return value.
                bool jobsMarkedDeleted = Controller.PrintJobService.SetPrintJobsAsDeleted(queuedJobIds.ToArray());
                if (jobsMarkedDeleted)
                {
                    EventLogService.Write(EventLogFileCategory.ADMINISTRATOR, EventLogLevel.NORMAL, "0014 Query Queued PrintJobs and Delete");
                    Controller.RefreshContextView();
                    RefreshRelatedObjects();
                }

                return jobsMarkedDeleted;
            }

            // Reached with no service call when nothing was selected or every selected job was
            // filtered out.
            return false;
        }

        protected override void RefreshRelatedObjects()
        {
            //Refresh Server/ControlledDevice TabDataView as 'Queued' jobCount may get updated due to DeleteSelectedObjects() or Print().
            if (Controller.ContextView.ParentContextView != null &&
                (Controller.ContextView.ParentContextView.TabDataViewType == typeof(DevicesDataView) ||
                 Controller.ContextView.ParentContextView.TabDataViewType == typeof(DevicesDataView)))
            {
                // The type is compared ignoring case, so "print server" also matches; in that case
                // the parent view is the device list and is refreshed directly.
                if (DataObjectHelpers.EqualsIgnoreCase(this.Controller.ContextView.ParentContextView.DataSource.Type, "Print Server"))
                {
                    this.Controller.ContextView.ParentContextView.Controller.RefreshContextView();
                }
                else
                {
                    // Otherwise the device list is a sibling of the parent, found among the
                    // grandparent's elements, and only the first match is refreshed.
                    foreach (ContextViewElement element in this.Controller.ContextView.ParentContextView.ParentContextView.ElementCollection)
                    {
                        if (element.TabDataViewType == typeof(DevicesDataView) ||
                            element.TabDataViewType == typeof(DevicesDataView))
                        {
                            element.Controller.RefreshContextView();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a check ahead of the base permission check, applied when the relevant server has
        /// restriction value 2 for users or for groups.
        /// </summary>
        protected override bool CheckPermissionOnSelection(IEnumerable<PrintJob> selectedJobs)
        {
            Server printServer;
            // The server is the data object itself when this view sits directly under a server,
            // else the parent view's data object; a parent that is not a Server leaves printServer
            // null and skips the check.
            if (Controller.DataObject is ElteLix.Administrator.ContextViews.Servers.Server)
            {
                printServer = Controller.DataObject as Server;
            }
            else
            {
                printServer = Controller.ContextView.ParentContextView.DataObject as Server;
            }

            if (printServer != null && (printServer.UserRestriction == 2 || printServer.GroupRestriction == 2))
            {
                var firstJob = selectedJobs.FirstOrDefault();
                // Only the first selected job is inspected; an empty selection yields null, which
                // fails the type test, so the denial is shown and false returned.
                if (!(firstJob is QueuedPrintJob))
                {
                    var message = I18nStrings.errServerGroupPermissionDenied;
                    PSServerException exception = new PSServerException(message, 0, printServer.Name);
                    ErrorLogger.LogException(string.Format("{0} - {1}", ErrorLogger.GetExceptionType(exception), exception.Message), exception);
                    MessageBoxEx msgBox = new MessageBoxEx(exception.Message,
                                               printServer.Name,
                                               MessageBoxButtons.OK,
                                               MessageBoxIcon.Warning,
                                               0);
                    msgBox.ShowDialog();
                    return false;
                }
            }

            return base.CheckPermissionOnSelection(selectedJobs);
        }

        /// <summary>
        /// Runs Utilities.Print with a callback that fetches each job's content from its print
        /// server and prints it on this view's device.
        /// </summary>
        public void Print(object item, EventArgs args)
        {
            var printer = Controller.DataObject as ControlledDevice;

            string releaseStation = null;

            Utilities.Print(
                I18nStrings.printJob,
                SelectedPrintJobs,
                null,
                (printClient, printJob, password) =>
                {
                    // Content is requested for one job id at a time, using the password Utilities
                    // passes in, which is null from this view.
                    ElteLix.Library.XmlSerializationExtensions.Serializable<IEnumerable<PrintJob>> printJobData = PrintJobClient.GetPrintJobsWithContent(
                        printClient, new int[] { printJob.Id.Value }, password);
                    if (printJobData != null)
                    {
                        // Print the job at the selected printer
                        printJobData.All(
                            jobs =>
                            {
                                // All serves only as a loop here; every lambda returns true, so no
                                // group or job is skipped.
                                jobs.All(
                                    job =>
                                    {
                                        if (releaseStation != null)
                                        {
                                            job.PrintRequest.DestinationStationName = releaseStation;
                                            printClient.PrintPrintJobs(new ElteLix.Library.XmlSerializationExtensions.Serializable<IEnumerable<PrintJob>>(jobs), printer.DeviceName, null);
                                            return true;
                                        }
                                        else
                                        {
                                            printClient.PrintPrintJobs(new ElteLix.Library.XmlSerializationExtensions.Serializable<IEnumerable<PrintJob>>(jobs), printer.DeviceName, null);
                                            return true;
                                        }
                                    });

                                return true;
                            });
                    }
                    else
                    {
                        // A null result means no content came back; the job id goes into the
                        // warning, and because nothing is thrown Utilities goes on to the next
                        // job.
                        PSServerException exception = new PSServerException(I18nStrings.errQueuedPrintJobContentNotFound, 0, printJob.Id.Value);
                        ErrorLogger.LogException(string.Format("{0} - {1}", ErrorLogger.GetExceptionType(exception), exception.Message), exception);
                        MessageBoxEx msgBox = new MessageBoxEx(exception.Message,
                                                           I18nStrings.warning,
                                                           MessageBoxButtons.OK,
                                                           MessageBoxIcon.Warning,
                                                           0);
                        msgBox.ShowDialog();
                    }
                });
        }

        /// <summary>
        /// Lists print groups from every local print server in the console tree and shows the
        /// action form, then moves the selected jobs to the chosen group by name and returns to the
        /// parent view.
        /// </summary>
        public void MoveToPrintGroup(object item, EventArgs args)
        {
            var printServers = Controller.DashboardController.ContextProvider.Root.Children.Where(c => c.TabDataViewType == typeof(ElteLix.Administrator.ServersViewContext.ServerServicesControl));
            // Each choice is labelled "server\group", so groups with the same name on different
            // servers stay distinct; the query is lazy and runs again, including its
            // GetPrintServer calls, each time groups is enumerated.
            var groups = from servers in printServers
                         from e in servers.Children
                         where ((Server)e.DataObject).ServerType == PrintServerType.LocalServer
                         from folders in e.Children
                         where folders.TabDataViewType == typeof(PrintGroupDataView)
                         from groupElement in folders.Children
                         select new { Name = e.Name + @"\" + groupElement.Name, PrintGroup = (PrintGroup)groupElement.DataObject };

            var printGroup = Controller.DataObject as PrintGroup;
            string destinationPrintGroup = null;
            string releaseStation = null;

            // Printer selection is turned off because only a print group target is offered.
            using (PrintJobActionForm actionForm = new PrintJobActionForm(printGroups: groups.Select(grp => grp.Name), enablePrinterSelection: false))
            {
                DialogResult result = actionForm.ShowDialog();
                if (result != DialogResult.OK)
                {
                    // Cancelling or closing the form leaves the jobs untouched.
                    return;
                }

                // Single maps the chosen label back to its group; only the group name, not its
                // server, is passed on to the move.
                destinationPrintGroup = groups.Single(g => g.Name == actionForm.SelectedPrintGroup).PrintGroup.Name;
                releaseStation = actionForm.ReleaseStation;
            }

            // No tag password is sent, and Utilities reports any failures itself.
            Utilities.MoveJob(
                I18nStrings.jobMoveToPrintGroup,
                SelectedPrintJobs,
                destinationPrintGroup,
                null);

            // Refreshes this list, then the parent view, and makes the parent the active context.
            Controller.RefreshContextView();
            Controller.DashboardController.RefreshAfterActivity(Controller.ContextView.ParentContextView);
            Controller.DashboardController.SetActiveContext(Controller.ContextView.ParentContextView);
        }

        public void FindUnprocessedPrintJobs(object item, EventArgs args)
        {
            var printer = Controller.DataObject as ControlledDevice;
            var printServer = Controller.ContextView.ParentContextView.DataObject as Server;

            int[] printJobIds = null;

            // Exactly one id uses the singular message; null or any other count uses the numbered
            // message, with 0 for null, so three ids would give numPrintJobsFound with 3.
            Utilities.DisplayMessage(
                I18nStrings.btnFindUnprocessedPrintJobs,
                printJobIds == null || printJobIds.Length != 1
                    ? string.Format(I18nStrings.numPrintJobsFound, printJobIds == null ? 0 : printJobIds.Length)
                    : I18nStrings.onePrintJobFound,
                MessageBoxIcon.Information);
        }

        /// <summary>
        /// Print groups and controlled devices are told apart by runtime type, and both names come
        /// from Queue.Name.
        /// </summary>
        private static bool canQueryPrintGroup(Queue q)
        {
            return q is PrintGroup;
        }

        private static string printGroupName(Queue q)
        {
            return q.Name;
        }

        private static bool canQueryPrinter(Queue q)
        {
            return q is ControlledDevice;
        }

        private static string printerName(Queue q)
        {
            return q.Name;
        }

        /// <summary>
        /// Every server qualifies.
        /// </summary>
        private static bool canQueryServer(Server server)
        {
            return true;
        }
    }
}
