/*
 * Wizard page for picking the CSV or text file of users. The file name box is read-only and only
 * filled through Browse. The page starts invalid, and IsValid accepts it only once the named file
 * exists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace ElteLix.Administrator.Wizards.UserBatchLoad {
    public partial class UserListAsciiTextFile : Controls.Wizard.WizardPage, IWizardCommandLineOption {
        public UserListAsciiTextFile() {
            InitializeComponent();
            Text = "Create User List From Ascii Text File";
            LabelText = "See help for additional information.";
            helpTopic = "pqh1010.htm#1060";
            // The file dialog opens in the user's Documents folder.
            openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            
          }

        public override void DataBinding(Controls.Wizard.WizardDataObject wizardDataObject) {
            UserBatchLoadDataObject userDataObject = (UserBatchLoadDataObject)wizardDataObject;
            // The text box is bound to AsciiFile, and the page is marked invalid until a file is
            // chosen.
            fileName.DataBindings.Add("text", userDataObject, "AsciiFile");
            userDataObject.SetPageValid(this, false);
        }

        #region IWizardCommandLineOption Members
        public string CommandLineOption() {
            return "";
        }
        #endregion

        #region  // Browse button; user selects an ASCII or CSV file
        private void browseButton_Click(object sender, EventArgs e) {
            // Only an OK result changes the file name; cancelling keeps the previous choice.
            if (openFileDialog.ShowDialog() == DialogResult.OK) {
                fileName.Text = openFileDialog.FileName;
            }
        }

        private void fileName_TextChanged(object sender, EventArgs e) {
            UserBatchLoadDataObject userDataObject = (UserBatchLoadDataObject)WizardDataObject;
            base.Validate(false, userDataObject);
        }

        /// <summary>
        /// Reads the text box rather than the data object. An empty name is rejected without
        /// touching the disk; otherwise the file must exist, and any exception from the check
        /// counts as invalid.
        /// </summary>
        public override bool IsValid(Controls.Wizard.WizardDataObject wizardDataObject) {
            UserBatchLoadDataObject userDataObject = (UserBatchLoadDataObject)wizardDataObject;
            if (string.IsNullOrEmpty(fileName.Text)) {
                return (false);
            }

            try {
                string fileNameString = fileName.Text;
                if (File.Exists(fileNameString)) {
                    return (true);
                } else {
                    return (false);
                }
            } catch (Exception e) {
                return (false);
            }
        }
        #endregion
    }
}
