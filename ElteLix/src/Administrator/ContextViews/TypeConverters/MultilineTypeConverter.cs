/*
 * Base converter that shows a value as one-line text by replacing each newline with the two
 * characters backslash and n. It converts only to string and returns null for a null value or any
 * other target type. It adds no conversion from text, which PromptTypeConverter supplies.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace ElteLix.Administrator.ContextViews.TypeConverters
{
    internal class MultilineTypeConverter : TypeConverter
    {
        public MultilineTypeConverter() { }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(String))
            {
                return true;
            }
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(String))
            {
                if (value != null)
                {
                    return value.ToString().Replace("\n", "\\n");
                }
            }
            return null;
        }
    }
}
