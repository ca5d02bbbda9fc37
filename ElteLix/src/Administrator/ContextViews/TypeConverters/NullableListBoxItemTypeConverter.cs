/*
 * Converts a null value to an empty string, so an unset selection shows blank; every other
 * conversion goes to ListBoxItemTypeConverter.
 */
using ElteLix.Administrator.ContextViews.UITypeEditors;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Drawing.Design;
using ElteLix.Administrator.ContextViews.Roles;
using ElteLix.Administrator;



namespace ElteLix.Administrator.ContextViews.TypeConverters
{
	public class NullableListBoxItemTypeConverter<T> : ListBoxItemTypeConverter<T>
		where T : IListBoxItem
	{
		public NullableListBoxItemTypeConverter()
			: base()
		{
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (value == null)
					return string.Empty;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
