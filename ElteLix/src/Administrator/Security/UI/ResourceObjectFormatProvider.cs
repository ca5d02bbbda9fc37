using System;
using System.Linq;

using ElteLix.Administrator.ContextViews.TypeConverters;

namespace ElteLix.Administrator.Security.UI
{
    // Format provider that acts as a type converter for the grid to pick up and not throw exceptions when displaying
    // properties representing certain values.
    class ResourceObjectFormatProvider : IFormatProvider, ICustomFormatter
    {
        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
                return this;
            else
                return null;
        }

        public string Format(string format, object value, IFormatProvider formatProvider)
        {
            if (value is String[] && formatProvider != null && formatProvider.GetType() == typeof(SortedStringArrayTypeConverter))
            {
                return String.Join(", ", (String[])value);
            }

            return value == null ? String.Empty : value.ToString();
        }
    }
}
