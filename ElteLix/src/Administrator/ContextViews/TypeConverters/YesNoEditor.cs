/*
 * Converters that move values between bool and string using Convert with the given culture, and
 * declare their standard values as exclusive. Each converter is also its own ICustomFormatter.
 * Format chooses a composite format string and then formats the value as argument 0 with the
 * current culture. YesTypeConverter changes only that choice, using Common.NotApplicable as the
 * format for a false bool.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace ElteLix.Administrator.ContextViews.TypeConverters
{
    class YesNoTypeConverter : TypeConverter, IFormatProvider, ICustomFormatter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            => (sourceType == typeof(string) || sourceType == typeof(bool)) ? true : base.CanConvertFrom(context, sourceType);

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            => (destinationType == typeof(string) || destinationType == typeof(bool)) ? true : base.CanConvertTo(context, destinationType);

        /// <summary>
        /// A string is parsed with Convert.ToBoolean, which throws FormatException on text that is
        /// not a boolean. A bool is turned into its string form. Other source types go to the base
        /// converter.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            => (value is string) ? Convert.ToBoolean((string)value, culture)
                : (value is bool) ? Convert.ToString(value, culture)
                : base.ConvertFrom(context, culture, value);

        /// <summary>
        /// Only bool to string and string to bool are handled here; every other pair goes to the
        /// base converter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            => (value is bool && destinationType == typeof(string) ? Convert.ToString(value, culture)
				: value is string && destinationType == typeof(bool) ? Convert.ToBoolean(value, culture)
                : base.ConvertTo(context, culture, value, destinationType));

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            => true;

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			=> true;

        public object GetFormat(Type formatType)
            => (formatType == typeof(ICustomFormatter) ? this : null);

        /// <summary>
        /// The chosen string is the composite format, not the result. A bool or a null value uses
        /// Common.DefaultFormat, while a string uses the caller's format. For example, the format
        /// "{0}!" with "x" gives "x!".
        /// </summary>
        public virtual string Format(string format, object value, IFormatProvider formatProvider)
            => string.Format(CultureInfo.CurrentCulture
			    , (value != null && value.GetType() == typeof(bool))
					? Common.DefaultFormat // bool
					: (value != null && value.GetType() == typeof(string))
						? format // string
						: Common.DefaultFormat, value);
    }

    class YesTypeConverter : YesNoTypeConverter
	{
	    /// <summary>
	    /// Only a false bool differs from the base behaviour: its format text becomes
	    /// Common.NotApplicable.
	    /// </summary>
	    public override string Format(string format, object value, IFormatProvider formatProvider) =>
            string.Format(CultureInfo.CurrentCulture,
                (value != null && value.GetType() == typeof(bool))
                    ? // convert for booleans
                        (bool)value
                            ? Common.DefaultFormat
                            : Common.NotApplicable
                    : (value != null && value.GetType() == typeof(string))
                        ? format // string
                        : Common.DefaultFormat, value);
	}
}
