/*
 * Collects a new release station's server, station type and name into DataObjectDCA through
 * two-way bindings. Choosing a server reloads the station types offered for it; each name edit
 * enables Next and reruns the checks, which set ErrorText and raise the valid-changed event.
 * IsValid requires, in order, a name, a name no existing station uses, a server and a station
 * type, and stops at the first failure.
 */
namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using ElteLix.Administrator.ConfigurationAssistant;
    using ElteLix.Administrator.ContextViews.EvritroStations;
    using ElteLix.Administrator.ContextViews.Servers;
    using ElteLix.Administrator.Controls.Wizard;
    using ElteLix.Administrator.Properties;
    using ElteLix.Administrator.Utilities;

    /// <summary>
    /// The release station details page
    /// </summary>
    public partial class ReleaseStationDetails : WizardPage
    {
        private IContainer components;
        private Label server;
        private ComboBox comboBoxServer;
        private Label stationType;
        private ComboBox comboBoxStationType;
        private Label name;
        private TextBox textBoxName;

        public ReleaseStationDetails()
        {
            this.InitializeComponent();

            // additional events
            this.textBoxName.TextChanged += new EventHandler(this.textBoxName_TextChanged);
            // The server combo gets both this index handler, which reloads station types, and the
            // shared value handler added below.
            this.comboBoxServer.SelectedIndexChanged += new EventHandler(this.comboBoxServer_SelectedIndexChanged);

            this.Title = Resources.ReleaseStationDetailsTitle;

            this.HelpFile = "default.htm#Section_3_3_2";

            // set up events
            this.comboBoxServer.SelectedValueChanged += new EventHandler(this.combobox_SelectedValueChanged);
            this.comboBoxStationType.SelectedValueChanged += new EventHandler(this.combobox_SelectedValueChanged);
        }

        private void comboBoxServer_SelectedIndexChanged(object sender, EventArgs e)
        {
            Program program = Program.GetInstance();
            // An empty combo text becomes null, and string.Compare treats null as equal only to
            // null, so until a server is picked only model codes whose Server is null are offered.
            string serverName = string.IsNullOrEmpty(comboBoxServer.Text) ? null : comboBoxServer.Text;

            // Model codes are kept when their Server matches ignoring case. The value is ModelCode
            // and the shown text is Name, so stationModelCode receives the code rather than the
            // visible name; a code { ModelCode "A1", Name "Desk" } shows "Desk" and stores "A1".
            this.comboBoxStationType.DataSource = (from mc in ReleaseStationModelCodeCollection.GetReleaseStationModelCodes(program.Context)
                                                   where string.Compare(serverName, mc.Server, StringComparison.OrdinalIgnoreCase) == 0
                                                   select new { Value = mc.ModelCode, mc.Name }).ToList();

            this.comboBoxStationType.ValueMember = "Value";
            this.comboBoxStationType.DisplayMember = "Name";
        }

        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            ConfigurationAssistantWiz wizard = this.ParentWizard as ConfigurationAssistantWiz;
            wizard.EnableNextPage();

            this.ValidateSettings();
        }

        /// <summary>
        /// Requires the trimmed name to be non-blank and unique; the first failure
        /// sets its message and success clears ErrorText. The valid-changed event is raised every
        /// time.
        /// </summary>
        private void ValidateSettings()
        {
            if (string.IsNullOrEmpty(this.textBoxName.Text.Trim()))
            {
                // no station name
                this.ErrorText = Resources.ReleaseStationNameRequiredError;
            }
            else if (!this.CheckUniqueStationName())
            {
                // duplicated station name
                this.ErrorText = Resources.ReleaseStationIdCollisionError;
            }
            else
            {
                this.ErrorText = string.Empty;
            }

            this.FireValidChangedEvent(this, new EventArgs());
        }

        /// <summary>
        /// Reads the trimmed name straight from the text box, so it does not wait for the
        /// OnPropertyChanged binding, and compares it exactly and case-sensitively with every
        /// release station, loaded fresh from the program context on each call.
        /// </summary>
        private bool CheckUniqueStationName()
        {
            Program program = Program.GetInstance();
            DataObjectDCA dataObjectDCA = (DataObjectDCA)this.WizardDataObject;

            ReleaseStationCollection releaseStations = ReleaseStationCollection.GetAllReleaseStations(program.Context);

            string stationName = this.textBoxName.Text.Trim();

            return releaseStations.Find(rs => rs.Name == stationName) == null;
        }

        public override bool IsValid(WizardDataObject wizardDataObject)
        {
            bool valid = true;

            DataObjectDCA dataObjectDCA = (DataObjectDCA)wizardDataObject;

            // A missing server or station type returns false without setting any message; only the
            // name checks set ErrorText.
            if (string.IsNullOrEmpty(dataObjectDCA.releaseStationName))
            {
                // no station name
                this.ErrorText = Resources.ReleaseStationNameRequiredError;
                valid = false;
            }
            else if (!this.CheckUniqueStationName())
            {
                // duplicated station name
                this.ErrorText = Resources.ReleaseStationIdCollisionError;
                valid = false;
            }
            else if (string.IsNullOrEmpty(dataObjectDCA.StationServerName))
            {
                // need to select a server
                valid = false;
            }
            else if (string.IsNullOrEmpty(dataObjectDCA.StationTypeName))
            {
                // need to select a station type
                valid = false;
            }

            return valid;
        }

        public override void DataBinding(WizardDataObject wizardDataObject)
        {
            // data binding
            DataObjectDCA dataObjectDCA = (DataObjectDCA)wizardDataObject;

            // Each label shows the raw bound value, and each editor writes back on every change.
            // DataBinding is meant to run once per page instance, because WinForms throws
            // ArgumentException when a second binding is added to the same control property.
            this.server.DataBindings.Add(new Binding("Text", dataObjectDCA, "StationServerName"));
            this.comboBoxServer.DataBindings.Add(new Binding("SelectedValue", dataObjectDCA, "StationServerName", true, DataSourceUpdateMode.OnPropertyChanged) { DataSourceNullValue = null });
            this.stationType.DataBindings.Add(new Binding("Text", dataObjectDCA, "StationTypeName"));
            this.comboBoxStationType.DataBindings.Add(new Binding("SelectedValue", dataObjectDCA, "StationTypeName", true, DataSourceUpdateMode.OnPropertyChanged) { DataSourceNullValue = null });
            this.name.DataBindings.Add(new Binding("Text", dataObjectDCA, "releaseStationName"));
            this.textBoxName.DataBindings.Add(new Binding("Text", dataObjectDCA, "releaseStationName", true, DataSourceUpdateMode.OnPropertyChanged));
            this.comboBoxServer.ValueMember = this.comboBoxStationType.ValueMember = "Value";
            this.comboBoxServer.DisplayMember = this.comboBoxStationType.DisplayMember = "Name";
            this.comboBoxServer.DataSource = ContextViews.BindingListCache.Cache.Populate<Server>(false).Select(s => new { Value = s.Name, s.Name }).ToList();
        }

        private void ReleaseStationDetails_Load(object sender, EventArgs e)
        {
            this.Validate();
        }

        private void textBoxName_Validated(object sender, EventArgs e)
        {
            this.textBoxName.Text = this.textBoxName.Text.Trim();

            this.ValidateSettings();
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
