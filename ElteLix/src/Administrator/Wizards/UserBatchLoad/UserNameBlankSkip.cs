/*
 * Wizard page shown only for the IdsRequired name format. It asks whether users with blank names
 * are accepted, and binds Yes and No to opposite data object flags.
 */
using System.Windows.Forms;

namespace ElteLix.Administrator.Wizards.UserBatchLoad {
    public partial class UserNameBlankSkip : Controls.Wizard.WizardPage, IWizardCommandLineOption {
        public UserNameBlankSkip() {
            InitializeComponent();
            Text = "No Blank User Names";
            LabelText = "See help for additional information.";
            helpTopic = "pqh1010.htm#1090";
        }

        /// <summary>
        /// Yes binds to UserIdsNotRequired and No to UserIdsRequired. Yes is checked by default, so
        /// the page is always valid.
        /// </summary>
        public override void DataBinding(Controls.Wizard.WizardDataObject wizardDataObject) {
            UserBatchLoadDataObject userDataObject = (UserBatchLoadDataObject)wizardDataObject;
            yes.DataBindings.Add("checked", userDataObject, "UserIdsNotRequired");
            no.DataBindings.Add("checked", userDataObject, "UserIdsRequired");

            userDataObject.SetPageValid(this, true);
        }

        #region IWizardCommandLineOption Members
        public string CommandLineOption() {
            return "";
        }
        #endregion
    }
}
