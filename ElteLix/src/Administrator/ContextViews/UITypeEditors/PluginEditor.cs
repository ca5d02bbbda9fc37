using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using ElteLix.Administrator.Controls;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>
    /// UiTypeEditor that lets the user assign scripts to plugin events through a <see cref="PluginEditorControl"/>.
    /// </summary>
    internal class PluginEditor : BaseUITypeEditor
    {
        public PluginEditor() : base(typeof(PluginEditorControl))
        { }

        /// <summary>
        /// Returns <code>UITypeEditorEditStyle.DropDown</code>
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Loads the scripts and event bindings into the editor's control.
        /// </summary>
        public override void SetupEntryControl(Control control, ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            PluginEditorControl pluginControl = (PluginEditorControl)control;
            pluginControl.Initialize();
        }

        /// <summary>
        /// Returns the value associated with the editor's control.
        /// </summary>
        public override Object Value(Control control, Object originalValue)
        {
            return originalValue;
        }

        /// <summary>
        /// Saves the plugin configuration held by the editor's control.
        /// </summary>
        public override void SaveConfiguration(Control control)
        {
            PluginEditorControl pluginControl = (PluginEditorControl)control;
            pluginControl.SavePluginConfiguration();
        }
    }
}
