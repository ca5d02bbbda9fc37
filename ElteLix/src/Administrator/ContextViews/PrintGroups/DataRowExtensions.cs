using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ElteLix.Administrator.ContextViews.PrintGroups
{
    /// <summary>The value readers and id lists of the print-group calls.</summary>
    internal static class DataRowExtensions
    {
        /// <summary>A count the server answered: a row's first column, or the value itself; none counts 0.</summary>
        public static int AsInt32(object value)
        {
            DataRow row = value as DataRow;
            if (row != null)
                value = row.Table.Columns.Count > 0 ? row[0] : null;
            return value == null || value is DBNull ? 0 : Convert.ToInt32(value);
        }

        /// <summary>The ids as one list the procedures split at DataObject.HASH_SEPARATOR.</summary>
        public static string HashSeparate(this IEnumerable<int> ids)
        {
            return string.Join(DataObject.HASH_SEPARATOR.ToString(), ids.Select(id => id.ToString()));
        }
    }
}
