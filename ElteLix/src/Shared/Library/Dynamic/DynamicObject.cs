/*
 * Gives a PropertyNotifications-based object a text form built by PropertyDispatcher.ToStringList,
 * using "None" in its place when that text comes back empty.
 */
using System.Data;
using System.Reflection;
using ElteLix.Library.Utility;

namespace ElteLix.Shared.Library.Dynamic
{
    /// <summary>
    /// Represents an object whose members can be dynamically added and removed
    /// at run time.
    /// </summary>
    public class DynamicObject : PropertyNotifications
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DynamicObject()
        {
        }

        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        /// <returns>A string representation.</returns>
        public override string ToString()
        {
            string s = PropertyDispatcher.ToStringList(this);
            // Only an exactly empty result is replaced; a null result does not equal string.Empty
            // and is returned as is.
            return s == string.Empty ? "None" : s;
        }

        /// <summary>
        /// Sets each field of this object to the row's value of the column of the same name.
        /// </summary>
        /// <returns>This object.</returns>
        public DynamicObject SetValues(DataRow dataRow)
        {
            foreach (DataColumn column in dataRow.Table.Columns)
            {
                FieldInfo field = this.GetType().GetField(column.ColumnName);
                if (field != null)
                    field.SetValue(this, dataRow.IsNull(column) ? null : dataRow[column]);
            }
            return this;
        }
    }
}
