/*
 * Typed reads of the rows the printer, driver and prompt lists fetch (DBNull, or a column the row lacks, reads as the default).
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ElteLix.Administrator.ContextViews
{
    public static class DataRowFetchExtensions
    {
        public static T Fetch<T>(this DataRow dataRow, string columnName)
        {
            return dataRow.Table.Columns.Contains(columnName) ? Convert<T>(dataRow[columnName]) : default(T);
        }

        public static T Fetch<T>(this DataRow dataRow, int columnIndex)
        {
            return Convert<T>(dataRow[columnIndex]);
        }

        public static IEnumerable<DataRow> EnumerateDataRows(this DataTable dataTable)
        {
            foreach (DataRow dataRow in dataTable.Rows)
            {
                yield return dataRow;
            }
        }

        private static T Convert<T>(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return default(T);
            }
            if (value is T)
            {
                return (T)value;
            }
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)(type.IsEnum ? Enum.ToObject(type, value) : System.Convert.ChangeType(value, type));
        }
    }
}
