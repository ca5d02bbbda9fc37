/*
 * Supplies a drop-down property-grid editor for HotTrackStyle. It lists one localized caption per
 * style, preselects the current one and returns the chosen row index cast back to HotTrackStyle,
 * so list order must match the enum's numeric order. Also defines CollapsablePanelEventArgs, an
 * immutable event argument that carries whether a panel is expanded.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ElteLix.Administrator.Controls
{
    public class HotTrackStyleEditor : UITypeEditor
    {
        public ListBox lstValues;
        public IWindowsFormsEditorService wfes;

        public HotTrackStyleEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)

        {
            // The MouseUp handler that closes the drop-down sets the field to null, so the result
            // is read through this local.
            ListBox listBox = lstValues = new ListBox();
            lstValues.Items.Add(Resource.HotTrackStyleNone);
            lstValues.Items.Add(Resource.HotTrackStyleBorder);
            lstValues.Items.Add(Resource.HotTrackStyleText);

            for (int i = 0; i < lstValues.Items.Count; i++)
                if (context.PropertyDescriptor.GetValue(context.Instance).Equals((HotTrackStyle)i))
                    lstValues.SelectedIndex = i;

            wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            if (wfes != null)
            {
                lstValues.MouseUp += new MouseEventHandler(lstValues_MouseUp);
                // DropDownControl blocks until the drop-down closes. A selection of -1 means
                // nothing was chosen, and the original value is kept.
                wfes.DropDownControl(lstValues);
                if (listBox.SelectedIndex == -1)
                    return value;
                else
                    return (HotTrackStyle)listBox.SelectedIndex;
            }
            return value;
        }

        private void lstValues_MouseUp(object sender, MouseEventArgs e)
        {
            wfes.CloseDropDown();
            lstValues.MouseUp -= new MouseEventHandler(lstValues_MouseUp);
            lstValues = null;
        }
    }

    public class CollapsablePanelEventArgs : EventArgs
    {
        private bool expanded;

        public CollapsablePanelEventArgs(bool expanded)
        {
            this.expanded = expanded;
        }

        public bool PanelExpanded { get { return this.expanded; } }
    }
}
