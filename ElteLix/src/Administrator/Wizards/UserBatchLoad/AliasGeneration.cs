/*
 * Lets the user choose how aliases are made for a batch user import and turns that choice into a
 * command-line switch. Both radio buttons are bound two-way to separate flags on UserBatchLoadDataObject,
 * while CommandLineOption reads the buttons themselves.
 */
namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using ElteLix.Administrator.ConfigurationAssistant;
    using ElteLix.Administrator.Controls;
    using ElteLix.Administrator.Controls.Wizard;
    using ElteLix.Administrator.Properties;
    using ElteLix.Administrator.Utilities;

    /// <summary>
    /// Allows the user to specify the options regarding alias generation.
    /// </summary>
    public partial class AliasGeneration : WizardPage, IWizardCommandLineOption
    {
        private IContainer components;
        private RadioButtonGroup aliasGenerationButtonGroup;
        private RadioButton sameAsLogonId;
        private RadioButton evritroSystemGenerated;

        public AliasGeneration()
        {
            this.InitializeComponent();

            this.Title = Resources.AliasCreationTitle;

            this.HelpFile = "default.htm#Section_3_4_2";
        }

        public override void DataBinding(WizardDataObject wizardDataObject)
        {
            // data binding support
            UserBatchLoadDataObject dataObjectUBL = (UserBatchLoadDataObject)wizardDataObject;
            // With OnPropertyChanged each button writes its Checked state to its own flag on every
            // change.
            this.sameAsLogonId.DataBindings.Add(new Binding("Checked", dataObjectUBL, "aliasGenerationSameAsLogonId", true, DataSourceUpdateMode.OnPropertyChanged));
            this.evritroSystemGenerated.DataBindings.Add(new Binding("Checked", dataObjectUBL, "aliasGenerationEvritroGenerated", true, DataSourceUpdateMode.OnPropertyChanged));
        }

        public string CommandLineOption()
        {
            // Produces "-aliasflag 2" when the system-generated button is checked and "-aliasflag
            // 1" otherwise, including when neither button is checked.
            return "-aliasflag " + ((this.evritroSystemGenerated.Checked == true) ? 2 : 1).ToString();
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
