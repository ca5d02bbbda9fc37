using System;
using System.ComponentModel;
using System.Linq;
using ElteLix.Administrator.ContextViews.UITypeEditors;

namespace ElteLix.Administrator.ContextViews
{
    /// <summary>
    /// Policies of a data object that is being created. The properties they act on are its own (not the management zone
    /// every data object has) whose value is chosen from the console's list of other data objects (their type is a list
    /// item): which of those items fit is not known before the object exists.
    /// </summary>
    public static class HidePropertiesPolicy
    {
        /// <summary>Hides the object's list-item properties while it is new (until it is stored).</summary>
        public static void SetHidePropertiesWhenCreated(DataObject dataObject, bool hide)
        {
            foreach (DataObjectPropertyBehaviour behaviour in CreationPolicy.ListItemProperties(dataObject))
                behaviour.HiddenWhile = hide ? () => dataObject.IsNew : (Func<bool>)null;
        }
    }

    public static class RemoveEntryAttributesPolicy
    {
        /// <summary>Asks no value on entry for the object's list-item properties: a new object does not show them.</summary>
        public static void SetRemoveEntryAttributesWhenCreated(DataObject dataObject, bool remove)
        {
            if (remove && dataObject.IsNew)
                foreach (DataObjectPropertyBehaviour behaviour in CreationPolicy.ListItemProperties(dataObject))
                    behaviour.IsMandatory = false;
        }
    }

    internal static class CreationPolicy
    {
        internal static DataObjectPropertyBehaviour[] ListItemProperties(DataObject dataObject)
        {
            return TypeDescriptor.GetProperties(dataObject.GetType()).Cast<PropertyDescriptor>()
                .Where(p => p.IsBrowsable && p.ComponentType != typeof(DataObject) && typeof(IListBoxItem).IsAssignableFrom(p.PropertyType))
                .Select(p => dataObject.GetPropertyBehaviour(p.Name)).ToArray();
        }
    }
}
