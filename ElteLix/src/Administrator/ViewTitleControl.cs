namespace ElteLix.Administrator
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Security.Permissions;
    using System.Net.NetworkInformation;
    using System.Linq;
    using System.Management;
    using ElteLix.Administrator.Contexts;
    using ElteLix.Administrator.ContextViews.ServerParameters;
    using ElteLix.Administrator.ContextViews.ProfilingGroups;
    using System.ServiceProcess;
    using ElteLix.Administrator.Area.Jobs;
    using ElteLix.Administrator.ConfigurationAssistant;
    using ElteLix.Administrator.Controls.Panels;
    using ElteLix.Administrator.Controls.Settings;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.ReleaseStations;
    using ElteLix.Administrator.ContextViews.BulkUpdates;
    using ElteLix.Administrator.ContextViews.Servers;
    using ElteLix.Administrator.ContextViews.Roles;
    using ElteLix.Administrator.ContextViews.AuditLogs;
    using ElteLix.Administrator.ContextViews.Places;
    using ElteLix.Administrator.ContextViews.Devices;
    using ElteLix.Administrator.ContextViews.PrintDevices;
    using ElteLix.Administrator.ContextViews.ManagedDeviceInformation;
    using ElteLix.Administrator.ContextViews.PullPrintStationDevices;
    using ElteLix.Administrator.ContextViews.JobPackets;
    using ElteLix.Administrator.ContextViews.Csps;
    using ElteLix.Administrator.ContextViews.Tokens;
    using ElteLix.Administrator.ContextViews.SqlServers;
    using ElteLix.Administrator.ContextViews.HighAvailabilities;
    using ElteLix.Administrator.ContextViews.ServerProcesses;
    using ElteLix.Administrator.ContextViews.Databases;
    using ElteLix.Administrator.ContextViews.LicensedModules;
    using ElteLix.Administrator.ContextViews.Sessions;
    using ElteLix.Administrator.ContextViews.Costings;
    using ElteLix.Administrator.ContextViews.EvritroStations;
    using ElteLix.Administrator.ContextViews.Printers;
    using ElteLix.Administrator.ContextViews.PrinterDrivers;
    using ElteLix.Administrator.ContextViews.PrintGroups;
    using ElteLix.Administrator.ContextViews.Queues;
    using ElteLix.Administrator.ContextViews.SupportedFiles;
    using ElteLix.Administrator.ContextViews.Requirements;
    using ElteLix.Administrator.ContextViews.Users;
    using ElteLix.Administrator.ContextViews.TimePeriods;
    using ElteLix.Administrator.ContextViews.SendPointSchedules;
    using ElteLix.Administrator.Security;
    using ElteLix.Administrator.Scripting;
    using ElteLix.Administrator.Controls.DataGrids;
    using ElteLix.Administrator.Forms.Settings;
    using ElteLix.Administrator.Forms.DataBinding;
    using ElteLix.Administrator.Controls.Details;
    using ElteLix.Administrator.Scripting.XmlShredding;
    using ElteLix.Administrator.ContextViews.PrintJobs;
    using ElteLix.Administrator.ContextViews.ServerProcesses.ServerProcessAPIs;
    using ElteLix.Administrator.ContextViews.MobilePrintJobs;
    using ElteLix.Administrator.ContextViews.DeviceFirmwares;

    using ElteLix.Administrator.ContextViews.UserEventLogs;
    using System.Drawing.Drawing2D;
    using ElteLix.Administrator.Forms;

    using ElteLix.Administrator.ContextViews.EPIBackupRestore.EPIBackups;
    using ElteLix.Administrator.ContextViews.EPIBackupRestore.EPIRestores;
    using ElteLix.Administrator.Controls.DataGrids.Filters;
    using ElteLix.Administrator.ContextViews.EPIBackupRestore.EPIBackupSchedules;
    using ElteLix.Administrator.ContextViews.AccessCardDevices;
    using ElteLix.Administrator.Area.Schedules;

    /// <summary>
    /// The title bar control
    /// </summary>
    public class ViewTitleControl : ScopeNodeTitleControl
    {
        /// <summary>
        /// Container for all components used within the control.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Help link.
        /// </summary>
        protected LinkLabel helpLink;

        /// <summary>
        /// Knowledge base link.
        /// </summary>
        protected LinkLabel kbaseLink;

        /// <summary>
        /// Background display panel.
        /// </summary>
        protected Panel panel1;

        /// <summary>
        /// Icon label.
        /// </summary>
        protected Label IconLabel;

        /// <summary>
        /// The title label.
        /// </summary>
        private Label TitleLabel;

        /// <summary>
        /// Background panel.
        /// </summary>
        private Panel TitleBackgroundPanel;

        /// <summary>
        /// Label for displaying the view description.
        /// </summary>
        private Controls.PanelLabel DescriptionLabel;

        /// <summary>
        /// Tool Tip component.
        /// </summary>
        private ToolTip ToolTip;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewTitleControl"/> class.
        /// </summary>
        public ViewTitleControl()
        {
            //Requires the components created to to initialise the compontents.
            this.InitializeComponent();

            //Double buffering is enabled for the control.
            this.DoubleBuffered = true;

            //The IconLabel text is set to blank. 
            this.IconLabel.Text = "";

            //bUserLargeIcons is set to false.
            this.bUserLargeIcons = false;

            //The helplink click event is set.
            this.helpLink.Click += new EventHandler(this.helpLink_Click);

            //The kbaselink click event is set.
            this.kbaseLink.Click += new EventHandler(this.kbaseLink_Click);

            //The titlelabel font returned is added to titlelabel font.
            this.TitleLabel.Font = Fonts.GetSubHeadingFont();

            //The titlelabel colour is derived from the descriptionlabel colour.
            this.TitleLabel.ForeColor = ControlPaint.Dark(this.DescriptionLabel.ForeColor);

            //The descriptionlabel font returned is added to descriptionlabel font.
            this.DescriptionLabel.Font = Fonts.GetListFont();

            //The description tool tip is added to the title control.
            this.DescriptionLabel.SetToolTip(this.ToolTip);
        }

        /// <summary>
        /// Gets or sets the title for the tree panel scope node.
        /// </summary>
        public override string Title
        {
            get
            {
                //Returns the title from titlelabel.
                return this.TitleLabel.Text;
            }

            set
            {
                //Sets the titlelabel text
                this.TitleLabel.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the description for the tree panel scope node.
        /// Note that multiline descriptions greater than 30 chars will have the begining section displayed in the description
        /// panel, and the remainder will be available via hovering with the mouse, which will display the a tooltip window with 
        /// the entire formatted description.
        /// </summary>
        public override string Description
        {
            get
            {
                //return the DesctiptionLabel property Text.
                return this.DescriptionLabel.Text;
            }

            set
            {
                //The DescriptionLabel text is to the Value inputed.
                this.DescriptionLabel.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the icon for the tree panel scope node.
        /// </summary>
        public override Image Icon
        {
            get
            {
                //returns the IconLabel image
                return this.IconLabel.Image;
            }

            set
            {
                //this.IconLabel.Image is set to the Value inputed.
                this.IconLabel.Image = value;
            }
        }

        /// <summary>
        /// Handles the Popup event of the tool tip.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void ToolTip_Popup(object sender, PopupEventArgs e)
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release managed resources as well as unmanaged ones.</param>
        protected override void Dispose(bool disposing)
        {
            //If disposing is true, then the components are disposed.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            //Calls the base class Dispose method.
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.TitleBackgroundPanel = new System.Windows.Forms.Panel();
            this.DescriptionLabel = new ElteLix.Administrator.Controls.PanelLabel();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.IconLabel = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.kbaseLink = new System.Windows.Forms.LinkLabel();
            this.helpLink = new System.Windows.Forms.LinkLabel();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.TitleBackgroundPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TitleBackgroundPanel
            // 
            this.TitleBackgroundPanel.Controls.Add(this.DescriptionLabel);
            this.TitleBackgroundPanel.Controls.Add(this.TitleLabel);
            this.TitleBackgroundPanel.Controls.Add(this.IconLabel);
            this.TitleBackgroundPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TitleBackgroundPanel.Location = new System.Drawing.Point(0, 0);
            this.TitleBackgroundPanel.Name = "TitleBackgroundPanel";
            this.TitleBackgroundPanel.Size = new System.Drawing.Size(480, 56);
            this.TitleBackgroundPanel.TabIndex = 0;
            // 
            // DescriptionLabel
            // 
            this.DescriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.DescriptionLabel.Location = new System.Drawing.Point(56, 30);
            this.DescriptionLabel.Name = "DescriptionLabel";
            this.DescriptionLabel.Size = new System.Drawing.Size(420, 20);
            this.DescriptionLabel.TabIndex = 2;
            // 
            // TitleLabel
            // 
            this.TitleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.TitleLabel.AutoEllipsis = true;
            this.TitleLabel.Location = new System.Drawing.Point(56, 6);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(420, 22);
            this.TitleLabel.TabIndex = 1;
            this.TitleLabel.Text = "Title";
            this.TitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // IconLabel
            // 
            this.IconLabel.Location = new System.Drawing.Point(8, 8);
            this.IconLabel.Name = "IconLabel";
            this.IconLabel.Size = new System.Drawing.Size(40, 40);
            this.IconLabel.TabIndex = 0;
            this.IconLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.kbaseLink);
            this.panel1.Controls.Add(this.helpLink);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(480, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(120, 56);
            this.panel1.TabIndex = 1;
            // 
            // kbaseLink
            // 
            this.kbaseLink.AutoSize = true;
            this.kbaseLink.Location = new System.Drawing.Point(8, 30);
            this.kbaseLink.Name = "kbaseLink";
            this.kbaseLink.Size = new System.Drawing.Size(82, 13);
            this.kbaseLink.TabIndex = 1;
            this.kbaseLink.TabStop = true;
            this.kbaseLink.Text = "Knowledge Base";
            // 
            // helpLink
            // 
            this.helpLink.AutoSize = true;
            this.helpLink.Location = new System.Drawing.Point(8, 8);
            this.helpLink.Name = "helpLink";
            this.helpLink.Size = new System.Drawing.Size(29, 13);
            this.helpLink.TabIndex = 0;
            this.helpLink.TabStop = true;
            this.helpLink.Text = "Help";
            // 
            // ToolTip
            // 
            this.ToolTip.Popup += new System.Windows.Forms.PopupEventHandler(this.ToolTip_Popup);
            // 
            // ViewTitleControl
            // 
            this.Controls.Add(this.TitleBackgroundPanel);
            this.Controls.Add(this.panel1);
            this.Name = "ViewTitleControl";
            this.Size = new System.Drawing.Size(600, 56);
            this.TitleBackgroundPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion Designer generated code

    }
}
