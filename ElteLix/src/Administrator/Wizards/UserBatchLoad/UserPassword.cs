/*
 * Wizard page for the password rule: none, the user ID, or one fixed password for all accounts.
 * The password box is visible and editable only while the fixed-password option is checked.
 * DataBinding sets the radio buttons from the stored option before binding them.
 */
using System;
using System.Windows.Forms;

namespace ElteLix.Administrator.Wizards.UserBatchLoad {
    public partial class UserPassword : Controls.Wizard.WizardPage, IWizardCommandLineOption {
        public UserPassword() {
            InitializeComponent();
            Text = "Password";
            LabelText = "See help for additional information.";
            helpTopic = "pqh1010.htm#1100";
        }

        /// <summary>
        /// Also called directly with null args to match the text box to the current radio state
        /// even when no event fires.
        /// </summary>
        private void setPassword_CheckedChanged(object sender, EventArgs e) {
            if (setPassword.Checked) {
                password.ReadOnly = false;
                password.Visible = true;
            } else {
                password.ReadOnly = true;
                password.Visible = false;
            }
        }


        public override void DataBinding(Controls.Wizard.WizardDataObject wizardDataObject) {
            UserBatchLoadDataObject userDataObject = (UserBatchLoadDataObject)wizardDataObject;

            // Clearing first lets DataBinding run again on the same page without adding a second
            // binding for the same property, which would throw.
            noPassword.DataBindings.Clear();
            passwordIsId.DataBindings.Clear();
            password.DataBindings.Clear();
            setPassword.DataBindings.Clear();

            switch (userDataObject.Password) {
                // Not_Required and Not_Applicable both check the no-password option; a value with
                // no case here leaves the radio buttons as they are.
                case PasswordOption.Not_Required:
                case PasswordOption.Not_Applicable:
                    noPassword.Checked = true;
                    setPassword_CheckedChanged(this, null);

                    break;
                case PasswordOption.User_ID:
                    passwordIsId.Checked = true;
                    setPassword_CheckedChanged(this, null);

                    break;
                case PasswordOption.Set_Password:
                    setPassword.Checked = true;
                    setPassword_CheckedChanged(this, null);
                    // With DataSourceUpdateMode.Never, this binding only reads SetUserPassword
                    // into the radio button and never writes back.
                    setPassword.DataBindings.Add("checked", userDataObject, "SetUserPassword", false, DataSourceUpdateMode.Never);

                    break;
            }
            // The common bindings are added after the switch, so they start from the radio state
            // that was just set.
            noPassword.DataBindings.Add("checked", userDataObject, "NoPassword");
            passwordIsId.DataBindings.Add("checked", userDataObject, "UserPasswordIsId");
            password.DataBindings.Add("text", userDataObject, "SetUserPassword");
            userDataObject.SetPageValid(this, true);
        }
        #region IWizardCommandLineOption Members
        public string CommandLineOption() {
            return "";
        }
        #endregion
    }
}
