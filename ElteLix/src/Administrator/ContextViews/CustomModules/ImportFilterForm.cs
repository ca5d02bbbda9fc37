/*
 * The import dialog of ModuleFilenameEditor (a path box, a browse button, OK and Cancel; FormValue is the
 * chosen file) and the folder that module packages are looked up under.
 */
using System.IO;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.CustomModules
{
    internal class ImportFilterForm : Form
    {
        private readonly TextBox path = new TextBox { Dock = DockStyle.Top };

        public ImportFilterForm()
        {
            this.Text = ModuleFilenameEditor.MsgBoxTitle;
            this.Height = 140;
            Button browse = new Button { Text = "...", Dock = DockStyle.Top };
            browse.Click += delegate
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        this.path.Text = dialog.FileName;
                }
            };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            this.Controls.AddRange(new Control[] { ok, cancel, browse, this.path });
            this.AcceptButton = ok;
            this.CancelButton = cancel;
        }

        public string FormValue
        {
            get { return this.path.Text; }
        }
    }

    internal static class Utils
    {
        /// <summary>The folder of the scripts and packages: the console's install folder.</summary>
        public static string MakePathToScriptsAndPackagesFolder()
        {
            return Path.GetFullPath(Application.ProgramInstallPath_);
        }
    }
}
