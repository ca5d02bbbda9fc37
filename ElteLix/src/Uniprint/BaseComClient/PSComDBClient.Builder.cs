namespace ElteLix.Uniprint.BaseComClient
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Threading;
    using ElteLix.Com;

    /// <summary>
    /// One entry of a selection list: its id and its name.
    /// </summary>
    public class PSComDBListItem
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public string TimeTable { get; set; }
    }

    /// <summary>
    /// The lookups a call reads: the tables of the query builder, the request context, the guid filters of the
    /// queue list and the selection lists.
    /// </summary>
    public partial class PSComDBClient
    {
        /// <summary>
        /// The tables the query builder reads.
        /// </summary>
        public enum Table
        {
            Prompts,
            PlaceholdersForPrompt,
            PrinterTypes,
            Drivers,
            BlackListedDrivers
        }

        public static class Enum
        {
            /// <summary>Columns a builder filter names.</summary>
            public enum Context
            {
                PromptId
            }

            /// <summary>What a query is made for.</summary>
            public enum ContextType
            {
                Default,
                Preview
            }
        }

        public class Context
        {
            public Enum.ContextType contextType;
        }

        /// <summary>The kinds of access a list of access times is for; None is every access time.</summary>
        public enum AccessType
        {
            None
        }

        /// <summary>The entities whose names a queue list carries.</summary>
        public enum DBGuidFilterType
        {
            ServerName,
            PrintGroup,
            QuestionGroup,
            PrinterDevice
        }

        /// <summary>
        /// While it lives, the queue lists of this thread carry the names of the entities it names.
        /// </summary>
        public sealed class DBGuidFilter : IDisposable
        {
            [ThreadStatic]
            private static DBGuidFilterType[] current;

            private readonly DBGuidFilterType[] previous;

            public DBGuidFilter(params DBGuidFilterType[] types)
            {
                previous = current;
                current = types;
            }

            public static DBGuidFilterType[] Current
            {
                get { return current ?? new DBGuidFilterType[0]; }
            }

            public void Dispose()
            {
                current = previous;
            }
        }

        private Table builderTable;
        private readonly List<string> builderFields = new List<string>();
        private readonly List<int> builderSorts = new List<int>();
        private readonly List<KeyValuePair<object, object>> builderFilters = new List<KeyValuePair<object, object>>();
        private Context requestContext = new Context();

        public Context RequestContext
        {
            get { return requestContext; }
        }

        /// <summary>
        /// Starts a query of the table (every column of it).
        /// </summary>
        public void SQLBuilderSelect(Table table)
        {
            builderTable = table;
            builderFields.Clear();
            builderSorts.Clear();
            builderFilters.Clear();
            requestContext = new Context();
        }

        /// <summary>
        /// Names a field the query reads at the position; the query reads every column of its table, this one with them.
        /// </summary>
        public void SQLBuilderAddField(int position, string name)
        {
            builderFields.Insert(Math.Min(position, builderFields.Count), name);
        }

        /// <summary>
        /// Sorts by the column of the index (from 0); sorts added later sort within the earlier ones.
        /// </summary>
        public void SQLBuilderAddSort(int column, string summary = null)
        {
            builderSorts.Add(column);
        }

        /// <summary>
        /// Keeps the rows whose column (of the index, from 0) holds the value.
        /// </summary>
        public void SQLBuilderAddFilter(int column, object value)
        {
            builderFilters.Add(new KeyValuePair<object, object>(column, value));
        }

        /// <summary>
        /// Keeps the rows whose column of the name holds the value.
        /// </summary>
        public void SQLBuilderAddFilter(Enum.Context column, object value)
        {
            builderFilters.Add(new KeyValuePair<object, object>(column.ToString(), value));
        }

        /// <summary>
        /// Runs the query the builder holds.
        /// </summary>
        public DataSet SQLBuilderGetData()
        {
            DataTable table = Call("SELECT * FROM " + builderTable, null).Data;
            string missing = builderFields.FirstOrDefault(f => !table.Columns.Contains(f));
            if (missing != null)
                throw new PSComTableException("The table " + builderTable + " has no field " + missing + ".");
            var rows = table.Rows.Cast<DataRow>().Where(row => builderFilters.All(filter =>
                object.Equals(Convert.ToString(filter.Key is int ? row[(int)filter.Key] : row[(string)filter.Key]), Convert.ToString(filter.Value))));
            if (builderSorts.Count > 0)
            {
                IOrderedEnumerable<DataRow> sorted = rows.OrderBy(row => row[builderSorts[0]]);
                foreach (int column in builderSorts.Skip(1))
                    sorted = sorted.ThenBy(row => row[column]);
                rows = sorted;
            }
            DataTable result = table.Clone();
            foreach (DataRow row in rows)
                result.ImportRow(row);
            // A row read is the table's record (its first column the key): a value set in it is written to the table.
            string update = "UPDATE " + builderTable + " SET \"{0}\" = @p0 WHERE \"" + result.Columns[0].ColumnName + "\" = @p1";
            result.ColumnChanged += (sender, e) => Call(string.Format(update, e.Column.ColumnName), new[] { e.ProposedValue, e.Row[0] });
            var dataSet = new DataSet();
            dataSet.Tables.Add(result);
            return dataSet;
        }

        /// <summary>
        /// The access times (every one for AccessType.None), by name; with their time tables when asked for.
        /// </summary>
        public List<PSComDBListItem> GetAccessTimes(bool includeTimeTable, AccessType type)
        {
            return Call("SELECT AccessTimeId, Name, TimeTable FROM PSACCESSTIME ORDER BY Name", null).Data.Rows.Cast<DataRow>()
                .Select(row => new PSComDBListItem { ID = Convert.ToString(row[0]), Name = Convert.ToString(row[1]), TimeTable = includeTimeTable ? Convert.ToString(row[2]) : null })
                .ToList();
        }

        /// <summary>
        /// The charging models in use, by name.
        /// </summary>
        public List<PSComDBListItem> GetChargingModels()
        {
            return Call(PSComSO.Constants.PSQLFTABLE[PSComSO.Constants.PSQLFTABLEID.DBFT_ADMIN_CMMODEL_GET], true,
                        new List<PSComDBParameter> { new PSComDBParameter("@p1", (int)PSComSO.Foras.ObjectStatus.OS_EXIST) })
                .Data.Rows.Cast<DataRow>()
                .Select(row => new PSComDBListItem { ID = Convert.ToString(row["ChargingModelID"]), Name = Convert.ToString(row["ChargingModelName"]) })
                .ToList();
        }

        /// <summary>
        /// The access blocks of an access time: start day (1 is the first), start and end minute.
        /// </summary>
        public PSComTable NewMenuLookup_AccessTime(int accessTimeId)
        {
            return Procedure("NewMenuLookup_AccessTime", accessTimeId);
        }

        /// <summary>
        /// Every queue; the names of the entities the thread's DBGuidFilter names come with it.
        /// </summary>
        public PSComTable QueueLoadAll()
        {
            return Procedure("QueueLoadAll", string.Join(",", DBGuidFilter.Current.Select(t => t.ToString())));
        }

        /// <summary>
        /// Saves the queue's settings; the values after visible are not kept.
        /// </summary>
        public void UpdateQueue(int id, string name, int? serverId, int? jobCostMethodId, int? holdPeriod, int? weight, int? printerType,
                                bool active, bool visible, object reserved1, object reserved2, object reserved3, object reserved4, object reserved5)
        {
            Procedure("UpdateQueue", id, name, serverId, jobCostMethodId, holdPeriod, weight, printerType, active, visible);
        }

        public void DeleteQueue(int id)
        {
            Procedure("usp_DeleteQueue", id);
        }

        /// <summary>
        /// Drops the queue's trustees whose users no longer exist.
        /// </summary>
        public void QueueMaintainTrustees(int queueId)
        {
            Procedure("QueueMaintainTrustees", queueId);
        }
    }
}
