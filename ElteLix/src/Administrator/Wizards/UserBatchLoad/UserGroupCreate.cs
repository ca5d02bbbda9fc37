/*
 * Wizard page asking whether to create database security groups. Its Yes and No radio buttons are
 * bound to two separate data object flags. It adds nothing to the batch command line.
 */
using System.Windows.Forms;

namespace ElteLix.Administrator.Wizards.UserBatchLoad {
    public partial class UserGroupCreate : Controls.Wizard.WizardPage, IWizardCommandLineOption {
        public UserGroupCreate() {
            InitializeComponent();
            Text = "Create Security Groups";
            LabelText = "See help for additional information.";
            helpTopic = "pqh1010.htm#1100";

            PopulateLabel(userGroupsButtonGroup, "Create Database Security Groups:", "yes=;no=");
        }

        /// <summary>
        /// Yes is already checked by default, so the page is valid as soon as it is bound.
        /// </summary>
        public override void DataBinding(Controls.Wizard.WizardDataObject wizardDataObject) {
            UserBatchLoadDataObject userDataObject = (UserBatchLoadDataObject)wizardDataObject;
            yes.DataBindings.Add("checked", userDataObject, "UserGroupCreate");
            no.DataBindings.Add("checked", userDataObject, "UserGroupNoCreate");
            userDataObject.SetPageValid(this, true);
        }

        #region IWizardCommandLineOption Members
        /// <summary>
        /// The empty option is dropped when the wizard joins options at Finish.
        /// </summary>
        public string CommandLineOption() {
            return "";
        }
        #endregion
    }
}
