/*
 * What branches read beside their own rows: the strings of their errors (a key the resources do not hold
 * stands for itself), whether a refresh also re-indexes the branch table, and that index.
 */
namespace ElteLix.Administrator.ContextViews.Branches
{
    using System.Collections.Generic;
    using System.Data;
    using System.Resources;

    internal class AdministratorSR
    {
        public static readonly AdministratorSR Instance = new AdministratorSR();

        private readonly ResourceManager manager =
            new ResourceManager("ElteLix.Administrator.ContextViews.Branches.AdministratorSR", typeof(AdministratorSR).Assembly);

        public string GetString(string key)
        {
            return ResourceLookup.Get(this.manager, key);
        }

        public static class Exception
        {
            public static class DataObject
            {
                public const string UpdateFailed = "Exception.DataObject.UpdateFailed";

                public static class IdMatched
                {
                    public const string MultipleTimes = "Exception.DataObject.IdMatched.MultipleTimes";
                }
            }
        }
    }

    internal static class AdministratorConstants
    {
        /// <summary>
        /// Whether refreshing a data object also refreshes the index of its table.
        /// </summary>
        public static readonly bool ExpandedRefreshDataObject = false;
    }

    /// <summary>
    /// The last rows read for each data object type, by type name.
    /// </summary>
    internal static class RefreshTableIndexCache
    {
        private static readonly Dictionary<string, DataTable> tables = new Dictionary<string, DataTable>();

        public static void RefreshTableIndexes(string typeName, DataTable dataTable)
        {
            lock (tables)
            {
                tables[typeName] = dataTable;
            }
        }

        public static void RefreshTableIndexes(string typeName, DataTable dataTable, object connection)
        {
            RefreshTableIndexes(typeName, dataTable);
        }

        public static DataTable Table(string typeName)
        {
            lock (tables)
            {
                DataTable dataTable;
                return tables.TryGetValue(typeName, out dataTable) ? dataTable : null;
            }
        }
    }
}
