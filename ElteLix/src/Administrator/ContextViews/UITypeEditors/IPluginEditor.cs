/*
 * Internal contract for an editor that holds an id and reports its plugin type.
 */
namespace ElteLix.Administrator.ContextViews.UITypeEditors {
    using System.Windows.Forms;
    using System.Drawing.Design;

    interface IPluginEditor {
        int Id { get; set; }
        PluginEditorControl.PluginTypes PluginType { get; }
    }
}
