/*
 * Lets the user pick an existing release station from a grid and stores its name in
 * releaseStationName. DataBinding turns copyReleaseStationResources.copyRequired off and fills the
 * grid; focusing a station row turns it back on, saves the station's name and enables Next. The
 * grid lists only stations that allow job release, have the release station device type, belong to
 * a bank with the station's server among its release station servers, and pass the driver and
 * firmware check for the current context version.
 */
namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.XtraGrid.Views.Base;
    using ElteLix.Administrator.ConfigurationAssistant;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.Banks;
    using ElteLix.Administrator.ContextViews.EvritroStations;
    using ElteLix.Administrator.ContextViews.Servers;
    using ElteLix.Administrator.Controls.Wizard;
    using ElteLix.Administrator.Properties;
    using ElteLix.Administrator.Utilities;

    /// <summary>
    /// The release station option page for using an existing release station
    /// </summary>
    public partial class ReleaseStationOptionExisting : WizardPage
    {
        private IContainer components;
        private GridControl gridControl1;
        private GridView gridView1;

        public ReleaseStationOptionExisting()
        {
            this.InitializeComponent();

            this.Title = Resources.ReleaseStationExistingTitle;

            this.HelpFile = "default.htm#Section_3_3_3";

            // set up code color
            this.gridView1.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView1.OptionsView.EnableAppearanceOddRow = false;
            // The auto filter row lets the user narrow the station list by typing above the data
            // rows.
            this.gridView1.OptionsView.ShowAutoFilterRow = true;
            // With AutoSelectAllInEditor the whole cell text is selected when an editor opens, so
            // typing replaces it instead of appending.
            this.gridView1.OptionsBehavior.AutoSelectAllInEditor = true;

            this.gridView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView1_FocusedRowChanged);
            this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
            this.gridView1.MouseWheel += new MouseEventHandler(this.gridView1_MouseWheel);
        }

        private void gridView1_MouseWheel(object sender, MouseEventArgs e)
        {
            // The wheel event is marked handled only while Ctrl is held, which stops Ctrl+wheel
            // from reaching the grid; plain scrolling is unaffected.
            DevExpress.Utils.DXMouseEventArgs.GetMouseArgs(e).Handled = (Control.ModifierKeys & Keys.Control) == Keys.Control;
        }

        private void gridView1_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            ReleaseStation focusedStation = this.gridView1.GetFocusedRow() as ReleaseStation;
            if (focusedStation != null)
            {
                if (string.Compare(focusedStation.Name, e.DisplayText, StringComparison.CurrentCulture) == 0)
                {
                    e.Appearance.BackColor = Settings.Default.DefaultTableColor;
                    e.Appearance.ForeColor = Color.White;
                }
            }
        }

        /// <summary>
        /// Grid row item
        /// </summary>
        private class GridRowItem
        {
            private string serverName;
            private string stationName;

            /// <summary>Initializes a new instance of the <see cref="GridRowItem" /> class.</summary>
            public GridRowItem()
            {
            }

            /// <summary>Gets or sets the name of the server.</summary>
            /// <value>The name of the server.</value>
            public string ServerName
            {
                get
                {
                    return this.serverName;
                }

                set
                {
                    this.serverName = value;
                }
            }

            /// <summary>Gets or sets the name of the station.</summary>
            /// <value>The name of the station.</value>
            public string StationName
            {
                get
                {
                    return this.stationName;
                }

                set
                {
                    this.stationName = value;
                }
            }
        }

        private void gridView1_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            WizardDataObject wdo = this.ParentWizard.WizardDataObject;
            ConfigurationAssistantWiz wizard = this.ParentWizard as ConfigurationAssistantWiz;

            // When the focused row is not a ReleaseStation, or there is none, the cast gives null
            // and nothing changes, so releaseStationName, copyRequired and the Next button keep
            // their state.
            ReleaseStation rs = this.gridView1.GetRow(e.FocusedRowHandle) as ReleaseStation;
            DataObjectDCA dataObjectDCA = (DataObjectDCA)wdo;

            if (rs != null)
            {
                // reenabled copying of PDL if using existing release station
                wizard.copyReleaseStationResources.copyRequired = true;
                dataObjectDCA.releaseStationName = rs.Name;

                // Disable the next button when no row is selected and enable when there is active row
                wizard.EnableNextPage();
            }
        }

        private void UpdateDataSource(bool copyRequired)
        {
            Program program = Program.GetInstance();
            // The banks are loaded once and matched against every release station below.
            BankCollection banks = BankCollection.GetAllBanks(program.Context);

            // load servers that have potential Release Stations
            this.gridControl1.DataSource = (from ReleaseStation s in ReleaseStationCollection.GetAllReleaseStations(program.Context)
                                            from b in banks
                                            where (b.ReleaseStationServers.Find(r => Utility.Instance.CaseInsensitiveStringComparison(r.Name, s.Server)) != null) &&
                                                  s.JobRelease &&
                                                  string.Compare(s.BankName, b.Name, StringComparison.OrdinalIgnoreCase) == 0 &&
                                                  s.DeviceType == DeviceTypes.ReleaseStation &&
                                                  s.CheckDriverAndFirmware(Program.GetInstance().Context.Version)
                                            select s).ToList();
        }

        public override void DataBinding(WizardDataObject wizardDataObject)
        {
            // selection of an existing release station
            ConfigurationAssistantWiz wizard = this.ParentWizard as ConfigurationAssistantWiz;

            // selecting a different queue will cause PDL to be reloaded (and cause topqueue.pdl to replace existing queueset.pdl).  disable it
            wizard.copyReleaseStationResources.copyRequired = false;

            // UpdateList ignores its sender and event arguments, so passing null for both is
            // enough here.
            this.UpdateList(null, null);
        }

        private void UpdateList(object sender, EventArgs arg)
        {
            // BeginDataUpdate and EndDataUpdate wrap the data source replacement so the view
            // reloads once.
            this.gridView1.BeginDataUpdate();

            ConfigurationAssistantWiz wizard = this.ParentWizard as ConfigurationAssistantWiz;

            // on the first page don't copy over the stations queuesets from banks
            this.UpdateDataSource(wizard.copyReleaseStationResources.copyRequired);

            this.gridView1.EndDataUpdate();
        }

        private void AdjustHeight()
        {
            int minGridControlHeight = 80;
            int maxGridViewHeight = this.gridView1.PreferredFirstLevelClientHeight;
            this.gridControl1.Height = Math.Min(maxGridViewHeight + 2, minGridControlHeight);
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
