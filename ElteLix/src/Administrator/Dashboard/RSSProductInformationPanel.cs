using System.Windows.Forms;

namespace ElteLix.Administrator.Dashboard
{
    /// <summary>The panel's title box and the news viewer it shows below it.</summary>
    public partial class RSSProductInformationPanel
    {
        private RSSViewer viewer;

        /// <summary>The panel's title line.</summary>
        public readonly TextBox textBox = new TextBox { ReadOnly = true, BorderStyle = BorderStyle.None, Dock = DockStyle.Top };

        /// <summary>The news viewer shown in the panel.</summary>
        public RSSViewer Viewer
        {
            get { return viewer; }
            set {
                if (viewer != null)
                    ContentsPanel.Controls.Remove(viewer);
                viewer = value;
                if (viewer != null) {
                    if (!ContentsPanel.Controls.Contains(textBox))
                        ContentsPanel.Controls.Add(textBox);
                    textBox.Text = ButtonText;
                    ContentsPanel.Controls.Add(viewer);
                }
            }
        }
    }
}
