namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    using System;
    using System.Drawing;
    using System.Security.Permissions;
    using System.Windows.Forms;

    using ElteLix.Administrator.ConfigurationAssistant;
    using ElteLix.Administrator.Controls.Wizard;
    using ElteLix.Administrator.Contexts;
    using ElteLix.Administrator.Security;
    using System.ComponentModel;
    using ElteLix.Administrator.ContextViews.PrintGroups;
    using ElteLix.Administrator.ContextViews.Queues;
    using ElteLix.Administrator.ContextViews.Servers;
    using ElteLix.Administrator.ContextViews.Users;
    using ElteLix.Administrator.ContextViews.ReleaseStations;
    using ElteLix.Administrator.ContextViews.PrintJobs;
    using ElteLix.Administrator.ContextViews.PrinterDrivers;
    using ElteLix.Administrator.ContextViews;

    /// <summary>
    /// Device Configuration Assistant Wizard.
    /// </summary>
    [
    ResourcePermissions(SecurityAction.Demand, ReferenceType = @"Context:Servers", Name = null, Privileges = "Read,Update"),
    CreateResourcePermission(SecurityAction.Demand, ReferenceType = @"Context:Print Groups"),
    CreateResourcePermission(SecurityAction.Demand, ReferenceType = @"Context:Release Stations"),
    CreateResourcePermission(SecurityAction.Demand, ReferenceType = @"Context:Queues"),
    CreateResourcePermission(SecurityAction.Demand, ReferenceType = @"Context:Devices")
    ]
    internal class DeviceConfigurationAssistant : ConfigurationAssistantWiz
    {
        /// <summary>
        /// Label describing the wizard.
        /// </summary>
        private System.Windows.Forms.Label labelDescription;

        #region Constructors and Destructors

        /// <summary>
        /// Constructor for the wizard.
        /// </summary>
        public DeviceConfigurationAssistant()
        {
            this.InitializeComponent();

            this.Text = StringResources.Is(@"Evritro Device Configuration Assistant");
            this.labelDescription.Text = StringResources.Is(@"Use this wizard to configure Print devices.");

            var wizardController = new WizardController(this.WizardDataObject);

            wizardController.AssociateWizardPageWithTerminalAction(typeof(DeviceDetails), this.DeviceDetails_WizardPage);
            wizardController.AssociateWizardPageWithTerminalAction(typeof(PrintEnvironmentTypePage), this.PrintEnvironmentType_WizardPage);
            wizardController.AssociateWizardPageWithTerminalAction(typeof(DirectPrint), this.DirectPrint_WizardPage);
            wizardController.AssociateWizardPageWithTerminalAction(typeof(PrintGroupOption), this.PrintGroupOption_WizardPage);
            wizardController.AssociateWizardPageWithTerminalAction(typeof(PrintGroupOptionNew), this.PrintGroupOptionNew_WizardPage);
            wizardController.AssociateWizardPageWithTerminalAction(typeof(PrintGroupOptionExisting), this.PrintGroupOptionExisting_WizardPage);
            wizardController.AssociateWizardPageWithTerminalAction(typeof(QueueDetails), this.QueueDetails_WizardPage);
            wizardController.AssociateWizardPageWithTerminalAction(typeof(ReleaseStationOption), this.ReleaseStationOption_WizardPage);
            wizardController.AssociateWizardPageWithTerminalAction(typeof(ReleaseStationDetails), this.ReleaseStationDetails_WizardPage);
            wizardController.AssociateWizardPageWithTerminalAction(typeof(ReleaseStationOptionExisting), this.ReleaseStationOptionExisting_WizardPage);

            // Preload all the available print drivers to get the initial search performed once.
            var drivers = BindingListCache.Cache.Populate<PrinterDriver>(false);

            this.WizardControllerInstance = wizardController;
            this.MinimumSize = new Size(620, 560);
            this.helpTopic = @"wzd-device_configuration_assistant.htm";
            this.ControlBox = false;
        }

        #region Wizard pages classes

        /// <summary>
        /// Determines the page that follows the device details page.
        /// </summary>
        /// <param name="wizardDataObject">The wizard data object.</param>
        /// <returns>The next wizard page.</returns>
        private Type DeviceDetails_WizardPage(WizardDataObject wizardDataObject)
        {
            return typeof(PrintEnvironmentTypePage);
        }

        /// <summary>
        /// Determines which wizard page to move to.
        /// </summary>
        /// <param name="wizardDataObject">The current wizard data object.</param>
        /// <returns>The next wizard page.</returns>
        private Type PrintEnvironmentType_WizardPage(WizardDataObject wizardDataObject)
        {
            DataObjectDCA dataObject = wizardDataObject as DataObjectDCA;

            return dataObject.PrintingEnvironmentType == PrintingEnvironment.DirectPrinting ? typeof(DirectPrint) : typeof(PrintGroupOption);
        }

        /// <summary>
        /// Determines the page that follows the direct print page.
        /// </summary>
        /// <param name="wizardDataObject">The wizard data object.</param>
        /// <returns>The next wizard page.</returns>
        private Type DirectPrint_WizardPage(WizardDataObject wizardDataObject)
        {
            return typeof(ReleaseStationOption);
        }

        /// <summary>
        /// Determines the page that follows the print group option page.
        /// </summary>
        /// <param name="wizardDataObject">The wizard data object.</param>
        /// <returns>The next wizard page.</returns>
        private Type PrintGroupOption_WizardPage(WizardDataObject wizardDataObject)
        {
            DataObjectDCA dataObject = wizardDataObject as DataObjectDCA;

            return dataObject.PrintGroupOption == 1 ? typeof(PrintGroupOptionNew) : typeof(PrintGroupOptionExisting);
        }

        /// <summary>
        /// Determines the page that follows the new print group page.
        /// </summary>
        /// <param name="wizardDataObject">The wizard data object.</param>
        /// <returns>The next wizard page.</returns>
        private Type PrintGroupOptionNew_WizardPage(WizardDataObject wizardDataObject)
        {
            return typeof(QueueDetails);
        }

        /// <summary>
        /// Determines the page that follows the existing print group page.
        /// </summary>
        /// <param name="wizardDataObject">The wizard data object.</param>
        /// <returns>The next wizard page.</returns>
        private Type PrintGroupOptionExisting_WizardPage(WizardDataObject wizardDataObject)
        {
            return typeof(QueueDetails);
        }

        /// <summary>
        /// Determines the page that follows the queue details page.
        /// </summary>
        /// <param name="wizardDataObject">The wizard data object.</param>
        /// <returns>The next wizard page.</returns>
        private Type QueueDetails_WizardPage(WizardDataObject wizardDataObject)
        {
            return typeof(ReleaseStationOption);
        }

        /// <summary>
        /// Determines the page that follows the release station option page.
        /// </summary>
        /// <param name="wizardDataObject">The wizard data object.</param>
        /// <returns>The next wizard page.</returns>
        private Type ReleaseStationOption_WizardPage(WizardDataObject wizardDataObject)
        {
            DataObjectDCA dataObject = wizardDataObject as DataObjectDCA;

            if (dataObject.StationOption == 1)
            {
                return typeof(ReleaseStationDetails);
            }

            return typeof(ReleaseStationOptionExisting);
        }

        /// <summary>
        /// Determines the page that follows the release station details page.
        /// </summary>
        /// <param name="wizardDataObject">The wizard data object.</param>
        /// <returns>Null, as this is the last page.</returns>
        private Type ReleaseStationDetails_WizardPage(WizardDataObject wizardDataObject)
        {
            return null;
        }

        /// <summary>
        /// Determines the page that follows the existing release station page.
        /// </summary>
        /// <param name="wizardDataObject">The wizard data object.</param>
        /// <returns>Null, as this is the last page.</returns>
        private Type ReleaseStationOptionExisting_WizardPage(WizardDataObject wizardDataObject)
        {
            return null;
        }
        #endregion
        #endregion

        #region Public Properties

        /// <summary>
        /// Property for returning the data object containing the setting for the data object.
        /// </summary>
        public IConfigurationRequirement ConfigurationDataObject
        {
            get
            {
                return ((WizardController)this.WizardControllerInstance).WizardDataObject as IConfigurationRequirement;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelDescription = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            this.labelDescription.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            this.labelDescription.Location = new System.Drawing.Point(22, 25);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(383, 23);
            this.labelDescription.TabIndex = 10;
            this.labelDescription.Text = "labelDescription";
            this.labelDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DeviceConfigurationAssistant
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(400, 401);
            this.Controls.Add(this.labelDescription);
            this.Name = "DeviceConfigurationAssistant";
            this.Text = "Device Configuration Assistant";
            this.Load += new System.EventHandler(this.DeviceConfigurationAssistant_Load);
            this.Controls.SetChildIndex(this.labelDescription, 0);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Handles the Load event of the DeviceConfigurationAssistant control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="T:System.Windows.Forms.EventArgs"/> instance containing the event data.
        /// </param>
        private void DeviceConfigurationAssistant_Load(object sender, EventArgs e)
        {
            // Pick the first driver if there are any.
            BindingList<PrinterDriver> drivers = BindingListCache.Cache.Populate<PrinterDriver>(false);
            DataObjectDCA dataObject = ((WizardController)this.WizardControllerInstance).WizardDataObject as DataObjectDCA;

            if (dataObject != null && drivers != null && drivers.Count > 0)
            {
                dataObject.DriverName = drivers[0].Name;
            }
        }
        #endregion

        /// <summary>
        /// Handles the okButton Click event.
        /// </summary>
        /// <param name="sender">
        /// The source event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        protected override void okButton_Click(object sender, EventArgs e)
        {
            var dataObject = this.ConfigurationDataObject as DataObjectDCA;

            try
            {
                Configuration configuration = new Configuration(dataObject);
                configuration.Configure();
            }
            catch (Exception ex)
            {
                Validation.ValidateException(ex);
                return;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
