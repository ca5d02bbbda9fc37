/*
 * Settings page that loads the mobile printing system properties into its controls and writes
 * edits back through SetProperty. Reload first runs a connection, licence and plugin check on the
 * UI thread. It loads the properties whatever the result, but enables guest accounts only when the
 * check passes. Custom links are stored as one JSON array property and shown in a display form
 * with a pipe-separated message and a position caption. Every change to the shown list is
 * converted back and saved whole. Choosing a bank copies that bank's PayPal and currency details
 * into properties, and rolls the choice back when the bank has an empty primary currency.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using System.Linq;

using ElteLix.Administrator;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.Banks;
using ElteLix.Administrator.ContextViews.CostCenters;

using DevExpress.XtraGrid.Columns;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.SecureRelease.Contracts;
using ElteLix.Administrator.Controls;

namespace ElteLix.Administrator.ContextViews.SystemSettings
{
	public class SysPropMobilePrint : SystemPropertiesPageControl
	{
		/// <summary>
		/// Bound in SetupBindings to the Visible state of the bank label and bank combo; disposed
		/// in Dispose.
		/// </summary>
		private BindingSource chargingModelSource = new BindingSource();
		/// <summary>
		/// Bound in SetupBindings to the Visible state of the charging model controls and the cost
		/// confirmation box.
		/// </summary>
		private BindingSource jobAttrSource = new BindingSource();

		/// <summary>
		/// One custom link row. A new row starts with a placeholder name, a bare scheme as
		/// destination and position "Bottom".
		/// </summary>
		private class CustomLink
		{
			public CustomLink() {
				Name = "Please enter a link name.";
				Destination = "http://";
				Position = "Bottom";
			}

			public string Name { get; set; }
			public string Destination { get; set; }
			/// <summary>
			/// Holds "Top" or "Bottom" in the stored JSON form, and "Above menu bar" or "Below menu
			/// bar" in the form shown in the grid.
			/// </summary>
			public string Position { get; set; }
		}

		private class CustomLinkSerialiser : JavaScriptConverter
		{
			public override IEnumerable<Type> SupportedTypes
			{
				get { return new List<Type>() { typeof(CustomLink) }; }
			}

			public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
			{
				var link = obj as CustomLink;
				// The dictionary keys are the JSON property names, so the stored array looks like
				// [{"Name":…,"Destination":…,"Position":…}].
				return new Dictionary<string, object>() { { "Name", link.Name }, { "Destination", link.Destination }, { "Position", link.Position } };
			}

			public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
			{
				// Each of the three keys must be present; a missing key throws
				// KeyNotFoundException from the dictionary indexer.
				return new CustomLink() { Name = dictionary["Name"].ToString(), Destination = dictionary["Destination"].ToString(), Position = dictionary["Position"].ToString() };
			}
		}

		private class CustomLinkList : BindingList<CustomLink>
		{
			/// <summary>
			/// Created on first use with CustomLinkSerialiser registered, then shared by every
			/// CustomLinkList.
			/// </summary>
			private static JavaScriptSerializer _js;
			public static JavaScriptSerializer JsonSerializer
			{
				get
				{
					if (_js == null)
					{
						_js = new JavaScriptSerializer();
						_js.RegisterConverters(new[] { new CustomLinkSerialiser() });
					}
					return _js;
				}
			}

			public static CustomLinkList FromJsonString(string input)
			{
				// read as a plain list: Mono's serializer makes no list of a derived list type (the page saves "[]" itself)
				var links = JsonSerializer.Deserialize<List<CustomLink>>(input);
				// JSON "null" deserialises to null, and ReloadProperties then falls back to an
				// empty list.
				if (links == null)
					return null;
				var list = new CustomLinkList();
				links.ForEach(list.Add);
				return list;
			}

			/// <summary>
			/// newIndex counts positions after the removal. For example, Move(2, 1) on [A, B, C]
			/// gives [A, B] and then [A, C, B]. Both steps raise ListChanged, so the property is
			/// saved twice.
			/// </summary>
			public void Move(int oldIndex, int newIndex)
			{
				var item = Items[oldIndex];
				RemoveAt(oldIndex);
				Insert(newIndex, item);
			}

			/// <summary>
			/// Turns the display form back into the stored form and serialises it. The name keeps
			/// only the text before the first pipe, so "Help|Displays a message 'Help'…" becomes
			/// "Help". "Above menu bar" becomes "Top", and any other position becomes "Bottom".
			/// </summary>
			public override string ToString()
			{
				var convertedLinks = this.Select(
					item => new CustomLink() { Name = item.Name.Split('|')[0], Destination = item.Destination, Position = item.Position == "Above menu bar" ? "Top" : "Bottom" }
					).ToList();
				return JsonSerializer.Serialize(convertedLinks);
			}
		}
		public SysPropMobilePrint()
		{
			InitializeComponent();
			AllowDocumentUpload.CheckedChanged += AllowDocumentUpload_CheckedChanged;
			customLinkSource.ListChanged += customLinkSource_ListChanged;
			MobilePrintBank.SelectionChangeCommitted += MobilePrintBank_SelectionChangeCommitted;
			// The keep-logged-in option is shown only when the local application setting
			// MobilePrintRedirect is true.
			KeepMeLoggedIn.Visible = Properties.Settings.Default.MobilePrintRedirect;
			AllowAddFunds.Visible = false;
			// Outside design mode, adding funds is offered only to connections holding the PayPal
			// URL privilege.
			if (!DesignMode)
			{
				AllowAddFunds.Visible = Connection.HasPrivilege("MobilePrintCanGeneratePayPalUrls");
			}
		}

		public override void Reload()
		{
			var IsMobilePrintInstalled = false;
			// Invoke runs the delegate synchronously on the UI thread, so IsMobilePrintInstalled
			// already holds the check's result when Invoke returns.
			Invoke(new MethodInvoker(() =>
			{
				try
				{
					IsMobilePrintInstalled = SlowCheckForMobilePrintv2();
				}
				catch (Exception)
				{
					// Unchecking fires GuestAccounts_CheckedChanged, which also stores false in
					// the guest access property.
					IsMobilePrintInstalled = false;
					GuestAccounts.Checked = false;
				}
			}));

			if (IsMobilePrintInstalled)
			{
				ReloadProperties();
				AllowAddFunds.Visible = Connection.HasPrivilege("MobilePrintCanGeneratePayPalUrls");
				GuestAccounts.Enabled = true;
				// The URL is filled only when the box is disabled and empty, so a saved or typed
				// value is kept.
				if (PrintCenterHost.Enabled == false && string.IsNullOrEmpty(PrintCenterHost.Text))
				{
					Invoke(new MethodInvoker(() => {
						if (Connection.SystemProperties.Licensed("Release"))
						{
							// When the release feature is licensed, the URL comes from the release
							// plugin; otherwise the box gets a bare scheme to edit.
							PrintCenterHost.Text = GetPlugin(Connection.PluginInterfaces).Call(plugin => plugin.EvritroReleaseUrl);
						} else
						{
							PrintCenterHost.Text = "http://";
						}
					}));
				}
			} else
			{
				// Properties still load when the check fails, but guest access stays disabled and
				// the note label explains the requirement.
				ReloadProperties();
				// we can still load data
				GuestAccounts.Enabled = false;
				MobilePrintNoteLabel.Text = "Mobile Print v3 requires Secure Release v3.3 and a valid license.";
			}
		}

		private void ReloadProperties()
		{
			Invoke(new MethodInvoker(() =>
			{
				// Data sources are filled first, so that the SelectedValue assignments below can
				// find their stored ids.
				RefreshDataSources();
				MobilePrintBank.SelectedValue = Connection.SysProperty("MobilePrintBankId");
				PrintCenterChargingModel.SelectedValue = Connection.SysProperty("PrintCenterChargingModel");
				ShowCostConfirmation.Checked = Convert.ToBoolean(Connection.SysProperty("MobilePrintCostPrompt"));
				DisplayPrintButton.Checked = Convert.ToBoolean(Connection.SysProperty("MobilePrintShowUploadButton"));
				// Setting Checked fires AllowDocumentUpload_CheckedChanged, which enables the
				// default finishing box and writes the same value back.
				AllowDocumentUpload.Checked = Convert.ToBoolean(Connection.SysProperty("MobilePrintEnableDocumentUpload"));
				UserFinishingOptions.Checked = Convert.ToBoolean(Connection.SysProperty("MobilePrintAllowUserFinishingOptions"));
				// Default finishing options are hidden while users may choose their own options.
				DefaultFinishingOptionsBox.Visible = !UserFinishingOptions.Checked;
				// The range is set before Value, because NumericUpDown throws
				// ArgumentOutOfRangeException for a value outside Minimum..Maximum. int.Parse also
				// throws on non-numeric stored text.
				DefaultCopies.Minimum = 1;
				DefaultCopies.Maximum = 100;
				DefaultCopies.Value = int.Parse((String)Connection.SysProperty("MobilePrintDefaultCopies"));
				DefaultPageSize.SelectedValue = (String)Connection.SysProperty("MobilePrintDefaultPageSize");
				DefaultPagesPerSide.SelectedValue = (String)Connection.SysProperty("MobilePrintDefaultPagesPerSide");
				DefaultMono.Checked = Convert.ToBoolean(Connection.SysProperty("MobilePrintDefaultMono"));
				DefaultDuplex.Checked = Convert.ToBoolean(Connection.SysProperty("MobilePrintDefaultDuplex"));
				MaximumUpload.Minimum = 0;		// 0 => unlimited
				MaximumUpload.Maximum = 10000;  // allow upload of 10GB ( can increase if needed )
				MaximumUpload.Value = int.Parse((String)Connection.SysProperty("MobilePrintMaximumUploadSize"));
				AllowAddFunds.Checked = Convert.ToBoolean(Connection.SysProperty("MobilePrintAllowUserToAddFunds"));
				GuestAccounts.Checked = Convert.ToBoolean(Connection.SysProperty("MobilePrintGuestAccountsAllowed"));
				GuestDuration.Minimum = 1;
				GuestDuration.Maximum = 360;
				GuestDuration.Value = int.Parse((String)Connection.SysProperty("MobilePrintGuestDuration"));
				UpdateButtons();

				string backupDateFormat = string.Empty;
				// Only two stored formats are recognised, in any letter case: "dd/mm/yyyy"
				// upper-cases to "DD/MM/YYYY" and is shown as "dd/MM/yyyy". Any other value leaves
				// the box empty.
				switch (Connection.SysProperty("DateFormat").ToString().ToUpper())
				{
					case "DD/MM/YYYY":
						backupDateFormat = "dd/MM/yyyy";
						break;
					case "MM/DD/YYYY":
						backupDateFormat = "MM/dd/yyyy";
						break;
				}

				DateFormat.Text = backupDateFormat;
				TimeFormat.Text = Connection.SysProperty("MobilePrintTimeFormat").ToString();

				var links = CustomLinkList.FromJsonString(Connection.SysProperty("MobilePrintCustomLinks").ToString()) ?? new CustomLinkList();
				var displayLinks = new CustomLinkList();
				foreach (var item in links)
				{
					// Builds the display form. "Help" becomes "Help|Displays a message 'Help' with
					// corresponding URL.", "Top" becomes "Above menu bar", and any other position
					// becomes "Below menu bar". ToString reverses both mappings.
					displayLinks.Add(new CustomLink { Name = string.Format("{0}|Displays a message '{0}' with corresponding URL.", item.Name), Destination = item.Destination, Position = item.Position == "Top" ? "Above menu bar" : "Below menu bar" });
				}
				// Assigning the list makes the binding source raise ListChanged, so
				// customLinkSource_ListChanged converts the list back and saves it.
				customLinkSource.DataSource = displayLinks;
				// Leaves no row focused, so nothing is selected after a reload.
				CustomLinksGridView.FocusedRowHandle = -1;
				KeepMeLoggedIn.Checked = Convert.ToBoolean(Connection.SysProperty("MobilePrintGuestKeepLoggedIn"));
				ExternalName.Text = Connection.SysProperty("MobilePrintPayPalExternalName").ToString();

				// Bindings and tool tips are set on every reload, after the controls hold their
				// loaded values.
				SetupBindings();
				SetToolTips();
			}));
		}

		private void RefreshDataSources()
		{
			// Only PayPal-enabled banks are offered, sorted by name; the combo shows Name and
			// selects by Id.
			MobilePrintBank.DataSource = BindingListCache.Cache.Populate<Bank>(true).Where(delegate(Bank b) { return b.PayPalEnabled; }).OrderBy(b => b.Name).ToList();
			// Offline charging models are left out. Ids become strings in Key so they match the
			// stored property text set as SelectedValue.
			PrintCenterChargingModel.DataSource = BindingListCache.Cache.Populate<ChargingModel>(true).Where(cm => !cm.IsOfflineChargingModel).OrderBy(cm => cm.Name).Select(cm => new KeyValuePair<string, string>(cm.Id.ToString(), cm.Name)).ToList();
		}

		/// <summary>
		/// Runs only when the user commits a choice, not when ReloadProperties sets SelectedValue.
		/// </summary>
		private void MobilePrintBank_SelectionChangeCommitted(object sender, EventArgs e)
		{
			if (Connection != null && Connection.SystemProperties != null)
			{
				ElteLix.Administrator.ContextViews.Banks.Bank bank = (ElteLix.Administrator.ContextViews.Banks.Bank)MobilePrintBank.SelectedItem;
				// Read before the new id is written, so the previous selection can be restored
				// below.
				var previousBankId = Connection.SysProperty("MobilePrintBankId");
				// A bank without an id is stored as 0.
				if (bank.Id == null)
				{
					SetProperty("MobilePrintBankId", 0);
				}
				else
				{
					SetProperty("MobilePrintBankId", bank.Id);
				}

				// Only an empty string counts as missing here. A null currency takes the other
				// branch and is saved as an empty string.
				if (bank.PayPalPrimaryCurrency == string.Empty)
				{
					MessageBox.Show(
						string.Format(CultureInfo.CurrentCulture, "The party setup for the bank \"{0}\" does not have a primary currency, please review the party's settings.", bank.Name),
						"No primary currency",
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning
					);
					SetProperty("MobilePrintBankId", previousBankId);
					MobilePrintBank.SelectedValue = previousBankId;
				}
				else
				{
					// Double quotes are escaped with a backslash, so a"b is stored as a\"b.
					SetProperty("MPPayPalDefaultCurrencyName", bank.PayPalPrimaryCurrency == null ? string.Empty : bank.PayPalPrimaryCurrency.Replace("\"", "\\\""));
					SetProperty("MPPayPalBusinessEmail", bank.PayPalBusinessAccount == null ? string.Empty : bank.PayPalBusinessAccount.Replace("\"", "\\\""));
					// Choosing a bank resets the responsibility, flat fee and percentage
					// properties to "0".
					SetProperty("MPPayPalTransactionFeeResponsibility", "0");
					SetProperty("MPPayPalTransactionFeesFlat", "0");
					SetProperty("MPPayPalTransactionFeesPercentage", "0");
					SetProperty("MobilePrintCurrencyConverter", bank.PayPalCurrencyConverter == null ? string.Empty : bank.PayPalCurrencyConverter);
					SetProperty("MobilePrintCreditControlServiceCurrencyName", bank.CreditControlCurrencyName == null ? string.Empty : bank.CreditControlCurrencyName);

				}

			}
		}

		/// <summary>
		/// Also fires from ReloadProperties when the loaded value differs, so the finishing box
		/// state always follows the checkbox.
		/// </summary>
		private void AllowDocumentUpload_CheckedChanged(object sender, EventArgs e)
		{
			DefaultFinishingOptionsBox.Enabled = AllowDocumentUpload.Checked;
			SetProperty("MobilePrintEnableDocumentUpload", AllowDocumentUpload.Checked);
		}

		void CustomLinksGridView_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			UpdateButtons();
		}

		/// <summary>
		/// Moves the focused link one place earlier; the ListChanged handler saves the new order.
		/// UpdateButtons disables this button on the first row.
		/// </summary>
		private void UpButton_Click(object sender, EventArgs e)
		{
			var link = CustomLinksGridView.GetFocusedRow() as CustomLink;
			var index = (customLinkSource.DataSource as CustomLinkList).IndexOf(link);
			(customLinkSource.DataSource as CustomLinkList).Move(index, index - 1);
		}

		private void DownButton_Click(object sender, EventArgs e)
		{
			var link = CustomLinksGridView.GetFocusedRow() as CustomLink;
			var index = (customLinkSource.DataSource as CustomLinkList).IndexOf(link);
			// Returns when no link is focused (index -1) or when the link is already last.
			if (index < 0 || index >= (customLinkSource.DataSource as CustomLinkList).Count - 1) return;
			(customLinkSource.DataSource as CustomLinkList).Move(index, index + 1);
		}

		/// <summary>
		/// The new placeholder link is appended, which saves the list, and then gets focus.
		/// </summary>
		private void AddButton_Click(object sender, EventArgs e)
		{
			var link = new CustomLink();
			(customLinkSource.DataSource as CustomLinkList).Add(link);

			int listIndex = (customLinkSource.DataSource as CustomLinkList).IndexOf(link);
			// Grid row handles differ from list indexes, so the index is mapped through
			// GetRowHandle.
			CustomLinksGridView.FocusedRowHandle = CustomLinksGridView.GetRowHandle(listIndex);
		}

		/// <summary>
		/// Removing a link that is not in the list, or null, leaves the list unchanged.
		/// </summary>
		private void DeleteButton_Click(object sender, EventArgs e)
		{
			var link = CustomLinksGridView.GetFocusedRow() as CustomLink;
			(customLinkSource.DataSource as CustomLinkList).Remove(link);
		}

		/// <summary>
		/// All three buttons are enabled by row count first; UpdateButtons then narrows Up and Down
		/// to the focused position.
		/// </summary>
		private void CustomLinksGridView_RowCountChanged(object sender, EventArgs e)
		{
			UpButton.Enabled = DownButton.Enabled = DeleteButton.Enabled = CustomLinksGridView.RowCount > 0;
			UpdateButtons();
		}

		/// <summary>
		/// Each add, remove, move or reset rewrites the whole MobilePrintCustomLinks property from
		/// the current display list.
		/// </summary>
		private void customLinkSource_ListChanged(object sender, ListChangedEventArgs e)
		{
			SetProperty("MobilePrintCustomLinks", (customLinkSource.DataSource as CustomLinkList).ToString());
		}

		/// <summary>
		/// Also runs for programmatic changes from Reload and ReloadProperties.
		/// </summary>
		private void GuestAccounts_CheckedChanged(object sender, EventArgs e)
		{
			SetProperty("MobilePrintGuestAccountsAllowed", GuestAccounts.Checked);
		}

		private static bool SlowCheckForMobilePrintv2()
		{
			// Without the web service connection the check ends here with false.
			var canConvert = Connection.WebServiceConnected;
			if (!canConvert) return false;

			// The && chain stops early: the handshake runs only when the release feature is
			// licensed, and the plugin list is read only after a successful handshake.
			GetPlugin(Connection.PluginInterfaces).Call(secureRelease => {
				canConvert = Connection.SystemProperties.Licensed("Release")
					&& secureRelease.TestServerConnectionWithHandshake(Connection.SysProperty("ReleaseServer").ToString())
					&& secureRelease.GetPlugins().Any(plugin => plugin.Name == "Evritro Mobile Print v3");
			});

			return canConvert;
		}

		/// <summary>
		/// With 3 rows: focus 0 disables Up, focus 2 disables Down, and focus 1 enables both.
		/// </summary>
		private void UpdateButtons()
		{
			UpButton.Enabled = CustomLinksGridView.RowCount > 0 && CustomLinksGridView.FocusedRowHandle > 0;
			DownButton.Enabled = CustomLinksGridView.RowCount > 0 && CustomLinksGridView.FocusedRowHandle < CustomLinksGridView.RowCount - 1;
			DeleteButton.Enabled = CustomLinksGridView.RowCount > 0;
		}

		/// <summary>
		/// Each converter turns the bound value into a bool with bool.Parse, which throws on any
		/// text other than "True" or "False" in any case.
		/// </summary>
		private void SetupBindings()
		{
			MobilePrintBankLabel.Bind(c => c.Visible, chargingModelSource,
												delegate(object value)
												{
													var b = bool.Parse(value.ToString());
													// The bank controls show only when the bound value
													// is true and the charging model's selected index is
													// 0 or 1.
													return ((b == true) ? ((PrintCenterChargingModel.SelectedIndex <= 1) ? true : false)	: false);
												});
			MobilePrintBank.Bind(c => c.Visible, chargingModelSource,
												delegate(object value)
												{
													var b = bool.Parse(value.ToString());
													return ((b == true) ? ((PrintCenterChargingModel.SelectedIndex <= 1) ? true : false)	: false);
												});
			// The charging model controls and cost confirmation follow the bound value directly.
			PrintCenterChargingModelLabel.Bind(c => c.Visible, jobAttrSource,
												delegate(object value)
												{
													return bool.Parse(value.ToString());
												});
			PrintCenterChargingModel.Bind(c => c.Visible, jobAttrSource,
												delegate(object value)
												{
													return bool.Parse(value.ToString());
												});
			ShowCostConfirmation.Bind(c => c.Visible, jobAttrSource,
												delegate(object value)
												{
													return bool.Parse(value.ToString());
												});
		}

		private void SetToolTips()
		{
			// Tooltips
			toolTip1.SetToolTip(MobilePrintBank, "Allows you to select which bank to use for the Mobile Print feature." + System.Environment.NewLine + "New banks can be created through the Devices & Sites -> Banks page.");
		}

		/// <summary>
		/// Releases all resources used by this <see cref="SysPropMobilePrint"/>.
		/// </summary>
		/// <param name="disposing">
		/// <b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			// All cleanup below, including the handler removals, depends on components having been
			// created.
			if (disposing && (components != null))
			{
				components.Dispose();
				
				if ( chargingModelSource != null ) chargingModelSource.Dispose();
				if ( jobAttrSource != null ) jobAttrSource.Dispose();
				if ( customLinkSource != null ) customLinkSource.Dispose();
				
				// Removes the handlers attached by the constructor and InitializeComponent, so the
				// controls no longer call back into this page.
				this.AllowDocumentUpload.CheckedChanged -= new System.EventHandler(this.AllowDocumentUpload_CheckedChanged);
				this.GuestAccounts.CheckedChanged -= new System.EventHandler(this.GuestAccounts_CheckedChanged);
				this.CustomLinksGridView.FocusedRowChanged -= new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.CustomLinksGridView_FocusedRowChanged);
				this.UpButton.Click -= new System.EventHandler(this.UpButton_Click);
				this.DownButton.Click -= new System.EventHandler(this.DownButton_Click);
				this.AddButton.Click -= new System.EventHandler(this.AddButton_Click);
				this.DeleteButton.Click -= new System.EventHandler(this.DeleteButton_Click);
				this.CustomLinksGridView.RowCountChanged -= new System.EventHandler(this.CustomLinksGridView_RowCountChanged);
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
			this.MobilePrintBankLabel = new System.Windows.Forms.Label();
			this.MobilePrintBank = new ElteLix.Administrator.Controls.ComboBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.PrintCenterChargingModel = new ElteLix.Administrator.Controls.ComboBox();
			this.PrintCenterChargingModelLabel = new System.Windows.Forms.Label();
			this.ShowCostConfirmation = new System.Windows.Forms.CheckBox();
			this.DisplayPrintButton = new System.Windows.Forms.CheckBox();
			this.AllowDocumentUpload = new System.Windows.Forms.CheckBox();
			this.UserFinishingOptions = new System.Windows.Forms.CheckBox();
			this.DefaultFinishingOptionsBox = new System.Windows.Forms.GroupBox();
			this.DefaultCopiesLabel = new System.Windows.Forms.Label();
			this.DefaultCopies = new System.Windows.Forms.NumericUpDown();
			this.DefaultPagesPerSide = new ElteLix.Administrator.Controls.ComboBox();
			this.DefaultPagesPerSideLabel = new System.Windows.Forms.Label();
			this.DefaultPageSize = new ElteLix.Administrator.Controls.ComboBox();
			this.DefaultPageSizeLabel = new System.Windows.Forms.Label();
			this.DefaultMono = new System.Windows.Forms.CheckBox();
			this.DefaultDuplex = new System.Windows.Forms.CheckBox();
			this.MaximumUploadLabel = new System.Windows.Forms.Label();
			this.MaximumUpload = new System.Windows.Forms.NumericUpDown();
			this.DateFormat = new ElteLix.Administrator.Controls.TextBox();
			this.TimeFormat = new ElteLix.Administrator.Controls.TextBox();
			this.DateFormatLabel = new System.Windows.Forms.Label();
			this.TimeFormatLabel = new System.Windows.Forms.Label();
			this.LocalisationBox = new System.Windows.Forms.GroupBox();
			this.MobilePrintFeatureBox = new System.Windows.Forms.GroupBox();
			this.GuestAccounts = new System.Windows.Forms.CheckBox();
			this.MobilePrintNoteLabel = new System.Windows.Forms.Label();
			this.PrintCenterHostLabel = new System.Windows.Forms.Label();
			this.PrintCenterHost = new ElteLix.Administrator.Controls.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.DeleteButton = new System.Windows.Forms.Button();
			this.AddButton = new System.Windows.Forms.Button();
			this.DownButton = new System.Windows.Forms.Button();
			this.UpButton = new System.Windows.Forms.Button();
			this.CustomLinksGrid = new ElteLix.Administrator.ContextViews.GridControl();
			this.CustomLinksGridView = new ElteLix.Administrator.ContextViews.GridView();
			this.NameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.UrlColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.CustomLinksLabel = new System.Windows.Forms.Label();
			this.CustomLinkWarning = new System.Windows.Forms.Label();
			this.GuestDuration = new System.Windows.Forms.NumericUpDown();
			this.GuestDurationLabel = new System.Windows.Forms.Label();
			this.ExternalNameLabel = new System.Windows.Forms.Label();
			this.ExternalName = new ElteLix.Administrator.Controls.TextBox();
			this.AllowAddFunds = new System.Windows.Forms.CheckBox();
			this.KeepMeLoggedIn = new System.Windows.Forms.CheckBox();
			LocalisationBox.SuspendLayout();
			this.DefaultFinishingOptionsBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.DefaultCopies)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.MaximumUpload)).BeginInit();
			MobilePrintFeatureBox.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.CustomLinksGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.CustomLinksGridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.GuestDuration)).BeginInit();
			this.SuspendLayout();
			// 
			// LocalisationBox
			// 
			LocalisationBox.Controls.Add(this.DefaultFinishingOptionsBox);
			LocalisationBox.Controls.Add(this.UserFinishingOptions);
			LocalisationBox.Controls.Add(this.AllowDocumentUpload);
			LocalisationBox.Controls.Add(this.MaximumUploadLabel);
			LocalisationBox.Controls.Add(this.MaximumUpload);
			LocalisationBox.Controls.Add(this.DateFormat);
			LocalisationBox.Controls.Add(this.TimeFormat);
			LocalisationBox.Controls.Add(this.DateFormatLabel);
			LocalisationBox.Controls.Add(this.TimeFormatLabel);
			LocalisationBox.Dock = System.Windows.Forms.DockStyle.Top;
			LocalisationBox.Location = new System.Drawing.Point(0, 54);
			LocalisationBox.Name = "LocalisationBox";
			LocalisationBox.Padding = new System.Windows.Forms.Padding(10);
			LocalisationBox.Size = new System.Drawing.Size(445, 205);
			LocalisationBox.TabIndex = 5;
			LocalisationBox.TabStop = false;
			LocalisationBox.Text = "Jobs";
			// 
			// DefaultFinishingOptionsBox
			// 
			this.DefaultFinishingOptionsBox.Controls.Add(this.DefaultCopiesLabel);
			this.DefaultFinishingOptionsBox.Controls.Add(this.DefaultCopies);
			this.DefaultFinishingOptionsBox.Controls.Add(this.DefaultPagesPerSide);
			this.DefaultFinishingOptionsBox.Controls.Add(this.DefaultPagesPerSideLabel);
			this.DefaultFinishingOptionsBox.Controls.Add(this.DefaultPageSize);
			this.DefaultFinishingOptionsBox.Controls.Add(this.DefaultPageSizeLabel);
			this.DefaultFinishingOptionsBox.Controls.Add(this.DefaultMono);
			this.DefaultFinishingOptionsBox.Controls.Add(this.DefaultDuplex);
			this.DefaultFinishingOptionsBox.Location = new System.Drawing.Point(12, 71);
			this.DefaultFinishingOptionsBox.Name = "DefaultFinishingOptionsBox";
			this.DefaultFinishingOptionsBox.Size = new System.Drawing.Size(421, 112);
			this.DefaultFinishingOptionsBox.TabIndex = 50;
			this.DefaultFinishingOptionsBox.TabStop = false;
			this.DefaultFinishingOptionsBox.Text = "Default Finishing Options";
			// 
			// DefaultCopiesLabel
			// 
			this.DefaultCopiesLabel.AutoSize = true;
			this.DefaultCopiesLabel.Location = new System.Drawing.Point(6, 59);
			this.DefaultCopiesLabel.Name = "DefaultCopiesLabel";
			this.DefaultCopiesLabel.Size = new System.Drawing.Size(75, 13);
			this.DefaultCopiesLabel.TabIndex = 16;
			this.DefaultCopiesLabel.Text = "Default copies:";
			// 
			// DefaultCopies
			// 
			this.DefaultCopies.Location = new System.Drawing.Point(132, 57);
			this.DefaultCopies.Name = "DefaultCopies";
			this.DefaultCopies.Size = new System.Drawing.Size(66, 20);
			this.DefaultCopies.TabIndex = 17;
			// 
			// DefaultPagesPerSide
			// 
			this.DefaultPagesPerSide.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.DefaultPagesPerSide.Location = new System.Drawing.Point(133, 83);
			this.DefaultPagesPerSide.Name = "DefaultPagesPerSide";
			this.DefaultPagesPerSide.Size = new System.Drawing.Size(140, 21);
			this.DefaultPagesPerSide.TabIndex = 15;
			// 
			// DefaultPagesPerSideLabel
			// 
			this.DefaultPagesPerSideLabel.AutoSize = true;
			this.DefaultPagesPerSideLabel.Location = new System.Drawing.Point(7, 86);
			this.DefaultPagesPerSideLabel.Name = "DefaultPagesPerSideLabel";
			this.DefaultPagesPerSideLabel.Size = new System.Drawing.Size(75, 13);
			this.DefaultPagesPerSideLabel.TabIndex = 14;
			this.DefaultPagesPerSideLabel.Text = "Pages per side:";
			// 
			// DefaultPageSize
			// 
			this.DefaultPageSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.DefaultPageSize.Location = new System.Drawing.Point(84, 30);
			this.DefaultPageSize.Name = "DefaultPageSize";
			this.DefaultPageSize.Size = new System.Drawing.Size(140, 21);
			this.DefaultPageSize.TabIndex = 13;
			// 
			// DefaultPageSizeLabel
			// 
			this.DefaultPageSizeLabel.AutoSize = true;
			this.DefaultPageSizeLabel.Location = new System.Drawing.Point(6, 33);
			this.DefaultPageSizeLabel.Name = "DefaultPageSizeLabel";
			this.DefaultPageSizeLabel.Size = new System.Drawing.Size(62, 13);
			this.DefaultPageSizeLabel.TabIndex = 12;
			this.DefaultPageSizeLabel.Text = "Page size:";
			// 
			// DefaultMono
			// 
			this.DefaultMono.AutoSize = true;
			this.DefaultMono.Location = new System.Drawing.Point(231, 33);
			this.DefaultMono.Name = "DefaultMono";
			this.DefaultMono.Size = new System.Drawing.Size(88, 17);
			this.DefaultMono.TabIndex = 10;
			this.DefaultMono.Text = "Mo&no print";
			this.DefaultMono.UseVisualStyleBackColor = true;
			// 
			// DefaultDuplex
			// 
			this.DefaultDuplex.AutoSize = true;
			this.DefaultDuplex.Location = new System.Drawing.Point(231, 59);
			this.DefaultDuplex.Name = "DefaultDuplex";
			this.DefaultDuplex.Size = new System.Drawing.Size(174, 17);
			this.DefaultDuplex.TabIndex = 11;
			this.DefaultDuplex.Text = "Duple&x print on duplex devices";
			this.DefaultDuplex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.DefaultDuplex.UseVisualStyleBackColor = true;
			// 
			// UserFinishingOptions
			// 
			this.UserFinishingOptions.AutoSize = true;
			this.UserFinishingOptions.Location = new System.Drawing.Point(35, 48);
			this.UserFinishingOptions.Name = "UserFinishingOptions";
			this.UserFinishingOptions.Size = new System.Drawing.Size(138, 17);
			this.UserFinishingOptions.TabIndex = 49;
			this.UserFinishingOptions.Text = "Allow printing options";
			this.UserFinishingOptions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.UserFinishingOptions.UseVisualStyleBackColor = true;
			// 
			// MaximumUploadLabel
			// 
			this.MaximumUploadLabel.AutoSize = true;
			this.MaximumUploadLabel.Location = new System.Drawing.Point(220, 185);
			this.MaximumUploadLabel.Name = "MaximumUploadLabel";
			this.MaximumUploadLabel.Size = new System.Drawing.Size(194, 13);
			this.MaximumUploadLabel.TabIndex = 47;
			this.MaximumUploadLabel.Text = "Maximum upload size (KB, 0 = unlimited)";
			// 
			// MaximumUpload
			// 
			this.MaximumUpload.Location = new System.Drawing.Point(61, 181);
			this.MaximumUpload.Name = "MaximumUpload";
			this.MaximumUpload.Size = new System.Drawing.Size(121, 20);
			this.MaximumUpload.TabIndex = 46;
			// 
			// DateFormat
			// 
			this.DateFormat.Enabled = false;
			this.DateFormat.Location = new System.Drawing.Point(55, 21);
			this.DateFormat.MaxLength = 255;
			this.DateFormat.Name = "DateFormat";
			this.DateFormat.Size = new System.Drawing.Size(147, 20);
			this.DateFormat.TabIndex = 2;
			// 
			// TimeFormat
			// 
			this.TimeFormat.Enabled = false;
			this.TimeFormat.Location = new System.Drawing.Point(55, 156);
			this.TimeFormat.MaxLength = 255;
			this.TimeFormat.Name = "TimeFormat";
			this.TimeFormat.Size = new System.Drawing.Size(147, 20);
			this.TimeFormat.TabIndex = 8;
			// 
			// DateFormatLabel
			// 
			this.DateFormatLabel.AutoSize = true;
			this.DateFormatLabel.Location = new System.Drawing.Point(7, 24);
			this.DateFormatLabel.Name = "DateFormatLabel";
			this.DateFormatLabel.Size = new System.Drawing.Size(32, 13);
			this.DateFormatLabel.TabIndex = 1;
			this.DateFormatLabel.Text = "Date:";
			// 
			// TimeFormatLabel
			// 
			this.TimeFormatLabel.AutoSize = true;
			this.TimeFormatLabel.Location = new System.Drawing.Point(7, 160);
			this.TimeFormatLabel.Name = "TimeFormatLabel";
			this.TimeFormatLabel.Size = new System.Drawing.Size(30, 13);
			this.TimeFormatLabel.TabIndex = 7;
			this.TimeFormatLabel.Text = "Time:";
			// 
			// MobilePrintFeatureBox
			// 
			MobilePrintFeatureBox.Controls.Add(this.KeepMeLoggedIn);
			MobilePrintFeatureBox.Controls.Add(this.AllowAddFunds);
			MobilePrintFeatureBox.Controls.Add(this.GuestDuration);
			MobilePrintFeatureBox.Controls.Add(this.GuestDurationLabel);
			MobilePrintFeatureBox.Controls.Add(this.GuestAccounts);
			MobilePrintFeatureBox.Controls.Add(this.MobilePrintNoteLabel);
			MobilePrintFeatureBox.Controls.Add(this.ShowCostConfirmation);
			MobilePrintFeatureBox.Controls.Add(this.ExternalName);
			MobilePrintFeatureBox.Controls.Add(this.ExternalNameLabel);
			MobilePrintFeatureBox.Controls.Add(this.MobilePrintBankLabel);
			MobilePrintFeatureBox.Controls.Add(this.MobilePrintBank);
			MobilePrintFeatureBox.Controls.Add(this.PrintCenterChargingModelLabel);
			MobilePrintFeatureBox.Controls.Add(this.PrintCenterChargingModel);
			MobilePrintFeatureBox.Controls.Add(this.PrintCenterHostLabel);
			MobilePrintFeatureBox.Controls.Add(this.PrintCenterHost);
			MobilePrintFeatureBox.Controls.Add(this.DisplayPrintButton);
			MobilePrintFeatureBox.Dock = System.Windows.Forms.DockStyle.Top;
			MobilePrintFeatureBox.Location = new System.Drawing.Point(0, 259);
			MobilePrintFeatureBox.Name = "MobilePrintFeatureBox";
			MobilePrintFeatureBox.Padding = new System.Windows.Forms.Padding(10);
			MobilePrintFeatureBox.Size = new System.Drawing.Size(445, 363);
			MobilePrintFeatureBox.TabIndex = 6;
			MobilePrintFeatureBox.TabStop = false;
			MobilePrintFeatureBox.Text = "Mobile Printing";
			// 
			// MobilePrintBankLabel
			// 
			this.MobilePrintBankLabel.AutoSize = true;
			this.MobilePrintBankLabel.Location = new System.Drawing.Point(10, 19);
			this.MobilePrintBankLabel.Name = "MobilePrintBankLabel";
			this.MobilePrintBankLabel.Size = new System.Drawing.Size(35, 13);
			this.MobilePrintBankLabel.TabIndex = 0;
			this.MobilePrintBankLabel.Text = "Bank:";
			// 
			// MobilePrintBank
			// 
			this.MobilePrintBank.DisplayMember = "Name";
			this.MobilePrintBank.ValueMember = "Id";
			this.MobilePrintBank.Location = new System.Drawing.Point(13, 35);
			this.MobilePrintBank.Name = "MobilePrintBank";
			this.MobilePrintBank.Size = new System.Drawing.Size(417, 21);
			this.MobilePrintBank.TabIndex = 1;
			// 
			// PrintCenterChargingModelLabel
			// 
			this.PrintCenterChargingModelLabel.AutoSize = true;
			this.PrintCenterChargingModelLabel.Location = new System.Drawing.Point(10, 65);
			this.PrintCenterChargingModelLabel.Name = "PrintCenterChargingModelLabel";
			this.PrintCenterChargingModelLabel.Size = new System.Drawing.Size(84, 13);
			this.PrintCenterChargingModelLabel.TabIndex = 2;
			this.PrintCenterChargingModelLabel.Text = "Charging model:";
			// 
			// PrintCenterChargingModel
			// 
			this.PrintCenterChargingModel.DisplayMember = "Value";
			this.PrintCenterChargingModel.ValueMember = "Key";
			this.PrintCenterChargingModel.Location = new System.Drawing.Point(13, 81);
			this.PrintCenterChargingModel.Name = "PrintCenterChargingModel";
			this.PrintCenterChargingModel.Size = new System.Drawing.Size(417, 21);
			this.PrintCenterChargingModel.TabIndex = 3;
			// 
			// GuestAccounts
			// 
			this.GuestAccounts.AutoSize = true;
			this.GuestAccounts.Checked = true;
			this.GuestAccounts.CheckState = System.Windows.Forms.CheckState.Checked;
			this.GuestAccounts.Location = new System.Drawing.Point(13, 227);
			this.GuestAccounts.Name = "GuestAccounts";
			this.GuestAccounts.Size = new System.Drawing.Size(186, 17);
			this.GuestAccounts.TabIndex = 11;
			this.GuestAccounts.Text = "Allow guest access to mobile print";
			this.GuestAccounts.UseVisualStyleBackColor = true;
			this.GuestAccounts.CheckedChanged += new System.EventHandler(this.GuestAccounts_CheckedChanged);
			// 
			// MobilePrintNoteLabel
			// 
			this.MobilePrintNoteLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.MobilePrintNoteLabel.ForeColor = System.Drawing.Color.DarkBlue;
			this.MobilePrintNoteLabel.Location = new System.Drawing.Point(10, 325);
			this.MobilePrintNoteLabel.Name = "MobilePrintNoteLabel";
			this.MobilePrintNoteLabel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
			this.MobilePrintNoteLabel.Size = new System.Drawing.Size(425, 28);
			this.MobilePrintNoteLabel.TabIndex = 10;
			this.MobilePrintNoteLabel.Text = "Please ensure if you require more than 2 cost centers for mobile printing, that r" +
    "edirect & reporting are correctly configured in the Mobile Print Advanced Settin" +
    "gs tab.";
			// 
			// PrintCenterHostLabel
			// 
			this.PrintCenterHostLabel.AutoSize = true;
			this.PrintCenterHostLabel.Location = new System.Drawing.Point(10, 157);
			this.PrintCenterHostLabel.Name = "PrintCenterHostLabel";
			this.PrintCenterHostLabel.Size = new System.Drawing.Size(89, 13);
			this.PrintCenterHostLabel.TabIndex = 4;
			this.PrintCenterHostLabel.Text = "Mobile Print URL:";
			// 
			// PrintCenterHost
			// 
			this.PrintCenterHost.AllowIllegalCharacters = false;
			this.PrintCenterHost.Location = new System.Drawing.Point(13, 173);
			this.PrintCenterHost.MaxLength = 1024;
			this.PrintCenterHost.Name = "PrintCenterHost";
			this.PrintCenterHost.Size = new System.Drawing.Size(417, 20);
			this.PrintCenterHost.TabIndex = 5;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.ShowCostConfirmation);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 54);
			this.panel1.Name = "panel1";
			this.panel1.Padding = new System.Windows.Forms.Padding(10);
			this.panel1.Size = new System.Drawing.Size(445, 205);
			this.panel1.TabIndex = 58;
			// 
			// panel2
			// 
			this.panel2.AutoSize = true;
			this.panel2.Controls.Add(this.DeleteButton);
			this.panel2.Controls.Add(this.AddButton);
			this.panel2.Controls.Add(this.DownButton);
			this.panel2.Controls.Add(this.UpButton);
			this.panel2.Controls.Add(this.CustomLinksGrid);
			this.panel2.Controls.Add(this.CustomLinksLabel);
			this.panel2.Controls.Add(this.CustomLinkWarning);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 622);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(445, 181);
			this.panel2.TabIndex = 59;
			// 
			// DeleteButton
			// 
			this.DeleteButton.Location = new System.Drawing.Point(340, 152);
			this.DeleteButton.Name = "DeleteButton";
			this.DeleteButton.Size = new System.Drawing.Size(100, 23);
			this.DeleteButton.TabIndex = 49;
			this.DeleteButton.Text = "&Remove Link";
			this.DeleteButton.UseVisualStyleBackColor = true;
			this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
			// 
			// AddButton
			// 
			this.AddButton.Location = new System.Drawing.Point(340, 122);
			this.AddButton.Name = "AddButton";
			this.AddButton.Size = new System.Drawing.Size(100, 23);
			this.AddButton.TabIndex = 48;
			this.AddButton.Text = "Add A&nother Link";
			this.AddButton.UseVisualStyleBackColor = true;
			this.AddButton.Click += new System.EventHandler(this.AddButton_Click);
			// 
			// DownButton
			// 
			this.DownButton.Location = new System.Drawing.Point(340, 92);
			this.DownButton.Name = "DownButton";
			this.DownButton.Size = new System.Drawing.Size(100, 23);
			this.DownButton.TabIndex = 47;
			this.DownButton.Text = "Move &Down";
			this.DownButton.UseVisualStyleBackColor = true;
			this.DownButton.Click += new System.EventHandler(this.DownButton_Click);
			// 
			// UpButton
			// 
			this.UpButton.Location = new System.Drawing.Point(340, 62);
			this.UpButton.Name = "UpButton";
			this.UpButton.Size = new System.Drawing.Size(100, 23);
			this.UpButton.TabIndex = 46;
			this.UpButton.Text = "Move &Up";
			this.UpButton.UseVisualStyleBackColor = true;
			this.UpButton.Click += new System.EventHandler(this.UpButton_Click);
			// 
			// CustomLinksGrid
			// 
			this.CustomLinksGrid.DataSource = this.customLinkSource;
			this.CustomLinksGrid.Location = new System.Drawing.Point(10, 62);
			this.CustomLinksGrid.MainView = this.CustomLinksGridView;
			this.CustomLinksGrid.Name = "CustomLinksGrid";
			this.CustomLinksGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1});
			this.CustomLinksGrid.Size = new System.Drawing.Size(326, 114);
			this.CustomLinksGrid.TabIndex = 45;
			this.CustomLinksGrid.TabStop = false;
			this.CustomLinksGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.CustomLinksGridView});
			// 
			// CustomLinksGridView
			// 
			this.CustomLinksGridView.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(238)))), ((int)(((byte)(253)))));
			this.CustomLinksGridView.Appearance.FocusedRow.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(216)))), ((int)(((byte)(253)))));
			this.CustomLinksGridView.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
			this.CustomLinksGridView.Appearance.FocusedRow.Options.UseBackColor = true;
			this.CustomLinksGridView.Appearance.FocusedRow.Options.UseForeColor = true;
			this.CustomLinksGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.NameColumn,
            this.UrlColumn});
			this.CustomLinksGridView.GridControl = this.CustomLinksGrid;
			this.CustomLinksGridView.Name = "CustomLinksGridView";
			this.CustomLinksGridView.OptionsBehavior.Editable = false;
			this.CustomLinksGridView.OptionsBehavior.FocusLeaveOnTab = true;
			this.CustomLinksGridView.OptionsBehavior.KeepFocusedRowOnUpdate = false;
			this.CustomLinksGridView.OptionsCustomization.AllowFilter = false;
			this.CustomLinksGridView.OptionsCustomization.AllowGroup = false;
			this.CustomLinksGridView.OptionsCustomization.AllowSort = false;
			this.CustomLinksGridView.OptionsView.ShowColumnHeaders = false;
			this.CustomLinksGridView.OptionsView.ShowGroupedColumns = true;
			this.CustomLinksGridView.OptionsView.ShowGroupPanel = false;
			this.CustomLinksGridView.OptionsView.ShowIndicator = false;
			this.CustomLinksGridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.CustomLinksGridView_FocusedRowChanged);
			this.CustomLinksGridView.RowCountChanged += new System.EventHandler(this.CustomLinksGridView_RowCountChanged);
			// 
			// NameColumn
			// 
			this.NameColumn.AppearanceCell.Options.UseTextOptions = true;
			this.NameColumn.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisWord;
			this.NameColumn.Caption = "Name";
			this.NameColumn.FieldName = "Name";
			this.NameColumn.HeaderStyleName = "GridViewColumnHeaderImportant";
			this.NameColumn.ImageAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.NameColumn.Name = "NameColumn";
			this.NameColumn.OptionsColumn.AllowFocus = false;
			this.NameColumn.OptionsColumn.ShowCaption = false;
			this.NameColumn.OptionsColumn.TabStop = false;
			this.NameColumn.Visible = true;
			this.NameColumn.VisibleIndex = 0;
			this.NameColumn.Width = 96;
			// 
			// UrlColumn
			// 
			this.UrlColumn.AppearanceCell.Options.UseTextOptions = true;
			this.UrlColumn.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisWord;
			this.UrlColumn.Caption = "URL";
			this.UrlColumn.FieldName = "Destination";
			this.UrlColumn.HeaderStyleName = "GridViewColumnHeader";
			this.UrlColumn.ImageAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.UrlColumn.Name = "UrlColumn";
			this.UrlColumn.OptionsColumn.AllowFocus = false;
			this.UrlColumn.OptionsColumn.ShowCaption = false;
			this.UrlColumn.OptionsColumn.TabStop = false;
			this.UrlColumn.Visible = true;
			this.UrlColumn.VisibleIndex = 1;
			this.UrlColumn.Width = 96;
			// 
			// repositoryItemComboBox1
			// 
			this.repositoryItemComboBox1.AutoHeight = false;
			this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// CustomLinksLabel
			// 
			this.CustomLinksLabel.AutoSize = true;
			this.CustomLinksLabel.Location = new System.Drawing.Point(10, 16);
			this.CustomLinksLabel.Name = "CustomLinksLabel";
			this.CustomLinksLabel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.CustomLinksLabel.Size = new System.Drawing.Size(73, 16);
			this.CustomLinksLabel.TabIndex = 44;
			this.CustomLinksLabel.Text = "Custom Links";
			// 
			// CustomLinkWarning
			// 
			this.CustomLinkWarning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.CustomLinkWarning.ForeColor = System.Drawing.Color.DarkBlue;
			this.CustomLinkWarning.Location = new System.Drawing.Point(10, 32);
			this.CustomLinkWarning.Name = "CustomLinkWarning";
			this.CustomLinkWarning.Size = new System.Drawing.Size(430, 31);
			this.CustomLinkWarning.TabIndex = 43;
			this.CustomLinkWarning.Text = "Links specified here will be shown on every page. If you wish to deliver a messag" +
    "e alongside the link please use the pipe character to separate the two.";
			this.CustomLinkWarning.UseCompatibleTextRendering = true;
			// 
			// GuestDuration
			// 
			this.GuestDuration.Location = new System.Drawing.Point(66, 202);
			this.GuestDuration.Name = "GuestDuration";
			this.GuestDuration.Size = new System.Drawing.Size(66, 20);
			this.GuestDuration.TabIndex = 17;
			// 
			// GuestDurationLabel
			// 
			this.GuestDurationLabel.AutoSize = true;
			this.GuestDurationLabel.Location = new System.Drawing.Point(10, 205);
			this.GuestDurationLabel.Name = "GuestDurationLabel";
			this.GuestDurationLabel.Size = new System.Drawing.Size(50, 13);
			this.GuestDurationLabel.TabIndex = 16;
			this.GuestDurationLabel.Text = "Duration:";
			// 
			// ExternalNameLabel
			// 
			this.ExternalNameLabel.AutoSize = true;
			this.ExternalNameLabel.Location = new System.Drawing.Point(10, 111);
			this.ExternalNameLabel.Name = "ExternalNameLabel";
			this.ExternalNameLabel.Size = new System.Drawing.Size(84, 13);
			this.ExternalNameLabel.TabIndex = 6;
			this.ExternalNameLabel.Text = "External Name*:";
			// 
			// ExternalName
			// 
			this.ExternalName.AllowIllegalCharacters = false;
			this.ExternalName.Location = new System.Drawing.Point(13, 127);
			this.ExternalName.MaxLength = 1024;
			this.ExternalName.Name = "ExternalName";
			this.ExternalName.Size = new System.Drawing.Size(417, 20);
			this.ExternalName.TabIndex = 7;
			// 
			// AllowAddFunds
			// 
			this.AllowAddFunds.AutoSize = true;
			this.AllowAddFunds.Location = new System.Drawing.Point(13, 250);
			this.AllowAddFunds.Name = "AllowAddFunds";
			this.AllowAddFunds.Size = new System.Drawing.Size(157, 17);
			this.AllowAddFunds.TabIndex = 12;
			this.AllowAddFunds.Text = "Allow user to add funds*";
			this.AllowAddFunds.UseVisualStyleBackColor = true;
			// 
			// KeepMeLoggedIn
			// 
			this.KeepMeLoggedIn.AutoSize = true;
			this.KeepMeLoggedIn.Location = new System.Drawing.Point(13, 273);
			this.KeepMeLoggedIn.Name = "KeepMeLoggedIn";
			this.KeepMeLoggedIn.Size = new System.Drawing.Size(137, 17);
			this.KeepMeLoggedIn.TabIndex = 13;
			this.KeepMeLoggedIn.Text = "Keep me logged in*";
			this.KeepMeLoggedIn.UseVisualStyleBackColor = true;
			// 
			// SysPropMobilePrint
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.Controls.Add(this.panel2);
			this.Controls.Add(MobilePrintFeatureBox);
			this.Controls.Add(this.panel1);
			this.Controls.Add(LocalisationBox);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "SysPropMobilePrint";
			this.Size = new System.Drawing.Size(445, 897);
			LocalisationBox.ResumeLayout(false);
			LocalisationBox.PerformLayout();
			this.DefaultFinishingOptionsBox.ResumeLayout(false);
			this.DefaultFinishingOptionsBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.DefaultCopies)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.MaximumUpload)).EndInit();
			MobilePrintFeatureBox.ResumeLayout(false);
			MobilePrintFeatureBox.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.CustomLinksGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.CustomLinksGridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.GuestDuration)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label MobilePrintBankLabel;
		private ElteLix.Administrator.Controls.ComboBox MobilePrintBank;
		/// <summary>
		/// Owns toolTip1; disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip toolTip1;
		private ElteLix.Administrator.Controls.ComboBox PrintCenterChargingModel;
		private System.Windows.Forms.Label PrintCenterChargingModelLabel;
		private System.Windows.Forms.CheckBox ShowCostConfirmation;
		/// <summary>
		/// Created by the field initialiser, before the constructor runs InitializeComponent, where
		/// it becomes the grid's data source. After a reload it holds the display-form
		/// CustomLinkList.
		/// </summary>
		private BindingSource customLinkSource = new BindingSource();
		private System.Windows.Forms.CheckBox DisplayPrintButton;
		private System.Windows.Forms.CheckBox AllowDocumentUpload;
		private System.Windows.Forms.CheckBox UserFinishingOptions;
		private System.Windows.Forms.GroupBox DefaultFinishingOptionsBox;
		private System.Windows.Forms.Label DefaultCopiesLabel;
		private System.Windows.Forms.NumericUpDown DefaultCopies;
		private ElteLix.Administrator.Controls.ComboBox DefaultPagesPerSide;
		private System.Windows.Forms.Label DefaultPagesPerSideLabel;
		private ElteLix.Administrator.Controls.ComboBox DefaultPageSize;
		private System.Windows.Forms.Label DefaultPageSizeLabel;
		private System.Windows.Forms.CheckBox DefaultMono;
		private System.Windows.Forms.CheckBox DefaultDuplex;
		private System.Windows.Forms.Label MaximumUploadLabel;
		private System.Windows.Forms.NumericUpDown MaximumUpload;
		private ElteLix.Administrator.Controls.TextBox DateFormat;
		private ElteLix.Administrator.Controls.TextBox TimeFormat;
		private System.Windows.Forms.Label DateFormatLabel;
		private System.Windows.Forms.Label TimeFormatLabel;
		private System.Windows.Forms.GroupBox LocalisationBox;
		private System.Windows.Forms.GroupBox MobilePrintFeatureBox;
		private System.Windows.Forms.CheckBox GuestAccounts;
		private System.Windows.Forms.Label MobilePrintNoteLabel;
		private System.Windows.Forms.Label PrintCenterHostLabel;
		private ElteLix.Administrator.Controls.TextBox PrintCenterHost;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button DeleteButton;
		private System.Windows.Forms.Button AddButton;
		private System.Windows.Forms.Button DownButton;
		private System.Windows.Forms.Button UpButton;
		private GridControl CustomLinksGrid;
		private DevExpress.XtraGrid.Views.Grid.GridView CustomLinksGridView;
		private GridColumn NameColumn;
		private GridColumn UrlColumn;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
		private System.Windows.Forms.Label CustomLinksLabel;
		private System.Windows.Forms.Label CustomLinkWarning;
		private System.Windows.Forms.NumericUpDown GuestDuration;
		private System.Windows.Forms.Label GuestDurationLabel;
		private System.Windows.Forms.Label ExternalNameLabel;
		private ElteLix.Administrator.Controls.TextBox ExternalName;
		private System.Windows.Forms.CheckBox AllowAddFunds;
		private System.Windows.Forms.CheckBox KeepMeLoggedIn;
	}
}
