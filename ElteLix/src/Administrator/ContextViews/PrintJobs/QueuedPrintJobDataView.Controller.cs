/*
 * What the queued-jobs view reaches through its controller: the device that holds the selected
 * job, the print job service (the queued-job count, marking jobs deleted), the view's place among
 * the console's views (the job's server as its parent; the servers and their print groups for a
 * move) and its refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    partial class QueuedPrintJobDataView
    {
        private ViewController controller;

        private ViewController Controller
        {
            get { return this.controller ?? (this.controller = new ViewController(this)); }
        }

        internal class ViewController
        {
            private readonly QueuedPrintJobDataView view;

            public ViewController(QueuedPrintJobDataView view)
            {
                this.view = view;
                this.PrintJobService = new QueuedPrintJobService();
                this.DashboardController = new Dashboard();
            }

            /// <summary>
            /// The device the selected job is queued on; a job that waits in its print group for no device yet
            /// has a device of its printer's name and no status. Null without a selection.
            /// </summary>
            public DataObject DataObject
            {
                get
                {
                    PrintJob job = this.view.SelectedPrintJobs.FirstOrDefault();
                    if (job == null)
                        return null;
                    return BindingListCache.Cache.Populate<ControlledDevice>().FirstOrDefault(d => d.Name == job.Printer)
                        ?? new ControlledDevice { Name = job.Printer };
                }
            }

            public QueuedPrintJobService PrintJobService { get; private set; }

            public Dashboard DashboardController { get; private set; }

            /// <summary>This view, under the server that hosts the selected job.</summary>
            public ContextViewElement ContextView
            {
                get
                {
                    PrintJob job = this.view.SelectedPrintJobs.FirstOrDefault();
                    Server server = job == null ? null : ModelController.Instance.AvailableServers.FirstOrDefault(s => s.Id == job.PrintRequest.HostServer.HostId);
                    return new ContextViewElement(this.view.Name, this.DataObject, typeof(QueuedPrintJobDataView), this.RefreshContextView)
                    {
                        ParentContextView = new ContextViewElement(server == null ? null : server.Name, server, null, null)
                    };
                }
            }

            public void RefreshContextView()
            {
                this.view.RefreshRecordsNoThrow();
            }
        }
    }

    /// <summary>The print server's queued jobs, as the queued-jobs view counts and deletes them.</summary>
    internal class QueuedPrintJobService
    {
        public int GetQueuedPrintJobCount()
        {
            using (PSComDBClient dbClient = new PSComDBClient())
                QueuedPrintJob.Populate(dbClient, "IsQueued = 1");
            return QueuedPrintJob.TotalRecordCount;
        }

        /// <summary>Takes the jobs out of the queue in the database; false when the server refuses.</summary>
        public bool SetPrintJobsAsDeleted(string[] jobIds)
        {
            try
            {
                using (PSComDBClient dbClient = new PSComDBClient())
                    foreach (string jobId in jobIds)
                        dbClient.RemovePrintProtect(int.Parse(jobId), true);
                return true;
            }
            catch (ElteLix.Com.PSComException ex)
            {
                EchoHandler.Echo(ex);
                return false;
            }
        }
    }

    /// <summary>The states of a device's last connection attempt that stop its queued jobs from being deleted.</summary>
    internal static class ControlledDeviceStatus
    {
        public const int Offline = (int)IFDRConfigurationClient5.PrinterStatus.Offline;
        public const int Unknown = (int)IFDRConfigurationClient5.PrinterStatus.NoConnection;
    }

    internal static class ControlledDeviceJobs
    {
        /// <summary>Has the print server take the jobs off the device; returns the ids it took.</summary>
        public static IEnumerable<string> CancelPrintJob(this ControlledDevice device, List<string> jobIds)
        {
            foreach (string jobId in jobIds)
                Utilities.GetPrintServerConnectionFromJobId(int.Parse(jobId)).DeleteJob(uint.Parse(jobId), null, 0);
            return jobIds;
        }
    }

    /// <summary>A view and its data object among the console's views, with its parent and children.</summary>
    internal class ContextViewElement
    {
        private readonly Action refresh;

        public ContextViewElement(string name, DataObject dataObject, Type tabDataViewType, Action refresh)
        {
            this.Name = name;
            this.DataObject = dataObject;
            this.TabDataViewType = tabDataViewType;
            this.refresh = refresh;
            this.Children = new List<ContextViewElement>();
        }

        public string Name { get; private set; }

        public DataObject DataObject { get; private set; }

        public Type TabDataViewType { get; private set; }

        public ContextViewElement ParentContextView { get; set; }

        public List<ContextViewElement> Children { get; private set; }

        public IEnumerable<ContextViewElement> ElementCollection
        {
            get { return this.Children; }
        }

        /// <summary>What the element shows: the type name of its data object.</summary>
        public ElementSource DataSource
        {
            get { return new ElementSource { Type = this.DataObject == null ? string.Empty : this.DataObject.GetType().Name }; }
        }

        public ContextViewElement Controller
        {
            get { return this; }
        }

        public void RefreshContextView()
        {
            if (this.refresh != null)
                this.refresh();
        }

        internal class ElementSource
        {
            public string Type { get; set; }
        }
    }

    /// <summary>The console's views as the queued-jobs view looks them up: the servers, each with its print groups.</summary>
    internal class Dashboard
    {
        public Dashboard ContextProvider
        {
            get { return this; }
        }

        public ContextViewElement Root
        {
            get
            {
                var servers = new ContextViewElement(null, null, typeof(ElteLix.Administrator.ServersViewContext.ServerServicesControl), null);
                foreach (Server server in ModelController.Instance.AvailableServers)
                {
                    var folder = new ContextViewElement(null, null, typeof(PrintGroupDataView), null);
                    folder.Children.AddRange(BindingListCache.Cache.Populate<PrintGroup>().Select(g => new ContextViewElement(g.Name, g, null, null)));
                    var element = new ContextViewElement(server.Name, server, null, null);
                    element.Children.Add(folder);
                    servers.Children.Add(element);
                }
                var root = new ContextViewElement(null, null, null, null);
                root.Children.Add(servers);
                return root;
            }
        }

        public void RefreshAfterActivity(ContextViewElement element)
        {
            element.RefreshContextView();
        }

        /// <summary>MMC selects the console's scope nodes itself; the view has nothing to switch.</summary>
        public void SetActiveContext(ContextViewElement element)
        {
        }
    }

    /// <summary>The print server's jobs with their content, by id.</summary>
    internal static class PrintJobClient
    {
        /// <summary>The jobs the server holds among the ids (whose password, when given, matches); null when it holds none.</summary>
        public static ElteLix.Library.XmlSerializationExtensions.Serializable<IEnumerable<PrintJob>> GetPrintJobsWithContent(PSComPClient client, int[] jobIds, string password)
        {
            List<PrintJob> jobs = jobIds.Where(id => client.GetJob(null, (uint)id, null).Any(table => table.Rows.Count > 0)
                                                     && (password == null || client.CheckJobPassword(null, (uint)id, password)))
                                        .Select(id => (PrintJob)new QueuedPrintJob { Id = id }).ToList();
            return jobs.Count == 0 ? null : new ElteLix.Library.XmlSerializationExtensions.Serializable<IEnumerable<PrintJob>>(jobs);
        }
    }
}
