/*
 * The job cost method's database calls. A method is a JobCostMethod row; its per-page price lines
 * (PerPageCostAttributeLine), per-page attribute overrides (PerPageCostAttribute), per-job attribute costs
 * (JobCostAttributeCost, one row per attribute and group, a null group for the default cost) and group
 * overrides (JobCostOverrides) are rows keyed by the method. Saving deletes the method's rows and writes the
 * edited tables back; the group overrides pass through JobCostOverridesTemp, as JobCostMethodDB.Update takes
 * them by a temporary id. Tables read here are typed (int ids, float costs) as the editors unbox them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Com;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.JobCostMethods
{
    /// <summary>The column names of the job cost method rows.</summary>
    public static class DataUtilities
    {
        public static class JobCostMethod
        {
            public const string JobBaseCost = "JobBaseCost";
            public const string PerSquareInchCost = "PerSquareInchCost";
            public const string DefaultPerPageCost = "DefaultPerPageCost";
            public const string PerPageCostAttributeLineOverridable = "PerPageCostAttributeLineOverridable";
            public const string PerPageCostAttributeOverridable = "PerPageCostAttributeOverridable";
            public const string JobCostAttributeOverridable = "JobCostAttributeOverridable";
        }

        public static class SysManageDB
        {
            /// <summary>The job cost method in force: the one named SYSTEM, else the first; null when there is none.</summary>
            public static DataRow FindActiveJCM()
            {
                using (PSComDBClient dbClient = Administrator.DB.GetClient())
                {
                    DataTable table = JobCostMethodDB.Typed(dbClient.ExecuteDataTable(
                        "SELECT * FROM JobCostMethod ORDER BY CASE WHEN upper(Name) = 'SYSTEM' THEN 0 ELSE 1 END, Id LIMIT 1"));
                    return table.Rows.Count > 0 ? table.Rows[0] : null;
                }
            }
        }
    }

    public static class Columns
    {
        public static class JobCostMethod
        {
            public const string JobCostMethodId = DataCostMethod.Id;
            public const string PerPageCost = "PerPageCost";
            public const string PerJobCost = "PerJobCost";
            public const string JobCostMethodThirdPartyChargingRow = "ThirdPartyCharging";
        }

        public static class JobCostOverrides
        {
            public const string GroupId = "GroupId";
        }
    }

    public static class JobCostMethodDB
    {
        private static readonly Dictionary<string, Type> ColumnTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
        {
            { DataCostMethod.Id, typeof(int) },
            { DataCostMethod.CostingTypeRefId, typeof(int) },
            { DataCostMethod.TimeStamp, typeof(byte[]) },
            { DataUtilities.JobCostMethod.JobBaseCost, typeof(float) },
            { DataUtilities.JobCostMethod.PerSquareInchCost, typeof(float) },
            { DataUtilities.JobCostMethod.DefaultPerPageCost, typeof(float) },
            { Columns.JobCostMethod.PerPageCost, typeof(bool) },
            { Columns.JobCostMethod.PerJobCost, typeof(bool) },
            { Columns.JobCostMethod.JobCostMethodThirdPartyChargingRow, typeof(bool) },
            { "JobCostMethodId", typeof(int) },
            { DataCostElement.JobCostPaperSizeId, typeof(int) },
            { DataCostElement.JobCostAttributeCombinationId, typeof(int) },
            { DataCostElement.Cost, typeof(float) },
            { Columns.JobCostOverrides.GroupId, typeof(int) },
            { "AttributeId", typeof(int) }
        };

        /// <summary>A copy of the table whose known columns hold their .NET types (the server answers longs and doubles).</summary>
        internal static DataTable Typed(DataTable table)
        {
            DataTable typed = new DataTable(table.TableName);
            foreach (DataColumn column in table.Columns)
                typed.Columns.Add(column.ColumnName, ColumnTypes.ContainsKey(column.ColumnName) ? ColumnTypes[column.ColumnName] : column.DataType);
            foreach (DataRow row in table.Rows)
            {
                DataRow copy = typed.NewRow();
                foreach (DataColumn column in table.Columns)
                {
                    object value = row[column];
                    Type type = typed.Columns[column.ColumnName].DataType;
                    copy[column.ColumnName] = value == DBNull.Value || type == typeof(byte[]) || type == column.DataType
                        ? value : Convert.ChangeType(value, type);
                }
                typed.Rows.Add(copy);
            }
            return typed;
        }

        public static DataTable GetAll(PSComDBClient dbClient)
        {
            return Typed(dbClient.ExecuteDataTable("SELECT * FROM JobCostMethod ORDER BY Name"));
        }

        public static DataTable GetJobCostMethodOverridable(PSComDBClient dbClient, int id)
        {
            return Typed(dbClient.ExecuteDataTable("SELECT * FROM JobCostMethod WHERE Id = @p0", id));
        }

        public static int Map(CostingType costingType)
        {
            return (int)costingType;
        }

        /// <summary>Adds a method of this name; returns its id.</summary>
        public static int Insert(PSComDBClient dbClient, string name)
        {
            dbClient.ExecuteNonQuery("INSERT INTO JobCostMethod (Name, CostingTypeRefId, TimeStamp) VALUES (@p0, @p1, randomblob(8))", name, Map(CostingType.AttributeCosting));
            return Convert.ToInt32(dbClient.ExecuteScalar("SELECT Id FROM JobCostMethod WHERE Name = @p0", name));
        }

        public static PSComTable Update(PSComDBClient dbClient, int id, string name, int costingType, bool perPageCost, bool perJobCost,
            float? baseJobCost, float? defaultPerPageCost, float? perSquareInchCost, byte[] timestamp, bool thirdPartyCharging,
            int perPageTempId, int perPageAttributeTempId, int? groupOverridesTempId)
        {
            if (groupOverridesTempId != null)
            {
                dbClient.ExecuteNonQuery("INSERT INTO JobCostOverrides (JobCostMethodId, GroupId) SELECT @p0, GroupId FROM JobCostOverridesTemp WHERE TempId = @p1", id, groupOverridesTempId.Value);
                dbClient.ExecuteNonQuery("DELETE FROM JobCostOverridesTemp WHERE TempId = @p0", groupOverridesTempId.Value);
            }
            return dbClient.Execute(
                "UPDATE JobCostMethod SET Name = @p1, CostingTypeRefId = @p2, PerPageCost = @p3, PerJobCost = @p4, JobBaseCost = @p5, " +
                "DefaultPerPageCost = @p6, PerSquareInchCost = @p7, ThirdPartyCharging = @p8, TimeStamp = randomblob(8) WHERE Id = @p0",
                id, name, costingType, perPageCost, perJobCost, (object)baseJobCost ?? DBNull.Value, (object)defaultPerPageCost ?? DBNull.Value,
                (object)perSquareInchCost ?? DBNull.Value, thirdPartyCharging);
        }

        /// <summary>The per-page editor's table of a method whose costs were not read yet: its price lines and paper sizes.</summary>
        public static DataTable GetPerPageCostAttributeLineOverride(int jcmId)
        {
            using (PSComDBClient dbClient = Administrator.DB.GetClient())
            {
                JobCostAttributeDB.InitializeRepository(dbClient);
                return new PerPageAttributeCosts(dbClient, new JobCostMethod { Id = jcmId }).ClonedDataTable;
            }
        }

        /// <summary>
        /// Gives the per-page table the shape the per-page editor reads: beside each price line (paper size, attribute
        /// combination, cost), whether it is one of the method's lines, and a line of each paper size alone that names
        /// the paper size (its usage, id and name); the lines the method lacks are added, not shared.
        /// </summary>
        internal static void AddPaperSizeLines(DataTable table)
        {
            DataColumn shared = table.Columns.Add(DataCostElement.Shared, typeof(bool));
            foreach (DataRow row in table.Rows)
                row[shared] = true;
            foreach (string name in new[] { DataCostElement.JobCostAttributeUsage, DataCostElement.JobCostAttributeConfigurationUsage, DataCostElement.JobCostAttributeId })
                table.Columns.Add(name, typeof(int));
            table.Columns.Add(DataCostElement.JobCostAttributeName, typeof(string));
            foreach (JobCostAttribute paperSize in JobCostAttribute.GetJobCostAttributes(JobCostAttribute.Flag.PerPage).OrderBy(a => a.AttributeId))
            {
                DataRow line = table.Rows.Cast<DataRow>().FirstOrDefault(r => (JobCostAttribute)r[DataCostElement.JobCostPaperSizeId] == paperSize
                    && !((JobCostAttributeCombination)r[DataCostElement.JobCostAttributeCombinationId]).Any());
                if (line == null)
                    line = table.Rows.Add(paperSize, new JobCostAttributeCombination(), 0f, false);
                line[DataCostElement.JobCostAttributeUsage] = JobCostAttributeUsage.PaperSize.Value;
                line[DataCostElement.JobCostAttributeId] = paperSize.AttributeId;
                line[DataCostElement.JobCostAttributeName] = paperSize.AttributeName;
            }
            foreach (DataColumn column in table.Columns)
            {
                column.ReadOnly = column.ColumnName != DataCostElement.Cost && column != shared;
                if (table.Columns.IndexOf(column) > table.Columns.IndexOf(DataCostElement.Cost))
                    column.ColumnMapping = MappingType.Hidden;
            }
        }

        /// <summary>Lists the paper size in the editor's check list, checked when the method prices it; the editor's grid shows the shared lines.</summary>
        public static void GetPerPageCostAttributeLines(DevExpress.XtraEditors.CheckedListBoxControl paperSizeList, JobCostAttribute paperSize, DataTable priceLine, DataTable priceLines)
        {
            DataRowView line = new DataView(priceLine).Cast<DataRowView>().First(v =>
                v.Row[DataCostElement.JobCostAttributeUsage].Equals(JobCostAttributeUsage.PaperSize.Value) && new JobCostAttribute(v.Row) == paperSize);
            paperSizeList.Items.Add(line, paperSize.DisplayName, (bool)line[DataCostElement.Shared] ? CheckState.Checked : CheckState.Unchecked, true);
            priceLines.DefaultView.RowFilter = DataCostElement.Shared + " = true";
        }

        /// <summary>Adds, for each paper size, the (not shared) line of the paper size with the attribute, unless the table has it.</summary>
        public static void SetAvailableJobAttributes(DataTable priceLines, StyledBandedGridView view, JobCostAttribute attribute, IEnumerable<JobCostAttribute> paperSizes)
        {
            foreach (JobCostAttribute paperSize in paperSizes)
            {
                if (priceLines.Rows.Cast<DataRow>().Any(r => (JobCostAttribute)r[DataCostElement.JobCostPaperSizeId] == paperSize
                        && ((JobCostAttributeCombination)r[DataCostElement.JobCostAttributeCombinationId]).SequenceEqual(new[] { attribute })))
                    continue;
                JobCostAttributeCombination combination = new JobCostAttributeCombination();
                combination.Add(attribute);
                DataRow row = priceLines.NewRow();
                row[DataCostElement.JobCostPaperSizeId] = paperSize;
                row[DataCostElement.JobCostAttributeCombinationId] = combination;
                row[DataCostElement.Cost] = 0f;
                row[DataCostElement.Shared] = false;
                priceLines.Rows.Add(row);
            }
            view.BestFitColumns();
        }

        public static void Delete(PSComDBClient dbClient, int id)
        {
            PerPageCostAttributeLineDB.DeleteJobCostPaperAttributeCombinations(dbClient, id);
            PerPageCostAttributeDB.DeleteJobCostAttributeOverridesForJCM(dbClient, id);
            PerJobCostAttributeDB.DeleteJobCostAttributeOverridesForJCM(dbClient, id);
            DataOverridesDB.Delete(dbClient, id, Columns.JobCostOverrides.GroupId);
            dbClient.ExecuteNonQuery("DELETE FROM JobCostMethod WHERE Id = @p0", id);
        }
    }

    /// <summary>The per-page price lines of a method: one row per paper size and attribute (none: an empty list), with the line's cost.</summary>
    public static class PerPageCostAttributeLineDB
    {
        public const string JobCostPaperSizeId = DataCostElement.JobCostPaperSizeId;
        public const string JobCostAttributeCombinationIdList = "JobCostAttributeCombinationIdList";
        public const string Cost = DataCostElement.Cost;

        public static DataTable GetPerPageCostAttributeLineOverridable(PSComDBClient dbClient, int jcmId)
        {
            return JobCostMethodDB.Typed(dbClient.ExecuteDataTable(
                "SELECT * FROM PerPageCostAttributeLine WHERE JobCostMethodId = @p0 ORDER BY JobCostPaperSizeId", jcmId));
        }

        /// <summary>Writes the edited price lines of the method; both ids name the method the rows were written for.</summary>
        public static void GetPerPageCostAttributeLineTemp(PSComDBClient dbClient, DataTable table, int jcmId, out uint perPageTempId, out uint perPageAttributeTempId)
        {
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted || !IsPriceLine(row))
                    continue;
                int paperSizeId = ((JobCostAttribute)row[DataCostElement.JobCostPaperSizeId]).AttributeId;
                var attributes = ((JobCostAttributeCombination)row[DataCostElement.JobCostAttributeCombinationId]).Select(a => a.AttributeId.ToString()).ToList();
                if (attributes.Count == 0)
                    attributes.Add(string.Empty);
                foreach (string attribute in attributes)
                    dbClient.ExecuteNonQuery("INSERT INTO PerPageCostAttributeLine (JobCostMethodId, JobCostPaperSizeId, JobCostAttributeCombinationIdList, Cost) VALUES (@p0, @p1, @p2, @p3)",
                        jcmId, paperSizeId, attribute, row[DataCostElement.Cost]);
            }
            perPageTempId = perPageAttributeTempId = (uint)jcmId;
        }

        /// <summary>Whether a row of the per-page table is one of the method's price lines (not a line the editor left unchecked).</summary>
        internal static bool IsPriceLine(DataRow row)
        {
            return !row.Table.Columns.Contains(DataCostElement.Shared) || (bool)row[DataCostElement.Shared];
        }

        public static void DeleteJobCostPaperAttributeCombinations(PSComDBClient dbClient, int jcmId)
        {
            dbClient.ExecuteNonQuery("DELETE FROM PerPageCostAttributeLine WHERE JobCostMethodId = @p0", jcmId);
        }
    }

    /// <summary>The per-page cost overrides of a method, per group.</summary>
    public static class PerPageCostAttributeDB
    {
        public const string JobCostPaperSizeId = DataCostElement.JobCostPaperSizeId;
        public const string JobCostAttributeCombinationId = DataCostElement.JobCostAttributeCombinationId;
        public const string Cost = DataCostElement.Cost;

        public static DataTable GetJobCostAttributeOverridable(PSComDBClient dbClient, int jcmId)
        {
            return JobCostMethodDB.Typed(dbClient.ExecuteDataTable("SELECT * FROM PerPageCostAttribute WHERE JobCostMethodId = @p0", jcmId));
        }

        /// <summary>
        /// Writes the cost of each row of the edited per-page table; a row's combination is numbered by its place
        /// among the rows of its paper size.
        /// </summary>
        public static void GetPerJobCostAttributeOverridableTemp(PSComDBClient dbClient, DataTable table, int jcmId)
        {
            var rows = table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && PerPageCostAttributeLineDB.IsPriceLine(r))
                .GroupBy(r => ((JobCostAttribute)r[DataCostElement.JobCostPaperSizeId]).AttributeId);
            foreach (var paperSize in rows)
            {
                int combination = 0;
                foreach (DataRow row in paperSize)
                    dbClient.ExecuteNonQuery("INSERT INTO PerPageCostAttribute (JobCostMethodId, JobCostPaperSizeId, JobCostAttributeCombinationId, Cost) VALUES (@p0, @p1, @p2, @p3)",
                        jcmId, paperSize.Key, combination++, row[DataCostElement.Cost]);
            }
        }

        public static void DeleteJobCostAttributeOverridesForJCM(PSComDBClient dbClient, int jcmId)
        {
            dbClient.ExecuteNonQuery("DELETE FROM PerPageCostAttribute WHERE JobCostMethodId = @p0", jcmId);
        }

        /// <summary>The columns named by a group id.</summary>
        internal static IEnumerable<DataColumn> GroupColumns(DataTable table)
        {
            int id;
            return table.Columns.Cast<DataColumn>().Where(c => int.TryParse(c.ColumnName, out id)).ToList();
        }
    }

    /// <summary>The per-job attribute costs of a method: the default cost and each group's.</summary>
    public static class PerJobCostAttributeDB
    {
        public static void GetPerJobCostAttributeOverridableTemp(PSComDBClient dbClient, DataTable table, int jcmId)
        {
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted || row[Constants.JobCostAttributeColumn] == DBNull.Value)
                    continue;
                int attributeId = ((JobCostAttribute)row[Constants.JobCostAttributeColumn]).AttributeId;
                if (row[Constants.DefaultCostColumn] != DBNull.Value)
                    dbClient.ExecuteNonQuery("INSERT INTO JobCostAttributeCost (JobCostMethodId, AttributeId, GroupId, Cost) VALUES (@p0, @p1, NULL, @p2)",
                        jcmId, attributeId, row[Constants.DefaultCostColumn]);
                foreach (DataColumn column in PerPageCostAttributeDB.GroupColumns(table))
                    if (row[column] != DBNull.Value)
                        dbClient.ExecuteNonQuery("INSERT INTO JobCostAttributeCost (JobCostMethodId, AttributeId, GroupId, Cost) VALUES (@p0, @p1, @p2, @p3)",
                            jcmId, attributeId, Convert.ToInt32(column.ColumnName), row[column]);
            }
        }

        public static void DeleteJobCostAttributeOverridesForJCM(PSComDBClient dbClient, int jcmId)
        {
            dbClient.ExecuteNonQuery("DELETE FROM JobCostAttributeCost WHERE JobCostMethodId = @p0", jcmId);
        }
    }

    /// <summary>The job cost attributes the server defines, from the attribute registry (JobCostAttribute), by kind or name.</summary>
    public static class JobCostAttributeDB
    {
        /// <summary>Fills the registry from the server once; it stays empty while the server defines no attribute.</summary>
        public static void InitializeRepository(PSComDBClient dbClient)
        {
            if (JobCostAttribute.GetJobCostAttributes(0).Count == 0)
                JobCostAttribute.InitializeRepository(dbClient);
        }

        /// <summary>The attributes of the kind that the table does not list yet (by display name).</summary>
        public static IEnumerable<JobCostAttribute> GetJobCostAttributes(DataTable table, JobCostAttributeType type)
        {
            return GetJobCostAttributesInUse(type).Where(a => !table.Rows.Cast<DataRow>().Any(r => Equals(r[0], a.DisplayName))).ToList();
        }

        /// <summary>The attributes of the kind, in id order.</summary>
        public static IEnumerable<JobCostAttribute> GetJobCostAttributesInUse(JobCostAttributeType type)
        {
            return JobCostAttribute.GetJobCostAttributes((JobCostAttribute.Flag)type).OrderBy(a => a.AttributeId).ToList();
        }

        /// <summary>The attribute of the name; the default line's name stands for the not-applicable attribute.</summary>
        public static JobCostAttribute GetJobCostAttributeByName(string name)
        {
            return name == Localize.General.DefaultPageAttribute ? PerJobAttributeCosts.GetNaApplicablePriceLine() : JobCostAttribute.GetAttribute(name);
        }
    }

    /// <summary>The groups whose users a method's overrides apply to.</summary>
    public static class DataOverridesDB
    {
        public static void Delete(PSComDBClient dbClient, int jcmId, string column)
        {
            dbClient.ExecuteNonQuery("DELETE FROM JobCostOverrides WHERE JobCostMethodId = @p0 AND " + column + " IS NOT NULL", jcmId);
        }

        public static List<int> GetGroupIds(PSComDBClient dbClient, int jcmId)
        {
            return dbClient.ExecuteDataTable("SELECT GroupId FROM JobCostOverrides WHERE JobCostMethodId = @p0", jcmId).AsEnumerable().Select(r => Convert.ToInt32(r[0])).ToList();
        }

        /// <summary>Keeps the (non-zero) group ids under a new temporary id, which it returns.</summary>
        public static void TempInsert(PSComDBClient dbClient, int[] groupIds, out uint tempId)
        {
            tempId = Convert.ToUInt32(dbClient.ExecuteScalar("SELECT ifnull(max(TempId), 0) + 1 FROM JobCostOverridesTemp"));
            foreach (int groupId in groupIds.Where(g => g != 0))
                dbClient.ExecuteNonQuery("INSERT INTO JobCostOverridesTemp (TempId, GroupId) VALUES (@p0, @p1)", (int)tempId, groupId);
        }
    }

    /// <summary>The column names and limits of the job cost editors.</summary>
    internal static class Constants
    {
        public const int MaxForeignKeys = 16;
        /// <summary>The id no job cost method has: every method may be deleted.</summary>
        public const int LocalAdministratorsGroupId = 0;
        public const string JobCostAttributeColumn = "JobCostAttribute";
        public const string DefaultCostColumn = "DefaultCost";
        public const string DefaultCostCaption = "JobCostMethod.DefaultCost";
        public const string NameColumn = "Name";
        public const string IdColumn = "Id";
        public const string FlagsColumn = "Flags";
        public const string PaperSizeColumn = "paperSize";
        public const string CostColumn = DataCostElement.Cost;
    }

    internal static class DataTableComparison
    {
        /// <summary>Whether both tables have the same columns and the same values row by row.</summary>
        public static bool IsEqual(this DataTable table, DataTable other)
        {
            if (other == null || table.Columns.Count != other.Columns.Count || table.Rows.Count != other.Rows.Count)
                return false;
            if (table.Columns.Cast<DataColumn>().Any(c => !other.Columns.Contains(c.ColumnName)))
                return false;
            for (int i = 0; i < table.Rows.Count; i++)
                foreach (DataColumn column in table.Columns)
                    if (!Equals(table.Rows[i][column.ColumnName], other.Rows[i][column.ColumnName]))
                        return false;
            return true;
        }
    }

    /// <summary>The job cost editors' trace, on System.Diagnostics.Trace.</summary>
    internal static class Trace
    {
        public static void TraceWarning(string message) { System.Diagnostics.Trace.TraceWarning(message); }
        public static void TraceError(string message) { System.Diagnostics.Trace.TraceError(message); }
        public static void WriteLine(string message) { System.Diagnostics.Trace.WriteLine(message); }
        public static void WriteException(Exception exception) { System.Diagnostics.Trace.TraceError(exception.ToString()); }
    }
}
