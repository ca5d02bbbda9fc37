/*
 * Type converter for FormatInfo that keeps it expandable in a property grid and shows a collapsed
 * summary built from the format type and the format string.
 */
namespace ElteLix.Administrator {
    using System;
    using System.ComponentModel;
    using System.Globalization;

    internal class FormatInfoConverter : ExpandableObjectConverter {
        public FormatInfoConverter() {
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
            return ((destinationType == typeof(string)) || base.CanConvertTo(context, destinationType));
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            // Only this project's FormatInfo gets the summary: type Numeric with format "n2" gives
            // "Numeric (n2)", and an empty or null format gives just "Numeric". Other values and
            // target types go to the base converter.
            if ((destinationType == typeof(string)) && (value is FormatInfo)) {
                FormatInfo info = (FormatInfo) value;
                if (string.IsNullOrEmpty(info.FormatString)) {
                    return info.FormatType.ToString();
                }
                return info.FormatType.ToString() + " (" + info.FormatString + ")";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
