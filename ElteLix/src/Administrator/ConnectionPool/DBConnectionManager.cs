using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ConnectionPool
{
    /// <summary>
    /// Hands out the console's database clients (PSComDBClient, which talks to the server) and logs the user off.
    /// </summary>
    public class DBConnectionManager
    {
        public DBConnectionManager(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        public string ConnectionString { get; private set; }

        /// <summary>Runs an action with a database client.</summary>
        public void RunAction(Action<PSComDBClient> action)
        {
            PSComDBClient client = new PSComDBClient();
            action(client);
        }

        /// <summary>Runs an action with a database client (RunAction under the name the views call).</summary>
        public void Execute(Action<PSComDBClient> action)
        {
            RunAction(action);
        }

        /// <summary>Runs an action with a database client under the invariant culture, so values keep one format.</summary>
        public void RunAsInvariant(Action<PSComDBClient> action)
        {
            System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            try {
                RunAction(action);
            } finally {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>Logs the current user off: the console forgets the principal.</summary>
        public void Logoff(int reason)
        {
            Thread.CurrentPrincipal = null;
            AdminGlobal.AdministratorUser = null;
        }

        /// <summary>Runs a stored procedure on the server and returns its result table.</summary>
        public static DataTable ExecuteStoredProc(string procedure, params SqlParameter[] parameters)
        {
            PSComDBClient client = new PSComDBClient();
            client.ExecuteStoredProcedure(procedure, new List<SqlParameter>(parameters));
            return client.DTReturn;
        }
    }
}
