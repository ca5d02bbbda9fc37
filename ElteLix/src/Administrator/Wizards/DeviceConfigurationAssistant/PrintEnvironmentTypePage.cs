/*
 * Lets the user choose between direct print and secure release and rebuilds the wizard's page
 * sequence to match. DataBinding sets the two radio buttons from isDirectPrint, and the
 * CheckedChanged handler clears every page, records the choice on the wizard and adds the pages
 * back in a fixed order. The only branch is right after the intro: either the single direct-print
 * page or the wizardPages set. The page counts as valid only while at least one job cost method
 * has EditedType set.
 */
namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using ElteLix.Administrator.ConfigurationAssistant;
    using ElteLix.Administrator.ContextViews.JobCostMethods;
    using ElteLix.Administrator.Controls;
    using ElteLix.Administrator.Controls.Wizard;
    using ElteLix.Administrator.Properties;
    using ElteLix.Administrator.Utilities;

    /// <summary>
    /// The configuration settings page
    /// </summary>
    public partial class PrintEnvironmentTypePage : WizardPage
    {
        private IContainer components;
        private RadioButtonGroup operationButtonGroup;
        private RadioButton directPrint;
        private RadioButton secureRelease;

        public PrintEnvironmentTypePage()
        {
            this.InitializeComponent();

            this.Title = Resources.PrintEnvironmentTitle;

            this.HelpFile = "default.htm#Section_3_3";
        }

        public override void DataBinding(WizardDataObject wizardDataObject)
        {
            this.directPrint.Checked = ((DataObjectDCA)wizardDataObject).isDirectPrint;
            // The second button is set as the opposite of the first, so exactly one is checked
            // whatever isDirectPrint holds.
            this.secureRelease.Checked = !this.directPrint.Checked;
        }

        private bool CanCreate()
        {
            // Loads the job cost methods from the program context on every call and reports
            // whether any has EditedType set; an empty collection gives false.
            Program program = Program.GetInstance();

            return JobCostMethodCollection.GetJobCostMethods(program.Context).Find(jcm => jcm.EditedType) != null;
        }

        private void directPrint_CheckedChanged(object sender, EventArgs e)
        {
            // The list is cleared first so that rebuilding never leaves pages from the previous
            // choice behind.
            this.ParentWizard.RemoveAllWizardPages();

            ConfigurationAssistantWiz configurationAssistantWiz = (ConfigurationAssistantWiz)this.ParentWizard;
            configurationAssistantWiz.isDirectPrint = this.directPrint.Checked;

            // select wizard pages
            this.ParentWizard.AddPage(configurationAssistantWiz.introPage);

            if (this.directPrint.Checked)
            {
                this.ParentWizard.AddPage(configurationAssistantWiz.directPrint);
            }
            else
            {
                // add the Popup Devices Wizard pages
                this.ParentWizard.AddPages(configurationAssistantWiz.wizardPages);
            }

            // After the branch the order is fixed: this page, release station pages, print group
            // pages, queue pages, then the final page. Setting ActivePageIndex to 0 returns the
            // user to the intro after every switch.
            this.ParentWizard.AddPage(configurationAssistantWiz.printEnvironmentTypePage);
            this.ParentWizard.AddPages(configurationAssistantWiz.releaseStationsPages);
            this.ParentWizard.AddPages(configurationAssistantWiz.printGroupsPages);
            this.ParentWizard.AddPages(configurationAssistantWiz.queuesPages);
            this.ParentWizard.AddPage(configurationAssistantWiz.finalPage);

            // initially display the first page
            this.ParentWizard.ActivePageIndex = 0;
        }

        public override bool IsValid(WizardDataObject wizardDataObject)
        {
            bool valid = true;

            // With no job cost method the error text is set and the page reports invalid,
            // whichever print type is chosen.
            if (!this.CanCreate())
            {
                // job cost method missing
                this.ErrorText = Resources.DeviceConfigurationAssistantJobCostMethod;
                valid = false;
            }

            return valid;
        }

        private void PrintEnvironmentTypePage_Enter(object sender, EventArgs e)
        {
            this.ParentWizard.UpdateFinishButtonVisibility();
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
