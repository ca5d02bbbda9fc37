/*
 * Lists resource objects (custom modules, cost centres, users, ...) through the server's listing procedure
 * ResourceObjectPopulate: the callers' arguments go in order as @p0, @p1, ..., a list as its items joined
 * by commas; custom modules hand their where clause as the twelfth (@p11).
 */
namespace ElteLix.Administrator.ContextViews
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using ElteLix.Uniprint.BaseComClient;

    /// <summary>
    /// A full list, or the side list that follows the resource tree.
    /// </summary>
    public enum FilterTypes
    {
        List,
        SideList
    }

    public static class PopulateStoredProc
    {
        public const string ProcedureName = "ResourceObjectPopulate";

        public static DataTable Populate(PSComDBClient dbClient, params object[] args)
        {
            var parameters = new List<PSComDBParameter>();
            for (int i = 0; i < args.Length; i++)
            {
                object value = args[i];
                if (value is IEnumerable && !(value is string))
                {
                    value = string.Join(",", ((IEnumerable)value).Cast<object>());
                }
                else if (value is FilterTypes)
                {
                    value = (int)(FilterTypes)value;
                }
                parameters.Add(new PSComDBParameter("@p" + i, value));
            }
            return dbClient.Call(ProcedureName, true, parameters);
        }

        /// <summary>
        /// Reads one resource object again and populates the data object from its row.
        /// </summary>
        public static void PopulateFromStoredProcedure(DataObject dataObject, PSComDBClient dbClient, int? resourceObjectId, int resourceType, int? contextObjectId)
        {
            DataTable dataTable = Populate(dbClient, null, FilterTypes.List, 0, 0, contextObjectId, resourceType, 0, 0, null, null, 0, "t.id = " + (resourceObjectId ?? 0));
            if (dataTable.Rows.Count > 0)
            {
                dataObject.Populate(dataTable.Rows[0]);
            }
        }
    }
}
