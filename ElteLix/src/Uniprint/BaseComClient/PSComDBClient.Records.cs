namespace ElteLix.Uniprint.BaseComClient
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using ElteLix.Com;

    /// <summary>The status of the rows a UniPrint list reads.</summary>
    public enum GetList_Status
    {
        Success,
        Failure
    }

    /// <summary>The question kinds the server knows.</summary>
    public static class PSComDBConstants
    {
        public const int QUESTION_TYPE_BASIC = 0;
    }

    /// <summary>A row of a table that a data set of the client holds.</summary>
    public class PSComDBRow : DataRow
    {
        internal PSComDBRow(DataRowBuilder builder)
            : base(builder)
        {
        }
    }

    /// <summary>A table whose rows are PSComDBRows.</summary>
    public class PSComDBTable : DataTable
    {
        protected override Type GetRowType()
        {
            return typeof(PSComDBRow);
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return new PSComDBRow(builder);
        }
    }

    /// <summary>What a print job costs, and whether its cost goes to a cost centre.</summary>
    public class GetJobCostResponse
    {
        public decimal JobCost { get; set; }

        public bool HasCostCenter { get; set; }
    }

    /// <summary>The transactions of a time span, for the dashboard.</summary>
    public class TransactionReportData
    {
        public DataTable result { get; set; }
    }

    /// <summary>
    /// The record calls: a data object's own procedures (named by its kind), resources and actions named by text,
    /// temporary id lists, the UniPrint lists and the data of job costs, banks, print jobs, questions, export
    /// profiles, queues, transactions and user balances.
    /// </summary>
    public partial class PSComDBClient
    {
        #region A data object's procedures: <kind>Fetch, <kind>Create, <kind>Update, <kind>Delete

        private static readonly Type[] SimpleTypes = { typeof(string), typeof(byte[]), typeof(DateTime), typeof(decimal) };

        /// <summary>
        /// Runs the procedure with the properties of simple types that the item's own classes declare (those below its
        /// first abstract base class) as parameters of their names.
        /// </summary>
        private PSComTable ObjectCall(string procedure, object item)
        {
            var own = new List<Type>();
            for (Type type = item.GetType(); type != null && !type.IsAbstract; type = type.BaseType)
                own.Add(type);
            var list = new List<PSComDBParameter>();
            foreach (var property in item.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && own.Contains(p.DeclaringType)))
            {
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (type.IsPrimitive || type.IsEnum || SimpleTypes.Contains(type))
                    list.Add(new PSComDBParameter("@" + property.Name, property.GetValue(item, null)));
            }
            return Call(procedure, true, list);
        }

        private static string KindOf(object item)
        {
            string name = item.GetType().Name;
            return name.Contains('`') ? name.Substring(0, name.IndexOf('`')) : name;
        }

        public DataTable Fetch(string kind)
        {
            return Procedure(kind + "Fetch");
        }

        public DataTable Create(string kind, object item)
        {
            return ObjectCall(kind + "Create", item);
        }

        public DataTable Create(object item)
        {
            return Create(KindOf(item), item);
        }

        public DataTable Update(string kind, object item)
        {
            return ObjectCall(kind + "Update", item);
        }

        public DataTable Delete(string kind, object item)
        {
            return ObjectCall(kind + "Delete", item);
        }

        /// <summary>
        /// The start-up files of the environment, one a platform (PlatformID as a byte).
        /// </summary>
        public DataTable FetchPlatformStartupFiles(int environmentId)
        {
            DataTable table = Procedure("FetchPlatformStartupFiles", environmentId).Data;
            DataTable result = table.Clone();
            result.Columns[Platform.PlatformID].DataType = typeof(byte);
            foreach (DataRow row in table.Rows)
                result.ImportRow(row);
            return result;
        }

        public void DeleteStartupFile(int environmentId, int platformStartupFileId)
        {
            Procedure("DeleteStartupFile", environmentId, platformStartupFileId);
        }

        #endregion

        #region Resources, actions and statements named by text

        /// <summary>
        /// The rows of the resource from the first id to the last (0 and 0: a new record's defaults).
        /// </summary>
        public PSComTable FetchTableResource(string resource, int firstId, int lastId)
        {
            return Procedure("fetch " + resource, firstId, lastId);
        }

        public PSComTable PerformAction(string action, params object[] args)
        {
            return Procedure(action, args);
        }

        public int UExecuteNonQuery(string procedure, PSComDBParameter[] parameters)
        {
            return Call(procedure, true, parameters.ToList()).RecordsAffected;
        }

        /// <summary>
        /// Runs a built statement with the client's named Parameters; returns the count of rows changed.
        /// </summary>
        public int ExecuteNonQueryEx(string sql)
        {
            return Call(sql, null).RecordsAffected;
        }

        /// <summary>
        /// The row of the data object that a built query finds, or null.
        /// </summary>
        public DataRow ExecuteDataObject(string sql)
        {
            return Call(sql, null).FirstRow();
        }

        public int SQLNonQuery(string sql)
        {
            return Call(sql, null).RecordsAffected;
        }

        public DataTable GetSecurityResourceDataTable(string sql)
        {
            return Call(sql, null).Data;
        }

        /// <summary>
        /// Runs the SQL in another database of the server.
        /// </summary>
        public DataTable ExecuteSqlEx(string database, string sql, string tableName)
        {
            using (var client = new PSComDBClient(database, serverAddress, portNumber, comTimeout))
                return client.DemandDataTable(sql, tableName);
        }

        public void ExecuteGenericDbQuery(string sql, string tableName, Action<DataRow> eachRow)
        {
            foreach (DataRow row in DemandDataTable(sql, tableName).Rows)
                eachRow(row);
        }

        /// <summary>
        /// Runs the described procedure with the ids of the table's rows (column id, as a list) after the parameters
        /// set; its tables come back with PSComDBRows.
        /// </summary>
        public DataSet ExecuteProcForDataSet(DataTable table, string procedure)
        {
            SetSpParam(describedParameters.Count, string.Join(",", table.Rows.Cast<DataRow>().Select(row => Convert.ToString(row["id"], CultureInfo.InvariantCulture))));
            PSComTable answer = ExecuteProc(procedure);
            var result = new DataSet();
            foreach (DataTable answered in answer.Tables)
            {
                var rows = new PSComDBTable();
                rows.Merge(answered);
                result.Tables.Add(rows);
            }
            return result;
        }

        /// <summary>
        /// Runs the procedure with the named values; the text "null" is no value.
        /// </summary>
        private PSComTable NamedCall(string procedure, string[] names, string[] values)
        {
            return Call(procedure, true, names.Select((name, i) => new PSComDBParameter("@" + name.TrimStart('@'),
                string.Equals(values[i], "null", StringComparison.OrdinalIgnoreCase) ? null : values[i])).ToList());
        }

        public PSComTable Execute(string procedure, string[] names, string[] values)
        {
            return NamedCall(procedure, names, values);
        }

        public DataTable InsertForUniPrint(string procedure, bool returnAll, string[] names, string[] values)
        {
            PSComTable result = NamedCall(procedure, names, values);
            return returnAll || result.Tables.Count == 0 ? result : result.Tables.Last();
        }

        /// <summary>
        /// The list procedure with the arguments "name=value, ..." and the status of the rows it lists.
        /// </summary>
        public DataTable GetListForUniPrint(GetList_Status status, string procedure, string arguments)
        {
            string[][] pairs = arguments.Split(',').Select(a => a.Split('=').Select(s => s.Trim()).ToArray()).ToArray();
            return NamedCall(procedure, pairs.Select(p => p[0]).Concat(new[] { "Status" }).ToArray(),
                             pairs.Select(p => p[1]).Concat(new[] { ((int)status).ToString() }).ToArray());
        }

        /// <summary>
        /// Runs the procedure on the rows that the condition finds (of the branch when one is given).
        /// </summary>
        public DataTable GetTemporaryTable(int? branchId, string procedure, string condition, object first, object last)
        {
            return Procedure(procedure, branchId, condition, first, last);
        }

        #endregion

        #region Temporary id lists (table TempRows) that a later call applies

        /// <summary>
        /// Adds the rows to the temporary list of the id (a new list when it is null); returns the list's id.
        /// </summary>
        private int? TempInsert(int? tempId, string table, object relationType, IEnumerable<object> items)
        {
            List<object> values = items.ToList();
            if (tempId == null)
                tempId = Convert.ToInt32(ExecuteScalar("SELECT ifnull(max(TempId), 0) + 1 FROM TempRows"));
            if (values.Count > 0)
            {
                var args = new List<object> { tempId, table, relationType == null ? null : Convert.ToString(relationType) };
                args.AddRange(values);
                ExecuteNonQuery("INSERT INTO TempRows (TempId, TableName, RelationType, Item) VALUES " +
                                string.Join(", ", values.Select((v, i) => "(@p0, @p1, @p2, @p" + (i + 3) + ")")), args.ToArray());
            }
            return tempId;
        }

        public int? PromptTempInsert(string table, IEnumerable<int> promptIds)
        {
            return TempInsert(null, table, null, promptIds.Cast<object>());
        }

        public int? PermissionTempInsert(IEnumerable<int> ids, int? tempId, object relationType)
        {
            return TempInsert(tempId, "Permissions", relationType, ids.Cast<object>());
        }

        /// <summary>
        /// Adds the rows of values (the columns' values joined by '|') to the temporary list of the id.
        /// </summary>
        public int? StringTableInsert(int? tempId, string[] columns, SqlDbType[] inputTypes, Type[] types, List<List<object>> rows)
        {
            return TempInsert(tempId, string.Join("|", columns), null,
                              rows.Select(row => (object)string.Join("|", row.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)))));
        }

        #endregion

        #region Job costs

        public PSComTable GetJobAttributes()
        {
            return Procedure("GetJobAttributes");
        }

        /// <summary>
        /// The attributes of the kind the flag names (1 per job, 2 per page): Id, Name, Flags (true per job).
        /// </summary>
        public PSComTable GetJobCostMethodAttributes(System.Enum flag)
        {
            return Procedure("GetJobCostMethodAttributes", Convert.ToInt32(flag));
        }

        /// <summary>
        /// The default cost of each attribute of the job cost method (attrName, cost).
        /// </summary>
        public PSComTable GetGroupsForJobCostMethod(int jobCostMethodId)
        {
            return Procedure("GetGroupsForJobCostMethod", jobCostMethodId);
        }

        /// <summary>
        /// The job cost method's costs per attribute and group (attrLookupId, attrName, groupId, cost as a float).
        /// </summary>
        public PSComTable GetPerAttributeCosts(int jobCostMethodId)
        {
            PSComTable result = Procedure("GetPerAttributeCosts", jobCostMethodId);
            DataTable costs = result.Data.Clone();
            costs.Columns["cost"].DataType = typeof(float);
            foreach (DataRow row in result.Data.Rows)
                costs.ImportRow(row);
            result.Tables = new List<DataTable> { costs };
            return result;
        }

        #endregion

        #region Release station TCP/IP configurations

        /// <summary>
        /// The TCP/IP configurations of the release stations of the type and state (their decimals, which come as
        /// doubles, as decimals).
        /// </summary>
        public void GetETSTcpipConfigs(out DataTable result, System.Enum stationType, System.Enum state)
        {
            DataTable table = Procedure("GetETSTcpipConfigs", Convert.ToInt32(stationType), Convert.ToInt32(state)).Data;
            result = table.Clone();
            foreach (DataColumn column in result.Columns)
                if (column.DataType == typeof(double))
                    column.DataType = typeof(decimal);
            foreach (DataRow row in table.Rows)
                result.ImportRow(row);
        }

        #endregion

        #region Banks, print jobs, questions

        /// <summary>
        /// The bank of the id, its row version renewed as the status says it is saved.
        /// </summary>
        public DataTable BankExecuteSelect(int id, int status)
        {
            return Procedure("BankExecuteSelect", id, status);
        }

        /// <summary>
        /// A new bank of the status: its Id and Timestamp.
        /// </summary>
        public DataTable BankExecuteSelect(int status)
        {
            return Procedure("BankExecuteSelect", null, status);
        }

        public DataTable GetPrintJobs(string where)
        {
            return Call("SELECT * FROM PrintJob" + (string.IsNullOrEmpty(where) ? string.Empty : " WHERE " + where), null);
        }

        public DataTable GetPrintedJobs(string where)
        {
            // The printed jobs are the usage log of jobs (a filter may name them Logs_Usage_Job).
            return Call("SELECT * FROM PrintedJob AS Logs_Usage_Job" + (string.IsNullOrEmpty(where) ? string.Empty : " WHERE " + where), null);
        }

        /// <summary>
        /// Takes the print protection off the job (and, when asked, the job out of the queue).
        /// </summary>
        public void RemovePrintProtect(int jobId, bool remove)
        {
            Procedure("RemovePrintProtect", jobId, remove);
        }

        /// <summary>
        /// The cost of the print job, queued or printed (0 when there is no such job), and whether it has a cost centre.
        /// </summary>
        public GetJobCostResponse GetJobCost(int jobId)
        {
            DataRow row = Procedure("GetJobCost", jobId).Data.Rows[0];
            return new GetJobCostResponse
            {
                JobCost = row["JobCost"] is DBNull ? 0m : Convert.ToDecimal(row["JobCost"]),
                HasCostCenter = Convert.ToBoolean(row["HasCostCenter"])
            };
        }

        public DataTable QuestionInsert(int questionGroupId, string name, int? printerId, int questionType, bool enabled, bool allowMultipleResponses,
                                        object orderedAnswers, object listItems, object defaultValue, object minimumValue, object maximumValue,
                                        int orderValue, string language = null)
        {
            return Procedure("QuestionInsert", questionGroupId, name, printerId, questionType, enabled, allowMultipleResponses,
                             orderedAnswers == null ? null : Convert.ToString(orderedAnswers), listItems, defaultValue, minimumValue, maximumValue, orderValue, language);
        }

        #endregion

        #region Data export profiles (the profile is kept as its bytes); 0 is success

        public PSComTable GetAllDataExportProfiles()
        {
            return Procedure("DataExportProfileGet", (object)null);
        }

        public PSComTable GetDataExportProfile(int id)
        {
            return Procedure("DataExportProfileGet", id);
        }

        public int CreateDataExportProfile(string name, byte[] profile)
        {
            Procedure("DataExportProfileCreate", name, profile);
            return 0;
        }

        public int SetDataExportProfile(int id, string name, byte[] profile, byte[] timestamp)
        {
            Procedure("DataExportProfileUpdate", id, name, profile, timestamp);
            return 0;
        }

        public void DeleteDataExportProfile(int id)
        {
            Procedure("DataExportProfileDelete", id);
        }

        #endregion

        #region Queues and their data log

        /// <summary>
        /// The queues from the minimum id on (the one of entryId when it is not 0), at most maxEntries (0: all) after
        /// skipping offset; entryList, when given, is a list of the ids to read.
        /// </summary>
        public DataSet LoadQueueList(string keyColumn, int entryId, int maxEntries, uint offset, string entryList, int minimumId)
        {
            return ToDataSet(Procedure("LoadQueueList", entryId, maxEntries, (int)offset, entryList, minimumId));
        }

        /// <summary>
        /// The queue data log after the id (of the device when one is named), at most maxEntries (0 or null: all).
        /// </summary>
        public DataSet GetQueueDataLogList(int entryId, int? maxEntries, uint offset, string deviceName, int afterId)
        {
            return ToDataSet(Procedure("GetQueueDataLogList", entryId, maxEntries ?? 0, (int)offset, deviceName, afterId));
        }

        private static DataSet ToDataSet(PSComTable answer)
        {
            var result = new DataSet();
            foreach (DataTable table in answer.Tables)
                result.Tables.Add(table.Copy());
            return result;
        }

        #endregion

        #region Transactions and user balances (amounts in cents)

        public TransactionReportData GetTransactionReportData(DateTime start, DateTime end)
        {
            return new TransactionReportData { result = Procedure("GetTransactionReportData", start, end).Data };
        }

        /// <summary>
        /// Credits the purse; with a limit above 0 the balance goes no higher than it.
        /// </summary>
        public void User_CreditBalance(int userId, int amount, int creditTo, int purseId)
        {
            Procedure("User_CreditBalance", userId, amount, creditTo, purseId);
        }

        public void User_SetBalance(int userId, int balance, int purseId)
        {
            Procedure("User_SetBalance", userId, balance, purseId);
        }

        public void User_SetOfflineLimit(int[] userIds, int limit)
        {
            Procedure("User_SetOfflineLimit", userIds, limit);
        }

        #endregion
    }
}
