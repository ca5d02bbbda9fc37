/*
 * An expandable converter that always reports property support and returns the base class's
 * property list unchanged.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace ElteLix.Administrator.ContextViews.TypeConverters
{
    class PropertySortOrderExpandableObjectConverter : ExpandableObjectConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return base.GetProperties(context, value, attributes);
        }
    }
}
