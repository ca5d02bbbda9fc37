/*
 * Shows ExportViewNameEditControl as a drop-down in the property grid, limits its size to the
 * drop-down area and returns the view the control selected.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ElteLix.Administrator.ContextViews.UITypeEditors;

namespace ElteLix.Administrator.ContextViews.DataExports
{
    public class ExportViewNameEditor : BaseUITypeEditor
    {
        private Panel panel1;

        public ExportViewNameEditor() : base(typeof(ExportViewNameEditControl))
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// The width stays the control's own. The height is capped at half the screen's
        /// working area (the editor service's drop-down has no height of its own), or left as it was when no provider is given.
        /// </summary>
        public override void SetupEntryControl(Control control, ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            ((ExportViewNameEditControl)control).MaximumSize = new Size(((ExportViewNameEditControl)control).Width, provider == null ? ((ExportViewNameEditControl)control).MaximumSize.Height : Screen.FromControl(control).WorkingArea.Height / 2);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public override object Value(Control control, object originalValue)
        {
            if (panel1 == null)
            {
                panel1 = new BaseEditorPanel();
            }

            panel1.Dock = DockStyle.Fill;
            panel1.BackColor = panel1.Parent != null ? panel1.Parent.BackColor : panel1.BackColor;
            var uctrl = (ExportViewNameEditControl)control;
            uctrl.Parent = panel1;
            uctrl.Dock = DockStyle.Fill;
            return uctrl.EditorBoundValue;
        }
    }
}
