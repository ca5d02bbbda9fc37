using System;
using System.ComponentModel;
using System.Data;
using System.Reflection;

namespace ElteLix.Administrator.ContextViews.Roles
{
    /// <summary>Fills an object's settable public properties from the row's columns of the same names.</summary>
    internal static class DataStoreHelpers
    {
        public static void PopulateFromDataRow(object target, DataRow dataRow)
        {
            foreach (DataColumn column in dataRow.Table.Columns)
            {
                // The most derived property of the name: a property that hides a base one (Role.Id) is not ambiguous.
                PropertyInfo property = null;
                for (Type type = target.GetType(); type != null && property == null; type = type.BaseType)
                    property = type.GetProperty(column.ColumnName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase | BindingFlags.DeclaredOnly);
                if (property == null || !property.CanWrite || property.GetIndexParameters().Length > 0)
                    continue;
                object value = dataRow[column];
                if (value == DBNull.Value)
                    value = null;
                else
                {
                    Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    if (type.IsEnum)
                        value = Enum.ToObject(type, Convert.ToInt64(value));
                    else if (!type.IsInstanceOfType(value) && value is IConvertible)
                        value = Convert.ChangeType(value, type);
                }
                if (value != null || !property.PropertyType.IsValueType || Nullable.GetUnderlyingType(property.PropertyType) != null)
                    property.SetValue(target, value, null);
            }
        }
    }
}
