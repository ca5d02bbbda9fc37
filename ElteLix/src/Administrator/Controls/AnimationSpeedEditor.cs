/*
 * Provides a drop-down property-grid editor for AnimationSpeed values. EditValue fills a list box
 * with one localized caption per speed, preselects the entry matching the current property value,
 * shows the list through the editor service and turns the chosen row index back into an
 * AnimationSpeed. The MouseUp handler closes the drop-down. Because the row index stands directly
 * for the enum value, item order must match the enum's numeric order.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ElteLix.Administrator.Controls
{
    public class AnimationSpeedEditor : UITypeEditor
    {
        public ListBox lstValues;
        public IWindowsFormsEditorService wfes;

        public AnimationSpeedEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)

        {
            // The local copy is read after the drop-down closes, because the MouseUp handler sets
            // the field to null.
            ListBox listBox = lstValues = new ListBox();
            lstValues.Items.Add(Resource.AnimationSpeedNone);
            lstValues.Items.Add(Resource.AnimationSpeedSlow);
            lstValues.Items.Add(Resource.AnimationSpeedMedium);
            lstValues.Items.Add(Resource.AnimationSpeedFayre);

            for (int i = 0; i < lstValues.Items.Count; i++)
                if (context.PropertyDescriptor.GetValue(context.Instance).Equals((AnimationSpeed)i))
                    lstValues.SelectedIndex = i;

            wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            if (wfes != null)
            {
                lstValues.MouseUp += new MouseEventHandler(lstValues_MouseUp);
                wfes.DropDownControl(lstValues);
                if (listBox.SelectedIndex == -1)
                    return value;
                else
                    return (AnimationSpeed)listBox.SelectedIndex;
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
}
