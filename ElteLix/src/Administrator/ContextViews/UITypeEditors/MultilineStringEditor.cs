/*
 * Drop-down UI type editor that shows a MultilineEditorControl at a fixed 350 by 150 size.
 * SetupEntryControl turns on multiline carriage returns when the edited property is declared on a
 * direct subclass of DataObject, then hands over to the base setup. Value returns the control's
 * text through EditUtility.ApplyToNull when DoValueUsingControl is set, and otherwise falls back
 * to the base result.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    class MultilineStringEditor : BaseUITypeEditor
    {
        public MultilineStringEditor()
            : base( typeof(MultilineEditorControl) )
        {
        }

        #region Overrides

        #region GetEditStyle override

        /// <summary>
        /// Retrieves the editing style of the System.Drawing.Design.UITypeEditor.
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
        ///   <para>; or None if the object does not support editing. By default, this method returns </para>
        ///   <see cref="T:System.Drawing.Design.UITypeEditorEditStyle" />
        ///   <para>.</para>
        /// </returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// The result ignores context, so every property using this editor opens a drop-down.
			return UITypeEditorEditStyle.DropDown;
        }
        #endregion


        #region SetupEntryControl
        /// <summary>
        /// Ensure that a default property is provided.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="context">The context.</param>
        /// <param name="provider">The provider.</param>
        /// <param name="value">The value.</param>
        public override void SetupEntryControl(Control control, ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            MultilineEditorControl editor = control as MultilineEditorControl;
            // Equal minimum and maximum sizes hold the control at 350 by 150.
            editor.MaximumSize = editor.MinimumSize = new System.Drawing.Size(350, 150);
            
            // context, its Instance and its PropertyDescriptor are used without null checks.
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(context.Instance);
            if (pdc != null)
            {
                // Find the attribute associated with the item value being edited and set the control value for right alignment.
                foreach (PropertyDescriptor pd in pdc)
                {
                    // The test looks only at the edited property's declaring type, not at pd. The
                    // flag is set when that type derives directly from DataObject and the instance
                    // has at least one property; types further down the hierarchy are left as they
                    // are.
                    if (context.PropertyDescriptor.ComponentType.BaseType == typeof(DataObject))
                    {
                        editor.TextBox.EnableMultilineCarriageReturn = true;
                    }
                }
            }
            // Undo runs before the base class setup.
            editor.TextBox.Undo();
            base.SetupEntryControl(control, context, provider, value);       
        }
        #endregion

        #region Value
        /// <summary>
        /// Decipher value type of control. Take latest and update accordingly.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="originalValue"></param>
        /// <returns></returns>
        public override object Value(Control control, object originalValue)
        {
            // DoValueUsingControl comes from the base class.
            if (this.DoValueUsingControl)
            {
                return EditUtility.ApplyToNull(control.Text);
            }

            return base.Value(control, originalValue);
        }
        #endregion
        #endregion
    }
}
