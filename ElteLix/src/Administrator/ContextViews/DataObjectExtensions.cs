using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace ElteLix.Administrator.ContextViews
{
    internal static partial class DataObjectExtensions
    {
        /// <summary>
        /// Turns off PropertyChangeEvents and applies the actions in applyBulkChanges
        /// </summary>
        /// <param name="applyBulkChanges">The function to user for populating the object</param>
        public static void ApplyBulkChanges<TObject>(this TObject obj, Action<TObject> applyBulkChanges) where TObject: DataObject
        {
            try
            {
                obj.SuspendPropertyEvents();
                applyBulkChanges(obj);
            }
            finally
            {
                obj.ResumePropertyEvents();
            }
        }

        /// <summary>The value of a data row's column as T; default(T) for a null value.</summary>
        public static T GetDataRowValue<T>(this object value)
        {
            if (value == null || value == DBNull.Value)
                return default(T);
            if (!(value is T) && typeof(T).IsEnum)
                return (T)Enum.ToObject(typeof(T), value);
            return value is T ? (T)value : (T)Convert.ChangeType(value, typeof(T));
        }

        /// <summary>Shows or hides the property (of a data object's descriptor) in the property grid.</summary>
        public static void SetIsBrowsable(this PropertyDescriptor propertyDescriptor, bool browsable)
        {
            var dataObjectPropertyDescriptor = propertyDescriptor as DataObjectPropertyDescriptor;
            if (dataObjectPropertyDescriptor != null && dataObjectPropertyDescriptor.PropertyBehaviour != null)
                dataObjectPropertyDescriptor.PropertyBehaviour.IsHidden = !browsable;
        }

        /// <summary>Shows or hides the property of the data object in the property grid.</summary>
        public static void SetIsBrowsable(this PropertyDescriptor propertyDescriptor, object component, bool browsable)
        {
            var dataObject = component as DataObject;
            if (dataObject != null)
                dataObject.GetPropertyBehaviour(propertyDescriptor.Name).IsHidden = !browsable;
            else
                propertyDescriptor.SetIsBrowsable(browsable);
        }

        /// <summary>Makes the property of the data object read-only (or writable) in the property grid.</summary>
        public static void SetIsReadOnly(this PropertyDescriptor propertyDescriptor, object component, bool readOnly)
        {
            var dataObject = component as DataObject;
            var dataObjectPropertyDescriptor = propertyDescriptor as DataObjectPropertyDescriptor;
            if (dataObject != null)
                dataObject.GetPropertyBehaviour(propertyDescriptor.Name).IsReadOnly = readOnly;
            else if (dataObjectPropertyDescriptor != null && dataObjectPropertyDescriptor.PropertyBehaviour != null)
                dataObjectPropertyDescriptor.PropertyBehaviour.IsReadOnly = readOnly;
        }

        /// <summary>Sets the value the property of a data object's descriptor starts with and is reset to.</summary>
        public static void SetDefaultValue(this PropertyDescriptor propertyDescriptor, object defaultValue)
        {
            var dataObjectPropertyDescriptor = propertyDescriptor as DataObjectPropertyDescriptor;
            if (dataObjectPropertyDescriptor != null && dataObjectPropertyDescriptor.PropertyBehaviour != null)
                dataObjectPropertyDescriptor.PropertyBehaviour.DefaultValue = defaultValue;
        }

        /// <summary>Tells the data object that owns the grid item's property that the property's value changed.</summary>
        public static void NotifyParentChange(this System.Windows.Forms.GridItem gridItem)
        {
            if (gridItem == null || gridItem.PropertyDescriptor == null)
                return;
            System.Windows.Forms.GridItem owner = gridItem.Parent;
            while (owner != null && owner.GridItemType == System.Windows.Forms.GridItemType.Category)
                owner = owner.Parent;
            var dataObject = owner == null ? null : owner.Value as DataObject;
            if (dataObject != null)
                dataObject.OnPropertyChanged(gridItem.PropertyDescriptor.Name);
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> items)
        {
            return items == null || !items.Any();
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
                action(item);
        }

        /// <summary>The texts joined by the separator.</summary>
        public static string Concatenate(this IEnumerable<string> items, string separator)
        {
            return string.Join(separator, items);
        }

        public static bool IsEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool NotIn<T>(this T value, IEnumerable<T> values)
        {
            return !values.Contains(value);
        }

        /// <summary>
        /// The custom property of the given name.
        /// </summary>
        public static DataObjectCustomProperty Find(this List<DataObjectCustomProperty> customProperties, string name, bool ignoreCase)
        {
            return customProperties == null ? null : customProperties.FirstOrDefault(cp => string.Compare(cp.Name, name, ignoreCase) == 0);
        }

        /// <summary>
        /// The value of the properties of this type that the objects hold as T (the resource's reference id).
        /// </summary>
        public static T GetValue<T>(this Security.ResourceObject resourceObject)
        {
            return (T)Convert.ChangeType(resourceObject.ReferenceId ?? 0, typeof(T));
        }
    }

    /// <summary>
    /// The attributes of a custom property, found and changed as those of a property descriptor.
    /// </summary>
    internal static class PropertyDescriptorExtensions
    {
        public static T GetAttribute<T>(DataObjectCustomProperty customProperty, bool inherit) where T : Attribute
        {
            return customProperty == null ? null : customProperty.Attributes.OfType<T>().LastOrDefault();
        }

        /// <summary>
        /// A property that is read-only to the user is not browsable.
        /// </summary>
        public static void SetReadOnly(this BrowsableAttribute browsableAttribute, bool readOnly)
        {
            typeof(BrowsableAttribute).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).First(field => field.FieldType == typeof(bool)).SetValue(browsableAttribute, !readOnly);
        }
    }
}
