using System;
using System.Linq;
using ElteLix.Administrator.ContextViews.TypeConverters;
using System.ComponentModel;
using System.Globalization;

namespace ElteLix.Administrator.ContextViews.ComputerGroups
{
    /// <summary>Type converter for the <see cref="ElteLix.Administrator.ContextViews.ComputerGroups.ComputerGroupPowerOff"/> data object.
    /// </summary>
    public class PowerOffTypeConverter : ListBoxItemTypeConverter<PowerOffItem>
    {
        /// <summary>Determines if the type converter can convert from the source type.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="sourceType">The source type.</param>
        /// <returns>
        /// True if the type converter can convert from the source type, otherwise False.
        /// </returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>Determines if the type converter can convert to the destination type.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="destinationType">The context.</param>
        /// <returns>
        /// True if the type converter can convert to the destination type, otherwise False.
        /// </returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>Converts from the source type to the destination type using the specified context, culture and value.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="value">The value.</param>
        /// <returns>
        /// The converted value.
        /// </returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>Converts from the source type to the destination type using the specified context, culture and value.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="value">The value.</param>
        /// <param name="destinationType">The destination type.</param>
        /// <returns>
        /// The converted value.
        /// </returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>Determines if the object has standard values.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>
        /// True if the object has standard values, otherwise False.
        /// </returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return base.GetStandardValuesSupported(context);
        }

        /// <summary>Gets the standard values collection.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>
        /// The standard values collection.
        /// </returns>
        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return base.GetStandardValues(context);
        }
    }
}
