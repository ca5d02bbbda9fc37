namespace ElteLix.Uniprint.BaseComClient
{
    using System.Data.SqlClient;

    public partial class PSComDBClient
    {
        /// <summary>
        /// A client for the print migration assistant's worker threads. The SQL Server connection it is handed cannot be
        /// reached here: the client talks to the PSCom server as every other client of the console does.
        /// </summary>
        public PSComDBClient(string application, SqlConnection connection)
            : this(application)
        {
        }
    }
}
