/*
 * Offers using an existing release station or creating a new one, and rebuilds the wizard page
 * list when the choice changes. DataBinding sets the buttons from useExistingReleaseStation and
 * always leaves exactly one checked. The page is valid only while at least one bank reports
 * CanAddReleaseStation.
 */
namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using ElteLix.Administrator.ConfigurationAssistant;
    using ElteLix.Administrator.ContextViews.Banks;
    using ElteLix.Administrator.ContextViews.EvritroStations;
    using ElteLix.Administrator.Controls;
    using ElteLix.Administrator.Controls.Wizard;
    using ElteLix.Administrator.Properties;
    using ElteLix.Administrator.Utilities;

    /// <summary>
    /// The release station option page
    /// </summary>
    public partial class ReleaseStationOption : WizardPage
    {
        private IContainer components;
        private RadioButtonGroup releaseStationButtonGroup;
        private RadioButton existingReleaseStation;
        private RadioButton newReleaseStation;
        private Label labelDescription;

        public ReleaseStationOption()
        {
            this.InitializeComponent();

            this.Title = Resources.ReleaseStationOptionTitle;

            this.HelpFile = "default.htm#Section_3_3_3";
        }

        public override void DataBinding(WizardDataObject wizardDataObject)
        {
            // selection of a release station
            Program program = Program.GetInstance();
            ConfigurationAssistantWiz wizard = this.ParentWizard as ConfigurationAssistantWiz;
            DataObjectDCA dataObjectDCA = (DataObjectDCA)wizardDataObject;

            // data binding
            this.existingReleaseStation.Checked = dataObjectDCA.useExistingReleaseStation;
            // The new-station button is set as the inverse of the existing one, so both can never
            // be checked together.
            this.newReleaseStation.Checked = !dataObjectDCA.useExistingReleaseStation;
        }

        private bool CanCreate()
        {
            // Loads all banks on every call and returns true when any can add a release station;
            // with no banks it returns false.
            Program program = Program.GetInstance();

            return BankCollection.GetAllBanks(program.Context).Find(b => b.CanAddReleaseStation) != null;
        }

        private void newReleaseStation_CheckedChanged(object sender, EventArgs e)
        {
            // The choice is recorded on the wizard before rebuilding. The order is intro,
            // direct-print page or wizardPages, the print environment page, release station pages,
            // queue pages, final page; print group pages are not part of this sequence. The active
            // index goes back to the intro.
            this.ParentWizard.RemoveAllWizardPages();

            ConfigurationAssistantWiz wizard = this.ParentWizard as ConfigurationAssistantWiz;
            wizard.useExistingReleaseStation = this.existingReleaseStation.Checked;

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

            this.ParentWizard.AddPage(wizard.printEnvironmentTypePage);
            this.ParentWizard.AddPages(wizard.releaseStationsPages);
            this.ParentWizard.AddPages(wizard.queuesPages);
            this.ParentWizard.AddPage(wizard.finalPage);

            // initially display the first page
            this.ParentWizard.ActivePageIndex = 0;
        }

        public override bool IsValid(WizardDataObject wizardDataObject)
        {
            bool valid = true;

            // When no bank can add a release station the page reports invalid without setting any
            // error text.
            if (!this.CanCreate())
            {
                // release station missing
                valid = false;
            }

            return valid;
        }

        private void ReleaseStationOption_Enter(object sender, EventArgs e)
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
