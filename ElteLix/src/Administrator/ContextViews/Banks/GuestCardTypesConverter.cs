namespace ElteLix.Administrator.ContextViews.Banks
{
	using System;
	using System.ComponentModel;
	using System.Globalization;

	class GuestCardTypesConverter : TypeConverter
	{
		public override bool CanConvertFrom( ITypeDescriptorContext context, Type sourceType )
		{
			return false;
		}

		public override bool CanConvertTo( ITypeDescriptorContext context, Type destinationType )
		{
			return false;
		}

		public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType )
		{
			return base.ConvertTo( context, culture, value, destinationType );
		}

		public override bool GetPropertiesSupported( ITypeDescriptorContext context )
		{
			return false;
		}

		public override bool GetStandardValuesSupported( ITypeDescriptorContext context )
		{
			return false;
		}
	}
}
