using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using ElteLix.Administrator.Controls;
using System.Linq;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Uniprint.Logging;
using System.Collections;        

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>
    /// UiTypeEditor subclass that serves as the interchangeable information store between various
    /// <see cref="DataObject">DataObject</see> model class(es) and <see cref="PriorityEditControl"/>
    /// </summary>
    internal class PriorityEditor : BaseUITypeEditor
    {
        public PriorityEditor() : base(typeof(PriorityEditControl))
        { }

        /// <summary>
        /// Easy overriddable method that returns <code>UITypeEditorEditStyle.DropDown</code>
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
        
        /// <summary>
        /// Overriden toggle to allow default resizing of control when in DropDown state.
        /// </summary>
        public override Boolean IsDropDownResizable
        {
            get { return true; }
        }

        /// <summary>
        /// Overriden method that configures the control to use datasource provided by the underlying
        /// DataObject's property.
        /// </summary>
        /// <param name="control">the editor's dropdown control</param>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value">the object representation of the  underlying data source</param>
        public override void SetupEntryControl(Control control, ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            PriorityEditControl updatedControl = (PriorityEditControl)control;
            IList<IListBoxItem> items = value as IList<IListBoxItem>;
            if (items != null)
            {
                updatedControl.PopulateData(items, items.Select(PriorityEditControl.IsValid).ToList());
            }
        }

        /// <summary>
        /// Overriden method that serves as the method for retrieving the current value of this control
        /// </summary>
        /// <param name="control">The dropdown control retrieved from the associated UiEditors UiEditorService</param>
        /// <param name="originalValue">The value before editing</param>
        /// <returns>The new value to be associated with the overriding TypeDescriptor class</returns>
        public override Object Value(Control control, Object originalValue)
        {
            PriorityEditControl updatedControl = (PriorityEditControl) control;
            originalValue = updatedControl.RetrieveData();
            return originalValue;
        }
    }
}
