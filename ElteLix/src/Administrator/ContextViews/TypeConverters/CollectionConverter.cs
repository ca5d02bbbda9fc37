/*
 * A display-only converter that shows a collection as its item count followed by a localized
 * singular or plural word. It never converts from another type, and it offers neither
 * sub-properties nor standard values.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.TypeConverters
{
    /// <summary>
    /// Converts an ICollection to its string representation.
    /// </summary>
    class CollectionConverter : TypeConverter
    {
        #region Constructors

        public CollectionConverter() { }

        #endregion //Constructors

        #region Overrides

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (destinationType == typeof(string));
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // For example, three items give "3-" plus PluralEncloser, and one item gives "1-" plus
            // SingularEncloser. An empty collection counts as plural. The destination type is not
            // checked.
            if (value is ICollection){
                ICollection collection = (ICollection)value;
                return collection.Count.ToString() + "-" + ((collection.Count == 1) ? SR.SingularEncloser : SR.PluralEncloser);

            }
            else if (value == null)
            {
                // A null value shows as an empty string, while any other value that is not a
                // collection throws NotSupportedException.
                return "";
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returning false keeps the property grid from expanding the collection.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        #endregion //Overrides
    }
}
