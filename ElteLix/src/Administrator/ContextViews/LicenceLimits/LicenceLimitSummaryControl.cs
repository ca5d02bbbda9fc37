/*
 * Read-only two-column table showing site, licensee, expiry date and a licensed-features box.
 * UpdateDisplay fills the first three and may replace the expiry text depending on the overall
 * licence status.
 */
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.LicenceLimits
{
	/// <summary>
	/// Displays a read-only summary for a Licence Limit
	/// </summary>
	public class LicenceLimitSummaryControl : UserControl
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Label labelSite;
		private System.Windows.Forms.Label labelLicenseTo;
		private System.Windows.Forms.Label labelExpiryDate;
		private System.Windows.Forms.TextBox textSite;
		private System.Windows.Forms.TextBox textLicenseTo;
		private System.Windows.Forms.TextBox textExpiryDate;
		private System.Windows.Forms.Label labelLicencedFeaturesText;
		private System.Windows.Forms.TextBox textLicencedFeatures;

		public LicenceLimitSummaryControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Sets the three boxes first, so the status check below can overwrite the expiry text.
		/// </summary>
		public void UpdateDisplay(string site, string licenseTo, string expiryDate)
		{
			textSite.Text = site;
			textLicenseTo.Text = licenseTo;
			textExpiryDate.Text = expiryDate;

			// Set overall licence status message
			LicenceLimit.Visit(LicenceLimit.UsageManager.OverallStatus, delegate(LicenceStatus status)
			{
				switch (status)
				{
					// Either warning level leaves the expiry date as set above.
					case LicenceStatus.EarlyWarning:
					case LicenceStatus.CriticalWarning:
						textExpiryDate.Text = textExpiryDate.Text;
						break;
					case LicenceStatus.Expired:
						// Only an expired status changes what is shown, replacing the date with
						// EXPIRED.
						textExpiryDate.Text = "EXPIRED";
						break;
					default:
						// Don't display status - no warnings or errors
						break;
				}
			});
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.labelSite = new System.Windows.Forms.Label();
			this.labelLicenseTo = new System.Windows.Forms.Label();
			this.labelExpiryDate = new System.Windows.Forms.Label();
			this.textSite = new System.Windows.Forms.TextBox();
			this.textLicenseTo = new System.Windows.Forms.TextBox();
			this.textExpiryDate = new System.Windows.Forms.TextBox();
			this.labelLicencedFeaturesText = new System.Windows.Forms.Label();
			this.textLicencedFeatures = new System.Windows.Forms.TextBox();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			//
			// tableLayoutPanel1
			//
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.labelSite, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.textSite, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.labelLicenseTo, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.textLicenseTo, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.labelExpiryDate, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.textExpiryDate, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.labelLicencedFeaturesText, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.textLicencedFeatures, 1, 3);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 4;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(500, 160);
			this.tableLayoutPanel1.TabIndex = 0;
			//
			// labelSite
			//
			this.labelSite.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelSite.AutoSize = true;
			this.labelSite.Name = "labelSite";
			this.labelSite.TabIndex = 0;
			this.labelSite.Text = "Site:";
			//
			// textSite
			//
			this.textSite.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textSite.Name = "textSite";
			this.textSite.ReadOnly = true;
			this.textSite.TabIndex = 1;
			//
			// labelLicenseTo
			//
			this.labelLicenseTo.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelLicenseTo.AutoSize = true;
			this.labelLicenseTo.Name = "labelLicenseTo";
			this.labelLicenseTo.TabIndex = 2;
			this.labelLicenseTo.Text = "Licensed to:";
			//
			// textLicenseTo
			//
			this.textLicenseTo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textLicenseTo.Name = "textLicenseTo";
			this.textLicenseTo.ReadOnly = true;
			this.textLicenseTo.TabIndex = 3;
			//
			// labelExpiryDate
			//
			this.labelExpiryDate.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelExpiryDate.AutoSize = true;
			this.labelExpiryDate.Name = "labelExpiryDate";
			this.labelExpiryDate.TabIndex = 4;
			this.labelExpiryDate.Text = "Expiry date:";
			//
			// textExpiryDate
			//
			this.textExpiryDate.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textExpiryDate.Name = "textExpiryDate";
			this.textExpiryDate.ReadOnly = true;
			this.textExpiryDate.TabIndex = 5;
			//
			// labelLicencedFeaturesText
			//
			this.labelLicencedFeaturesText.AutoSize = true;
			this.labelLicencedFeaturesText.Name = "labelLicencedFeaturesText";
			this.labelLicencedFeaturesText.TabIndex = 6;
			this.labelLicencedFeaturesText.Text = "Licensed features:";
			//
			// textLicencedFeatures
			//
			this.textLicencedFeatures.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textLicencedFeatures.Multiline = true;
			this.textLicencedFeatures.Name = "textLicencedFeatures";
			this.textLicencedFeatures.ReadOnly = true;
			this.textLicencedFeatures.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textLicencedFeatures.TabIndex = 7;
			//
			// LicenceLimitSummaryControl
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "LicenceLimitSummaryControl";
			this.Size = new System.Drawing.Size(500, 160);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
