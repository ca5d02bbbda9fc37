namespace ElteLix.Administrator
{
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using ElteLix.Administrator.ContextViews.Devices;
    using ElteLix.Administrator.ContextViews.PrintJobs;
    using ElteLix.Com;
    using ElteLix.Administrator.ContextViews.Users;
    using ElteLix.Library;
    using ElteLix.Uniprint.BaseComClient;

    /// <summary>
    /// The print server's and database client's calls that take or give the console's print jobs and purses.
    /// </summary>
    public static class PrintJobData
    {
        /// <summary>
        /// Releases the queued jobs to the printer.
        /// </summary>
        public static void PrintPrintJobs(this PSComPClient client, XmlSerializationExtensions.Serializable<IEnumerable<PrintJob>> jobs,
                                          string printer, object options)
        {
            client.PrintPrintJobs(jobs.SelectMany(list => list).Select(job => job.Id.Value), printer);
        }

        /// <summary>
        /// Reprints the job, whose password must match, and releases it to the printer when one is given.
        /// </summary>
        public static void AddJob(this PSComReprint reprint, int jobId, int originalJobId, string user, string machine, string locale,
                                  ushort session, object routing, string password, ControlledDevice printer)
        {
            if (!reprint.Client.CheckJobPassword(null, (uint)jobId, password))
                throw new PSComException("The password of print job " + jobId + " does not match.");
            reprint.Client.ReprintJob(null, (uint)jobId, user);
            if (printer != null)
                reprint.Client.PrintPrintJobs(new[] { jobId }, printer.DeviceName);
        }

        /// <summary>
        /// The purses by their ids.
        /// </summary>
        public static IDictionary<int, Purse> Purse_Fetch(this PSComDBClient dbClient)
        {
            return dbClient.GetDataTable("Purse_Fetch", (object)null).Rows.Cast<DataRow>().Select(row => new Purse(row)).ToDictionary(p => p.Id);
        }

        public static Purse Purse_Fetch(this PSComDBClient dbClient, int purseId)
        {
            return dbClient.GetDataTable("Purse_Fetch", purseId).Rows.Cast<DataRow>().Select(row => new Purse(row)).FirstOrDefault();
        }

        /// <summary>
        /// The purse groups by their ids.
        /// </summary>
        public static IDictionary<int, PurseGroup> PurseGroup_Fetch(this PSComDBClient dbClient)
        {
            return dbClient.GetDataTable("PurseGroup_Fetch").Rows.Cast<DataRow>().Select(row => new PurseGroup(row)).ToDictionary(g => g.Id);
        }
    }
}
