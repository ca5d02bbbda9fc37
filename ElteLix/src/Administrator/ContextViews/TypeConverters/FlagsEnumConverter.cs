/*
 * A display-only converter for flags enums. It turns an int or enum value into a comma-separated
 * list of the localized descriptions of each positive member fully contained in that value.
 * ToDescriptionString reads an EnumDescriptionAttribute whose EnumType is the enum itself and
 * looks up its resource string in the enum's assembly. IsBrowseable takes visibility from the same
 * attribute, or from BrowsableAttribute. EnumDescriptionConverter relies on ToDescriptionString
 * for its text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using ElteLix.Administrator.Util;

namespace ElteLix.Administrator.ContextViews.TypeConverters
{
    class FlagsEnumConverter : EnumConverter
    {
        #region Constructors

        public FlagsEnumConverter(Type type)
            : base(type)
        { }

        #endregion //Constructors

        #region Overrides

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (destinationType == typeof(string));
        }

        public static string ToDescriptionString(Enum e)
        {
            Type enumType = e.GetType();
            // A combined or undefined value gives text such as "A, B" or a number, which names no
            // field, so the plain ToString text is returned instead.
            FieldInfo fieldInfo = enumType.GetField(e.ToString());
            if (fieldInfo == null)
                return e.ToString();
            // Only an attribute whose EnumType is this enum's type counts, and the first such
            // attribute is used. ResourceManager.GetString returns null if that resource ID is
            // missing.
            Attribute[] attributes = (Attribute[])fieldInfo.GetCustomAttributes(typeof(EnumDescriptionAttribute), false);
            foreach (EnumDescriptionAttribute attribute in attributes)
            {
                if (attribute != null && enumType == attribute.EnumType)
                {
                    ResourceManager mgr = new ResourceManager(attribute.ResourceManagerBaseName, System.Reflection.Assembly.GetAssembly(enumType));
                    return mgr.GetString(attribute.ResourceID, CultureInfo.CurrentCulture);
                }
            }
            return e.ToString();
        }

        /// <summary>
        /// e must name a single defined member. Otherwise GetField returns null and the attribute
        /// lookup throws NullReferenceException.
        /// </summary>
        public static bool IsBrowseable(Enum e)
        {
            Type enumType = e.GetType();
            FieldInfo fieldInfo = enumType.GetField(e.ToString());
            Attribute[] attributes = (Attribute[])fieldInfo.GetCustomAttributes(typeof(EnumDescriptionAttribute), false);
            foreach (EnumDescriptionAttribute attribute in attributes)
            {
                if (attribute != null && enumType == attribute.EnumType)
                {
                    return attribute.Browseable;
                }
            }
            // Without either attribute, the member counts as browsable.
            return enumType.GetField(e.ToString()).GetCustomAttributes(typeof(BrowsableAttribute), false).Length > 0
                           ? ((BrowsableAttribute)(enumType.GetField(e.ToString()).GetCustomAttributes(
                                                      typeof(BrowsableAttribute), false)[0])).Browsable
                           : true;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (destinationType == null)
                throw new ArgumentNullException("destinationType");

            if (!(value is int || value is Enum) || destinationType != typeof(string))
                throw new ArgumentException("Cannot convert the supplied value.");

            List<string> descripts = new List<String>();
            int valueI = Convert.ToInt32(value, CultureInfo.InvariantCulture);

            // Unboxing each value to int requires the enum's underlying type to be int, or the
            // loop throws InvalidCastException.
            foreach (int n in Enum.GetValues(this.EnumType))
            {
                // A member is listed when all of its bits are set in the value and it is positive,
                // so zero and negative members never appear. For example, members 1, 2 and 3 with
                // value 3 list all three, and members 1, 2 and 4 with value 5 list 1 and 4.
                int n1 = n & valueI;
                if (n1 == n && n > 0)
                    descripts.Add(ToDescriptionString((Enum)(Enum.ToObject(this.EnumType, n1))));
            }

            if (descripts.Count > 0)
            {
                string result = descripts[0];

                // The descriptions are joined with "," and no space, so the result looks like
                // "A,B".
                for (int i = 1; i < descripts.Count; i++)
                    result = String.Format("{0},{1}", result, descripts[i]);
                return result;
            }

            // A value with no listed members, such as 0, gives "".
            return "";
        }


        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        #endregion //Overrides
    }
}
