/*
 * Drop-down, resizable UI type editor for DataObject properties whose value is a ConstraintId,
 * shown in a ConstraintsEditorControl. SetupEntryControl reads the property's display name and its
 * DisplayMaxRowMessageAttribute and passes them, with the converted value, to PopulateData. Value
 * later reads ConstraintIdObject back unless the control's Tag records a cancel. Reading
 * ConstraintIdObject reloads both grids of the control, so committing a value runs a database
 * retrieval whenever a ConstraintId is set.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>
    /// Provides a UI Type Editor that displays a user interface combining both an Available items list
    /// and a Selected items list, plus a grouping control, which has a column for each available property
    /// on the list item. Used for cases where the value of a DataObject property is an array of constraints.
    /// </summary>
    class ConstraintsEditor : BaseUITypeEditor
    {
        /// <summary>
        /// Initializes a new instance of the ConstraintsEditor class.
        /// </summary>
        public ConstraintsEditor()
            : base( typeof(ConstraintsEditorControl) )
        {
        }

        #region Overrides

        #region SetupEntryControl
        /// <summary>
        /// ConstraintEditorControl uses a ConstraintId object and needs to know the name of the property describing the constraint.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="context">The context.</param>
        /// <param name="provider">The provider.</param>
        /// <param name="value">The value.</param>
        private static string NameFromDisplayName(ITypeDescriptorContext context)
        {
            return (context == null || context.PropertyDescriptor == null) ? null : context.PropertyDescriptor.DisplayName;
        }

        private static ConstraintId ValueAsConstraintIdObject(object value)
        {
            return value as ConstraintId;
        }

        public override void SetupEntryControl(Control control, ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The control is expected to be a ConstraintsEditorControl; with any other type editor
            // is null and the PopulateData call below fails.
            ConstraintsEditorControl editor = control as ConstraintsEditorControl;
            // When NameFromDisplayName yields null, the Selected list is labelled with the literal
            // Constraint.
            string propertyLabel = NameFromDisplayName(context) ?? "Constraint";
            // Defaults to showing the row-limit warning, so a property without the attribute still
            // gets it.
            bool showMaxRowMessage = true;
            // context itself is used without a check and must not be null; only its
            // PropertyDescriptor may be missing.
            if (context.PropertyDescriptor != null)
            {
                // Attempt to locate the DisplayMaxRowMessageAttribute associated with the property.
                AttributeCollection displayMaxRowMessageCollection = context.PropertyDescriptor.Attributes;
                if (displayMaxRowMessageCollection != null)
                {
                    foreach (Attribute attribute in displayMaxRowMessageCollection)
                    {
                        // DisplayMaxRowMessageAttribute does not allow multiple use, so at most
                        // one match sets the flag.
                        if (attribute is DisplayMaxRowMessageAttribute)
                        {
                            DisplayMaxRowMessageAttribute maxRowAttribute = attribute as DisplayMaxRowMessageAttribute;
                            showMaxRowMessage = maxRowAttribute.Show;
                        }
                    }
                }
            }

            // ValueAsConstraintIdObject converts the raw property value. The grids are not filled
            // here but on the next read of ConstraintIdObject.
            editor.PopulateData(ValueAsConstraintIdObject(value), propertyLabel, showMaxRowMessage);
        }
        #endregion

        #region Value
        /// <summary>
        /// ConstraintsEditorControl holds a ConstraintId object, so we need to return the appropriate value.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="originalValue">The original value.</param>
        /// <returns></returns>
        public override object Value(Control control, object originalValue)
        {
            // A non-null Tag has to be a boxed DialogResult, because it is unboxed directly; any
            // other Tag value throws InvalidCastException.
            ConstraintsEditorControl editor = control as ConstraintsEditorControl;
            // Do not commit the value if the user chose cancel.
            if (control.Tag != null && (DialogResult)control.Tag == DialogResult.Cancel)
            {
                return originalValue;
            }

            // Reading ConstraintIdObject refreshes both grids first and then returns the
            // ConstraintId that PopulateData stored.
            return editor.ConstraintIdObject;
        }
        #endregion

        #region GetEditStyle override
        /// <summary>
        /// Retrieves the editing style of the System.Drawing.Design.UITypeEditor
        /// </summary>
        /// <remarks>
        /// http://msdn.microsoft.com/en-us/library/system.drawing.design.uitypeeditor.geteditstyle(v=VS.90).aspx
        /// </remarks>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that indicates the context in which the editing style is required.</param>
        /// <returns>
        ///   <para>Modal if the editor requires borders and shows a modal window, such as the </para>
        ///   <see cref="T:System.Drawing.Design.UITypeEditorEditStyle" />
        ///   <para> editor; DropDown if the editor requires a drop-down region opened from a small button, such as the </para>
        ///   <see cref="T:System.Windows.Forms.Design.DataSourceListEditor" />
        ///   <para>; or None if the object does not support editing. By default, this method returns UITypeEditorEditStyle.None.</para>
        /// </returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // The result ignores context, so every property using this editor opens a drop-down.
            return UITypeEditorEditStyle.DropDown;
        }
        #endregion

        #region IsDropDownResizable override
        /// <summary>
        /// If our class implements GetEditStyle to return UITypeEditorEditStyle.DropDown then we are a drop-down type of editor
        /// and so we may indicate whether or not the drop-down control can be resized by the user.
        /// </summary>
        /// <remarks>
        /// http://msdn.microsoft.com/en-us/library/system.drawing.design.uitypeeditor.isdropdownresizable(v=VS.90).aspx
        /// </remarks>
        /// <remarks>This returns true since it is easier to work with a resizable window.
        /// </remarks>
        public override bool IsDropDownResizable
        {
            get
            {
                return true;
            }
        }
        #endregion
        #endregion
    }
}
