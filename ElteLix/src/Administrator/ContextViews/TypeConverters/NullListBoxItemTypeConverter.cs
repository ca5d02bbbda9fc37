/*
 * Shows a null value as a caption instead of blank text. When the property carries a
 * NullListBoxtItemTextAttribute, its ResourceString is used; otherwise the translated "<Any>"
 * text. Non-null values and non-string targets go to the base converter.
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
	internal class NullListBoxItemTypeConverter<T> : NullableListBoxItemTypeConverter<T>
		where T : IListBoxItem
	{
		public NullListBoxItemTypeConverter() : base()
		{
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (value == null)
				{
					// Without a context or property descriptor there is no attribute to read, so
					// the default caption is returned.
					if (context != null)
						if (context.PropertyDescriptor != null)
						{
							NullListBoxtItemTextAttribute attribute = context.PropertyDescriptor.Attributes[typeof(NullListBoxtItemTextAttribute)] as NullListBoxtItemTextAttribute;
							if (attribute != null)
								return attribute.ResourceString;
						}
					return I18N.GetText("<Any>");
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

	}
}
