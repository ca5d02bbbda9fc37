/*
 * Wrappers around the IDataObject get and set value calls that pass the call on when a callback is
 * given and return a fixed fallback result when the callback is null.
 */
using System;
using System.Windows.Forms;

namespace ElteLix.Administrator.DataObjects
{
	public static class DataObjectDelegateHelpers
	{
		public static bool GetDataObjectValue(IDataObject obj, Delegate callback, out Object result)
		{
			if (callback != null)
				return obj.GetDataObjectValue(callback, out result);
			
			// Without a callback, the out value is null and the method reports failure.
			result = null;
			return false;
		}
		
		public static Object[] GetDataObjectValues(IDataObject[] objects, Delegate callback)
		{
			if (callback != null)
				return IDataObjectEx.GetDataObjectValues(objects, callback);
			
			// An empty input gives null, not an empty array; otherwise the result is an array of
			// nulls as long as the input.
			if (objects.Length == 0) return null;
			Object[] values = new Object[objects.Length];
			System.Array.Clear(values,0, values.Length);
			return values;
		}
		
		public static Object[] GetDataObjectValues(IDataObject[] objects, Delegate callback, bool removeDuplicates)
		{
			if (callback != null)
				return IDataObjectEx.GetDataObjectValues(objects, callback, removeDuplicates);
			
			// Same fallback as the overload above; removeDuplicates has no effect when there is no
			// callback.
			if (objects.Length == 0) return null;
			Object[] values = new Object[objects.Length];
			System.Array.Clear(values,0, values.Length);
			return values;
		}
        
		public static bool SetDataObjectValue(IDataObject obj, Delegate callback, ref Object data)
		{
			if (callback != null)
				return obj.SetDataObjectValue(callback, ref data);
			
			// Without a callback nothing is written, data is left as it is, and the method returns
			// false.
			return false;
		}
	}
}
