using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace ElteLix.Administrator.ContextViews
{
    internal static class DataObjectExtensions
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
