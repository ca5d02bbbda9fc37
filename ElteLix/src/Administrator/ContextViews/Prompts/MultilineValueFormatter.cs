/*
 * Supplies itself as the custom formatter for grid text. A string value comes out unchanged, and
 * any non-string value, null included, comes out as "<null>". GetFormat returns this object only
 * when asked for an ICustomFormatter and null otherwise.
 */
using System;
using System.Reflection;

namespace ElteLix.Administrator.ContextViews.Prompts
{
    internal class MultilineValueFormatter : IFormatProvider, ICustomFormatter
    {
        public MultilineValueFormatter() { }

        public object GetFormat(Type formatType)
        {
            if (typeof(ICustomFormatter).IsAssignableFrom(formatType)) return this;
            return null;
        }

        public string Format(string format, object value, IFormatProvider formatProvider)
        {
            return value as string ?? "<null>";
        }
    }
}
