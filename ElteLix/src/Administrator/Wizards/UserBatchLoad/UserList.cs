/*
 * Wizard page for choosing where the user list comes from: the domain controller database or a CSV
 * text file. The choice it writes decides which source page the wizard shows next.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace ElteLix.Administrator.Wizards.UserBatchLoad {
    /// <summary>
    /// Summary description for UserList.
    /// </summary>
    public partial class UserList : Controls.Wizard.WizardPage {

        public UserList() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            Text = "Selecting a Evritro User List Source";
            LabelText = "You may change these selections later by using the Evritro Billing and User Tool.";
            helpTopic = "pqh1010.htm#1015";
        }
        

        /// <summary>
        /// Each radio button's Checked state is bound to its own data object flag. The domain
        /// controller option is checked by default, so the page is valid immediately.
        /// </summary>
        public override void DataBinding(Controls.Wizard.WizardDataObject wizardDataObject) {
            UserBatchLoadDataObject userDataObject = (UserBatchLoadDataObject)wizardDataObject;
            domainControllerDatabase.DataBindings.Add("checked", userDataObject, "UserListPwServer");
            asciiTextFile.DataBindings.Add("checked", userDataObject, "UserListAscii");
            userDataObject.SetPageValid(this, true);
        }
    }
}
