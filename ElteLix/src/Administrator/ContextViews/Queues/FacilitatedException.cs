using System.Windows.Forms;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.Queues
{
    /// <summary>The messages the queue tells the administrator while it is edited.</summary>
    internal static class FacilitatedException
    {
        public static void ShowInformation(string caption, string text)
        {
            MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>Shows the error numbered code of the source (text of the key "source.Error.code") about the item.</summary>
        public static void ShowError(IWin32Window owner, string source, int code, object item)
        {
            string text = SR.GetString(source + ".Error." + code) + (item == null ? string.Empty : ": " + item);
            MessageBox.Show(owner, text, source, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
