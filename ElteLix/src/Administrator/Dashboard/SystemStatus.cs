/*
 * A status panel that shows an overall status line above three check rows for services, alerts and
 * transactions. The constructor registers the checks in a list and removes the extra link buttons
 * from the first two when the user lacks the matching authorization. OnRefresh refreshes every
 * registered check. Each check's StatusChanged event leads to StatusChanged, which maps the
 * severity set from SystemStatusReport to an image, a text and a tooltip. Clicks on a row call
 * that check's Resolve. The helpers that update the label and tooltip switch to the UI thread with
 * Invoke.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.Altaris;
using ElteLix.Administrator;
using System.Runtime.Remoting.Messaging;
using ElteLix.Administrator.Controls;
using ElteLix.Library.Utility;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.Security;

namespace ElteLix.Administrator.Dashboard
{
    /// <summary>
    /// The SystemStatus control class.    
    /// </summary> 
    public class SystemStatus : UserControl
    {
        #region variables

        /// <summary>
        /// Delegate of the callback function supplied to this class to be
        /// invoked when any help/moreinfo links are clicked within the class.
        /// </summary>
        /// <param name="helpPage">The target help page.</param>
        /// <param name="linkActionType">the action type.</param>
        public delegate void LinkActionHandler(string helpPage, ActionLinkType linkActionType);

        /// <summary>
        /// Holds the checks in the order services, alerts, transactions, which is the order
        /// OnRefresh refreshes them in.
        /// </summary>
        private List<SystemStatusCheck> systemStatusChecks;

        /// <summary>
        /// The action to take when a help label is clicked. 
        /// </summary>
        public LinkActionHandler linkAction;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private ElteLix.Administrator.Controls.Line line2;
        private ElteLix.Administrator.Controls.Line line1;
        private TransactionStatusCheck SystemStatusLabel;
        private AlertStatusCheck AlertStatusLabel;
        private ServicesStatusCheck ServiceStatusLabel;
        private System.Windows.Forms.Label OverAllStatusLabel;
        private ElteLix.Administrator.Controls.PanelLabel StatusLabel;
        private DevExpress.Utils.ToolTipController toolTipController;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public SystemStatus()
        {
            // Must run first, because the status labels used below are created there.
            InitializeComponent();

            // Setup status checks
            systemStatusChecks = new List<SystemStatusCheck>();
            systemStatusChecks.Add(ServiceStatusLabel);
            // Describes the service link for the authorization check; the property name passed
            // alongside it is "label.Text".
            ResourceObject resourceControl = new ResourceObject(0, "Add_Custom_Object_Link", null, true);

            if (!AuthorizationManager.Authorized(AuthorizationManager.GetAuthorization(), resourceControl, "label.Text"))
            {
                // Keeps the first two buttons and removes index 2 until only two remain; for
                // example, five buttons lose three, and two or fewer are left untouched.
                while (ServiceStatusLabel.toolContainer.Buttons.Count > 2)
                {
                    ServiceStatusLabel.toolContainer.Buttons.RemoveAt(2);
                }
            }

            // The alert check follows the same pattern under its own resource name.
            systemStatusChecks.Add(AlertStatusLabel);
            resourceControl = new ResourceObject(0, "Alert_Status_Link", null, true);
            if (!AuthorizationManager.Authorized(AuthorizationManager.GetAuthorization(), resourceControl, "label.Text"))
            {
                while (AlertStatusLabel.toolContainer.Buttons.Count > 2)
                {
                    AlertStatusLabel.toolContainer.Buttons.RemoveAt(2);
                }
            }

            systemStatusChecks.Add(SystemStatusLabel);

            StatusLabel.Text = Localization.GetString("status_label");
            // Replaces the designer's fixed 60-pixel first column with the localized label's width
            // plus the panel offset.
            this.tableLayoutPanel1.ColumnStyles[0].Width = this.StatusLabel.Size.Width + Definitions.PanelLabelXOffset;

            this.ServiceStatusLabel.LinkBehavior = LinkBehavior.NeverUnderline;
        }

        /// <summary>
        /// Override OnLoad to set up layout, listen to events, etc.
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
        }

        public void OnRefresh()
        {
            foreach (SystemStatusCheck statusCheck in systemStatusChecks)
            {
                // Each check updates itself; a status change it reports arrives back through
                // StatusChanged.
                statusCheck.Refresh();
            }
        }

        /// <summary>
        /// Set the new overall text while protecting from multi-threaded exception
        /// </summary>
        /// <param name="text">The text to set</param>
        protected delegate void UpdateOverAllStatusTextCallback(string text);
        protected void UpdateOverAllStatusText(string text)
        {
            if (InvokeRequired)
            {
                // Invoke blocks the calling thread until the UI thread has set the text.
                Invoke(new UpdateOverAllStatusTextCallback(UpdateOverAllStatusText), new object[] { text });
                return;
            }

            this.OverAllStatusLabel.Text = text;
        }

        /// <summary>
        /// Set the new overall image while protecting from multi-threaded exception
        /// </summary>
        /// <param name="image">The image to set</param>
        protected delegate void UpdateOverAllStatusImageCallback(Image image);
        protected void UpdateOverAllStatusImage(Image image)
        {
            if (this.InvokeRequired)
            {
                Invoke(new UpdateOverAllStatusImageCallback(UpdateOverAllStatusImage), new object[] { image });
                return;
            }

            // Passing null removes the image, as the no-issues case does.
            this.OverAllStatusLabel.Image = image;
            this.OverAllStatusLabel.ImageAlign = ContentAlignment.MiddleLeft;
            this.OverAllStatusLabel.TextAlign = ContentAlignment.MiddleLeft;
        }

        /// <summary>
        /// Show the tooltip for a control.
        /// </summary>
        /// <param name="control">The control to display the tooltip for</param>
        protected delegate void UpdateToolTipCallback(Control control, string text);
        protected void UpdateToolTip(Control control, string text)
        {
            if (InvokeRequired)
            {
                Invoke(new UpdateToolTipCallback(UpdateToolTip), new object[] { control, text });
                return;
            }

            this.toolTipController.SetToolTip(control, text);
        }

        /// <summary>
        /// Map a status change to an overall status.
        /// </summary>
        /// <param name="sender">The status control that changed</param>
        /// <param name="e">Not used</param>
        private void StatusChanged(object sender, EventArgs e)
        {
            // The set holds at most the two values false and true. {true} gives "not available",
            // {false, true} gives critical, {false} gives a warning, and an empty set gives no
            // issues.
            SortedSet<bool> errorResult = SystemStatusReport.checkStatusSeverity(sender);

            // Count > 0 stops an empty set from passing All, which is true for no elements.
            if (errorResult.Count > 0 && errorResult.All(value => value == true))
            {
                this.UpdateOverAllStatusImage(Properties.Resources.RedError);
                this.UpdateOverAllStatusText(Localization.GetString("status_information_not.available"));
                this.UpdateToolTip(this.OverAllStatusLabel, Localization.GetString("status_information_not_available_alert_message"));
            }
            else if (errorResult.Contains(true))
            {
                this.UpdateOverAllStatusImage(Properties.Resources.RedError);
                this.UpdateOverAllStatusText(Localization.GetString("status_critical.issues_found"));
                this.UpdateToolTip(this.OverAllStatusLabel, Localization.GetString("status_critical_message"));
            }
            else if (errorResult.Contains(false))
            {
                // Here the set is exactly {false}.
                this.UpdateOverAllStatusImage(Properties.Resources.YellowWarn);
                this.UpdateOverAllStatusText(Localization.GetString("status_warning_issues_found"));
                this.UpdateToolTip(this.OverAllStatusLabel, errorResult.All(value => value == true) ? Localization.GetString("status_information_not_available_alert_message") : Localization.GetString("status_warning_message"));

            }
            else
            {
                this.UpdateOverAllStatusImage(null);
                this.UpdateOverAllStatusText(Localization.GetString("status_no_issues_found"));
                this.UpdateToolTip(this.OverAllStatusLabel, Localization.GetString("status_no_issues_found_message"));
            }
        }

        /// <summary>
        /// Calls the help action link callback and passes the proper page needed.
        /// </summary>
        /// <param name="sender">The label sender.</param>
        /// <param name="e">Not used.</param>
        private void Label_Click(object sender, System.EventArgs e)
        {
            ((SystemStatusCheck)(sender)).Resolve();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here; it owns the tooltip controller
            // created with it in InitializeComponent.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.StatusLabel = new ElteLix.Administrator.Controls.PanelLabel();
            this.OverAllStatusLabel = new System.Windows.Forms.Label();
            this.line1 = new ElteLix.Administrator.Controls.Line();
            this.ServiceStatusLabel = new ServicesStatusCheck();
            this.AlertStatusLabel = new AlertStatusCheck();
            this.SystemStatusLabel = new TransactionStatusCheck();
            this.line2 = new ElteLix.Administrator.Controls.Line();
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.StatusLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.OverAllStatusLabel, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.line1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.ServiceStatusLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.AlertStatusLabel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.SystemStatusLabel, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.line2, 0, 5);
            this.tableLayoutPanel1.SetColumnSpan(this.line1, 2);
            this.tableLayoutPanel1.SetColumnSpan(this.ServiceStatusLabel, 2);
            this.tableLayoutPanel1.SetColumnSpan(this.AlertStatusLabel, 2);
            this.tableLayoutPanel1.SetColumnSpan(this.SystemStatusLabel, 2);
            this.tableLayoutPanel1.SetColumnSpan(this.line2, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(300, 130);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // StatusLabel
            // 
            this.StatusLabel.AutoSize = true;
            this.StatusLabel.Location = new System.Drawing.Point(3, 3);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(40, 14);
            this.StatusLabel.TabIndex = 0;
            this.StatusLabel.Text = "label";
            // 
            // OverAllStatusLabel
            // 
            this.OverAllStatusLabel.AutoSize = true;
            this.OverAllStatusLabel.Location = new System.Drawing.Point(63, 3);
            this.OverAllStatusLabel.Name = "OverAllStatusLabel";
            this.OverAllStatusLabel.Size = new System.Drawing.Size(0, 14);
            this.OverAllStatusLabel.TabIndex = 1;
            // 
            // line1
            // 
            this.line1.Dock = System.Windows.Forms.DockStyle.Top;
            this.line1.Name = "line1";
            this.line1.TabIndex = 2;
            // 
            // ServiceStatusLabel
            // 
            this.ServiceStatusLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ServiceStatusLabel.Name = "ServiceStatusLabel";
            this.ServiceStatusLabel.TabIndex = 3;
            this.ServiceStatusLabel.Click += new System.EventHandler(this.Label_Click);
            this.ServiceStatusLabel.StatusChanged += new System.EventHandler(this.StatusChanged);
            // 
            // AlertStatusLabel
            // 
            this.AlertStatusLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.AlertStatusLabel.Name = "AlertStatusLabel";
            this.AlertStatusLabel.TabIndex = 4;
            this.AlertStatusLabel.Click += new System.EventHandler(this.Label_Click);
            this.AlertStatusLabel.StatusChanged += new System.EventHandler(this.StatusChanged);
            // 
            // SystemStatusLabel
            // 
            this.SystemStatusLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.SystemStatusLabel.Name = "SystemStatusLabel";
            this.SystemStatusLabel.TabIndex = 5;
            this.SystemStatusLabel.Click += new System.EventHandler(this.Label_Click);
            this.SystemStatusLabel.StatusChanged += new System.EventHandler(this.StatusChanged);
            // 
            // line2
            // 
            this.line2.Dock = System.Windows.Forms.DockStyle.Top;
            this.line2.Name = "line2";
            this.line2.TabIndex = 6;
            // 
            // SystemStatus
            // 
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SystemStatus";
            this.Size = new System.Drawing.Size(300, 130);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
