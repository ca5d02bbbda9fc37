/*
 * Collects the log file path for a batch user import and builds the user, password and log file
 * arguments for its command line. The text box is bound two-way to archiveFilename, the browse
 * button fills it from an open-file dialog limited to the configured log extension, and each text
 * change asks the wizard to refresh its buttons.
 */
namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using ElteLix.Administrator.ConfigurationAssistant;
    using ElteLix.Administrator.Controls.Wizard;
    using ElteLix.Administrator.Properties;

    /// <summary>
    /// Allows the user to specify the location of the log file.
    /// </summary>
    public partial class ArchiveLogFile : WizardPage, IWizardCommandLineOption
    {
        private IContainer components;
        private Button browseButton;
        private TextBox fileName;
        private OpenFileDialog openFileDialog;

        public ArchiveLogFile()
        {
            this.InitializeComponent();

            this.Title = Resources.ArchiveTitle;

            this.HelpFile = "default.htm#Section_3_4_3";

            // The filter label is the default file name without its extension, followed by the
            // pattern; with a default of "userbatch.log" and an extension of ".log" the filter is
            // "userbatch (*.log)|*.log".
            this.openFileDialog.Filter = Path.GetFileNameWithoutExtension(Settings.Default.UserBatchLogDefaultFile) + " (*" + Settings.Default.UserBatchLogExtension + ")|*" + Settings.Default.UserBatchLogExtension;
            this.openFileDialog.FileName = Settings.Default.UserBatchLogDefaultFile;
        }

        public override void DataBinding(WizardDataObject wizardDataObject)
        {
            // data binding support
            UserBatchLoadDataObject dataObjectUBL = (UserBatchLoadDataObject)wizardDataObject;
            this.fileName.DataBindings.Add(new Binding("Text", dataObjectUBL, "archiveFilename", true, DataSourceUpdateMode.OnPropertyChanged));
        }

        public string CommandLineOption()
        {
            // Trailing backslashes are removed before the path is wrapped in quotes, so C:\Logs\
            // becomes "C:\Logs" and the closing quote is not read as an escaped quote.
            string option = "-password \"" + Program.GetInstance().PasswordRaw + "\" -logfile \"" + this.fileName.Text.TrimEnd('\\') + "\"";

            // The user name is quoted only when it holds whitespace: "admin user" gives -user
            // "admin user", while "admin" gives -user admin.
            bool containsSpace = Regex.IsMatch(Program.GetInstance().UserName, @"\s");

            if (containsSpace)
            {
                return ("-user \"" + Program.GetInstance().UserName + "\" " + option);
            }
            else
            {
                return ("-user " + Program.GetInstance().UserName + " " + option);
            }
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            // Only OK copies the chosen path; cancelling leaves the text box as it was.
            if (this.openFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.fileName.Text = this.openFileDialog.FileName;
            }
        }

        private void fileName_TextChanged(object sender, EventArgs e)
        {
            WizardWorkFlowForm wizard = this.ParentWizard;
            // Every edit of the path, typed or chosen through the dialog, makes the wizard refresh
            // its buttons.
            wizard.UpdateFinishButtonVisibility();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
