using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace ElteLix.Administrator.ContextViews.AccessTimes
{
    /// <summary>
    /// Converts a schedule to and from its text: the blocks as "day,start,end", separated by ';'
    /// (the form the TimeTable column holds).
    /// </summary>
    public class AccessTimeBlockListConverter : TypeConverter
    {
        public AccessTimeBlockListConverter()
        {
        }

        /// <summary>The form DataObject.Populate creates, handing in the data object's type.</summary>
        public AccessTimeBlockListConverter(Type dataObjectType)
        {
        }

        /// <summary>The converter, for string conversions.</summary>
        public TypeConverter UseString()
        {
            return this;
        }

        public string Formatter(AccessTimeBlockList list)
        {
            return string.Join(";", list.Select(block => block.ToString()));
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text == null)
                return base.ConvertFrom(context, culture, value);
            List<AccessTimeBlock> blocks = text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(part => part.Split(',').Select(n => int.Parse(n.Trim(), CultureInfo.InvariantCulture)).ToArray())
                .Select(n => new AccessTimeBlock(n[0], n[1], n[2])).ToList();
            return new AccessTimeBlockList(blocks);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is AccessTimeBlockList)
                return this.Formatter((AccessTimeBlockList)value);
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
