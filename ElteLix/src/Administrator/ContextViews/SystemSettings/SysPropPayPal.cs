/*
 * Settings page for PayPal funding. Reload reads the fee, currency, limit, account and button-id
 * properties into their controls on the UI thread, and only reads them. ReloadProperties fills the
 * fee responsibility combo from a fixed table and selects the stored choice. The minimum and
 * maximum amount boxes check each other whenever focus leaves either one, and keep focus until the
 * pair is in order.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ElteLix.Administrator.ContextViews.SystemSettings
{
	public class SysPropPayPal : SystemPropertiesPageControl
	{
		#region designer bound members
		/// <summary>
		/// Owns toolTip1; disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private ElteLix.Administrator.Controls.BasicControls.CurrencyTextBox TransactionFlatFee;
		private System.Windows.Forms.Label TransactionFlatFeeLabel;
		private ElteLix.Administrator.Controls.BasicControls.PercentTextBox TransactionFeesPercentage;
		private System.Windows.Forms.Label TransactionFeesPercentageLabel;
		private Administrator.Controls.ComboBox TransactionFeesResponsibility;
		private System.Windows.Forms.Label TransactionFeesResponsibilityLabel;
		private ElteLix.Administrator.Controls.TextBox Currency;
		private System.Windows.Forms.Label CurrencyLabel;
		private ElteLix.Administrator.Controls.BasicControls.CurrencyTextBox MinimumAmount;
		private System.Windows.Forms.Label MinimumAmountLabel;
		private ElteLix.Administrator.Controls.BasicControls.CurrencyTextBox MaximumAmount;
		private System.Windows.Forms.Label MaximumAmountLabel;
		private ElteLix.Administrator.Controls.BasicControls.CurrencyTextBox DefaultFundsAmount;
		private System.Windows.Forms.Label DefaultFundsAmountLabel;
		private ElteLix.Administrator.Controls.TextBox BusinessAccount;
		private System.Windows.Forms.Label BusinessAccountLabel;
		private Administrator.Controls.TextBox AddFundsButtonId;
		private System.Windows.Forms.Label AddFundsButtonIdLabel;
		private Administrator.Controls.TextBox EvritroApiHost;
		private System.Windows.Forms.Label EvritroApiHostLabel;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label UnlicensedWarningLabel;
		#endregion

		public SysPropPayPal()
		{
			InitializeComponent();
		}

		/// <summary>Who pays the PayPal transaction fees, by the value of the setting (0, the default, is the merchant).</summary>
		private static readonly System.Collections.Generic.KeyValuePair<int, string>[] PayPalTransactionFeeResponsibility =
		{
			new System.Collections.Generic.KeyValuePair<int, string>(0, StringResources.SR.GetString("PayPalTransactionFeeResponsibility.Merchant")),
			new System.Collections.Generic.KeyValuePair<int, string>(1, StringResources.SR.GetString("PayPalTransactionFeeResponsibility.Customer"))
		};

		/// <summary>
		/// Reload.
		/// </summary>
		public override void Reload()
		{
			// decimal.Parse uses the current culture, so "1.50" reads as one and a half only where
			// '.' is the decimal separator. Text it cannot parse throws FormatException inside the
			// Invoke.
			Invoke(new MethodInvoker(delegate
			{
				TransactionFlatFee.Value = decimal.Parse(Connection.SysProperty("PayPalTransactionFeesFlat").ToString());
				TransactionFeesPercentage.Value = decimal.Parse(Connection.SysProperty("PayPalTransactionFeesPercentage").ToString());
				// ToString throws if a property comes back null, so each property read here must
				// exist.
				Currency.Text = Connection.SysProperty("PayPalDefaultCurrencyName").ToString();
				MinimumAmount.Value = decimal.Parse(Connection.SysProperty("PayPalMinimumAmount").ToString());
				MaximumAmount.Value = decimal.Parse(Connection.SysProperty("PayPalMaximumAmount").ToString());
				DefaultFundsAmount.Value = decimal.Parse(Connection.SysProperty("PayPalDefaultFundsAmount").ToString());
				BusinessAccount.Text = Connection.SysProperty("PayPalBusinessEmail").ToString();
				AddFundsButtonId.Text = Connection.SysProperty("PayPalEmbedButtonId").ToString();
			}));
		}

		#region component specific functions

		protected void ReloadProperties()
		{
			Invoke(new MethodInvoker(delegate
			{
				// Keys are ints, which match ValueMember "Key".
				this.TransactionFeesResponsibility.DataSource = PayPalTransactionFeeResponsibility;
				// The stored text is parsed to int so it equals a Key: "1" selects the customer
				// entry. A null string converts to 0, the merchant. A non-string value fails the
				// cast.
				this.TransactionFeesResponsibility.SelectedValue = Convert.ToInt32((String)Connection.SysProperty("PayPalTransactionFeeResponsibility"));

				RefreshUIState();
			}));
		}

		protected void RefreshUIState()
		{
		}
		#endregion

		private void MaximumAmount_Leave(object sender, EventArgs e)
		{
			// Equal amounts pass. With minimum 10 and maximum 5, leaving this box shows the error
			// and returns focus here.
			if (MaximumAmount.Value<MinimumAmount.Value)
			{
				MessageBox.Show("The first value must be the minimum amount", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				MaximumAmount.Focus();
			}
		}

		private void MinimumAmount_Leave(object sender, EventArgs e)
		{
			// Same test as MaximumAmount_Leave, but focus returns to the minimum box, whichever of
			// the two boxes the user was leaving.
			if (MaximumAmount.Value<MinimumAmount.Value)
			{
				MessageBox.Show("The first value must be the minimum amount", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				MinimumAmount.Focus();
			}
		}
		#region component support functions
		private void SetToolTips()
		{
		}

		protected void SetupBindings()
		{
		}

		#endregion
		/// <summary>
		/// Releases all resources used by this <see cref="SysPropPayPal"/>.
		/// </summary>
		/// <param name="disposing">
		/// <b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			// The Leave handlers were attached in InitializeComponent and are detached here
			// whether or not components exists.
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
				
				this.MinimumAmount.Leave -= new System.EventHandler(this.MinimumAmount_Leave);
				this.MaximumAmount.Leave -= new System.EventHandler(this.MaximumAmount_Leave);
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.UnlicensedWarningLabel = new System.Windows.Forms.Label();
			this.CurrencyLabel = new System.Windows.Forms.Label();
			this.Currency = new ElteLix.Administrator.Controls.TextBox();
			this.TransactionFeesResponsibilityLabel = new System.Windows.Forms.Label();
			this.TransactionFeesResponsibility = new ElteLix.Administrator.Controls.ComboBox();
			this.TransactionFeesPercentageLabel = new System.Windows.Forms.Label();
			this.TransactionFeesPercentage = new ElteLix.Administrator.Controls.BasicControls.PercentTextBox();
			this.TransactionFlatFeeLabel = new System.Windows.Forms.Label();
			this.TransactionFlatFee = new ElteLix.Administrator.Controls.BasicControls.CurrencyTextBox();
			this.MinimumAmountLabel = new System.Windows.Forms.Label();
			this.MinimumAmount = new ElteLix.Administrator.Controls.BasicControls.CurrencyTextBox();
			this.MaximumAmountLabel = new System.Windows.Forms.Label();
			this.MaximumAmount = new ElteLix.Administrator.Controls.BasicControls.CurrencyTextBox();
			this.DefaultFundsAmountLabel = new System.Windows.Forms.Label();
			this.DefaultFundsAmount = new ElteLix.Administrator.Controls.BasicControls.CurrencyTextBox();
			this.BusinessAccountLabel = new System.Windows.Forms.Label();
			this.BusinessAccount = new ElteLix.Administrator.Controls.TextBox();
			this.AddFundsButtonIdLabel = new System.Windows.Forms.Label();
			this.AddFundsButtonId = new ElteLix.Administrator.Controls.TextBox();
			this.EvritroApiHostLabel = new System.Windows.Forms.Label();
			this.EvritroApiHost = new ElteLix.Administrator.Controls.TextBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// UnlicensedWarningLabel
			// 
			this.UnlicensedWarningLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.UnlicensedWarningLabel.ForeColor = System.Drawing.Color.DarkBlue;
			this.UnlicensedWarningLabel.Location = new System.Drawing.Point(0, 0);
			this.UnlicensedWarningLabel.Name = "UnlicensedWarningLabel";
			this.UnlicensedWarningLabel.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
			this.UnlicensedWarningLabel.Size = new System.Drawing.Size(445, 30);
			this.UnlicensedWarningLabel.TabIndex = 0;
			this.UnlicensedWarningLabel.Text = "This feature is not licensed.";
			// 
			// CurrencyLabel
			// 
			this.CurrencyLabel.AutoSize = true;
			this.CurrencyLabel.Location = new System.Drawing.Point(10, 43);
			this.CurrencyLabel.Name = "CurrencyLabel";
			this.CurrencyLabel.Size = new System.Drawing.Size(52, 13);
			this.CurrencyLabel.TabIndex = 1;
			this.CurrencyLabel.Text = "Currency:";
			// 
			// Currency
			// 
			this.Currency.Location = new System.Drawing.Point(180, 40);
			this.Currency.MaxLength = 255;
			this.Currency.Name = "Currency";
			this.Currency.Size = new System.Drawing.Size(250, 20);
			this.Currency.TabIndex = 2;
			// 
			// TransactionFeesResponsibilityLabel
			// 
			this.TransactionFeesResponsibilityLabel.AutoSize = true;
			this.TransactionFeesResponsibilityLabel.Location = new System.Drawing.Point(10, 70);
			this.TransactionFeesResponsibilityLabel.Name = "TransactionFeesResponsibilityLabel";
			this.TransactionFeesResponsibilityLabel.Size = new System.Drawing.Size(128, 13);
			this.TransactionFeesResponsibilityLabel.TabIndex = 3;
			this.TransactionFeesResponsibilityLabel.Text = "Transaction fees paid by:";
			// 
			// TransactionFeesResponsibility
			// 
			this.TransactionFeesResponsibility.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.TransactionFeesResponsibility.Location = new System.Drawing.Point(180, 67);
			this.TransactionFeesResponsibility.Name = "TransactionFeesResponsibility";
			this.TransactionFeesResponsibility.Size = new System.Drawing.Size(250, 21);
			this.TransactionFeesResponsibility.TabIndex = 4;
			this.TransactionFeesResponsibility.ValueMember = "Key";
			this.TransactionFeesResponsibility.DisplayMember = "Value";
			// 
			// TransactionFeesPercentageLabel
			// 
			this.TransactionFeesPercentageLabel.AutoSize = true;
			this.TransactionFeesPercentageLabel.Location = new System.Drawing.Point(10, 97);
			this.TransactionFeesPercentageLabel.Name = "TransactionFeesPercentageLabel";
			this.TransactionFeesPercentageLabel.Size = new System.Drawing.Size(143, 13);
			this.TransactionFeesPercentageLabel.TabIndex = 5;
			this.TransactionFeesPercentageLabel.Text = "Transaction fee percentage:";
			// 
			// TransactionFeesPercentage
			// 
			this.TransactionFeesPercentage.Location = new System.Drawing.Point(180, 94);
			this.TransactionFeesPercentage.Name = "TransactionFeesPercentage";
			this.TransactionFeesPercentage.Size = new System.Drawing.Size(120, 20);
			this.TransactionFeesPercentage.TabIndex = 6;
			// 
			// TransactionFlatFeeLabel
			// 
			this.TransactionFlatFeeLabel.AutoSize = true;
			this.TransactionFlatFeeLabel.Location = new System.Drawing.Point(10, 124);
			this.TransactionFlatFeeLabel.Name = "TransactionFlatFeeLabel";
			this.TransactionFlatFeeLabel.Size = new System.Drawing.Size(104, 13);
			this.TransactionFlatFeeLabel.TabIndex = 7;
			this.TransactionFlatFeeLabel.Text = "Transaction flat fee:";
			// 
			// TransactionFlatFee
			// 
			this.TransactionFlatFee.Location = new System.Drawing.Point(180, 121);
			this.TransactionFlatFee.Name = "TransactionFlatFee";
			this.TransactionFlatFee.Size = new System.Drawing.Size(120, 20);
			this.TransactionFlatFee.TabIndex = 8;
			// 
			// MinimumAmountLabel
			// 
			this.MinimumAmountLabel.AutoSize = true;
			this.MinimumAmountLabel.Location = new System.Drawing.Point(10, 151);
			this.MinimumAmountLabel.Name = "MinimumAmountLabel";
			this.MinimumAmountLabel.Size = new System.Drawing.Size(88, 13);
			this.MinimumAmountLabel.TabIndex = 9;
			this.MinimumAmountLabel.Text = "Minimum amount:";
			// 
			// MinimumAmount
			// 
			this.MinimumAmount.Location = new System.Drawing.Point(180, 148);
			this.MinimumAmount.Name = "MinimumAmount";
			this.MinimumAmount.Size = new System.Drawing.Size(120, 20);
			this.MinimumAmount.TabIndex = 10;
			this.MinimumAmount.Leave += new System.EventHandler(this.MinimumAmount_Leave);
			// 
			// MaximumAmountLabel
			// 
			this.MaximumAmountLabel.AutoSize = true;
			this.MaximumAmountLabel.Location = new System.Drawing.Point(10, 178);
			this.MaximumAmountLabel.Name = "MaximumAmountLabel";
			this.MaximumAmountLabel.Size = new System.Drawing.Size(91, 13);
			this.MaximumAmountLabel.TabIndex = 11;
			this.MaximumAmountLabel.Text = "Maximum amount:";
			// 
			// MaximumAmount
			// 
			this.MaximumAmount.Location = new System.Drawing.Point(180, 175);
			this.MaximumAmount.Name = "MaximumAmount";
			this.MaximumAmount.Size = new System.Drawing.Size(120, 20);
			this.MaximumAmount.TabIndex = 12;
			this.MaximumAmount.Leave += new System.EventHandler(this.MaximumAmount_Leave);
			// 
			// DefaultFundsAmountLabel
			// 
			this.DefaultFundsAmountLabel.AutoSize = true;
			this.DefaultFundsAmountLabel.Location = new System.Drawing.Point(10, 205);
			this.DefaultFundsAmountLabel.Name = "DefaultFundsAmountLabel";
			this.DefaultFundsAmountLabel.Size = new System.Drawing.Size(112, 13);
			this.DefaultFundsAmountLabel.TabIndex = 13;
			this.DefaultFundsAmountLabel.Text = "Default funds amount:";
			// 
			// DefaultFundsAmount
			// 
			this.DefaultFundsAmount.Location = new System.Drawing.Point(180, 202);
			this.DefaultFundsAmount.Name = "DefaultFundsAmount";
			this.DefaultFundsAmount.Size = new System.Drawing.Size(120, 20);
			this.DefaultFundsAmount.TabIndex = 14;
			// 
			// BusinessAccountLabel
			// 
			this.BusinessAccountLabel.AutoSize = true;
			this.BusinessAccountLabel.Location = new System.Drawing.Point(10, 232);
			this.BusinessAccountLabel.Name = "BusinessAccountLabel";
			this.BusinessAccountLabel.Size = new System.Drawing.Size(94, 13);
			this.BusinessAccountLabel.TabIndex = 15;
			this.BusinessAccountLabel.Text = "Business account:";
			// 
			// BusinessAccount
			// 
			this.BusinessAccount.Location = new System.Drawing.Point(180, 229);
			this.BusinessAccount.MaxLength = 255;
			this.BusinessAccount.Name = "BusinessAccount";
			this.BusinessAccount.Size = new System.Drawing.Size(250, 20);
			this.BusinessAccount.TabIndex = 16;
			// 
			// AddFundsButtonIdLabel
			// 
			this.AddFundsButtonIdLabel.AutoSize = true;
			this.AddFundsButtonIdLabel.Location = new System.Drawing.Point(10, 259);
			this.AddFundsButtonIdLabel.Name = "AddFundsButtonIdLabel";
			this.AddFundsButtonIdLabel.Size = new System.Drawing.Size(107, 13);
			this.AddFundsButtonIdLabel.TabIndex = 17;
			this.AddFundsButtonIdLabel.Text = "Add funds button ID:";
			// 
			// AddFundsButtonId
			// 
			this.AddFundsButtonId.Location = new System.Drawing.Point(180, 256);
			this.AddFundsButtonId.MaxLength = 255;
			this.AddFundsButtonId.Name = "AddFundsButtonId";
			this.AddFundsButtonId.Size = new System.Drawing.Size(250, 20);
			this.AddFundsButtonId.TabIndex = 18;
			// 
			// EvritroApiHostLabel
			// 
			this.EvritroApiHostLabel.AutoSize = true;
			this.EvritroApiHostLabel.Location = new System.Drawing.Point(10, 286);
			this.EvritroApiHostLabel.Name = "EvritroApiHostLabel";
			this.EvritroApiHostLabel.Size = new System.Drawing.Size(54, 13);
			this.EvritroApiHostLabel.TabIndex = 19;
			this.EvritroApiHostLabel.Text = "API host:";
			// 
			// EvritroApiHost
			// 
			this.EvritroApiHost.Location = new System.Drawing.Point(180, 283);
			this.EvritroApiHost.MaxLength = 1024;
			this.EvritroApiHost.Name = "EvritroApiHost";
			this.EvritroApiHost.Size = new System.Drawing.Size(250, 20);
			this.EvritroApiHost.TabIndex = 20;
			// 
			// SysPropPayPal
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.Controls.Add(this.EvritroApiHost);
			this.Controls.Add(this.EvritroApiHostLabel);
			this.Controls.Add(this.AddFundsButtonId);
			this.Controls.Add(this.AddFundsButtonIdLabel);
			this.Controls.Add(this.BusinessAccount);
			this.Controls.Add(this.BusinessAccountLabel);
			this.Controls.Add(this.DefaultFundsAmount);
			this.Controls.Add(this.DefaultFundsAmountLabel);
			this.Controls.Add(this.MaximumAmount);
			this.Controls.Add(this.MaximumAmountLabel);
			this.Controls.Add(this.MinimumAmount);
			this.Controls.Add(this.MinimumAmountLabel);
			this.Controls.Add(this.TransactionFlatFee);
			this.Controls.Add(this.TransactionFlatFeeLabel);
			this.Controls.Add(this.TransactionFeesPercentage);
			this.Controls.Add(this.TransactionFeesPercentageLabel);
			this.Controls.Add(this.TransactionFeesResponsibility);
			this.Controls.Add(this.TransactionFeesResponsibilityLabel);
			this.Controls.Add(this.Currency);
			this.Controls.Add(this.CurrencyLabel);
			this.Controls.Add(this.UnlicensedWarningLabel);
			this.Name = "SysPropPayPal";
			this.Size = new System.Drawing.Size(445, 320);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
