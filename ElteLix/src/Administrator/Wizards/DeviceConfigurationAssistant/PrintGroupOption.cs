/*
 * Offers a choice between an existing and a new print group and reshapes the wizard's page list to
 * suit. Each radio handler clears all pages, copies both flags to the wizard and adds the pages
 * back, starting with the intro and then the direct-print page or wizardPages according to the
 * isDirectPrint choice made earlier, and the print environment page. The new-group path adds the
 * whole printGroupsPages set, while the existing-group path adds this page followed by the
 * existing-group picker; both end with the queue pages, the release station pages and the final
 * page. Validity depends only on whether a job cost method with EditedType exists.
 */
namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using ElteLix.Administrator.ConfigurationAssistant;
    using ElteLix.Administrator.ContextViews.JobCostMethods;
    using ElteLix.Administrator.ContextViews.PrintGroups;
    using ElteLix.Administrator.Controls;
    using ElteLix.Administrator.Controls.Wizard;
    using ElteLix.Administrator.Properties;
    using ElteLix.Administrator.Utilities;

    /// <summary>
    /// The print group option page
    /// </summary>
    public partial class PrintGroupOption : WizardPage
    {
        private IContainer components;
        private RadioButtonGroup printGroupButtonGroup;
        private RadioButton existingPrintGroup;
        private RadioButton newPrintGroup;
        private Label labelDescription;

        /// <summary>
        /// The index the page has in the wizard's page list.
        /// </summary>
        internal int startingActivePageIndex;

        public PrintGroupOption()
        {
            this.InitializeComponent();

            this.Title = Resources.PrintGroupOptionTitle;
            this.labelDescription.Text = Resources.PrintGroupOptionDescriptionText;

            this.HelpFile = "default.htm#Section_3_3_3";
        }

        public override void DataBinding(WizardDataObject wizardDataObject)
        {
            // data binding
            ConfigurationAssistantWiz wizard = this.ParentWizard as ConfigurationAssistantWiz;
            DataObjectDCA dataObjectDCA = (DataObjectDCA)wizardDataObject;

            // Both flags are copied separately, so the buttons mirror exactly what the data object
            // holds.
            this.existingPrintGroup.Checked = dataObjectDCA.useExistingPrintGroup;
            this.newPrintGroup.Checked = dataObjectDCA.useNewPrintGroup;
        }

        private bool CanCreate()
        {
            Program program = Program.GetInstance();

            return JobCostMethodCollection.GetJobCostMethods(program.Context).Find(jcm => jcm.EditedType) != null;
        }

        private void newPrintGroup_CheckedChanged(object sender, EventArgs e)
        {
            // The list is rebuilt from nothing, so switching back and forth does not stack pages.
            this.ParentWizard.RemoveAllWizardPages();

            ConfigurationAssistantWiz wizard = this.ParentWizard as ConfigurationAssistantWiz;
            wizard.useExistingPrintGroup = this.existingPrintGroup.Checked;
            wizard.useNewPrintGroup = this.newPrintGroup.Checked;

            // select wizard pages
            this.ParentWizard.AddPage(wizard.introPage);

            // The order here is intro, direct-print page or wizardPages, the print environment
            // page, printGroupsPages, queuesPages, releaseStationsPages, final page. The active
            // index goes back to the intro.
            if (wizard.isDirectPrint)
            {
                this.ParentWizard.AddPage(wizard.directPrint);
            }
            else
            {
                this.ParentWizard.AddPages(wizard.wizardPages);
            }

            this.ParentWizard.AddPage(wizard.printEnvironmentTypePage);
            this.ParentWizard.AddPages(wizard.printGroupsPages);
            this.ParentWizard.AddPages(wizard.queuesPages);
            this.ParentWizard.AddPages(wizard.releaseStationsPages);
            this.ParentWizard.AddPage(wizard.finalPage);

            // initially display the first page
            this.ParentWizard.ActivePageIndex = 0;
        }

        private void existingPrintGroup_CheckedChanged(object sender, EventArgs e)
        {
            this.ParentWizard.RemoveAllWizardPages();

            ConfigurationAssistantWiz wizard = this.ParentWizard as ConfigurationAssistantWiz;
            // The picker's starting index is set one past this page's, to match its position right
            // after this page below; for example, if printGroupOption holds 5,
            // printGroupOptionExisting gets 6.
            wizard.printGroupOptionExisting.startingActivePageIndex = wizard.printGroupOption.startingActivePageIndex + 1;
            wizard.useExistingPrintGroup = this.existingPrintGroup.Checked;
            wizard.useNewPrintGroup = this.newPrintGroup.Checked;

            // select wizard pages
            this.ParentWizard.AddPage(wizard.introPage);

            if (wizard.isDirectPrint)
            {
                this.ParentWizard.AddPage(wizard.directPrint);
            }
            else
            {
                this.ParentWizard.AddPages(wizard.wizardPages);
            }

            // The order here is intro, direct-print page or wizardPages, the print environment
            // page, this page, the existing-group picker, queue pages, release station pages,
            // final page.
            this.ParentWizard.AddPage(wizard.printEnvironmentTypePage);
            this.ParentWizard.AddPage(wizard.printGroupOption);
            this.ParentWizard.AddPage(wizard.printGroupOptionExisting);
            this.ParentWizard.AddPages(wizard.queuesPages);
            this.ParentWizard.AddPages(wizard.releaseStationsPages);
            this.ParentWizard.AddPage(wizard.finalPage);

            // initially display the first page
            this.ParentWizard.ActivePageIndex = 0;
        }

        public override bool IsValid(WizardDataObject wizardDataObject)
        {
            bool valid = true;

            // When no job cost method has EditedType set, the shared error text is shown and the
            // page reports invalid.
            if (!this.CanCreate())
            {
                // job cost method missing
                this.ErrorText = Resources.DeviceConfigurationAssistantJobCostMethod;
                valid = false;
            }

            return valid;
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
