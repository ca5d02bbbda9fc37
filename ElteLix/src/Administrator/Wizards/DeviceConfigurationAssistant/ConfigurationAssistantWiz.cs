namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    using System;
    using System.Collections.Generic;
    using ElteLix.Administrator.Controls.Wizard;

    /// <summary>
    /// The device configuration assistant's form: holds its pages and the choices that decide which of
    /// them the pages put in the wizard's page list.
    /// </summary>
    public class ConfigurationAssistantWiz : WizardWorkFlowForm
    {
        /// <summary>Whether the resources of an existing release station are copied.</summary>
        public class CopyResources
        {
            public bool copyRequired;
        }

        /// <summary>The wizard's data: the choices below are kept there.</summary>
        private DataObjectDCA Data
        {
            get { return (DataObjectDCA)this.WizardDataObject; }
        }

        public bool isDirectPrint
        {
            get { return this.Data.isDirectPrint; }
            set { this.Data.isDirectPrint = value; }
        }

        public bool useExistingPrintGroup
        {
            get { return this.Data.useExistingPrintGroup; }
            set { this.Data.useExistingPrintGroup = value; }
        }

        public bool useNewPrintGroup
        {
            get { return this.Data.useNewPrintGroup; }
            set { this.Data.useNewPrintGroup = value; }
        }

        public bool useExistingReleaseStation
        {
            get { return this.Data.useExistingReleaseStation; }
            set { this.Data.useExistingReleaseStation = value; }
        }

        public readonly CopyResources copyReleaseStationResources = new CopyResources();

        public readonly DeviceDetails introPage = new DeviceDetails();
        public readonly DirectPrint directPrint = new DirectPrint();
        public readonly PrintEnvironmentTypePage printEnvironmentTypePage = new PrintEnvironmentTypePage();
        public readonly PrintGroupOption printGroupOption = new PrintGroupOption();
        public readonly PrintGroupOptionExisting printGroupOptionExisting = new PrintGroupOptionExisting();
        public readonly LastWizardPage finalPage = new LastWizardPage();

        /// <summary>Further pages a secure release set-up shows after the first page (the pop-up device pages); none here.</summary>
        public readonly List<WizardPage> wizardPages = new List<WizardPage>();
        public readonly List<WizardPage> printGroupsPages = new List<WizardPage>();
        public readonly List<WizardPage> queuesPages = new List<WizardPage>();
        public readonly List<WizardPage> releaseStationsPages = new List<WizardPage>();

        public ConfigurationAssistantWiz()
        {
            this.WizardDataObject = new DataObjectDCA();
            // The release station page shows "new" chosen at first; the data starts with that choice too.
            this.useExistingReleaseStation = false;
            this.printGroupsPages.Add(this.printGroupOption);
            this.printGroupsPages.Add(new PrintGroupOptionNew());
            this.queuesPages.Add(new QueueDetails());
            this.releaseStationsPages.Add(new ReleaseStationOption());
            this.releaseStationsPages.Add(new ReleaseStationDetails());
        }

        /// <summary>Puts the pages of a new secure release set-up in the page list and shows the first.</summary>
        protected override void OnLoad(EventArgs e)
        {
            this.AddPage(this.introPage);
            this.AddPage(this.printEnvironmentTypePage);
            this.AddPages(this.printGroupsPages);
            this.AddPages(this.queuesPages);
            this.AddPages(this.releaseStationsPages);
            this.AddPage(this.finalPage);
            this.ActivePageIndex = 0;
            base.OnLoad(e);
        }

        /// <summary>Lets the user go on once a page has what it needs.</summary>
        public void EnableNextPage()
        {
            this.UpdateFinishButtonVisibility();
        }
    }
}
