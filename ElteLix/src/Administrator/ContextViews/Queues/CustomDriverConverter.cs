using System;
using System.ComponentModel;
using System.Globalization;

namespace ElteLix.Administrator.ContextViews.Queues
{
    /// <summary>Shows a queue's custom driver module by its name and expands it to its properties.</summary>
    internal class CustomDriverConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return value == null ? string.Empty : value.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
