namespace ElteLix.Uniprint.BaseComClient
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using ElteLix.Com;

    /// <summary>
    /// The outcome of QueryDB and ExecuteDB.
    /// </summary>
    public enum DataResult
    {
        DataOk,
        NoData,
        DataError
    }

    /// <summary>
    /// The console's data calls: each runs the server procedure of its name with its arguments as @p0, @p1, ...
    /// </summary>
    public partial class PSComDBClient
    {
        private int holds;

        private PSComTable Procedure(string name, params object[] args)
        {
            var parameters = new List<PSComDBParameter>();
            for (int i = 0; i < args.Length; i++)
            {
                object value = args[i] is IEnumerable<int> ? string.Join(",", (IEnumerable<int>)args[i]) : args[i];
                parameters.Add(new PSComDBParameter("@p" + i, value));
            }
            return Call(name, true, parameters);
        }

        #region Connection

        public PSComDBClient()
            : this(typeof(PSComDBClient).Name)
        {
        }

        /// <summary>
        /// The connection the registry describes.
        /// </summary>
        public static PSComClientConnectionDetails GetConfiguration()
        {
            string server = string.Empty;
            int port = regDefaultPort, timeout = opDefaultTimeout;
            ReadRegistry(ref server, ref port, ref timeout);
            var details = new PSComClientConnectionDetails(server, port);
            details.Timeout = timeout;
            return details;
        }

        public static PSComDBClient CreateFromConnectionStringKey(string key)
        {
            return new PSComDBClient(key);
        }

        /// <summary>
        /// Reports a failed call in the trace.
        /// </summary>
        public static void ExceptionHandler(Exception exception)
        {
            System.Diagnostics.Trace.TraceError("{0}: {1}", typeof(PSComDBClient).Name, exception);
        }

        public ConnectionState ConnectionState
        {
            get { return Connected ? ConnectionState.Open : ConnectionState.Closed; }
        }

        public void Open()
        {
            Connect();
        }

        public void DBConnect()
        {
            Connect();
        }

        /// <summary>
        /// Keeps the connection open across calls until as many Leave calls.
        /// </summary>
        public void Hold()
        {
            holds++;
            Connect();
        }

        public void Leave()
        {
            if (holds > 0 && --holds == 0)
                Disconnect();
        }

        /// <summary>
        /// A row version is sent as it was read.
        /// </summary>
        public object GetTimestampForRefresh(byte[] timestamp)
        {
            return (object)timestamp ?? DBNull.Value;
        }

        public object GetTimestampForUpdate(byte[] timestamp)
        {
            return (object)timestamp ?? DBNull.Value;
        }

        #endregion

        #region SQL

        public DataTable DemandDataTable(string sql)
        {
            return DemandDataTable(sql, null);
        }

        public DataTable DemandDataTable(string sql, string tableName)
        {
            DataTable result = Call(sql, null);
            if (!string.IsNullOrEmpty(tableName))
                result.TableName = tableName;
            return result;
        }

        /// <summary>
        /// Runs the statements as one call.
        /// </summary>
        public void SaveSQLString(List<string> statements)
        {
            if (statements.Count > 0)
                Call(string.Join(";\n", statements), null);
        }

        public DataTable QueryDB(string sql)
        {
            return Call(sql, null);
        }

        public DataTable QueryDB(string sql, out DataResult result)
        {
            try
            {
                DataTable table = Call(sql, null);
                result = table.Rows.Count > 0 ? DataResult.DataOk : DataResult.NoData;
                return table;
            }
            catch (PSComServerException)
            {
                result = DataResult.DataError;
                return null;
            }
        }

        public DataResult ExecuteDB(string sql, out int count)
        {
            count = ExecuteNonQueryWErrData(sql);
            return count < 0 ? DataResult.DataError : DataResult.DataOk;
        }

        /// <summary>
        /// Sets the two columns of the table's row of the key (a new row when there is none); true with the row saved.
        /// </summary>
        public bool UpdateDB(int key, string table, string keyColumn, string column1, string column2, string value1, string value2,
                             string condition, out DataRow result)
        {
            string where = " WHERE " + keyColumn + " = @p0" + (string.IsNullOrEmpty(condition) ? string.Empty : " AND " + condition);
            if (ExecuteNonQuery("UPDATE " + table + " SET " + column1 + " = @p1, " + column2 + " = @p2" + where, key, value1, value2) == 0)
                ExecuteNonQuery("INSERT INTO " + table + " (" + keyColumn + ", " + column1 + ", " + column2 + ") VALUES (@p0, @p1, @p2)", key, value1, value2);
            DataTable saved = ExecuteDataTable("SELECT * FROM " + table + where, key);
            result = saved.Rows.Count > 0 ? saved.Rows[0] : null;
            return result != null;
        }

        /// <summary>
        /// Deletes the record with the id from the first table and the rows of the others that refer to it.
        /// </summary>
        public void DeleteCompleteRecord(string[] tables, string id)
        {
            var sql = new System.Text.StringBuilder();
            sql.AppendFormat("delete from {0} where ID = @p0;", tables[0]);
            foreach (string table in tables.Skip(1))
                sql.AppendFormat("delete from {0} where {1}ID = @p0;", table, tables[0].TrimEnd('S', 's'));
            Execute(sql.ToString(), Convert.ToInt32(id));
        }

        #endregion

        #region Procedures named by an enum: <name>_Read, _Create, _Update, _Delete, or <name> itself

        public PSComTable Read(System.Enum procedure, params object[] args)
        {
            return Procedure(procedure + "_Read", args.Length == 0 ? new object[] { null } : args);
        }

        public PSComTable Create(System.Enum procedure, object[] args)
        {
            return Procedure(procedure + "_Create", args);
        }

        public PSComTable Update(System.Enum procedure, object[] args)
        {
            return Procedure(procedure + "_Update", args);
        }

        public void Delete(System.Enum procedure, params object[] args)
        {
            Procedure(procedure + "_Delete", args);
        }

        public DataTable GetDataTable(System.Enum procedure, params object[] args)
        {
            return Procedure(procedure.ToString(), args);
        }

        #endregion

        #region Computers

        public PSComTable ComputerCreate(int branchId, int computerGroupId, string name, string displayName, string description, int computerTypeId, bool active, string osType, string versionNumber, DBNull reserved)
        {
            return Procedure("ComputerCreate", branchId, computerGroupId, name, displayName, description, computerTypeId, active, osType, versionNumber);
        }

        /// <summary>
        /// The computer of the id, or every computer when it is null.
        /// </summary>
        public PSComTable ComputerGet(int? id)
        {
            return Procedure("ComputerGet", id);
        }

        public void ComputerUpdate(int id, byte[] timestamp, string name, string displayName, string description, int branchId, int computerGroupId, int computerTypeId, bool active, string osType, string versionNumber, DBNull reserved)
        {
            Procedure("ComputerUpdate", id, timestamp, name, displayName, description, branchId, computerGroupId, computerTypeId, active, osType, versionNumber);
        }

        public void ComputerDelete(int id, byte[] timestamp)
        {
            Procedure("ComputerDelete", id, timestamp);
        }

        #endregion

        #region Transactions (the filters are the callers' SQL conditions)

        public void GetTransactionCount_Fetched(string filter, out int count)
        {
            count = Convert.ToInt32(Scalar(Call("select count(*) from Transactions where " + filter, null)));
        }

        /// <summary>
        /// The dates of the first and the last transaction the filter finds (default when none, purged or not).
        /// </summary>
        public void TransactionArchive_DateRange_Fetch(string filter, bool purge, out DateTime minDate, out DateTime maxDate)
        {
            DataRow row = Call("select min(TRN_DATE) as first, max(TRN_DATE) as last from Transactions where " + filter, null).FirstRow();
            minDate = row == null || row[0] is DBNull ? default(DateTime) : Convert.ToDateTime(row[0]);
            maxDate = row == null || row[1] is DBNull ? default(DateTime) : Convert.ToDateTime(row[1]);
        }

        /// <summary>
        /// Moves the transactions the filter finds into the archive.
        /// </summary>
        public void Transaction_User_Archive(string filter)
        {
            Call("insert into TransactionArchive select * from Transactions where " + filter + ";\n" +
                 "delete from Transactions where " + filter, null);
        }

        #endregion

        #region Question groups

        public DataTable QuestionGroupInsert(string name, int? chargeModelId, List<int> orderedQuestionIds, bool allowLastAnswers, bool singleClick, bool skipDMSConfirm, bool hideShortcuts, bool hideHistory, bool mandatoryCostCenters)
        {
            return Procedure("QuestionGroupInsert", name, chargeModelId, orderedQuestionIds, allowLastAnswers, singleClick, skipDMSConfirm, hideShortcuts, hideHistory, mandatoryCostCenters);
        }

        public DataTable QuestionGroupModify(int id, string name, int? chargeModelId, int[] orderedQuestionIds, bool allowLastAnswers, bool singleClick, bool skipDMSConfirm, bool hideShortcuts, bool hideHistory, bool mandatoryCostCenters)
        {
            return Procedure("QuestionGroupModify", id, name, chargeModelId, orderedQuestionIds, allowLastAnswers, singleClick, skipDMSConfirm, hideShortcuts, hideHistory, mandatoryCostCenters);
        }

        public DataTable QuestionGroupSelect(int id)
        {
            return Procedure("QuestionGroupSelect", id);
        }

        public DataTable QuestionGroupListSelect()
        {
            return Procedure("QuestionGroupSelect", (object)null);
        }

        public void QuestionGroupDelete(int id)
        {
            Procedure("QuestionGroupDelete", id);
        }

        #endregion
    }
}
