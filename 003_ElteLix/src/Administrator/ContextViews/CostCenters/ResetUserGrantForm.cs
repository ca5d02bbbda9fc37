using System;
using System.ComponentModel;
using System.Windows.Forms;
using ElteLix.Administrator.Config;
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

            textBoxUserQuota.DataBindings.Add("Text", this, "DefaultUserQuota", true, DataSourceUpdateMode.Never); 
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

        private void okButton_Click(object sender, EventArgs e)
        {
            if (checkBoxSetUserQuota.Checked && (DefaultUserQuota == 0 || textBoxUserQuota.Text == ""))
                if (MessageBox2.ShowYesNo(this, "CostCenSetUserQuotaZeroWarning") == DialogResult.No)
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


        [TypeConverter(typeof(CurrencyConverter))]
        public double DefaultUserQuota { get; set; }


        private void checkBoxSetUserQuota_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxSetUserQuota.Checked)
                textBoxUserQuota.Focus();
        }
    }
}
