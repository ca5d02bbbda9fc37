/*
 * Collects the server, driver and name for one direct-print queue and keeps them on the shared
 * DataObjectDCA. The server and driver combo boxes are bound two-way to devicesServer and
 * queueDriver, and choosing a server refills the driver list with suitable drivers registered for
 * that server. Each edit of the name box copies the trimmed name into queueName, stores a
 * queueType built from the current driver and reruns the name checks, which set ErrorText and
 * raise the valid-changed event. IsValid repeats the same ordered name checks against the data
 * object, so WizardDataObject must be a DataObjectDCA whose bindings are already in place.
 */
namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using ElteLix.Administrator.ConfigurationAssistant;
    using ElteLix.Administrator.ContextViews.PrinterDrivers;
    using ElteLix.Administrator.ContextViews.Queues;
    using ElteLix.Administrator.ContextViews.Servers;
    using ElteLix.Administrator.Controls.Wizard;
    using ElteLix.Administrator.Properties;
    using ElteLix.Administrator.Utilities;

    /// <summary>
    /// The direct print queue details page
    /// </summary>
    public partial class DirectPrint : WizardPage
    {
        private bool UpdatingDriverSelection;
        private IContainer components;
        private Label queueName;
        private TextBox textBoxQueueName;
        private Label server;
        private ComboBox comboBoxServer;
        private Label driver;
        private ComboBox comboBoxDriver;
        private Label labelDescription;

        public DirectPrint()
        {
            // InitializeComponent must run first because the lines below use labelDescription and
            // the combo boxes it creates.
            this.InitializeComponent();

            this.Title = Resources.DirectPrintTitle;
            this.labelDescription.Text = Resources.DirectPrintDescriptionText;

            this.HelpFile = "default.htm#Section_3_3_1";

            this.comboBoxServer.SelectedValueChanged += new EventHandler(this.combobox_SelectedValueChanged);
            this.comboBoxDriver.SelectedValueChanged += new EventHandler(this.combobox_SelectedValueChanged);
        }

        public override void DataBinding(WizardDataObject wizardDataObject)
        {
            // data binding
            DataObjectDCA dataObjectDCA = (DataObjectDCA)wizardDataObject;
            // Each label shows the raw bound value, while each combo writes back with
            // OnPropertyChanged, so the data object changes as soon as an item is picked rather
            // than when focus leaves. DataBinding is meant to run once per page instance, because
            // WinForms throws ArgumentException when a second binding is added to the same control
            // property.
            this.server.DataBindings.Add(new Binding("Text", dataObjectDCA, "ServerName"));
            this.comboBoxServer.DataBindings.Add(new Binding("SelectedValue", dataObjectDCA, "ServerName", true, DataSourceUpdateMode.OnPropertyChanged) { DataSourceNullValue = null });
            this.driver.DataBindings.Add(new Binding("Text", dataObjectDCA, "DriverName"));
            this.comboBoxDriver.DataBindings.Add(new Binding("SelectedValue", dataObjectDCA, "DriverName", true, DataSourceUpdateMode.OnPropertyChanged) { DataSourceNullValue = null });
            this.comboBoxServer.ValueMember = "Value";
            this.comboBoxServer.DisplayMember = "Name";
            this.comboBoxServer.DataSource = ContextViews.BindingListCache.Cache.Populate<Server>(false).Select(s => new { Value = s.Name, s.Name }).ToList();
        }

        /// <summary>
        /// Loads every queue from the program context on each call, narrows it to the server held
        /// in devicesServer and looks for one whose name equals the text box exactly. The
        /// comparison is ordinal and case-sensitive, so with a queue "Sales" already on the server,
        /// "Sales" fails and "sales" passes.
        /// </summary>
        private bool CheckUniqueQueueName()
        {
            Program program = Program.GetInstance();
            DataObjectDCA dataObjectDCA = (DataObjectDCA)this.WizardDataObject;

            QueueCollection queues = QueueCollection.GetAllQueues(program.Context);

            return (queues.FindByServer(dataObjectDCA.ServerName).Find(q => q.Name == textBoxQueueName.Text) == null);
        }

        /// <summary>
        /// Accepts only characters whose code is 0 to 255: "Café" passes because é is 233, while a
        /// name holding "€" (8364) fails. An empty string has no characters and returns true, so
        /// blank names must be caught separately.
        /// </summary>
        private bool CheckUnicodeQueueName()
        {
            foreach (char c in textBoxQueueName.Text)
            {
                if (c > 255)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A missing server or driver clears valid without setting ErrorText, so only name problems
        /// produce a message. The name checks stop at the first failure, in this order: blank, more
        /// than 32 characters, a character above 255, then a name already used on the chosen
        /// server. The blank test reads the trimmed queueName, while the later tests read the text
        /// box.
        /// </summary>
        public override bool IsValid(WizardDataObject wizardDataObject)
        {
            bool valid = true;

            DataObjectDCA dataObjectDCA = (DataObjectDCA)wizardDataObject;

            if (string.IsNullOrEmpty(dataObjectDCA.ServerName))
            {
                // need to select a server
                valid = false;
            }

            if (string.IsNullOrEmpty(dataObjectDCA.DriverName))
            {
                // need to select a driver
                valid = false;
            }

            if (string.IsNullOrEmpty(dataObjectDCA.queueName))
            {
                // no queue name
                this.ErrorText = Resources.DirectPrintBlankQueueNameError;
                valid = false;
            }
            else if (this.textBoxQueueName.Text.Length > 32)
            {
                // queue name too long
                this.ErrorText = Resources.DirectPrintQueueNameTooLongError;
                valid = false;
            }
            else if (!this.CheckUnicodeQueueName())
            {
                // queue name has non-unicode characters
                this.ErrorText = Resources.ErrorInvalidQueueName;
                valid = false;
            }
            else if (!this.CheckUniqueQueueName())
            {
                // duplicated queue name
                this.ErrorText = Resources.DirectPrintQueueAlreadyExistError;
                valid = false;
            }

            return valid;
        }

        private void comboBoxServer_SelectedIndexChanged(object sender, EventArgs e)
        {
            Program program = Program.GetInstance();
            // An empty combo text becomes null; string.Compare treats null as equal only to null,
            // so until a server is chosen only drivers whose Server is null can match.
            string serverName = string.IsNullOrEmpty(comboBoxServer.Text) ? null : comboBoxServer.Text;

            // A driver is listed when it supports direct print or the PDF utility, has a Vista or
            // a Server 2008 driver, and its Server matches ignoring case. The shown name is
            // ModelName when a Vista driver exists and Server2008ModelName otherwise; the list is
            // sorted by that name and uses it as both value and text, so queueDriver receives the
            // model name.
            this.comboBoxDriver.DataSource = (from pd in PrinterDriverCollection.GetPrinterDrivers(program.Context)
                                              where (pd.SupportsDirectPrint || pd.SupportsPDFUtility) &&
                                                    (pd.SupportsVistaDriver || pd.SupportsServer2008Driver) &&
                                                    string.Compare(serverName, pd.Server, StringComparison.OrdinalIgnoreCase) == 0
                                              let displayName = pd.SupportsVistaDriver ? pd.ModelName : pd.Server2008ModelName
                                              orderby displayName ascending
                                              select new { Value = displayName, Name = displayName }).ToList();
            this.comboBoxDriver.ValueMember = "Value";
            this.comboBoxDriver.DisplayMember = "Name";
        }

        private void DirectPrint_Load(object sender, EventArgs e)
        {
            this.Validate();
        }

        /// <summary>
        /// Copies the trimmed name into the data object before validating. queueType takes the
        /// driver selected at this moment: with driver X it becomes "Direct Print to X", and it
        /// keeps that text until the name is edited again.
        /// </summary>
        private void textBoxQueueName_TextChanged(object sender, EventArgs e)
        {
            ConfigurationAssistantWiz wizard = this.ParentWizard as ConfigurationAssistantWiz;
            wizard.EnableNextPage();

            DataObjectDCA dataObjectDCA = (DataObjectDCA)wizard.WizardDataObject;

            dataObjectDCA.usbAttachedDevice = false;
            dataObjectDCA.queueName = textBoxQueueName.Text.Trim();
            dataObjectDCA.queueType = string.Format("Direct Print to {0}", dataObjectDCA.DriverName);

            this.ValidateName();
        }

        /// <summary>
        /// Runs the same ordered checks as IsValid, the blank test on the trimmed text, and keeps
        /// only the first failure. ErrorText is cleared only when every check passes, and the
        /// valid-changed event is raised in every case.
        /// </summary>
        private void ValidateName()
        {
            if (string.IsNullOrEmpty(this.textBoxQueueName.Text.Trim()))
            {
                // no queue name
                this.ErrorText = Resources.DirectPrintBlankQueueNameError;
            }
            else if (this.textBoxQueueName.Text.Length > 32)
            {
                // queue name too long
                this.ErrorText = Resources.DirectPrintQueueNameTooLongError;
            }
            else if (!this.CheckUnicodeQueueName())
            {
                // queue name has non-unicode characters
                this.ErrorText = Resources.ErrorInvalidQueueName;
            }
            else if (!this.CheckUniqueQueueName())
            {
                // duplicated queue name
                this.ErrorText = Resources.DirectPrintQueueAlreadyExistError;
            }
            else
            {
                this.ErrorText = string.Empty;
            }

            this.FireValidChangedEvent(this, new EventArgs());
        }

        private void textBoxQueueName_Validated(object sender, EventArgs e)
        {
            this.textBoxQueueName.Text = this.textBoxQueueName.Text.Trim();

            this.ValidateName();
        }

        protected override void Dispose(bool disposing)
        {
            // The component container is released only on explicit disposal, not from a finalizer,
            // before the base page releases its own resources.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
