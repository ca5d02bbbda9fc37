using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.ContextViews.AccessTimes;

namespace ElteLix.Administrator.ContextViews.AccessTimes
{
    /// <summary>
    /// Provides the property editor for <see cref="AccessTimeBlockList"/> values.
    /// </summary>
    class AccessTimeEditor : BaseUITypeEditor
    {
        public AccessTimeEditor()
            : base(typeof(AccessTimeEditorControl))
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override void SetupEntryControl(Control control, ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            Debug.Assert(control != null && control.GetType() == ControlType);

            AccessTimeEditorControl editorControl = (AccessTimeEditorControl)control;

            editorControl.PopulateData(value != null ? (AccessTimeBlockList)value : new AccessTimeBlockList(new List<AccessTimeBlock>()));

        }

        public override object Value(Control control, object originalValue)
        {
            AccessTimeEditorControl editorControl = (AccessTimeEditorControl)control;

            return new AccessTimeBlockList(editorControl.GetAccessTimeBlockList());
        }


    }
}
