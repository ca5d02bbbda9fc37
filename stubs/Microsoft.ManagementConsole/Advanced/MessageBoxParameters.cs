// Stand-in for MMC 3.0's library (Microsoft.ManagementConsole.Advanced): the settings of a console message box.
using System.Windows.Forms;

namespace Microsoft.ManagementConsole.Advanced
{
    public class MessageBoxParameters
    {
        public string Caption { get; set; }

        public string Text { get; set; }

        public MessageBoxButtons Buttons { get; set; }

        public MessageBoxIcon Icon { get; set; }

        /// <summary>The window the box is shown over.</summary>
        public IWin32Window Owner { get; set; }
    }
}
