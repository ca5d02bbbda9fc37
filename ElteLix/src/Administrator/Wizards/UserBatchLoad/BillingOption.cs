/*
 * Lets the user choose arrears or advance billing for a batch user import and turns it into a
 * command-line switch. Each radio button is bound two-way to its own flag on UserBatchLoadDataObject, while
 * CommandLineOption reads the buttons themselves.
 */
namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using ElteLix.Administrator.ConfigurationAssistant;
    using ElteLix.Administrator.Controls;
    using ElteLix.Administrator.Controls.Wizard;
    using ElteLix.Administrator.Properties;

    /// <summary>
    /// Allows the user to specify the billing option.
    /// </summary>
    public partial class BillingOption : WizardPage, IWizardCommandLineOption
    {
        private IContainer components;
        private RadioButtonGroup radioButtonGroup1;
        private RadioButton arrears;
        private RadioButton advance;

        public BillingOption()
        {
            this.InitializeComponent();

            this.Title = Resources.BillingTitle;

            this.HelpFile = "default.htm#Section_3_4_4";
        }

        public override void DataBinding(WizardDataObject wizardDataObject)
        {
            // data binding support
            UserBatchLoadDataObject dataObjectUBL = (UserBatchLoadDataObject)wizardDataObject;
            // With OnPropertyChanged each button writes its Checked state to its flag on every
            // change.
            this.arrears.DataBindings.Add(new Binding("Checked", dataObjectUBL, "billingIsArrears", true, DataSourceUpdateMode.OnPropertyChanged));
            this.advance.DataBindings.Add(new Binding("Checked", dataObjectUBL, "billingIsAdvance", true, DataSourceUpdateMode.OnPropertyChanged));
        }

        public string CommandLineOption()
        {
            // Emits "-billing 0" when arrears is checked and "-billing 1" otherwise, so if neither
            // button is checked the switch is 1.
            return "-billing " + ((this.arrears.Checked == true) ? 0 : 1);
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
