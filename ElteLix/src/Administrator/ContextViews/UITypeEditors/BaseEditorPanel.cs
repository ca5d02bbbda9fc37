using System.Drawing;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>
    /// The panel an editor keeps its entry control in once the drop-down has closed. It stands in a holder of the
    /// drop-down's colour, which the editor gives it.
    /// </summary>
    public class BaseEditorPanel : Panel
    {
        public BaseEditorPanel()
        {
            Parent = new ContainerControl { BackColor = SystemColors.Window };
        }
    }
}
