using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using ElteLix.Administrator.ContextViews.UITypeEditors;

namespace ElteLix.Administrator.ContextViews.TypeConverters
{
	/// <summary>Type Converter for converting members to the specific string representations that will be used for Display purposes.
    /// <see cref="ListBoxItemTypeConverter{T}"/>, <see cref="Branches.BranchTypeConverter"/>, <see cref="ComputerTypes.ComputerTypeTypeConverter"/>, 
    /// <see cref="ComputerGroups.ComputerGroupTypeConverter"/>, <see cref="MercuryGroups.MercuryGroupTypeConverter"/>
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ListBoxItemTypeConverter<T> : TypeConverter, IFormatProvider, ICustomFormatter
        where T : IListBoxItem
    {
        /// <summary>Get the virtual display member name of the <see cref="ListBoxAttribute"/> on the type converter.
        /// </summary>
        /// <remarks>
        /// Override this member to return the name of the member on the type converter that should be displayed for indevidual items.
        /// By default, this will return the name of the member corresponding to the <see cref="T"/> type.
        /// </remarks>
        public virtual string DisplayMember
        {
            get { return typeof(T).Name; }
        }

        /// <summary>Determine if the type converter can convert to the type.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="destinationType">The destination type.</param>
        /// <returns><c>True</c>if the type converter can convert to the type, otherwise <c>False</c>.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>Convert the value to the destination type.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="value">The value.</param>
        /// <param name="destinationType">Type of the destination.</param>
        /// <returns>The converted value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null)
            {
                if (context != null)
                {
                    // protect against multiple selected items
                    if (context.Instance is Array)
                    {
                        object item = null;
                        for (int i = 0; i < ((object[])context.Instance).Length; i++)
                        {
                            PropertyDescriptorCollection p = TypeDescriptor.GetProperties(((object[])context.Instance)[i]);
                            PropertyDescriptor sp = p.Find(context.PropertyDescriptor.Name, true);
                            object val = sp.GetValue(((object[])context.Instance)[i]);
                            if (item != null && val != item)
                            {
                                item = null;
                                break;
                            }
                            else
                            {
                                item = val;
                            }
                        }

                        if (item == null)
                        {
                            return string.Empty;
                        }
                        else
                        {
                            value = item;
                        }
                    }
                }

                string displayMember = DisplayMember;
                if (context != null && context.PropertyDescriptor != null)
                {
                    ListBoxAttribute attribute = context.PropertyDescriptor.Attributes[typeof(ListBoxAttribute)] as ListBoxAttribute;
                    if (attribute != null)
                    {
                        displayMember = attribute.DisplayMember;
                    }
                }

                string result = StringValue(displayMember, value);
                if (string.IsNullOrEmpty(result))
                {
                    result = NullItemText(context);
                }

                return result;
            }
            else
            {
                if (destinationType == typeof(string) && value == null)
                {
                    return NullItemText(context);
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>Determine if the type converter can convert from the type.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="sourceType">The source type.</param>
        /// <returns><c>True</c>if the type converter can convert from the type, otherwise <c>False</c>.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        /// <summary>Get the string representation for a null item in the Listbox.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>The string representation for the null item in the listbox.</returns>
        private string NullItemText(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                if (context.PropertyDescriptor != null)
                {
                    NullListBoxtItemTextAttribute nullText = context.PropertyDescriptor.Attributes[typeof(NullListBoxtItemTextAttribute)] as NullListBoxtItemTextAttribute;
                    if (nullText != null)
                    {
                        return nullText.ResourceString;
                    }

                    DataObject dataObject = context.Instance as DataObject;
                    if (context.Instance is Array)
                    {
                        dataObject = ((object[])context.Instance)[0] as DataObject;
                    }

                    if (dataObject != null)
                    {
                        string rootName = string.Format("**{0}**", dataObject.SRRootName);
                        string nullStringValue = ElteLix.Administrator.StringResources.StringResources.Instance.GetString(rootName + "." + context.PropertyDescriptor.Name, "{<null>}");
                        if (nullStringValue != rootName)
                        {
                            return nullStringValue;
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>Get the string representation of the value.
        /// </summary>
        /// <param name="propertyInfo">The display property.</param>
        /// <param name="displayMember">The display member name, if the value is null.</param>
        /// <param name="value">The value.</param>
        /// <returns>The string value.</returns>
        private string StringValue(PropertyInfo propertyInfo, string displayMember, object value)
        {
            if (propertyInfo != null)
            {
                return propertyInfo.GetValue(value, null).ToString();
            }

            switch (displayMember)
            {
                case "Name":
                    return ((IListBoxItem)value).Name;
                case "Display":
                    return ((IListBoxItem)value).ListBoxDisplayName;
                default:
                    if (value != null)
                    {
                        return value.ToString();
                    }
                    break;
            }

            return string.Empty;
        }

        /// <summary>Get the string representation of the value.
        /// </summary>
        /// <param name="displayMember">The display member name.</param>
        /// <param name="value">The value.</param>
        /// <returns>The string value.</returns>
        private string StringValue(string displayMember, object value)
        {
            if (value is IListBoxItem)
            {
                PropertyInfo propertyInfo = value.GetType().GetProperty(displayMember, BindingFlags.Public | BindingFlags.IgnoreCase | BindingFlags.Instance);

                return StringValue(propertyInfo, displayMember, value);
            }
            else
            {
                if (value.GetType() == typeof(List<IListBoxItem>))
                {
                    List<IListBoxItem> items = value as List<IListBoxItem>;
                    if (items.Count >= 1)
                    {
                        PropertyInfo propertyInfo = items[0].GetType().GetProperty(displayMember, BindingFlags.Public | BindingFlags.IgnoreCase | BindingFlags.Instance);

                        string[] stringItems = items.Select(item => StringValue(propertyInfo, displayMember, item)).ToArray();
                        return string.Format("-{0}-", OrderedItem(stringItems.Cast<string>()).ToArray());
                    }
                }

                if (value is string)
                {
                    return value as string;
                }
            }

            return string.Empty;
        }

        /// <summary>Method to customize the item sorting in the list.
        /// </summary>
        /// <param name="items">Non-ordered items.</param>
        /// <returns>Ordered items.</returns>
        protected virtual IEnumerable<string> OrderedItem(IEnumerable<string> items)
        {
            return items.OrderBy(i => i);
        }

        /// <summary>Get the specified type format.
        /// </summary>
        /// <param name="formatType">Type for which to retrieve the format.</param>
        /// <returns>The format.</returns>
        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
            {
                return this;
            }
            else
            {
                return null;
            }
        }

        /// <summary>Formats the specified value using the specified format and format provider.
        /// </summary>
        /// <param name="format">A standard or custom formatting string that represents the format of this value.-or- null to use the default format defined for the type of the value.</param>
        /// <param name="value">The String representation of the specified value formatted as specified by the format and provider parameters.</param>
        /// <param name="formatProvider">An <see cref="IFormatProvider"/> that supplies culture-specific formatting information.-or- null to use the <see cref="CultureInfo"/> object for the current culture of the most-nested Visual Basic thread.</param>
        /// <returns>The string value.</returns>
        public string Format(string format, object value, IFormatProvider formatProvider)
        {
            return StringValue(DisplayMember, value);
        }
    }
}
