namespace ElteLix.Uniprint.BaseComClient
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using ElteLix.Com;

    /// <summary>
    /// Where the client's SQL Server lies (for the reports that read it themselves).
    /// </summary>
    public class PSComDBInputData
    {
        public string Server { get; set; }

        public bool UseNamedPipes { get; set; }

        public string NamedPipe { get; set; }
    }

    /// <summary>
    /// What the clients of this console keep for one another while it runs.
    /// </summary>
    public class PSComDBLocalCache
    {
        private readonly Dictionary<string, object> metadata = new Dictionary<string, object>();

        public IDictionary<string, object> Metadata
        {
            get { return metadata; }
        }
    }

    /// <summary>
    /// The server's settings by category and name (table PCSETTINGS).
    /// </summary>
    public class PSComDBSettings
    {
        private readonly PSComDBClient client;

        public PSComDBSettings(PSComDBClient client)
        {
            this.client = client;
        }

        /// <summary>
        /// The settings of the category, or its one setting of the name.
        /// </summary>
        public DataView Get(string category, string name)
        {
            return client.ExecuteDataTable("SELECT PSC_CATEGORY, PSC_NAME, PSC_VALUE FROM PCSETTINGS WHERE PSC_CATEGORY = @p0 AND (@p1 IS NULL OR PSC_NAME = @p1)",
                                           category, name).DefaultView;
        }

        public DataView Set(string category, string name, string value)
        {
            client.ExecuteNonQuery("INSERT OR REPLACE INTO PCSETTINGS (PSC_CATEGORY, PSC_NAME, PSC_VALUE) VALUES (@p0, @p1, @p2)", category, name, value);
            return Get(category, name);
        }
    }

    /// <summary>
    /// The session around the calls: the server, the named parameters, the last answer, the settings, one
    /// connection held across several calls, and the calls made with a client of their own.
    /// </summary>
    public partial class PSComDBClient
    {
        private readonly PSComDBParameterCollection parameters = new PSComDBParameterCollection();
        private IDbConnection connection;

        /// <summary>
        /// A query that the server could not answer.
        /// </summary>
        public class QueryResponseException : PSComException
        {
            public QueryResponseException(string message, Exception inner)
                : base(message, inner)
            {
            }
        }

        /// <summary>
        /// The named parameters that a call without parameters of its own sends.
        /// </summary>
        public PSComDBParameterCollection Parameters
        {
            get { return parameters; }
        }

        /// <summary>
        /// The query object whose answer CurrentTable holds.
        /// </summary>
        public object CurrentQuery { get; set; }

        public string Server
        {
            get { return serverAddress; }
        }

        /// <summary>
        /// The first table of the last call's answer.
        /// </summary>
        public DataTable DTReturn
        {
            get { return lastResult != null && lastResult.Tables.Count > 0 ? lastResult.Tables[0] : null; }
        }

        private static readonly PSComDBLocalCache localCache = new PSComDBLocalCache();

        public PSComDBLocalCache ConfigurationLocalCache
        {
            get { return localCache; }
        }

        public PSComDBSettings PCSETTINGS
        {
            get { return new PSComDBSettings(this); }
        }

        /// <summary>
        /// Where the packages that the console builds are kept (setting Packages/PackagePath).
        /// </summary>
        public string PackagePath
        {
            get { return Convert.ToString(PCSETTINGS.Get("Packages", "PackagePath").Cast<DataRowView>().Select(row => row["PSC_VALUE"]).FirstOrDefault()) ?? string.Empty; }
        }

        /// <summary>
        /// A connection to the client's database whose commands and procedures go to the server over PSCom. Code that
        /// casts it to an SQL Server connection of its own cannot reach a server here.
        /// </summary>
        public IDbConnection Connection
        {
            get { return connection ?? (connection = new PSComDBConnection(this)); }
        }

        public PSComDBInputData InputDataArg
        {
            get { return new PSComDBInputData { Server = serverAddress, UseNamedPipes = false, NamedPipe = string.Empty }; }
        }

        /// <summary>
        /// Each call is answered before it returns: there is nothing left to wait for.
        /// </summary>
        public void WaitFinish()
        {
        }

        public DataTable GetRoles()
        {
            return Call("SELECT * FROM Roles", null);
        }

        public DataTable GetPrivileges()
        {
            return Call("SELECT * FROM Privilege", null);
        }

        /// <summary>
        /// The roles as the table EvritroRoles.
        /// </summary>
        public DataSet GetAllRolesTags()
        {
            DataTable roles = GetRoles().Copy();
            roles.TableName = "EvritroRoles";
            var result = new DataSet();
            result.Tables.Add(roles);
            return result;
        }

        public DataTable GetSecurableResources()
        {
            return Call("SELECT * FROM SecurableResource", null);
        }

        /// <summary>
        /// Runs the call with a client of its own that waits the seconds given for each answer; a failure is
        /// reported and gives false.
        /// </summary>
        public static bool DoDBCall(Func<PSComDBClient, bool> call, int timeoutSeconds)
        {
            try
            {
                using (var client = new PSComDBClient())
                {
                    if (timeoutSeconds > 0)
                        client.comTimeout = timeoutSeconds;
                    return call(client);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler(ex);
                return false;
            }
        }

        /// <summary>
        /// A client for the server that holds the item (its ServerName or Server property), else for this machine's.
        /// </summary>
        public static PSComDBClient GetConnectedDBClient(object item)
        {
            var property = item.GetType().GetProperty("ServerName") ?? item.GetType().GetProperty("Server");
            string server = property == null ? null : Convert.ToString(property.GetValue(item, null));
            if (string.IsNullOrEmpty(server))
                return new PSComDBClient();
            PSComClientConnectionDetails details = GetConfiguration();
            return new PSComDBClient(typeof(PSComDBClient).Name, server, details.Port, details.Timeout);
        }

        /// <summary>
        /// An empty record of the table: its columns, for SetValue and AddOrUpdateItem.
        /// </summary>
        public PSComTable GetIndividualEntity(string table)
        {
            PSComTable record = Call("SELECT * FROM " + table + " WHERE 0 = 1", null);
            record.EntityName = table;
            return record;
        }

        /// <summary>
        /// Saves the values set on the record: a new row, or the row of its Id when one was set.
        /// </summary>
        public bool AddOrUpdateItem(PSComTable record)
        {
            List<KeyValuePair<string, object>> values = record.ChangedValues.ToList();
            var args = values.Select(v => v.Value == null || v.Value is DBNull || v.Value is string || v.Value is byte[] || v.Value.GetType().IsPrimitive || v.Value is DateTime
                                          ? v.Value : Convert.ToString(v.Value)).ToArray();
            string columns = string.Join(", ", values.Select(v => v.Key));
            string names = string.Join(", ", values.Select((v, i) => "@p" + i));
            return ExecuteNonQuery("INSERT OR REPLACE INTO " + record.EntityName + " (" + columns + ") VALUES (" + names + ")", args) > 0;
        }

        /// <summary>
        /// Doubles the single quotes of a value written into SQL text.
        /// </summary>
        public string AddQuotesToSqlStatements(out Dictionary<string, string> quotes, string value)
        {
            quotes = new Dictionary<string, string> { { "'", "''" } };
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Keeps one connection for the calls up to TransactionStatus; the server runs each call whole or not at all.
        /// </summary>
        public void EnsureTransaction()
        {
            Hold();
        }

        /// <summary>
        /// Ends what EnsureTransaction began; true when the last call succeeded.
        /// </summary>
        public bool TransactionStatus()
        {
            Leave();
            return string.IsNullOrEmpty(LastError);
        }
    }
}
