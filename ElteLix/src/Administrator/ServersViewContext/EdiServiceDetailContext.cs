/*
 * Shows the optional web-service checks for one EDI service: its URL, whether the web site is
 * running, SSL, the certificate and a final test row. The constructor fills the labels and
 * tooltips from resource strings. It then subscribes to the service's status-change event and to
 * this control's own ParentChanged, so the display refreshes when the service reports a change and
 * whenever the control is placed in a container. UpdateDisplay does work only while the static
 * ServerServicesControl.ShowOptionalTests flag is set. It asks the service to refresh its checks,
 * then copies each check's colour, image and text into the matching label. Dispose unhooks the
 * service event so the service no longer calls into this control.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.Security;
using ElteLix.Library.Configuration;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ServersViewContext
{
    [ToolboxItem(false)]
    class EdiServiceDetailContext : UserControl
    {
        /// <summary>
        /// Source of every value shown; Dispose unsubscribes from it and sets it to null.
        /// </summary>
        private EdiService ediService;
        private ServerContentPanel serverContentPanel;

	public EdiServiceDetailContext(EdiService ediService, ServerContentPanel serverContentPanel)
	{
            this.ediService = ediService;
            this.serverContentPanel = serverContentPanel;
            InitializeComponent();

            // Runs after InitializeComponent because the controls only exist from then on; this
            // replaces the designer's placeholder caption with the resource string.
            this.EdiTestResultGroupBox.Text = ElteLix.Administrator.Resources.ObjectNames.EdiTestResultGroupBox;

		labelUrl.Text = ElteLix.Administrator.Resources.ObjectNames.EdiTestResultUrlLabel;
		labelIsRunning.Text = ElteLix.Administrator.Resources.ObjectNames.EdiTestResultIsRunningLabel;
		labelCertificate.Text = ElteLix.Administrator.Resources.ObjectNames.EdiTestResultCertInstalledLabel;
		labelSsl.Text = ElteLix.Administrator.Resources.ObjectNames.EdiTestResultSslOnlyLabel;
		labelPassed.Text = ElteLix.Administrator.Resources.ObjectNames.EdiTestResultPassedLabel;

            this.toolTip1.SetToolTip(this.labelUrl, ElteLix.Administrator.Resources.ObjectNames.EdiTestResultUrlLabel_ToolTip);
            this.toolTip1.SetToolTip(this.labelIsRunning, ElteLix.Administrator.Resources.ObjectNames.EdiTestResultIsRunningLabel_ToolTip);
            this.toolTip1.SetToolTip(this.labelCertificate, ElteLix.Administrator.Resources.ObjectNames.EdiTestResultCertInstalledLabel_ToolTip);
            this.toolTip1.SetToolTip(this.labelSsl, ElteLix.Administrator.Resources.ObjectNames.EdiTestResultSslOnlyLabel_ToolTip);
            this.toolTip1.SetToolTip(this.labelPassed, ElteLix.Administrator.Resources.ObjectNames.EdiTestResultPassedLabel_ToolTip);


            // Dispose removes this handler; without that, the service would keep a reference to
            // this control and call UpdateDisplay on it after disposal.
            this.ediService.OnStatusChanged += new EventHandler(ediService_OnStatusChanged);
            // Redraws each time the control is put into a container or moved between containers,
            // so it is current as soon as it is shown. The handler sits on the control's own
            // event, so nothing outside holds it.
            this.ParentChanged += (sender, e) => { if (this.ediService != null) UpdateDisplay(); };
	}

        private void ediService_OnStatusChanged(object sender, EventArgs e)
        {
            UpdateDisplay();
        }

        public void UpdateDisplay()
        {
            // With the global flag off, nothing is refreshed and the labels keep whatever they
            // last showed, or the designer placeholder text.
            if (ServerServicesControl.ShowOptionalTests)
            {
                // The status is refreshed before IsLoaded is read, so the checks below see the
                // newest state.
                ediService.UpdateStatus();
                // When the service is not loaded, every label is left unchanged.
                if (ediService.IsLoaded)
                {
                    this.ServiceUrl.Text = this.ediService.ServiceUrl.ToString();

                    // Each check follows the same pattern: the text colour comes from the status,
                    // and the image and text come from the check item itself.
                    this.WebSiteStatus.ForeColor = GetStatusTextColor(this.ediService.WebSiteStatus.CheckStatus);
                    this.WebSiteStatus.Image = this.ediService.WebSiteStatus.StatusImage;
                    this.WebSiteStatus.ImageAlign = ContentAlignment.MiddleLeft;
                    this.WebSiteStatus.Text = this.ediService.WebSiteStatus.StatusText;

                    this.SslEncryptionStatus.ForeColor = GetStatusTextColor(this.ediService.SslEncryptionStatus.CheckStatus);
                    this.SslEncryptionStatus.Image = this.ediService.SslEncryptionStatus.StatusImage;
                    this.SslEncryptionStatus.ImageAlign = ContentAlignment.MiddleLeft;
                    this.SslEncryptionStatus.Text = this.ediService.SslEncryptionStatus.StatusText;

                    this.EvritroCertificateStatus.ForeColor = GetStatusTextColor(this.ediService.EvritroCertificateStatus.CheckStatus);
                    this.EvritroCertificateStatus.Image = this.ediService.EvritroCertificateStatus.StatusImage;
                    this.EvritroCertificateStatus.ImageAlign = ContentAlignment.MiddleLeft;
                    this.EvritroCertificateStatus.Text = this.ediService.EvritroCertificateStatus.StatusText;

                    // The final test row is shown only for a Failed result; for any other status
                    // it is hidden and its label is not rewritten.
                    this.EdiTestStatus.Visible = this.ediService.EdiTestStatus.CheckStatus == EdiCheckItemStatus.Status.Failed;
                    if (this.EdiTestStatus.Visible)
                    {
                        this.EdiTestStatus.ForeColor = GetStatusTextColor(this.ediService.EdiTestStatus.CheckStatus);
                        this.EdiTestStatus.Image = this.ediService.EdiTestStatus.StatusImage;
                        this.EdiTestStatus.ImageAlign = ContentAlignment.MiddleLeft;
                        this.EdiTestStatus.Text = this.ediService.EdiTestStatus.StatusText;
                    }
                }
            }
        }

        /// <summary>
        /// Maps a check status to a text colour: Failed gives red, and every other status gives
        /// black.
        /// </summary>
        private static Color GetStatusTextColor(EdiCheckItemStatus.Status status)
        {
            switch (status)
            {
                case EdiCheckItemStatus.Status.Failed:
                    return Color.Red;
                default:
                    return Color.Black;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null test makes a second Dispose call harmless, because the first call
                // already cleared the field.
                if (ediService != null)
                {
                    ediService.OnStatusChanged -= this.ediService_OnStatusChanged;
                    ediService = null;
                }
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            // Cleared on both the disposing and the finalizer path, so the panel is no longer
            // referenced from here.
            serverContentPanel = null;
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
            this.EdiTestResultGroupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.ServiceUrl = new System.Windows.Forms.TextBox();
            this.WebSiteStatus = new System.Windows.Forms.Label();
            this.EvritroCertificateStatus = new System.Windows.Forms.Label();
            this.SslEncryptionStatus = new System.Windows.Forms.Label();
            this.EdiTestStatus = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.labelUrl = new System.Windows.Forms.Label();
            this.labelIsRunning = new System.Windows.Forms.Label();
            this.labelCertificate = new System.Windows.Forms.Label();
            this.labelSsl = new System.Windows.Forms.Label();
            this.labelPassed = new System.Windows.Forms.Label();
            this.EdiTestResultGroupBox.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // EdiTestResultGroupBox
            // 
            this.EdiTestResultGroupBox.Controls.Add(this.tableLayoutPanel1);
            this.EdiTestResultGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EdiTestResultGroupBox.Location = new System.Drawing.Point(0, 0);
            this.EdiTestResultGroupBox.Name = "EdiTestResultGroupBox";
            this.EdiTestResultGroupBox.Padding = new System.Windows.Forms.Padding(10);
            this.EdiTestResultGroupBox.Size = new System.Drawing.Size(651, 246);
            this.EdiTestResultGroupBox.TabIndex = 0;
            this.EdiTestResultGroupBox.TabStop = false;
            this.EdiTestResultGroupBox.Text = "EDI Optional Tests";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.labelUrl, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelIsRunning, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelCertificate, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelSsl, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelPassed, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.ServiceUrl, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.WebSiteStatus, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.EvritroCertificateStatus, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.SslEncryptionStatus, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.EdiTestStatus, 2, 4);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 23);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(631, 155);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // ServiceUrl
            // 
            this.ServiceUrl.BackColor = System.Drawing.SystemColors.Control;
            this.ServiceUrl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ServiceUrl.Location = new System.Drawing.Point(115, 3);
            this.ServiceUrl.Name = "ServiceUrl";
            this.ServiceUrl.ReadOnly = true;
            this.ServiceUrl.Size = new System.Drawing.Size(513, 13);
            this.ServiceUrl.TabIndex = 12;
            // 
            // WebSiteStatus
            // 
            this.WebSiteStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WebSiteStatus.Location = new System.Drawing.Point(115, 34);
            this.WebSiteStatus.Name = "WebSiteStatus";
            this.WebSiteStatus.Size = new System.Drawing.Size(513, 15);
            this.WebSiteStatus.TabIndex = 13;
            this.WebSiteStatus.Text = "WebSiteStatus";
            this.WebSiteStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // EvritroCertificateStatus
            // 
            this.EvritroCertificateStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EvritroCertificateStatus.Location = new System.Drawing.Point(115, 62);
            this.EvritroCertificateStatus.Name = "EvritroCertificateStatus";
            this.EvritroCertificateStatus.Size = new System.Drawing.Size(513, 15);
            this.EvritroCertificateStatus.TabIndex = 14;
            this.EvritroCertificateStatus.Text = "EvritroCertificateStatus";
            this.EvritroCertificateStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SslEncryptionStatus
            // 
            this.SslEncryptionStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SslEncryptionStatus.Location = new System.Drawing.Point(115, 90);
            this.SslEncryptionStatus.Name = "SslEncryptionStatus";
            this.SslEncryptionStatus.Size = new System.Drawing.Size(513, 15);
            this.SslEncryptionStatus.TabIndex = 15;
            this.SslEncryptionStatus.Text = "SslEncryptionStatus";
            this.SslEncryptionStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // EdiTestStatus
            // 
            this.EdiTestStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EdiTestStatus.Location = new System.Drawing.Point(115, 118);
            this.EdiTestStatus.Name = "EdiTestStatus";
            this.EdiTestStatus.Size = new System.Drawing.Size(513, 15);
            this.EdiTestStatus.TabIndex = 16;
            this.EdiTestStatus.Text = "EdiTestStatus";
            this.EdiTestStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelUrl
            // 
            this.labelUrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.labelUrl.AutoSize = true;
            this.labelUrl.Location = new System.Drawing.Point(3, 0);
            this.labelUrl.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.labelUrl.Name = "labelUrl";
            this.labelUrl.Size = new System.Drawing.Size(0, 13);
            this.labelUrl.TabIndex = 17;
            // 
            // labelIsRunning
            // 
            this.labelIsRunning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.labelIsRunning.AutoSize = true;
            this.labelIsRunning.Location = new System.Drawing.Point(3, 31);
            this.labelIsRunning.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.labelIsRunning.Name = "labelIsRunning";
            this.labelIsRunning.Size = new System.Drawing.Size(101, 13);
            this.labelIsRunning.TabIndex = 18;
            this.labelIsRunning.Text = "labelIsRunning";
            // 
            // labelCertificate
            // 
            this.labelCertificate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.labelCertificate.AutoSize = true;
            this.labelCertificate.Location = new System.Drawing.Point(3, 59);
            this.labelCertificate.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.labelCertificate.Name = "labelCertificate";
            this.labelCertificate.Size = new System.Drawing.Size(99, 13);
            this.labelCertificate.TabIndex = 19;
            this.labelCertificate.Text = "labelCertificate";
            // 
            // labelSsl
            // 
            this.labelSsl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.labelSsl.AutoSize = true;
            this.labelSsl.Location = new System.Drawing.Point(3, 87);
            this.labelSsl.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.labelSsl.Name = "labelSsl";
            this.labelSsl.Size = new System.Drawing.Size(68, 13);
            this.labelSsl.TabIndex = 20;
            this.labelSsl.Text = "labelSsl";
            // 
            // labelPassed
            // 
            this.labelPassed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.labelPassed.AutoSize = true;
            this.labelPassed.Location = new System.Drawing.Point(3, 115);
            this.labelPassed.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.labelPassed.Name = "labelPassed";
            this.labelPassed.Size = new System.Drawing.Size(81, 13);
            this.labelPassed.TabIndex = 21;
            this.labelPassed.Text = "labelPassed";
            // 
            // EdiServiceDetailContext
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.EdiTestResultGroupBox);
            this.Name = "EdiServiceDetailContext";
            this.Size = new System.Drawing.Size(651, 246);
            this.EdiTestResultGroupBox.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox EdiTestResultGroupBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox ServiceUrl;
        private System.Windows.Forms.Label WebSiteStatus;
        private System.Windows.Forms.Label EvritroCertificateStatus;
        private System.Windows.Forms.Label SslEncryptionStatus;
        private System.Windows.Forms.Label EdiTestStatus;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label labelUrl;
        private System.Windows.Forms.Label labelIsRunning;
        private System.Windows.Forms.Label labelCertificate;
        private System.Windows.Forms.Label labelSsl;
        private System.Windows.Forms.Label labelPassed;
    }
}
