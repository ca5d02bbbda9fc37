/*
 * Parameter values for the cost-centre procedures (a value as the server takes it, null as a database null),
 * and the reading of the text values the constraint rows hold.
 */
using System;
using System.Globalization;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    public static class DbValue
    {
        public static readonly object NULL = DBNull.Value;
    }

    public static class DbValueExtensions
    {
        public static object DbValue<T>(this T value)
        {
            return (object)value ?? CostCenters.DbValue.NULL;
        }

        /// <summary>The number the text holds (invariant culture); 0 for no text.</summary>
        public static double ToDouble(this string value)
        {
            return string.IsNullOrEmpty(value) ? 0.0 : double.Parse(value, CultureInfo.InvariantCulture);
        }

        public static bool IsSet(this string value)
        {
            return !string.IsNullOrEmpty(value);
        }
    }
}
