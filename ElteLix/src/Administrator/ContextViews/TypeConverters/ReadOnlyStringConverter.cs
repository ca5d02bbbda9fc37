/*
 * Refuses conversion from every type, so a property grid will not accept typed text.
 */
using System;
using System.ComponentModel;

namespace ElteLix.Administrator.ContextViews.TypeConverters
{
	class ReadOnlyStringConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return false;
		}
	}
}
