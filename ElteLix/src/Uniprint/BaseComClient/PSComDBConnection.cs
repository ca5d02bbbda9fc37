namespace ElteLix.Uniprint.BaseComClient
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using ElteLix.Com;

    /// <summary>
    /// An ADO connection whose commands are the client's database calls; each call runs whole or not at all on the
    /// server, so a transaction is the span of calls it covers.
    /// </summary>
    public class PSComDBConnection : IDbConnection
    {
        private readonly PSComDBClient client;
        private readonly bool ownsClient;

        public PSComDBConnection(PSComDBClient client)
        {
            this.client = client;
        }

        /// <summary>A connection over a client of its own, closed when the connection is disposed.</summary>
        public PSComDBConnection() : this(new PSComDBClient())
        {
            ownsClient = true;
        }

        public PSComDBClient Client
        {
            get { return client; }
        }

        public string ConnectionString { get; set; }

        public int ConnectionTimeout
        {
            get { return client.Timeout; }
        }

        public string Database
        {
            get { return client.DatabaseName; }
        }

        public ConnectionState State
        {
            get { return client.ConnectionState; }
        }

        public IDbTransaction BeginTransaction()
        {
            return BeginTransaction(IsolationLevel.Unspecified);
        }

        public IDbTransaction BeginTransaction(IsolationLevel il)
        {
            client.EnsureTransaction();
            return new PSComDBTransaction(this, il);
        }

        public void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        public void Close()
        {
            client.Disconnect();
        }

        public IDbCommand CreateCommand()
        {
            return new PSComDBCommand(this);
        }

        public void Open()
        {
            client.Open();
        }

        public void Dispose()
        {
            if (ownsClient)
                client.CloseDbClient();
        }

        /// <summary>
        /// Runs SQL (or the procedure it names); returns the count of rows changed.
        /// </summary>
        public int Execute(string text, CommandType type)
        {
            return client.Call(text, type == CommandType.StoredProcedure, new List<PSComDBParameter>()).RecordsAffected;
        }

        public DataTable GetDataTable(string text, CommandType type)
        {
            return client.Call(text, type == CommandType.StoredProcedure, new List<PSComDBParameter>()).Data;
        }

        public DataRow GetDataRow(string text, CommandType type)
        {
            DataTable table = GetDataTable(text, type);
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        /// <summary>
        /// Inserts the rows of the data into the columns of the table.
        /// </summary>
        public void BulkCopyDataTable(string table, string[] columns, DataTable data)
        {
            foreach (DataRow row in data.Rows)
                client.ExecuteNonQuery("INSERT INTO " + table + " (" + string.Join(", ", columns) + ") VALUES (" +
                                       string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")", columns.Select(c => row[c]).ToArray());
        }
    }

    public class PSComDBTransaction : IDbTransaction
    {
        private readonly PSComDBConnection connection;
        private bool ended;

        public PSComDBTransaction(PSComDBConnection connection, IsolationLevel isolationLevel)
        {
            this.connection = connection;
            IsolationLevel = isolationLevel;
        }

        public IDbConnection Connection
        {
            get { return connection; }
        }

        public IsolationLevel IsolationLevel { get; private set; }

        public void Commit()
        {
            End();
        }

        /// <summary>
        /// Ends the span; each call of it has run whole or not at all on the server.
        /// </summary>
        public void Rollback()
        {
            End();
        }

        public void Dispose()
        {
            End();
        }

        private void End()
        {
            if (!ended)
                connection.Client.TransactionStatus();
            ended = true;
        }
    }

    /// <summary>
    /// The parameters of a PSComDBCommand, by name.
    /// </summary>
    public class PSComDBCommandParameters : List<IDbDataParameter>, IDataParameterCollection
    {
        public object this[string parameterName]
        {
            get { return this[IndexOf(parameterName)]; }
            set { this[IndexOf(parameterName)] = (IDbDataParameter)value; }
        }

        public bool Contains(string parameterName)
        {
            return IndexOf(parameterName) >= 0;
        }

        public int IndexOf(string parameterName)
        {
            return FindIndex(p => string.Equals(p.ParameterName.TrimStart('@'), parameterName.TrimStart('@'), StringComparison.OrdinalIgnoreCase));
        }

        public void RemoveAt(string parameterName)
        {
            RemoveAt(IndexOf(parameterName));
        }

        /// <summary>
        /// Sets the parameter of the name, adding it when it is not there.
        /// </summary>
        public void Set(string parameterName, object value)
        {
            if (!Contains(parameterName))
                Add(new System.Data.SqlClient.SqlParameter(parameterName, value));
            else
                ((IDbDataParameter)this[parameterName]).Value = value;
        }
    }

    /// <summary>
    /// An ADO command run as one database call of the client.
    /// </summary>
    public class PSComDBCommand : IDbCommand
    {
        private readonly PSComDBCommandParameters parameters = new PSComDBCommandParameters();

        public PSComDBCommand(PSComDBConnection connection)
        {
            Connection = connection;
            CommandType = CommandType.StoredProcedure;
        }

        public string CommandText { get; set; }

        public int CommandTimeout { get; set; }

        public CommandType CommandType { get; set; }

        public IDbConnection Connection { get; set; }

        public IDataParameterCollection Parameters
        {
            get { return parameters; }
        }

        public IDbTransaction Transaction { get; set; }

        public UpdateRowSource UpdatedRowSource { get; set; }

        /// <summary>
        /// Runs the command; its output parameters get their values.
        /// </summary>
        public PSComTable Run()
        {
            List<PSComDBParameter> list = parameters.Select(p => new PSComDBParameter(p.ParameterName, p.Value) { Direction = p.Direction }).ToList();
            PSComTable result = ((PSComDBConnection)Connection).Client.Call(CommandText, CommandType == CommandType.StoredProcedure, list);
            for (int i = 0; i < list.Count; i++)
                if (list[i].IsOutput)
                    parameters[i].Value = list[i].Value ?? DBNull.Value;
            return result;
        }

        public void Cancel()
        {
        }

        public IDbDataParameter CreateParameter()
        {
            return new System.Data.SqlClient.SqlParameter();
        }

        public int ExecuteNonQuery()
        {
            return Run().RecordsAffected;
        }

        public IDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public IDataReader ExecuteReader(CommandBehavior behavior)
        {
            var set = new DataSet();
            foreach (DataTable table in Run().Tables)
                set.Tables.Add(table.Copy());
            if (set.Tables.Count == 0)
                set.Tables.Add();  // no result set: a reader with no columns and no rows
            return set.CreateDataReader();
        }

        public object ExecuteScalar()
        {
            DataTable table = Run().Data;
            return table.Rows.Count > 0 && table.Columns.Count > 0 ? table.Rows[0][0] : null;
        }

        public void Prepare()
        {
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The calls of ADO commands the console makes.
    /// </summary>
    public static class PSComDBCommandExtensions
    {
        public static PSComDBCommandParameters CommandParameters(this IDbCommand command)
        {
            return (PSComDBCommandParameters)command.Parameters;
        }

        /// <summary>
        /// Runs the command in the transaction and hands its reader to the callback; returns what the callback returns.
        /// </summary>
        public static bool ExecuteWithReader(this IDbCommand command, IDbTransaction transaction, PSComTable.Callback callback)
        {
            command.Transaction = transaction;
            using (IDataReader reader = command.ExecuteReader())
                return callback(reader);
        }
    }

    public partial class PSComDBClient
    {
        public PSComDBConnection GetConnection()
        {
            return new PSComDBConnection(this);
        }

        /// <summary>
        /// A command on a connection of this client (a stored procedure unless its type is changed).
        /// </summary>
        public IDbCommand OpenCommand()
        {
            return GetConnection().CreateCommand();
        }
    }
}
