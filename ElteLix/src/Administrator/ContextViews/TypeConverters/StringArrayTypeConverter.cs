/*
 * Type converters that decide how values appear as text in a property grid. String arrays are
 * joined with a separator, optionally sorted. Dates are shown in short form, and strings are
 * passed through Common.Obscure. Properties are ordered by PropertySortOrderAttribute, and
 * AdministratorText resource keys are offered as a fixed pick list. StringArrayTypeConverter also
 * acts as its own IFormatProvider and ICustomFormatter, so string.Format can ask it for a sorted,
 * comma-joined list through the "C" format. PropertyOrderPairInfo pairs a name with an order
 * number and compares by order alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace ElteLix.Administrator.ContextViews.TypeConverters
{
    class OrderedListBoxItemTypeConverter<T> : ListBoxItemTypeConverter<T>
        where T : ElteLix.Administrator.ContextViews.UITypeEditors.IListBoxItem
    {
        /// <summary>
        /// Returns the items exactly as given, in the same sequence, with no reordering.
        /// </summary>
        protected override IEnumerable<string> OrderedItem(IEnumerable<string> items) => items;
    }

    class MultilineToSingleTypeConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            => destinationType == typeof(string) ? true : base.CanConvertTo(context, destinationType);

        /// <summary>
        /// Only a string[] going to string is handled here, and it is joined with Common.Tab. For
        /// example {"a","b"} becomes "a", then Common.Tab, then "b". Any other value or destination
        /// goes to the base converter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture
            , object value, Type destinationType)
            => (value is string[] && destinationType == typeof(string))
                ? string.Join(Common.Tab.ToString(), (string[])value)
                : base.ConvertTo(context, culture, value, destinationType);
    }

    class ObscureStringConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            => sourceType == typeof(string) ? true : base.CanConvertFrom(context, sourceType);

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            => destinationType == typeof(string) ? true : base.CanConvertTo(context, destinationType);

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture
            , object value, Type destinationType)
        {
            // The value must be a string or null, because it is cast before the destination type
            // is checked.
            string val = (string)value;
            bool getObscure = destinationType == typeof(string);
            if (getObscure)
            {
                // Every conversion to string goes through Common.Obscure, so the grid shows the
                // returned text rather than the stored value.
                return Common.Obscure(val);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Expanding the value into child properties and offering a drop-down are both turned off,
        /// so the grid offers only the converted text.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
            => false;

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            => false;
    }

    class PropertyOrderPairInfo : IComparable
    {
        #region Properties
        /// <summary>
        /// Display order of property
        /// </summary>
        public int Order
        {
            get
            { return order; }
            set
            { order = value; }
        }

        /// <summary>
        /// Name of property name
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        #endregion


        private int order;
        private string name;

        public PropertyOrderPairInfo(string name, int order)
        {
            Order = order;
            Name = name;
        }

        #region IComparable implementation
        /// <summary>
        ///  Compares the current object with another object of the same type.
        /// </summary>
        /// <param name="obj">the object to compare with</param>
        /// <returns>0 if they are equal, < 0 if this is less than object, > 0 if this is greater than object.</returns>
        public int CompareTo(object obj)
        {
            // The argument must be a PropertyOrderPairInfo. Any other type throws
            // InvalidCastException, and null throws NullReferenceException when Order is read.
            PropertyOrderPairInfo info = (PropertyOrderPairInfo)obj;
            // Only the order takes part in the comparison. Two pairs with different names but the
            // same order therefore compare as 0, even though Equals and == report them as
            // different.
            return order.CompareTo(info.Order);
        }
        #endregion

        #region Overrides
        public override bool Equals(object obj)
        {
            if (obj is PropertyOrderPairInfo info)
            {
                // Equality needs both the name and the order to match, unlike CompareTo.
                return (info.Name == name) && (info.Order == order);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // The hash combines the same two fields that Equals compares, so equal pairs get equal
            // hashes. A null Name throws here.
            return Name.GetHashCode() ^ Order.GetHashCode();
        }
        #endregion


        #region Operators
        public static bool operator ==(PropertyOrderPairInfo r1,
           PropertyOrderPairInfo r2)
        {
            // Both operands are read directly, so neither may be null.
            return (r1.Name == r2.Name) && (r1.Order == r2.Order);
        }
        public static bool operator !=(PropertyOrderPairInfo r1,
           PropertyOrderPairInfo r2)
        {
            return !(r1 == r2);
        }
        public static bool operator <(PropertyOrderPairInfo r1,
           PropertyOrderPairInfo r2)
        {
            return r1.CompareTo(r2) < 0;
        }
        public static bool operator >(PropertyOrderPairInfo r1,
           PropertyOrderPairInfo r2)
        {
            return r1.CompareTo(r2) > 0;
        }
        #endregion
    }

    class PropertySortOrderTypeConverter : TypeConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
            => true;

        /// <summary>
        /// If the property's own converter is this type, delegating to it would call this method
        /// again. In that case, and when there is no context or descriptor, the sorting is done
        /// here; otherwise the property's converter supplies the properties.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value
            , System.Attribute[] attributes)
            => (context == null || context.PropertyDescriptor == null || context.PropertyDescriptor.Converter is PropertySortOrderTypeConverter)
                ? SortedProperties(value, attributes)
                : context.PropertyDescriptor.Converter.GetProperties(context, value, attributes);

        /// <summary>
        /// The properties of an object shown on its own (or as a property whose converter is this one), in the order of
        /// their PropertySortOrder.
        /// </summary>
        private static PropertyDescriptorCollection SortedProperties(object value, System.Attribute[] attributes)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, attributes);
            // Properties without the attribute get int.MaxValue and so sort last. OrderBy is
            // stable, so ties keep TypeDescriptor's order. For example, A (order 2), B (no
            // attribute) and C (order 1) become C, A, B.
            string[] order = properties.Cast<PropertyDescriptor>()
                .OrderBy(p => p.Attributes[typeof(PropertySortOrderAttribute)] is PropertySortOrderAttribute ? ((PropertySortOrderAttribute)p.Attributes[typeof(PropertySortOrderAttribute)]).Order : int.MaxValue)
                .Select(p => p.Name).ToArray();
            // Sort takes the names in the given order, which produces the final display order.
            return properties.Sort(order);
        }

    }

    class QuestionListConverter : TypeConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<string> properties = new List<string>();
            // The resource set found for the current culture is read, falling back to parent
            // cultures if there is none. Its entries are sorted by key so the list appears
            // alphabetically.
            foreach (var item in AdministratorText.ResourceManager.GetResourceSet(CultureInfo.CurrentCulture, true, true)
                .OfType<System.Collections.DictionaryEntry>().OrderBy(e => e.Key))
            {
                string key = (string)item.Key;
                // Only keys beginning with "Question" are offered; all other resources are left
                // out.
                if (key.StartsWith("Question"))
                    properties.Add(key);
            }
            return new StandardValuesCollection(properties);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            => true;

        /// <summary>
        /// Exclusive standard values limit the user to choosing from the list rather than typing
        /// free text.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            => true;
	}

    class ShortDateTypeConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            => destinationType == typeof(string) ? true : base.CanConvertTo(context, destinationType);

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture
            , object value, Type destinationType)
            => (destinationType == typeof(string))
                ? ((DateTime)value).ToShortDateString()
                : base.ConvertTo(context, culture, value, destinationType);

    }

    /// <summary>
    /// Converts string arrays to a string or to another string array, and also acts as a formatter
    /// for string.Format.
    /// </summary>
    class StringArrayTypeConverter : TypeConverter, IFormatProvider, ICustomFormatter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            => (destinationType == typeof(string[]) || destinationType == typeof(string))
                ? true
                : base.CanConvertTo(context, destinationType);

        protected object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value
            , Type destinationType, bool sorted, string sep)
        {
            if (value == null)
            {
                return null;
            }
            if (destinationType == typeof(string[]))
            {
                string[] items = (string[])value;
                // Unsorted, the same array instance is returned; sorted, a new array is built with
                // the default string ordering.
                return sorted ? items.OrderBy(o => o).ToArray() : items;
            }
            // Any destination other than string[] gets the joined text. For example {"b","a"} with
            // sorted set and Common.Comma gives "a", then Common.Comma, then "b".
            return string.Join(sep, sorted ? ((string[])value).OrderBy(o => o).ToArray() : (string[])value);
        }

        /// <summary>
        /// The public conversion keeps the array's order and joins with Common.Tab. A value that is
        /// not a string[] throws InvalidCastException.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value
            , Type destinationType)
            => ConvertTo(context, culture, value, destinationType, false, Common.Tab.ToString());

        /// <summary>
        /// Returning itself for ICustomFormatter lets string.Format with this provider route each
        /// argument to Format.
        /// </summary>
        public object GetFormat(Type formatType)
            => formatType == typeof(ICustomFormatter) ? this : null;

        /// <summary>
        /// Any format other than "C", including null, calls the virtual four-argument ConvertTo. A
        /// derived class therefore decides the sorting for that case, as
        /// SortedStringArrayTypeConverter does.
        /// </summary>
        public string Format(string format, object value, IFormatProvider formatProvider)
            // use "C" format to sort and convert to a string
            => (format == "C") ? (string)ConvertTo(null, Common.DefaultCulture, value, typeof(string), true, Common.Comma.ToString())
                : (string)ConvertTo(null, Common.DefaultCulture, value, typeof(string));
    }

    class ToStringOnlyTypeConverter : StringConverter
    {
        /// <summary>
        /// Every source type is refused, so the value can be shown as a string but not parsed back
        /// from one.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            => false;
    }

    class SortedStringArrayTypeConverter : StringArrayTypeConverter
    {
        /// <summary>
        /// Sorts before joining with Common.Tab. Through Format's virtual call, non-"C" formatting
        /// is sorted here too.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value
            , Type destinationType)
            => ConvertTo(context, culture, value, destinationType, true, Common.Tab.ToString());
    }

}
