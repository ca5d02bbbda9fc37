using System.Collections.Generic;
using System.ComponentModel;

namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    /// <summary>The job's members that the print-job views and actions read, from the job's row.</summary>
    public partial class PrintJob
    {
        /// <summary>The job in the view's list that this one is a copy of; null for that job itself.</summary>
        [Browsable(false)]
        public DataObject Owner { get; set; }

        /// <summary>Tells the grid to read the print group again after the print groups changed.</summary>
        public void RefreshPrintGroup()
        {
            NotifyPropertyChanged("PrintGroup");
        }

        /// <summary>The workstation the job was sent from (column workstation).</summary>
        [Browsable(false)]
        public string WorkStation
        {
            get { return DataRowUtility.GetValue(DataRow, "workstation", string.Empty); }
        }

        /// <summary>The job's routing, handed on when the job is printed again (column routing).</summary>
        [Browsable(false)]
        public string Routing
        {
            get { return DataRowUtility.GetValue(DataRow, "routing", string.Empty); }
        }

        /// <summary>The privileges the administrator holds on the job, as flags (column rights).</summary>
        [Browsable(false)]
        public int Rights
        {
            get { return DataRowUtility.GetValue(DataRow, "rights", 0); }
        }

        [Browsable(false)]
        public Permissions UserRights
        {
            get { return (Permissions)this.Rights; }
        }

        /// <summary>Whether the job may go to any printer; else only to those in <see cref="Printers"/>.</summary>
        [Browsable(false)]
        public bool CanSeeAllPrinters
        {
            get { return this.Printers.Count == 0; }
        }

        /// <summary>The printers the job may be moved to (the job's own printer); empty for any.</summary>
        [Browsable(false)]
        public List<PrinterItem> Printers
        {
            get
            {
                var printers = new List<PrinterItem>();
                if (!string.IsNullOrEmpty(this.Printer))
                    printers.Add(new PrinterItem(this.Printer));
                return printers;
            }
        }

        private PrintRequestDetails printRequest;

        /// <summary>Where the job was sent from and is to be released, from the job's row.</summary>
        [Browsable(false)]
        public PrintRequestDetails PrintRequest
        {
            get { return this.printRequest ?? (this.printRequest = new PrintRequestDetails(this)); }
        }

        /// <summary>A printer a job may go to, by name.</summary>
        public class PrinterItem
        {
            public PrinterItem(string name)
            {
                this.Value = name;
            }

            public string Value { get; private set; }
        }
    }

    /// <summary>A print job's request: the server that holds it, what it was submitted with and where it is released.</summary>
    public class PrintRequestDetails
    {
        public PrintRequestDetails(PrintJob job)
        {
            this.HostServer = new HostServerDetails
            {
                HostId = DataRowUtility.GetValue(job.DataRow, "server_id", 0),
                DomainName = DataRowUtility.GetValue(job.DataRow, "domain", string.Empty)
            };
            this.SubmitDetails = new SubmitDetailsData();
            this.SubmitDetails.SubmitProperties["WPCOM"] = this.HostServer.DomainName;
        }

        public HostServerDetails HostServer { get; private set; }

        public SubmitDetailsData SubmitDetails { get; private set; }

        /// <summary>The release station the job is printed at; null for its own.</summary>
        public string DestinationStationName { get; set; }

        public class HostServerDetails
        {
            public int HostId { get; set; }

            public string DomainName { get; set; }
        }

        public class SubmitDetailsData
        {
            public SubmitDetailsData()
            {
                this.SubmitProperties = new Dictionary<string, object>();
            }

            public Dictionary<string, object> SubmitProperties { get; private set; }
        }
    }
}
