/*
 * Wizard page for choosing the user name format from a drop-down list of three option strings. It
 * shows the data object's current format, and its choice decides whether the blank-name page
 * follows.
 */
using System;
using System.Windows.Forms;

namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
    public partial class UserNameFormat : Controls.Wizard.WizardPage, IWizardCommandLineOption
    {
        public UserNameFormat ()
        {
			InitializeComponent();
			Text = "Determine User Name Format";
			LabelText = "Please select the desired user name format option.";
			helpTopic = "pqh1010.htm#1080";
            // Items go in the order IdsRequired, IdsOptional, IdsNotRequired, so index 0 selects
            // IdsRequired.
            userNameFormatSelection.Items.Add(UserBatchLoadDataObject.UNFormatOptionString_IdsRequired);
            userNameFormatSelection.Items.Add(UserBatchLoadDataObject.UNFormatOptionString_IdsOptional);
            userNameFormatSelection.Items.Add(UserBatchLoadDataObject.UNFormatOptionString_IdsNotRequired);
            // The default is selected before the SelectedIndexChanged handler is attached, so this
            // first selection does not raise the handler.
            userNameFormatSelection.SelectedIndex = 0;
            userNameFormatSelection.SelectedIndexChanged += new EventHandler(combobox_SelectedIndexChanged);
        }

        public override void DataBinding(Controls.Wizard.WizardDataObject wizardDataObject) {
            UserBatchLoadDataObject userDataObject = (UserBatchLoadDataObject)wizardDataObject;
            // Copies the stored format string into the selection once; this is not a binding, so
            // it does not follow later changes to the data object.
            userNameFormatSelection.SelectedItem = userDataObject.UserNameFormatString;
			userDataObject.SetPageValid(this, true);
        }
        #region IWizardCommandLineOption Members
        public string CommandLineOption() {
            return "";
        }
        #endregion
    }
}
