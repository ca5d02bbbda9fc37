/*
 * Converts between enum values and their localized descriptions, taken from
 * FlagsEnumConverter.ToDescriptionString. ConvertTo accepts either an enum value or a member name.
 * ConvertFrom searches the enum's values for one whose description matches the text. The standard
 * values are every value of the enum.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace ElteLix.Administrator.ContextViews.TypeConverters
{
    /// <summary>
    /// Converts enum values to and from their localized descriptions.
    /// </summary>
    public class EnumDescriptionConverter : TypeConverter
    {
        #region Members

        private Type enumType;

        #endregion //Members

        #region Constructors

        /// <summary>
        /// The enum type is used by the string conversions and by GetStandardValues.
        /// </summary>
        public EnumDescriptionConverter(Type type)
        {
            enumType = type;
        }

        #endregion //Constructors

        #region Public Static Methods

        public static string Description(Enum value)
        {
            return FlagsEnumConverter.ToDescriptionString(value);
        }

        public static string Description(Type type, string value)
        {
            // Enum.Parse accepts a member name or a number and is case-sensitive. Any other text
            // throws ArgumentException.
            return Description((Enum)Enum.Parse(type, value));
        }

        public static object Value(Type type, string value)
        {
            // Returns the first value, in GetValues order, whose description equals the text. No
            // match returns null.
            foreach (Enum e in Enum.GetValues(type))
            {
                if (Description(e) == value)
                    return e;
            }
            return null;
        }

        /// <summary>
        /// Any int converts, even one that names no defined member.
        /// </summary>
        public static Enum Value(Type type, int value)
        {
            return (Enum)Enum.ToObject(type, value);
        }

        #endregion //Public Static Methods

        #region Overrides

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is Enum && destinationType == typeof(string))
                return Description((Enum)value);

            if (value is string && destinationType == typeof(string))
                return Description(enumType, (string)value);

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
                return Value(enumType, (string)value);

            return base.ConvertFrom(context, culture, value);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Enum.GetValues(enumType));
        }

        #endregion //Overrides
    }
}
