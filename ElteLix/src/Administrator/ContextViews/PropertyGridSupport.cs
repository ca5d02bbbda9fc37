/*
 * The pieces the property grid works with beside its own class: the texts of a property and of
 * its information messages, the list editors' keyboard navigation, and the descriptor kinds the
 * grid looks through (merged multi-selection descriptors, category rows, inline editors).
 */
namespace ElteLix.Administrator.ContextViews
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using ElteLix.Administrator.ContextViews.UITypeEditors;

    public static class PropertyControl
    {
        /// <summary>The display name of a property of the data object (its name without an object).</summary>
        public static string Text(string propertyName, DataObject dataObject)
        {
            PropertyDescriptor propertyDescriptor = dataObject == null ? null : TypeDescriptor.GetProperties(dataObject)[propertyName];
            return propertyDescriptor == null ? propertyName : propertyDescriptor.DisplayName;
        }
    }

    /// <summary>
    /// The texts the property grid shows for a data object's properties.
    /// </summary>
    public class DataObjectUIHandler
    {
        private readonly DataObject dataObject;

        public DataObjectUIHandler(DataObject dataObject)
        {
            this.dataObject = dataObject;
        }

        public string PropertyInformation(InformationReason reason, string propertyName)
        {
            return this.dataObject.GetMessage(propertyName, reason);
        }
    }

    /// <summary>
    /// The descriptor of a property shown for several selected objects at once: one descriptor
    /// of each object.
    /// </summary>
    public abstract class MergePropertyDescriptor : PropertyDescriptor
    {
        protected MergePropertyDescriptor(PropertyDescriptor descriptor)
            : base(descriptor)
        {
        }

        public abstract PropertyDescriptorCollection Descriptors { get; }
    }

    public class MergePropertyDescriptorCollection : PropertyDescriptorCollection
    {
        public MergePropertyDescriptorCollection(PropertyDescriptor[] descriptors)
            : base(descriptors)
        {
        }
    }

    /// <summary>
    /// The descriptor of a category row of the grid, which edits no value.
    /// </summary>
    public abstract class CategorizedPropertyDescriptor : PropertyDescriptor
    {
        protected CategorizedPropertyDescriptor(string name)
            : base(name, null)
        {
        }
    }

    public static class RSEditor
    {
        /// <summary>
        /// A property type edited in its grid row rather than in a drop-down editor.
        /// </summary>
        public interface IInlineEditor
        {
        }
    }

    public static class ListEditorNavigation
    {
        /// <summary>
        /// Moves the selected property of the grid to the previous or next value of its list editor.
        /// </summary>
        public static void Navigate(this IListEditorNavigation navigation, System.Windows.Forms.PropertyGrid grid, Keys keys)
        {
            GridItem gridItem = grid.SelectedGridItem;
            if (gridItem == null || gridItem.PropertyDescriptor == null || gridItem.PropertyDescriptor.IsReadOnly)
                return;

            ITypeDescriptorContext context = gridItem as ITypeDescriptorContext;
            object value = gridItem.Value;
            object newValue;
            switch (keys & Keys.KeyCode)
            {
                case Keys.Up:
                    newValue = value == null ? navigation.Last(context) : navigation.Previous(context, value);
                    break;
                case Keys.Down:
                    newValue = value == null ? navigation.First(context) : navigation.Next(context, value);
                    break;
                default:
                    return;
            }

            if (!object.Equals(value, newValue))
            {
                gridItem.PropertyDescriptor.SetValue(grid.SelectedObject, newValue);
                grid.Refresh();
            }
        }
    }
}
