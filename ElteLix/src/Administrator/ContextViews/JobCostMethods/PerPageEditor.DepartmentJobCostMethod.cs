/*
 * Provides the drop-down property-grid editor for a department's per-page job costs.
 * SetupEntryControl loads the hosted PerPageEditorControl from the edited method's
 * _PerPageJobCosts, and Value later reads the edited result back from that same control.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.Security;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.JobCostMethods
{
    class PerPageEditor : BaseUITypeEditor
    {
        public PerPageEditor()
            : base(typeof(PerPageEditorControl))
        {
        }

        public override bool IsDropDownResizable
        {
            get
            {
                return false;
            }
        }

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Both casts use "as", so a control other than PerPageEditorControl, or a value that is
        /// not a DepartmentPerPageJobCostMethod, ends in a NullReferenceException here.
        /// </summary>
        public override void SetupEntryControl(Control control, ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            PerPageEditorControl juc = control as PerPageEditorControl;
            juc.SetupFromValue((value as DepartmentPerPageJobCostMethod)._PerPageJobCosts);
        }

        /// <summary>
        /// The result comes only from the control's current state; originalValue is ignored, so
        /// cancelled edits must be handled by the base editor.
        /// </summary>
        public override object Value(Control control, object originalValue)
        {
            PerPageEditorControl juc = control as PerPageEditorControl;
            return juc.Value;
        }
    }
}
