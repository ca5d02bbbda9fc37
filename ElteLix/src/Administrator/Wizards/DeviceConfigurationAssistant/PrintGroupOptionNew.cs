/*
 * Collects the name for a new print group and checks it while the user types. DataBinding copies
 * printGroupName into the text box once, without a binding; ValidateName checks the box text,
 * while IsValid checks printGroupName on the data object. Both reject a blank name and a name
 * already used by any print group, comparing case-sensitively, and IsValid also needs
 * useNewPrintGroup to be set.
 */
namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using ElteLix.Administrator.ConfigurationAssistant;
    using ElteLix.Administrator.ContextViews.PrintGroups;
    using ElteLix.Administrator.Controls.Wizard;
    using ElteLix.Administrator.Properties;
    using ElteLix.Administrator.Utilities;

    /// <summary>
    /// The print group option page for creating a new print group
    /// </summary>
    public partial class PrintGroupOptionNew : WizardPage
    {
        private IContainer components;
        private Label printGroupName;
        private TextBox textBoxPrintGroupName;

        public PrintGroupOptionNew()
        {
            this.InitializeComponent();

            this.Title = Resources.PrintGroupNewTitle;
            this.textBoxPrintGroupName.TextChanged += new EventHandler(this.textBoxPrintGroupName_TextChanged);

            this.HelpFile = "default.htm#Section_3_3_3";
        }

        private void textBoxPrintGroupName_TextChanged(object sender, EventArgs e)
        {
            ConfigurationAssistantWiz wizard = this.ParentWizard as ConfigurationAssistantWiz;
            // Next is enabled before the checks run; ValidateName then sets the error text and
            // raises the valid-changed event.
            wizard.EnableNextPage();

            this.ValidateName();
        }

        private void ValidateName()
        {
            // Checks the trimmed text and stores it on the data object; the box keeps what the
            // user typed.
            string name = this.textBoxPrintGroupName.Text.Trim();
            ((DataObjectDCA)this.WizardDataObject).printGroupName = name;

            // The blank test comes first, so an empty name never causes the print group list to be
            // loaded.
            if (string.IsNullOrEmpty(name))
            {
                // no print group name
                this.ErrorText = Resources.PrintGroupNameRequiredError;
            }
            else
            {
                // check for duplicated print group name
                Program program = Program.GetInstance();
                DataObjectDCA dataObjectDCA = (DataObjectDCA)this.WizardDataObject;

                PrintGroupCollection printGroups = PrintGroupCollection.GetAllPrintGroups(program.Context);
                // The match is exact and case-sensitive; with "Finance" already present, "Finance"
                // gets the collision error and "finance" clears it. The valid-changed event below
                // is raised whatever the outcome.
                if (printGroups.Find(pg => pg.Name == name) != null)
                {
                    // duplicated print group name
                    this.ErrorText = Resources.PrintGroupIdCollisionError;
                }
                else
                {
                    // ready to go
                    this.ErrorText = string.Empty;
                }
            }

            this.FireValidChangedEvent(this, new EventArgs());
        }

        public override bool IsValid(WizardDataObject wizardDataObject)
        {
            bool valid = true;

            DataObjectDCA dataObjectDCA = (DataObjectDCA)wizardDataObject;

            // a new print group must be selected
            if (!dataObjectDCA.useNewPrintGroup)
            {
                valid = false;
            }
            else if (string.IsNullOrEmpty(dataObjectDCA.printGroupName))
            {
                // no print group name
                this.ErrorText = Resources.PrintGroupNameRequiredError;
                valid = false;
            }
            else
            {
                // check for duplicated print group name
                Program program = Program.GetInstance();
                PrintGroupCollection printGroups = PrintGroupCollection.GetAllPrintGroups(program.Context);
                if (printGroups.Find(pg => pg.Name == dataObjectDCA.printGroupName) != null)
                {
                    // duplicated print group name
                    this.ErrorText = Resources.PrintGroupIdCollisionError;
                    valid = false;
                }
            }

            return valid;
        }

        public override void DataBinding(WizardDataObject wizardDataObject)
        {
            // Assigning Text raises TextChanged whenever the value differs from the current text,
            // which runs ValidateName at once.
            this.textBoxPrintGroupName.Text = ((DataObjectDCA)wizardDataObject).printGroupName;
        }

        private void textBoxPrintGroupName_Validated(object sender, EventArgs e)
        {
            this.ValidateName();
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
