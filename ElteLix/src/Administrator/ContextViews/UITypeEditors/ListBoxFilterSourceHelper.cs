using System;
using System.ComponentModel;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>
    /// The filter a list editor takes from the object being edited (its filter source) for the list's item type.
    /// </summary>
    public static class ListBoxFilterSourceHelper
    {
        /// <summary>
        /// The source's predicate and description for the list; a predication written for another property's list
        /// (it casts that property's editor, as a cost centre's category filter does) does not filter this one.
        /// </summary>
        public static Func<object, bool> FilterSourcePredicate(IListBoxItemPredication source, ITypeDescriptorContext context, Type listType, out string description)
        {
            description = string.Empty;
            try
            {
                return source.ListBoxItemPredication(context, listType, ref description);
            }
            catch (InvalidCastException e)
            {
                ExceptionLogger.LogException(e);
                description = string.Empty;
                return null;
            }
        }
    }
}
