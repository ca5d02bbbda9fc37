/*
 * Shows a collapsed rate break collection as its first RateBreak followed by an ellipsis, such as
 * 5..., and leaves expansion and every other conversion to the base converter.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using ElteLix.Administrator.ContextViews.TypeConverters;

namespace ElteLix.Administrator.ContextViews.DiscountRates
{
    class DiscountRateBreakCollectionConverter : PropertySortOrderExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            // With no breaks, FirstOrDefault gives null and the text is just the ellipsis. When
            // the breaks went in through Add, the first one is the lowest.
            if (value is DiscountRateBreakCollection)
                return ((DiscountRateBreakCollection)value).Cast<DiscountRateBreak>().Select(o => o.RateBreak).FirstOrDefault() + "...";

            return base.ConvertTo(context, culture, value, destType);
        }
    }
}
