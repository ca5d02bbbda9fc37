using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews.Printers;
using ElteLix.Administrator.ContextViews.Transactions;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Library.Utility;
using System.ComponentModel;
using ElteLix.Administrator.ContextViews.Devices;

namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    /// <summary>
    /// Represents a print job.
    /// </summary>
    [DataObjectGridVersion(Version = "8.4")]
    [RefreshDataObjectPolicy(ClearOnNullResponse = true, DisableCascadeRefresh = true)]
    [ResourceDefinition(ReferenceType = "Context:Job Management", ManagementZonePrivileges = false, ObjectLevelPrivileges = false)]
    public partial class PrintJob : DataObject, IFindObjectWithDataRow, IDatabaseDeleteAction
    {
        #region Data Members

        private static bool allPrintServersOfflined;

        private int? id;
        private string username;
        private string alias;
        private string jobName;
        private string printer;
        private bool isQueued;
        private string status;
        private DateTime spoolTime;
        private bool isProtected;
        private int? sheetCount;
        private int? pageCount;
        private int? colorPages;
        private int? copies;
        private string attributes;
        private double? cost = null;
        private bool hasCostCenter;
        private string printGroup;

        #endregion // Data Members

        #region Public Methods

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PrintJob() : this(null)
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public PrintJob(DataRow dataRow) : base(dataRow)
        {
            // Default the descriptors to read-only:
            foreach (PropertyDescriptor d in TypeDescriptor.GetProperties(this))
            {
                PropertyAttributes(d.Name).ReadOnly = true;
            }
        }

        #region Public Properties

        /// <summary>
        /// The unique ID of the current print job.
        /// </summary>
        [DataObjectGridColumn(DbColumnName = "job_id", Alignment = DataObjectGridColumnAlignment.Near)]
        [SRCategory("PrintJob.General")]
        [PropertySortOrder(6)]
        public int? Id
        {
            get { return GetProperty<int?>(); }
            set { SetProperty(value); }
        }

        /// <summary>
        /// The user to whom the current print job belongs.
        /// </summary>
        [DataObjectGridColumn(DbColumnName = "username")]
        [SRCategory("PrintJob.General")]
        [PropertySortOrder(1)]
        public string Username
        {
            get { return GetProperty<string>(); }
            set { SetProperty(value); }
        }

        /// <summary>
        /// The alias of the user to whom the current print job belongs.
        /// </summary>
        [DataObjectGridColumn(DbColumnName = "alias")]
        [SRCategory("PrintJob.General")]
        [PropertySortOrder(2)]
        public string Alias
        {
            get { return GetProperty<string>(); }
            set { SetProperty(value); }
        }

        /// <summary>
        /// The name of the current print job.
        /// </summary>
        [DataObjectGridColumn(DbColumnName = "job_name")]
        [SRCategory("PrintJob.General")]
        [PropertySortOrder(3)]
        public string JobName
        {
            get { return GetProperty<string>(); }
            set { SetProperty(value); }
        }

        /// <summary>
        /// The name of the printer to which the current print job has been/was sent.
        /// </summary>
        [DataObjectGridColumn(DbColumnName = "queue")]  
        [SRCategory("PrintJob.General")]
        [PropertySortOrder(4)]
        public virtual string Printer
        {
            get { return GetProperty<string>(); }
            set { SetProperty(value); }
        }

        /// <summary>
        /// The name of the printer group to which the current print job was sent.
        /// </summary>
        [DataObjectGridColumn(DbColumnName = "print_group")]
        [SRCategory("PrintJob.General")]
        [PropertySortOrder(7)]
        public string PrintGroup
        {
            get { return GetProperty<string>(); }
            set { SetProperty(value); }
        }

        /// <summary>
        /// The name of the printer to which the current print job has been/was sent.
        /// </summary>
        [Browsable(false)]
        public string PrinterFQN
        {
            get { return this.Printer; }
        }

        /// <summary>
        /// Whether the print job is queued (i.e. not yet printed).
        /// </summary>
        [Browsable(false)]
        public bool IsQueued
        {
            get { return GetProperty<bool>(); }
            set { SetProperty(value); }
        }

        /// <summary>
        /// The status of the current print job.
        /// </summary>
        [DataObjectGridColumn(DbColumnName = "status")]
        [SRCategory("PrintJob.General")]
        [PropertySortOrder(8)]
        public string Status
        {
            get { return GetProperty<string>(); }
            set { SetProperty(value); }
        }

        /// <summary>
        /// The time and date when the current print job was spooled.
        /// </summary>
        [DataObjectGridColumn(DbColumnName = "spool_time", FormatString = "G")]
        [SRCategory("PrintJob.General")]
        [PropertySortOrder(9)]
        public DateTime SpoolTime
        {
            get { return GetProperty<DateTime>(); }
            set { SetProperty(value); }
        }

        /// <summary>
        /// Whether the current print job is protected.
        /// </summary>
        [DataObjectGridColumn(DbColumnName = "protected", DisplayCaption = true)]
        [SRCategory("PrintJob.General")]
        [PropertySortOrder(10)]
        public bool IsProtected
        {
            get { return GetProperty<bool>(); }
            set { SetProperty(value); }
        }

        /// <summary>
        /// Whether the current print job has a cost center associated with it.
        /// </summary>
        [Browsable(false)]
        [SRCategory("PrintJob.General")]
        public bool HasCostCenter
        {
            get { return GetProperty<bool>(); }
            set { SetProperty(value); }
        }

        /// <summary>
        /// The number of sheets printed for the current print job.
        /// </summary>
        [SRCategory("PrintJob.General")]
        [PropertySortOrder(11)]
        public int? SheetCount
        {
            get { return GetProperty<int?>(); }
            set { SetProperty(value); }
        }

        /// <summary>
        /// The number of pages printed for the current print job.
        /// </summary>
        [SRCategory("PrintJob.General")]
        [PropertySortOrder(12)]
        public int? PageCount
        {
            get { return GetProperty<int?>(); }
            set { SetProperty(value); }
        }

        /// <summary>
        /// The number of color pages printed for the current print job.
        /// </summary>
        [SRCategory("PrintJob.General")]
        [PropertySortOrder(13)]
        public int? ColorPages
        {
            get { return GetProperty<int?>(); }
            set { SetProperty(value); }
        }

        /// <summary>
        /// The numbe rof copies printed for the current print job.
        /// </summary>
        [SRCategory("PrintJob.General")]
        [PropertySortOrder(14)]
        public int? Copies
        {
            get { return GetProperty<int?>(); }
            set { SetProperty(value); }
        }

        /// <summary>
        /// The attributes of the current print job.
        /// </summary>
        [TypeConverter(typeof(JobAttributesStringConverter))]
        [SRCategory("PrintJob.General")]
        [PropertySortOrder(15)]
        public string Attributes
        {
            get { return GetProperty<string>(); }
            set { SetProperty(value); }
        }

        /// <summary>
        /// The cost of the current print job.
        /// </summary>
        [TypeConverter(typeof(CurrencyConverter))]
        [SRCategory("PrintJob.General")]
        [PropertySortOrder(16)]
        [DataObjectEntry(Length = 20)]
        public double? Cost
        {
            get { return GetProperty<double?>(); }
            set { SetProperty(value); }
        }

        /// <summary>
        /// Whether all print servers are offline.
        /// </summary>
        [Browsable(false)]
        public static bool AllPrintServersOfflined
        {
            get 
            { 
                return allPrintServersOfflined; 
            }
            set
            {
                allPrintServersOfflined = value;
            }
        }

        #endregion // Public Properties

        /// <summary>
        /// Populates the current <see cref="PrintJob"/> with the info from a <see cref="DataRow"/>.
        /// </summary>
        /// <param name="dataRow">The <see cref="DataRow"/> containing the data.</param>
        public override void Populate(DataRow dataRow)
        {
            ExceptionHelper.ThrowIfNull("dataRow", dataRow);
            DataRow = dataRow;
            base.Populate(dataRow);

            GetJobCostResponse res = PSComDBClient.GetConnectedDBClient(this).GetJobCost(Id.Value);
            if (res.JobCost != 0)
            {
                Cost = (double)res.JobCost;
                HasCostCenter = res.HasCostCenter;
            }
            else
                HasCostCenter = false;
        }

        /// <summary>
        /// Checks whether the current <see cref="PrintJob"/> has a certain privilege.
        /// </summary>
        /// <param name="privilege">The privilege to check.</param>
        /// <returns>True if the privilege is present, false otherwise.</returns>
        public override bool HasPermission(string privilege)
        {
            if (String.Equals(privilege, PrivilegeLevel.Delete) && IsProtected)
                return false;

            if (String.Equals(privilege, PrivilegeLevel.Change))
            {                
                if(Alias == WindowsSecurity.GetCurrentWindowsIdentityForRuntimeSecurity().Name.ToString())
                    return true;

                if (base.HasPermission(PrivilegeLevel.Administer))
                {                  
                    return true;
                }
                return false;
            }
            return base.HasPermission(privilege);
        }

        #endregion // Public Methods

        #region IFindObjectWithDataRow Members

        /// <summary>
        /// Gets a <see cref="Func{DataRow, Boolean}"/> object to use when serching the local cache for objects in this object.
        /// </summary>
        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            return dr
                => DataRowUtility.GetValue<int>(dr, "job_id", -1) == this.Id;
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Gets the user name used to filter print jobs by name.
        /// </summary>
        public static string GetJobUserName
        {
            get; set;
        }

        /// <summary>
        /// Gets the datetime filter string used to determine which print jobs to show.
        /// </summary>
        public static string GetJobDateTimeFilter
        {
            get; set;
        }

        /// <summary>
        /// Gets the print group list used to filter which print jobs to show.
        /// </summary>
        public static IEnumerable<string> GetJobPrintGroups
        {
            get; set;
        }

        #endregion

        #region IDatabaseDeleteAction Interface

        public void Delete(PSComDBClient dbClient)
        {
            dbClient.RemovePrintProtect(this.Id.Value, true);
        }

        #endregion

        #region Public Static Methods

        public static int CompareServerPriority(PrintServer first, PrintServer second, string RegistryServerName)
        {
            // Sort by State
            if (first.State != second.State)
            {
                switch (first.State)
                {
                    case ServerState.Online:
                        return -1;
                    case ServerState.Starting:
                        return second.State == ServerState.Online ? 1 : -1;
                    case ServerState.ShuttingDown:
                        return second.State == ServerState.Online || second.State == ServerState.Starting ? 1 : -1;
                    case ServerState.Offline:
                        return 1;
                    default:
                        throw new Exception("Unknown Server State");
                }
            }

            if (string.IsNullOrEmpty(RegistryServerName) == false)
            {
                // If we have a RegistryServerName it is from a virtual server
                // and a virtual server's name should match it.  We want those to 
                // appear first in our list.
                if (first.Name == RegistryServerName && second.Name != RegistryServerName)
                    return -1;
                else if (first.Name != RegistryServerName && second.Name == RegistryServerName)
                    return 1;
            }

            // We want the main server to appear first in our list.
            // Enterprise servers replicate back to themselves and so should
            // not be considered here.
            if ((first.ServerType == ServerType.MainServer &&
                (second.ServerType == ServerType.CACHE || second.ServerType == ServerType.Slave || second.ServerType == ServerType.MainCACHE)))
                return -1;
            if ((second.ServerType == ServerType.MainServer &&
                (first.ServerType == ServerType.CACHE || first.ServerType == ServerType.Slave || first.ServerType == ServerType.MainCACHE)))
                return 1;


            // Otherwise we make our decision based on when the server was started.
            // The later started one will have more up-to-date information in its cache
            // than the ones that started earlier.
            if (first.State == ServerState.Online && second.State == ServerState.Online)
            {
                EvritroServerStatus firstStatus = first.ServerStatus;
                EvritroServerStatus secondStatus = second.ServerStatus;
                if (firstStatus != null && secondStatus != null)
                {
                    int diff = DateTime.Compare((DateTime)firstStatus.StatisticsStart, (DateTime)secondStatus.StatisticsStart);
                    if (diff != 0)
                        return diff * -1; //negate since the greater value is better.
                }
            }

            // Lastly, we do it by Name
            return string.Compare(first.Name, second.Name);
        }

        #endregion // Public Static Methods

        #region Private Methods

        public static DataTable Populate(PSComDBClient dbClient, string where, string queuedJobs, out int recordCount, bool bIsPrinted, out bool serverOffline)
        {
            ExceptionHelper.ThrowIfEmpty("where", where);

            serverOffline = true;
            DataTable dtAllJobs = new DataTable("PrintJob");
            recordCount = 0;

            // First get a list of all the print servers
            List<PrintServer> printServerList = new List<PrintServer>();
            foreach (Administrator.ContextViews.Servers.Service s in Context.Instance.Services)
            {
                PrintServer printServer = s.Server as PrintServer;
                if (printServer == null)
                    continue;
                printServerList.Add(printServer);
            }

			// Zero print servers means no online servers:
			if (printServerList.Count <= 0)
			{
				return dtAllJobs;
			}

            // Sort the server list so the preferred server of a shared queue is first:
            string registryServer = RegistrySettings.Instance.ReadValue("Parameters", "VirtualServerName", false, String.Empty);
            printServerList.Sort(new Comparison<PrintServer>((PrintServer first, PrintServer second) => { return CompareServerPriority(first, second, registryServer); } ));

            // Now loop through each print server retrieving the appropriate data, updating the progress bar as we go
            foreach (PrintServer printServer in printServerList)
            {
                if (printServer.Name.Equals(RegistrySettings.Instance.ReadValue("Parameters", "VirtualServerName", false, String.Empty), StringComparison.CurrentCultureIgnoreCase) == false)
                {
                    // Check if we add this print server
                    if (printServer.ServerType == ServerType.CACHE || printServer.ServerType == ServerType.Slave || printServer.ServerType == ServerType.MainCACHE)
                    {
                        // A cache server has the same print job numbers, regardless of what server is host for the job
                        EvritroServerStatus serverStatus = printServer.ServerStatus;
                        if (serverStatus != null)
                        {
                            IEnumerable<string> shares = serverStatus.Shares;
                            if (shares != null)
                            {
                                bool validPrintServer = false;
                                // Check that this replicated server has share(s) that are being used
                                foreach (string shareName in shares)
                                {
                                    if (queuedJobs.Contains(shareName))
                                    {
                                        validPrintServer = true;
                                        break;
                                    }
                                }
                                if (validPrintServer == false)
                                    continue;
                            }
                        }
                    }
                    else
                    {
                        // This is a main server, we have a different job number only when we are using a different configuration file.  So:
                        if (string.Compare(printServer.ServerType.ToString(), ServerType.MainServer.ToString(), true) != 0)
                        {
                            continue;
                        }
                    }
                }

                string sqlWhere;
                if (bIsPrinted)
                {
                    // Printed:
                    sqlWhere = string.Concat(PrintedPrintJob.PrintJobsWhere, where);
                    printServer.ClearPrintTimeoutStatus();
                }
                else
                {
                    // Queued:
                    sqlWhere = string.Concat(QueuedPrintJob.PrintJobsWhere, where);
                }

                try
                {
					// Preparing the PSComDBClient for running DB queries:
					printServer.PrepareDBClient();

                    using (BasePrintJob.ServerAccessLock access = new BasePrintJob.ServerAccessLock(dbClient, printServer))
                    {
                        DataTable dt = (bIsPrinted ?
                            PrintedPrintJob.Populate(printServer.DBClient, sqlWhere) :
                            QueuedPrintJob.Populate(printServer.DBClient, sqlWhere));

                        if (dt == null)
                            continue;

                        if (dt.Rows.Count <= 0)
                        {
                            serverOffline = false;
                            allPrintServersOfflined = false;
                            continue;
                        }

                        // Append to total
                        dtAllJobs.Merge(dt);

                        if(bIsPrinted)
                            recordCount = PrintedPrintJob.TotalRecordCount;
                        else
                            recordCount = QueuedPrintJob.TotalRecordCount;
                    }
                    serverOffline = false;
                    allPrintServersOfflined = false;
                }
				catch(PSComDBClient.QueryResponseException)
				{
					throw;
				}
				catch (Exception)
                {
                    continue;
                }
            }

            return dtAllJobs;
        }

        #endregion

        #region SRCategory member

        public override string SRRootName
        {
            get
            {
                return "PrintJob";
            }
        }

        #endregion
    }

    #region QueuedPrintJob class
    partial class QueuedPrintJob : PrintJob
    {
        [DataObjectGridColumn(DbColumnName = "queue", HideByDefault = true)]
        [SRCategory("PrintJob.General")]
        [PropertySortOrder(4)]
        public override string Printer 
        {
            get 
            {
                return base.Printer;
            } 
            set 
            {
                base.Printer = value;
            } 
        }

        [Browsable(false)]
        public static int TotalRecordCount
        {
            get;
            set;
        }

        public QueuedPrintJob() : this(null)
        {
        }

        public QueuedPrintJob(DataRow dataRow) : base(dataRow)
        {
            PropertyAttributes("Printer").ReadOnly = false;
            PropertyAttributes("IsQueued").ReadOnly = true;
        }

        public static DataTable Populate(PSComDBClient dbClient, string where)
        {
            DataTable dt = dbClient.GetPrintJobs(where);
            if(dt != null)
                QueuedPrintJob.TotalRecordCount = dbClient.GetLastRowCount();
            return dt;
        }
    }
    #endregion

    #region PrintedPrintJob class
    partial class PrintedPrintJob : PrintJob
    {
        private string printerMaintenanceGroupFQN;

        [DataObjectGridColumn(DbColumnName = "device_id")]
        [SRCategory("PrintJob.General")]
        [PropertySortOrder(5)]
        public virtual string DevicePrintedOn 
        { 
            get; set; 
        }

        [Browsable(false)]
        public static int TotalRecordCount
        {
            get;
            set;
        }

        public PrintedPrintJob()
            : this(null)
        {
        }

        public PrintedPrintJob(DataRow dataRow)
            : base(dataRow)
        {
            PropertyAttributes("IsProtected").ReadOnly = false;
        }
       
        public override void Populate(DataRow dataRow)
        {
            base.Populate(dataRow);

            // Look up the printer group of the device so we can apply permissions:
            Device device = Context.Instance.FindObjectWithId<Device>(DataRowUtility.GetValue<int>(dataRow, "device_id", -1));
            if (device != null)
            {
                printerMaintenanceGroupFQN = device.ServerGroupName;
            }
        }

        public static DataTable Populate(PSComDBClient dbClient, string where)
        {
            DataTable result =  dbClient.GetPrintedJobs(where);
            if(result != null)
                PrintedPrintJob.TotalRecordCount = dbClient.GetLastRowCount();
            return result;
        }
    }
    #endregion
}
