/*
 * Small conversions computer groups use on the rows they read, and the joining of list filters.
 */
using System;

namespace ElteLix.Administrator.ContextViews.ComputerGroups
{
    internal static class DBTransform
    {
        /// <summary>The row version a TIMESTAMP column holds (null when it holds none).</summary>
        public static byte[] GetTimestamp(object value)
        {
            return value as byte[];
        }
    }

    internal static class DataConversions
    {
        /// <summary>The value as a number; -1 (no object) for a null or empty value.</summary>
        public static int GetInt32(object value)
        {
            return value == null || value == DBNull.Value ? -1 : Convert.ToInt32(value);
        }
    }

    internal static class PredicateBuilder
    {
        /// <summary>A filter that lets through what both filters let through.</summary>
        public static Func<T, bool> And<T>(Func<T, bool> first, Func<T, bool> second)
        {
            return item => first(item) && second(item);
        }
    }
}
