/*
 * Converts amounts between text and numbers for grid and property editors, and also serves as a
 * format provider for the transaction Amount column. The static constructor builds the display
 * format, the mask and the validation pattern from MaxDigits and MaxDecimalDigits. ConvertFrom
 * normalises the decimal separator, validates the text against PositivePattern and parses it.
 * ConvertTo parses text to double and formats it through FormatAsNumber. Subclasses replace the
 * rules through the virtual ValidateInput and ParseAsDouble.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using ElteLix.Administrator.Util;

namespace ElteLix.Administrator.ContextViews.TypeConverters
{
    class CurrencyConverter : TypeConverter, IFormatProvider, ICustomFormatter
    {
        #region Constants And Library Members

        /// <summary>
        /// These limits set the mask and the pattern: up to 8 integer digits and up to 4 decimal
        /// digits.
        /// </summary>
        public const int MaxDigits = 8;
        public const int MaxDecimalDigits = 4;

        /// <summary>
        /// ConvertFrom validates through this shared instance rather than through this, so the base
        /// ValidateInput rule applies there even on subclasses.
        /// </summary>
        public static readonly CurrencyConverter Instance = new CurrencyConverter();

        static CurrencyConverter()
        {
            String regexDigits = String.Empty;

            for (int x = 0; x < MaxDigits; x++)
                regexDigits = regexDigits + @"\d";

            String regexDecimalDigits = String.Empty;
            for (int x = 0; x < MaxDecimalDigits; x++)
                regexDecimalDigits = regexDecimalDigits + @"\d";

            // Gives "C4": currency with four decimal places.
            DisplayFormatString = String.Format(CultureInfo.CurrentCulture, "C{0}", MaxDecimalDigits);

            // Eight \d tokens, a '.', then four \d tokens.
            PositiveMask = String.Format(CultureInfo.CurrentCulture, "{0}.{1}", regexDigits, regexDecimalDigits);

            // Gives ^\d{1,8}(.\d{0,4})?$, where the doubled braces produce literal braces. The '.'
            // is not escaped, so "12,5" and "12.5" both match. "123456789" fails because it has
            // nine digits, and "-5" fails because of the sign.
            PositivePattern = String.Format(CultureInfo.CurrentCulture, @"^\d{{1,{0}}}(.\d{{0,{1}}})?$", MaxDigits, MaxDecimalDigits);
        }

        public static readonly string PositiveMask;
        public static readonly string PositivePattern;

        private static string DisplayFormatString;
        /// <summary>
        /// Nothing in this class assigns EditFormatString, so FormatAsNumber passes null and the
        /// numbers are formatted in the general "G" format.
        /// </summary>
        private static string EditFormatString;
        #endregion //Constants And Library Members

        #region Overrides

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return ((destinationType == typeof(string)) || (destinationType == typeof(decimal)) || (destinationType == typeof(double)));
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return ((sourceType == typeof(string)) || (sourceType == typeof(decimal)) || (sourceType == typeof(double)));
        }

        /// <summary>
        /// Null or empty text converts to "". A double target parses the value's text through
        /// ParseAsDouble. Otherwise, a string is first parsed to double in the given culture, then
        /// formatted for a string target, converted for a decimal target, or returned unchanged.
        /// For example, in a culture whose separator is ',', "12,5" to string gives "12,5".
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value != null && value.ToString().CompareTo("") != 0)
            {
                if (destinationType == typeof(double))
                {
                    // The base ParseAsDouble parses with the current thread culture.
                    return ParseAsDouble(CultureInfo.CurrentCulture, value.ToString());
                }
                else
                {
                    if (culture == null)
                        culture = CultureInfo.CurrentCulture;

                    object result = value;
                    if ((value is string) && (result != null))
                    {
                        result = Double.Parse((string)result, culture);
                    }

                    if (destinationType == typeof(string))
                    {
                        return (result == null)
                            ? ""
                            : this.FormatAsNumber(result, culture);
                    }

                    return (destinationType == typeof(decimal)) ? Convert.ToDecimal(result, culture) : result;
                }
            }
            else
                return "";
        }

        /// <summary>
        /// Both '.' and ',' become the culture's decimal separator. In en-US, "12,5" becomes "12.5"
        /// and parses to 12.5, while "1,234.5" ends up with two separators and fails validation.
        /// Text that fails validation converts to null.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (culture == null)
                culture = CultureInfo.CurrentCulture;

            if (value is string)
            {
                var num = value.ToString();
                num = num.Replace(".", culture.NumberFormat.NumberDecimalSeparator).Replace(",", culture.NumberFormat.NumberDecimalSeparator);
                var amount = CurrencyConverter.Instance.ValidateInput(num) ? (object)Double.Parse(num, culture) : null;
                // The amount in the type of the property it is for (a float? cost takes no double).
                Type type = (amount == null || context == null || context.PropertyDescriptor == null) ? null : context.PropertyDescriptor.PropertyType;
                // For a nullable property type, the underlying type is used. For example, a float?
                // property receives a float.
                return type == null ? amount : Convert.ChangeType(amount, Nullable.GetUnderlyingType(type) ?? type, culture);
            }
            else
            {
                return value;
            }
        }

        #endregion //Overrides

        #region Public static Helpers

        /// <summary>
        /// Formats decimal, double, float and int values. Any other type returns null, and a null
        /// amount returns "".
        /// </summary>
        public string FormatAsNumber(object amount, CultureInfo culture)
        {
            if (amount == null)
                return "";

            if (amount is decimal?)
                return ((decimal?)amount).Value.ToString(EditFormatString, culture);

            if (amount is decimal)
                return ((decimal)amount).ToString(EditFormatString, culture);

            if (amount is double)
                return ((double)amount).ToString(EditFormatString, culture);

            if (amount is float)
                return ((float)amount).ToString(EditFormatString, culture);

            if (amount is int?)
                return ((int?)amount).Value.ToString(EditFormatString, culture);

            if (amount is int)
                return ((int)amount).ToString(EditFormatString, culture);

            return null;
        }

        /// <summary>
        /// Accepts non-empty text that matches PositivePattern. Subclasses may add further checks.
        /// </summary>
        public virtual bool ValidateInput(string text)
        {
            return (!String.IsNullOrEmpty(text) && System.Text.RegularExpressions.Regex.IsMatch(text, CurrencyConverter.PositivePattern));
        }

        /// <summary>
        /// Parses with the current thread culture, not the culture argument.
        /// </summary>
        protected virtual double ParseAsDouble(CultureInfo culture, string value)
        {
            return Double.Parse(value);
        }

        /// <summary>
        /// Returns 0 for null or int. For a decimal it starts from the scale held in bits 16 to 23
        /// of the flags word. Any other type throws ArgumentException.
        /// </summary>
        private static int GetEffectiveDecimalDigits(object value)
        {
            if ((value == null) || (value is int))
                return 0;

            if (value is Decimal)
            {
                Decimal dec = (Decimal)value;

                int exp = (Decimal.GetBits(dec)[3] >> 16) & 0x00ff;
                return exp - (int)Decimal.Floor(Decimal.Divide(Decimal.Remainder(dec, 1), new Decimal(1.0e-28)));
            }

            throw new ArgumentException("GetEffectiveDecimalDigits expected a Decimal value", "value");
        }
        #endregion //Public static Helpers

        #region Format Provider Implementation

        /// <summary>
        /// Returns this object only when an ICustomFormatter is requested, so composite formatting
        /// is routed to Format.
        /// </summary>
        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
                return this;

            return null;
        }

        /// <summary>
        /// Only a decimal or decimal? value with a format equal to "C4", ignoring case, is
        /// formatted, as current-culture currency. Everything else returns null.
        /// </summary>
        public string Format(string format, object value, IFormatProvider formatProvider)
        {
            if (String.Equals(format, DisplayFormatString, StringComparison.OrdinalIgnoreCase))
            {
                if (value is Decimal)
                {
                    return ((Decimal)value).ToString(DisplayFormatString, CultureInfo.CurrentCulture);
                }

                if (value is Decimal?)
                {
                    Decimal? d = (Decimal?)value;

                    return (d.HasValue)
                        ? d.Value.ToString(DisplayFormatString, CultureInfo.CurrentCulture)
                        : null;
                }
            }

            return null;
        }

        #endregion
    }
}
