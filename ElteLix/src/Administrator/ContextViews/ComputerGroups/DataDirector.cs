/*
 * The tables that computer groups read the objects they refer to from: each one the console's cached data objects
 * of a type, filtered by the columns of the rows they were read from; plus the operator's branch selection and the
 * console's database connection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews.AccessTimes;
using ElteLix.Administrator.ContextViews.Branches;
using ElteLix.Administrator.ContextViews.Holidays;
using ElteLix.Administrator.ContextViews.Prompts;
using ElteLix.Administrator.ContextViews.StartupNotices;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.ComputerGroups
{
    internal class DataDirector
    {
        public static readonly DataDirector Current = new DataDirector();

        public DataObjectTable BranchTable { get { return new DataObjectTable(typeof(Branch)); } }
        public DataObjectTable AccessTimeTable { get { return new DataObjectTable(typeof(AccessTime)); } }
        public DataObjectTable HolidayGroupTable { get { return new DataObjectTable(typeof(HolidayGroup)); } }
        public DataObjectTable StartupNoticeTable { get { return new DataObjectTable(typeof(StartupNotice)); } }
        public DataObjectTable ComputerGroupTable { get { return new DataObjectTable(typeof(ComputerGroup)); } }
        public PromptTable PromptTable { get { return new PromptTable(); } }

        /// <summary>The session of a prompt-restricted operator, which narrows the lists offered; none by default.</summary>
        public OperatorSession OperatorSession { get; set; }

        /// <summary>The id of the branch the operator displays (null: all).</summary>
        public int? OperatorBranchSelectionId
        {
            get { return Branch.ActiveBranch != null ? Branch.ActiveBranch.Id : (int?)null; }
        }

        public IEnumerable<DataRow> DemandDataTable(string sql, string tableName)
        {
            return AdminGlobal.DBClient.DemandDataTable(sql, tableName).Rows.Cast<DataRow>();
        }

        public static T FindOnId<T>(DataObjectTable table, int id) where T : DataObject
        {
            // a record created since the cached list was filled is found once the list is read again
            return table.Objects.OfType<T>().FirstOrDefault(o => o.ID == id)
                ?? BindingListCache.Cache.RefreshList(typeof(T), true, null).OfType<T>().FirstOrDefault(o => o.ID == id);
        }
    }

    internal class DataObjectTable
    {
        private readonly Type type;

        public DataObjectTable(Type type)
        {
            this.type = type;
        }

        public string TableName { get { return this.type.Name; } }

        public IEnumerable<DataObject> Objects
        {
            get { return BindingListCache.Cache.Populate(this.type).Cast<DataObject>(); }
        }

        /// <summary>The objects whose rows match the filter (DataTable.Select syntax, on the rows' own columns).</summary>
        public IEnumerable<DataObject> Select(string filter)
        {
            List<DataObject> objects = this.Objects.Where(o => o.DataRow != null).ToList();
            HashSet<DataRow> rows = new HashSet<DataRow>(objects.Select(o => o.DataRow.Table).Distinct().SelectMany(t => t.Select(filter)));
            return objects.Where(o => rows.Contains(o.DataRow));
        }

        public DataObject ToDataObject(DataRow dataRow)
        {
            return this.Objects.FirstOrDefault(o => o.DataRow == dataRow);
        }

        public int TotalRecordCount(string tableName, Func<PSComDBClient, int> count)
        {
            return count(AdminGlobal.DBClient);
        }

        public int FilteredRecordCount(string tableName, Func<PSComDBClient, int> count)
        {
            return count(AdminGlobal.DBClient);
        }
    }

    /// <summary>The localized prompts an object carries as custom properties.</summary>
    internal class PromptTable
    {
        /// <summary>Puts the ids of the owner's prompts that match into a temporary list; returns its id.</summary>
        public int? TempInsert(PSComDBClient dbClient, DataObject owner, Predicate<LocalizedPrompt> match)
        {
            IEnumerable<int> ids = TypeDescriptor.GetProperties(owner).OfType<DataObjectCustomPropertyDescriptor>()
                .Select(d => d.CustomProperty).OfType<LocalizedPrompt>().Where(p => match(p)).Select(p => p.Id);
            return dbClient.PromptTempInsert("T_PROMPT", ids);
        }
    }

    internal class OperatorSession
    {
        /// <summary>Which list items the operator may pick.</summary>
        public Func<object, bool> Predicate { get; set; }

        public Func<object, bool> ListBoxItemPredication()
        {
            return this.Predicate;
        }
    }
}
