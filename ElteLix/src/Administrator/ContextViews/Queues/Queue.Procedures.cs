using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Queues
{
    public partial class Queue
    {
        /// <summary>The stored procedures that answer about a list of queues (their ids split at DataObject.HASH_SEPARATOR).</summary>
        public enum ProcedureEnum
        {
            proc_QueueHasEncryptedPrintFile,
            proc_QueueHasJobPullPrinting
        }

        /// <summary>Whether one of the queues keeps its print files encrypted (the client delivery service must restart).</summary>
        public static bool HasEncryptedPrintFile(PSComDBClient dbClient, string queueIds)
        {
            return Answers(dbClient, ProcedureEnum.proc_QueueHasEncryptedPrintFile, queueIds);
        }

        /// <summary>Whether one of the queues releases its jobs by pull printing (the spooler must restart).</summary>
        public static bool HasJobPullPrinting(PSComDBClient dbClient, string queueIds)
        {
            return Answers(dbClient, ProcedureEnum.proc_QueueHasJobPullPrinting, queueIds);
        }

        /// <summary>Whether the queue's print server holds it as a secure queue of its print group (false without a print server).</summary>
        private bool SecureQueue()
        {
            return PrintServer != null
                && PrintJobs.PrintServerConnections.GetConnection(PrintServer).SecureQueue(Name, PrintGroup == null ? null : PrintGroup.Name);
        }

        /// <summary>Deletes the queue and its trustees (usp_DeleteQueue, the queue's delete procedure).</summary>
        private void Delete(PSComDBClient dbClient, int id)
        {
            dbClient.DeleteQueue(id);
        }

        private static bool Answers(PSComDBClient dbClient, ProcedureEnum procedure, string queueIds)
        {
            if (string.IsNullOrEmpty(queueIds))
                return false;
            System.Data.DataTable table = dbClient.GetDataTable(procedure, queueIds);
            return table != null && table.Rows.Count > 0 && PrintGroups.DataRowExtensions.AsInt32(table.Rows[0]) > 0;
        }
    }
}
