using System;
using System.Collections.Generic;

namespace ElteLix.Administrator.DataObjects
{
    /// <summary>
    /// Reads and writes a data object's value through a Get…Callback / Set…Callback delegate
    /// (the object, an "is null" flag and, for a set, the new value).
    /// </summary>
    public static class IDataObjectEx
    {
        /// <summary>Calls a get callback; false (and a null result) when the value is null.</summary>
        public static bool GetDataObjectValue(this IDataObject obj, Delegate callback, out object result)
        {
            object[] args = new object[] { obj, false };
            result = callback.DynamicInvoke(args);
            if ((bool)args[1]) {
                result = null;
                return false;
            }
            return true;
        }

        /// <summary>Calls a set callback with the value (null sets the "is null" flag); true when done.</summary>
        public static bool SetDataObjectValue(this IDataObject obj, Delegate callback, ref object data)
        {
            object[] args = new object[] { obj, data == null, data };
            callback.DynamicInvoke(args);
            data = args[2];
            return true;
        }

        public static object[] GetDataObjectValues(IDataObject[] objects, Delegate callback)
        {
            return GetDataObjectValues(objects, callback, false);
        }

        /// <summary>The objects' values in order; with removeDuplicates, each value once.</summary>
        public static object[] GetDataObjectValues(IDataObject[] objects, Delegate callback, bool removeDuplicates)
        {
            List<object> values = new List<object>();
            foreach (IDataObject obj in objects) {
                object value;
                obj.GetDataObjectValue(callback, out value);
                if (!removeDuplicates || !values.Contains(value))
                    values.Add(value);
            }
            return values.ToArray();
        }
    }
}
