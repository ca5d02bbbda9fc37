/*
 * Modal dialog that asks which cost-center resets to apply: reset total charged, reset user grant
 * usage, and set a default user quota typed into a currency box. After OK the caller reads the
 * three checkbox properties and DefaultUserQuota. The quota box is data-bound to DefaultUserQuota,
 * so the property follows each edit.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.TypeConverters;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    public partial class ResetUserGrantForm : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.CheckBox checkBoxResetTotalCharged;
        private System.Windows.Forms.CheckBox checkBoxResetUserGrantUsage;
        private System.Windows.Forms.ToolTip toolTip;
        private ElteLix.Administrator.Controls.BasicControls.CurrencyTextBox textBoxUserQuota;
        private System.Windows.Forms.CheckBox checkBoxSetUserQuota;

        public ResetUserGrantForm(bool userConstraintsEnabled)
        {
            InitializeComponent();

            // Formatting is turned on, so the CurrencyConverter on DefaultUserQuota parses and
            // formats the text; OnPropertyChanged pushes each keystroke into the property.
            textBoxUserQuota.DataBindings.Add("Text", this, "DefaultUserQuota", true, DataSourceUpdateMode.OnPropertyChanged); 
            okButton.Click += new EventHandler(okButton_Click);
            checkBoxResetTotalCharged.Text = Localize.ResourceString("CostCenResetTotalCharged");
            checkBoxResetUserGrantUsage.Text = Localize.ResourceString("CostCenResetUserGrantUsage");
            checkBoxSetUserQuota.Text = Localize.ResourceString("CostCenSetUserQuota");
            toolTip.SetToolTip(checkBoxResetTotalCharged, Localize.ResourceString("CostCenResetTotalChargedToolTip"));
            toolTip.SetToolTip(checkBoxResetUserGrantUsage, Localize.ResourceString("CostCenResetUserGrantUsageToolTip"));
            toolTip.SetToolTip(checkBoxSetUserQuota, Localize.ResourceString("CostCenSetUserQuotaToolTip"));

            if (!userConstraintsEnabled)
            {
                // Disable reset user grant usage or set user default quota if these are there is no users constrained to this category
                checkBoxResetUserGrantUsage.Enabled = false;
                checkBoxSetUserQuota.Enabled = false;
            }
        }

        /// <summary>
        /// okButton has DialogResult OK, so the form would close. Setting DialogResult to None when
        /// the user answers No keeps it open. For example, with quota checked, the text empty and
        /// the answer No, the dialog stays.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (checkBoxSetUserQuota.Checked && (DefaultUserQuota == 0 || textBoxUserQuota.Text == ""))
                if (MessageBox.Show(this, Localize.ResourceString("CostCenSetUserQuotaZeroWarning"), Text, MessageBoxButtons.YesNo) == DialogResult.No)
                    DialogResult = DialogResult.None;
        }

        public bool ResetTotalCharged
        {
            get
            {
                return checkBoxResetTotalCharged.Checked;
            }
        }

        public bool ResetUserGrantUsage
        {
            get
            {
                return checkBoxResetUserGrantUsage.Checked;
            }
        }

        public bool SetUserGrantQuota
        {
            get
            {
                return checkBoxSetUserQuota.Checked;
            }
        }


        /// <summary>
        /// Bound to textBoxUserQuota in the constructor; it stays 0 until an amount is entered, and
        /// 0 triggers the warning on OK.
        /// </summary>
        [TypeConverter(typeof(CurrencyConverter))]
        public double DefaultUserQuota { get; set; }


        /// <summary>
        /// Moves focus to the quota box when the option is turned on, so the amount can be typed at
        /// once.
        /// </summary>
        private void checkBoxSetUserQuota_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxSetUserQuota.Checked)
                textBoxUserQuota.Focus();
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.checkBoxResetTotalCharged = new System.Windows.Forms.CheckBox();
            this.checkBoxResetUserGrantUsage = new System.Windows.Forms.CheckBox();
            this.checkBoxSetUserQuota = new System.Windows.Forms.CheckBox();
            this.textBoxUserQuota = new ElteLix.Administrator.Controls.BasicControls.CurrencyTextBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            this.checkBoxResetTotalCharged.AutoSize = true;
            this.checkBoxResetTotalCharged.Location = new System.Drawing.Point(12, 12);
            this.checkBoxResetUserGrantUsage.AutoSize = true;
            this.checkBoxResetUserGrantUsage.Location = new System.Drawing.Point(12, 38);
            this.checkBoxSetUserQuota.AutoSize = true;
            this.checkBoxSetUserQuota.Location = new System.Drawing.Point(12, 64);
            this.checkBoxSetUserQuota.CheckedChanged += new System.EventHandler(this.checkBoxSetUserQuota_CheckedChanged);
            this.textBoxUserQuota.Location = new System.Drawing.Point(200, 62);
            this.textBoxUserQuota.Size = new System.Drawing.Size(100, 20);
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(144, 100);
            this.okButton.Text = "OK";
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(225, 100);
            this.cancelButton.Text = "Cancel";
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(312, 135);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.checkBoxResetTotalCharged, this.checkBoxResetUserGrantUsage, this.checkBoxSetUserQuota, this.textBoxUserQuota, this.okButton, this.cancelButton });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ResetUserGrantForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
