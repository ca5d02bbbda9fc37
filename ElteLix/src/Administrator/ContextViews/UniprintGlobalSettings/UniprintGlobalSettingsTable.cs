/*
 * The global print settings table as the settings object reads and writes it.
 */
using System;
using System.Data;

namespace ElteLix.Database
{
    /// <summary>Creates rows shaped like a table description.</summary>
    public static class DB
    {
        public static DataRow NewDataRow<T>() where T : DataTable, new()
        {
            return new T().NewRow();
        }
    }

    /// <summary>The single-row table of the global print settings.</summary>
    public class DBTable : DataTable
    {
        public const string TableName_ = "UniprintGlobalSettings";

        public DBTable()
            : base(TableName_)
        {
            Columns.Add(DBColumn.PpeNotification, typeof(Int32));
            Columns.Add(DBColumn.PcostThreshold, typeof(Int32));
        }
    }

    public static class DBColumn
    {
        public const string PpeNotification = "PpeNotification";
        public const string PcostThreshold = "PcostThreshold";
    }
}

namespace ElteLix.Database.DBOperations
{
}
