using System;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.UITypeEditors;

namespace ElteLix.Administrator.ContextViews.DataExports
{
    /// <summary>
    /// Provides a Property UITypeEditor for Select All and Unselect All
    /// data selection. The underlying value is a bool array.
    /// </summary>
    public class ExportGroupingEditor : BaseUITypeEditor
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public ExportGroupingEditor() : base(typeof(ExportGroupingEditControl))
        {
        }

        /// <summary>
        /// Returns the edit style. I.e. modeless, direct or modal.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
        }


        /// <summary>
        /// Called by the base class to set up the underlying entry control.
        /// </summary>
        /// <param name="control">The underlying edit control</param>
        /// <param name="context">The context object for the property/component</param>
        /// <param name="provider">The service provider</param>
        /// <param name="value">The current value to edit</param>
        public override void SetupEntryControl(Control control, System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            ExportGroupingEditControl editControl = (ExportGroupingEditControl)control;
            editControl.Value = value ;
        }

        /// <summary>
        /// Called by the base class when we have finished editing to get the
        /// final value from the edit control.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="originalValue"></param>
        /// <returns></returns>
        public override object Value(Control control, object originalValue)
        {
            return ( (ExportGroupingEditControl)control ).Value;
        }

    }
}
