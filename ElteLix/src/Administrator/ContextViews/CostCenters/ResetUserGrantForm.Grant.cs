/*
 * The grant reset choices (one control each) that CostCenterDataView's reset action hands to the UPSGrantReset procedure:
 * the grant (cost centre) reset, which users, the new tuition, technology and user quotas and the renew date.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    public partial class ResetUserGrantForm
    {
        private CheckBox checkBoxUsersWithUsageOnly;
        private CheckBox checkBoxNullDefaultToZero;
        private CheckBox checkBoxResetTuitionQuota;
        private CheckBox checkBoxResetTechnologyQuota;
        private CheckBox checkBoxOverrideQuotaRenewDate;
        private ElteLix.Administrator.Controls.BasicControls.CurrencyTextBox textBoxTuitionQuota;
        private ElteLix.Administrator.Controls.BasicControls.CurrencyTextBox textBoxTechnologyQuota;
        private DateTimePicker dateTimePickerQuotaRenewDate;

        public ResetUserGrantForm(CostCenter grant)
            : this(grant != null)
        {
            Grant = grant;
            checkBoxUsersWithUsageOnly = AddGrantCheckBox("CostCenUsersWithUsageOnly", 90);
            checkBoxNullDefaultToZero = AddGrantCheckBox("CostCenNullDefaultToZero", 116);
            checkBoxResetTuitionQuota = AddGrantCheckBox("CostCenResetTuitionQuota", 142);
            textBoxTuitionQuota = AddGrantAmount(checkBoxResetTuitionQuota);
            checkBoxResetTechnologyQuota = AddGrantCheckBox("CostCenResetTechnologyQuota", 168);
            textBoxTechnologyQuota = AddGrantAmount(checkBoxResetTechnologyQuota);
            checkBoxOverrideQuotaRenewDate = AddGrantCheckBox("CostCenOverrideQuotaRenewDate", 194);
            dateTimePickerQuotaRenewDate = new DateTimePicker { Location = new Point(200, 192), Size = new Size(100, 20), Format = DateTimePickerFormat.Short };
            Controls.Add(dateTimePickerQuotaRenewDate);
            okButton.Top = cancelButton.Top = 230;
            ClientSize = new Size(312, 265);
        }

        /// <summary>The grant (cost centre) whose users are reset; null resets the grant of no cost centre in particular.</summary>
        public CostCenter Grant { get; private set; }

        public bool UsersWithUsageOnly { get { return checkBoxUsersWithUsageOnly.Checked; } }

        public bool NullDefaultToZero { get { return checkBoxNullDefaultToZero.Checked; } }

        public bool ResetTuitionQuota { get { return checkBoxResetTuitionQuota.Checked; } }

        public double TuitionNewGrantAmount { get { return (double)textBoxTuitionQuota.Value; } }

        public bool ResetTechnologyQuota { get { return checkBoxResetTechnologyQuota.Checked; } }

        public double TechnologyNewGrantAmount { get { return (double)textBoxTechnologyQuota.Value; } }

        public bool ResetUserQuota { get { return SetUserGrantQuota; } }

        public double UserNewGrantAmount { get { return (double)textBoxUserQuota.Value; } }

        public bool OverrideQuotaRenewDate { get { return checkBoxOverrideQuotaRenewDate.Checked; } }

        public DateTime QuotaRenewDate { get { return dateTimePickerQuotaRenewDate.Value.Date; } }

        private CheckBox AddGrantCheckBox(string textKey, int top)
        {
            var checkBox = new CheckBox { AutoSize = true, Location = new Point(12, top), Text = Localize.ResourceString(textKey) };
            Controls.Add(checkBox);
            return checkBox;
        }

        private ElteLix.Administrator.Controls.BasicControls.CurrencyTextBox AddGrantAmount(CheckBox checkBox)
        {
            var textBox = new ElteLix.Administrator.Controls.BasicControls.CurrencyTextBox { Location = new Point(200, checkBox.Top - 2), Size = new Size(100, 20) };
            Controls.Add(textBox);
            return textBox;
        }
    }
}
