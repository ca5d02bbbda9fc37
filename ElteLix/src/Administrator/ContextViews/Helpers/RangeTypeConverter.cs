namespace ElteLix.Administrator.ContextViews.Helpers
{
    using ElteLix.Administrator.Library;
    using System;
    using System.ComponentModel;
    using System.Globalization;

    internal abstract class RangeTypeConverter : TypeConverter
    {
        protected RangeTypeConverter()
        {
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return (sourceType is IRange);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (destinationType is IRange);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return this.Value((string) value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return ((IRange) value).ToString();
        }

        public abstract object Value(string value);
    }
}
