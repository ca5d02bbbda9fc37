/*
 * Edits a plugin list held as a string through a drop-down that hosts a PluginEditorControl. The
 * incoming value seeds the control, and the edited value is read back from it as a comma-separated
 * string. The control's current configuration can be saved separately through SaveConfiguration.
 */
namespace ElteLix.Administrator.ContextViews.Devices
{
    using System;
    using System.Drawing.Design;
    using System.Linq;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using ElteLix.Administrator.ContextViews.UITypeEditors;

    internal class MFDPluginEditor : BaseUITypeEditor
    {
        public MFDPluginEditor()
            : base(typeof(PluginEditorControl))
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override void SetupEntryControl(System.Windows.Forms.Control control, System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            base.SetupEntryControl(control, context, provider, value);
            
            // A value that is not a string reaches LoadPlugins as null.
            var cfg = value as string;
            ((PluginEditorControl)control).LoadPlugins(cfg);
        }

        public override object Value(System.Windows.Forms.Control control, object originalValue)
        {
            // With no plugins chosen, the result is the control's DefaultPlugin rather than an
            // empty comma-separated string.
            return 
                ((PluginEditorControl)control).Plugins().Any() 
                    ? ((PluginEditorControl)control).PluginsCSV 
                    : ((PluginEditorControl)control).DefaultPlugin;
        }

        public override void SaveConfiguration(Control control)
        {
            // A control of any other type is skipped without saving.
            var pluginEditorControl = control as PluginEditorControl;
            if (pluginEditorControl != null)
            {
                pluginEditorControl.SaveCurrentMFDConfiguration();
            }
        }
    }
}
