/*
 * Represents one licence limit row (ID, Description, Limit, InUse) and provides the static code
 * that checks licence expiry and warns the user. The static UsageManager holds the list of
 * LicenceLimit objects last loaded from the database; the status and warning methods look entries
 * up in that list by id. A limit's LicenceStatus is computed on each read from global licence
 * data, not from its own row. Refresh loads a separate ResourceUsageManager and passes it to the
 * current query's limit action. Whether a warning has been seen is recorded in the description
 * field of the matching entry in the shared list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.Controls;
using System.Collections;
using ElteLix.Administrator.Security;
using System.Diagnostics;
using System.Linq;

namespace ElteLix.Administrator.ContextViews.LicenceLimits
{
	[RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
	class LicenceLimit : DataObject, IDatabaseRefreshAction
	{
		#region Class state

		public const double EARLY_WARNING_PERCENT = 0.75;
		public const double CRITICAL_WARNING_PERCENT = 100.0;
		public const double EARLY_WARNING_DAYS = 30;
		public const double CRITICAL_WARNING_DAYS = 7;

		/// <summary>
		/// Shared by every instance and by the static warning methods; if its list is empty, the
		/// lookups below fall back to the object passed in.
		/// </summary>
		internal static ResourceUsageManager UsageManager = new ResourceUsageManager();

		private int id;
		private string description;
		/// <summary>
		/// Limit and InUse are stored as the raw column values without conversion, so a database
		/// null arrives as DBNull.Value.
		/// </summary>
		private object limit;
		private object inUse;

		#endregion

		#region Class behaviour

		public LicenceLimit()
			: base()
		{
		}

		public LicenceLimit(DataRow dataRow)
			: base(dataRow)
		{
		}

		/// <summary>
		/// The direct casts throw InvalidCastException if ID is not an int or Description is null
		/// in the database.
		/// </summary>
		public override void Populate(System.Data.DataRow dataRow)
		{
			this.id = (int)dataRow["ID"];
			this.Description = (string)dataRow["Description"];
			this.Limit = dataRow["Limit"];
			this.InUse = dataRow["InUse"];
		}

		#endregion

		#region Properties

		public int Id
		{
			get { return this.id; }
			private set { this.id = value; }
		}

		public string Description
		{
			get { return this.description; }
			private set { this.description = value; }
		}

		public object Limit
		{
			get { return this.limit; }
			private set { this.limit = value; }
		}

		public object InUse
		{
			get { return this.inUse; }
			private set { this.inUse = value; }
		}

		/// <summary>
		/// Computed on every read. For the managed online product, the licence-wide expiry date
		/// decides the status, except when it equals the literal compared below or when this is the
		/// cloud-enabled limit, both of which give NoExpiryDate. For any other product, every limit
		/// gets the same status, taken from the shared manager's earliest expiry date.
		/// </summary>
		public LicenceStatus LicenceStatus
		{
			get
			{
				LicenceStatus ls = new LicenceStatus();
				// Visit runs the delegate at once, so ls has been assigned before the return
				// below.
				Visit(this, delegate(LicenceLimit ll)
				{
					if (PSLicence.ProductCode == (int)PSLicence.ELMBProductID.PSLMBProduct_UniFlowOnlineManaged)
					{
						if (PSLicence.LicenceExpiryDate == "99991231")
						{
							ls = LicenceStatus.NoExpiryDate;
						}
						else if (ll.id == (int)PSLicence.ELimitIDs.PSLMTCloudEnabled)
						{
							ls = LicenceStatus.NoExpiryDate;
						}
						else
						{
							ls = PSComUtilities.GetExpiryStatus(PSLicence.LicenceExpiryDate);
						}
					}
					else
					{
						ls = PSComUtilities.GetExpiryStatus(LicenceLimit.UsageManager.EarliestExpiryDate);
					}
				});
				return ls;
			}
		}

		#endregion

		#region Utility methods

		public override string ToString()
		{
			return this.Description;
		}

		#endregion

		#region IDatabaseRefreshAction Members

		/// <summary>
		/// Builds a fresh manager with forceRefresh set to true, so the 10-second throttle is
		/// bypassed. The static UsageManager is not replaced; the new data goes only to the query's
		/// ILimitAction. The query-type check happens after usageManager.Populate has already run
		/// its own query on dbClient.
		/// </summary>
		public void Refresh(PSComDBClient dbClient)
		{
			ResourceUsageManager usageManager = new ResourceUsageManager();
			usageManager.Populate(dbClient, true);
			LicenceLimitQueryAction query = dbClient.CurrentQuery as LicenceLimitQueryAction;
			if (query == null)
			{
				throw new InvalidOperationException("Unrecognised database query type");
			}

			query.ILimitAction.Refresh(usageManager);
		}

        /// <summary>
        /// Runs the AnyLimit query and returns the table the client holds afterwards.
        /// </summary>
        public static DataTable Populate(PSComDBClient dbClient)
        {
            dbClient.ExecuteQuery(new LicenceLimitQueryAction(PSLicence.ELimitIDs.AnyLimit));
            return dbClient.CurrentTable;
        }

		#endregion

		#region Static methods

		/// <summary>Hands the value to the action.</summary>
		public static void Visit<T>(T value, Action<T> action)
		{
			action(value);
		}

		/// <summary>
		/// Acts on the shared manager's overall status. For CriticalWarning, it acts only if the
		/// earliest expiry date has passed: a message box is shown and then the process ends. For
		/// EarlyWarning, it shows the expiry message with that date. Any other status shows
		/// nothing.
		/// </summary>
		public static void ShowLicenceWarningIfAny()
		{
			LicenceLimit licenceLimit = null;

			Visit(LicenceLimit.UsageManager.OverallStatus, delegate(LicenceStatus status)
			{
				switch (status)
				{
					case LicenceStatus.CriticalWarning:
						if (!HasUserSeenWarningFor(licenceLimit))
						{
							if (PSComUtilities.IsLicenceExpired(LicenceLimit.UsageManager.EarliestExpiryDate))
							{
								MessageBoxParameters msgbox = new MessageBoxParameters();
								msgbox.Caption = "Uni-flow Administrator";
								msgbox.Text = "Uni-flow licence expired on " + PSComUtilities.DateString(LicenceLimit.UsageManager.EarliestExpiryDate) + Environment.NewLine + "Uni-flow Administrator will shutdown once you click on 'OK' button.";
								msgbox.Buttons = MessageBoxButtons.OK;
								msgbox.Icon = MessageBoxIcon.Warning;
								AdminGlobal.ShowMessageBox(msgbox.Text, msgbox.Caption, msgbox.Buttons, msgbox.Icon);

								// Kill ends the process immediately, so no code after this point,
								// including finally blocks and disposal, gets to run.
								System.Diagnostics.Process.GetCurrentProcess().Kill();
							}
						}
						break;

					case LicenceStatus.EarlyWarning:
						if (!HasUserSeenWarningFor(licenceLimit))
						{
							// The date is passed as the only format argument, so
							// ExpiryWarningMessage may refer only to placeholder {0}; any higher
							// index throws FormatException.
							string text = string.Format(LicenceLimitsManager.ExpiryWarningMessage, PSComUtilities.DateString(LicenceLimit.UsageManager.EarliestExpiryDate));
							string caption = "Uni-flow Licence Warning";
							MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
						break;
				}
			});
		}

		/// <summary>
		/// Warn user if any of the given licence limits are about to expire
		/// </summary>
		/// <param name="licenceLimitIDs">IDs for the licence limits to check</param>
		public static void ShowLicenceExpiryWarningIfAnyFor(IEnumerable<int> licenceLimitIDs)
		{
			// Results are reported in the order of the loaded list. An id that appears twice in
			// licenceLimitIDs produces the message twice. The date shown is the manager-wide
			// earliest expiry date, not a date for the specific limit.
			foreach (LicenceLimit licenceLimit in LicenceLimit.UsageManager.ResourceUsages)
			{
				foreach (int licenceLimitID in licenceLimitIDs)
				{
					if (licenceLimit.Id == licenceLimitID)
					{
						if (licenceLimit.LicenceStatus == LicenceStatus.EarlyWarning && !HasUserSeenWarningFor(licenceLimit))
						{
							string text = string.Format(LicenceLimitsManager.ExpiryWarningMessage, PSComUtilities.DateString(LicenceLimit.UsageManager.EarliestExpiryDate));
							string caption = "Uni-flow Licence Warning";
							MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
					}
				}
			}
		}

		#endregion

		#region Misc details.

		#region Licence warning management methods

		/// <summary>
		/// Looks up the entry with the same id in the shared list and treats the user as having
		/// seen the warning when that entry's description equals the name of its current status. If
		/// no entry matches, the argument itself is checked. A null argument or a null description
		/// counts as not seen.
		/// </summary>
		static bool HasUserSeenWarningFor(LicenceLimit licenceLimit)
		{
			if (licenceLimit == null)
			{
				return false;
			}
			foreach (LicenceLimit ll in LicenceLimit.UsageManager.ResourceUsages)
			{
				if (ll.id == licenceLimit.id)
				{
					licenceLimit = ll;
					break;
				}
			}
			if (licenceLimit.description == null)
			{
				return false;
			}
			// Example: a description of "EarlyWarning" with a current status of EarlyWarning
			// returns true. If the status is now CriticalWarning, the reset runs and false is
			// returned.
			if (licenceLimit.description != licenceLimit.LicenceStatus.ToString())
			{
				ResetWarningsShownToUserIfStatusChangedFor(licenceLimit);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Stores the current status name in the description of the matching shared entry. With no
		/// break, the last duplicate id wins. ToString then returns that status name instead of the
		/// database text.
		/// </summary>
		static void WarningHasBeenShownToUserFor(LicenceLimit licenceLimit)
		{
			foreach (LicenceLimit ll in LicenceLimit.UsageManager.ResourceUsages)
			{
				if (ll.id == licenceLimit.id)
				{
					licenceLimit = ll;
				}
			}
			licenceLimit.description = licenceLimit.LicenceStatus.ToString();
		}

		/// <summary>
		/// Clears InUse on the matching shared entry, with the last duplicate id winning; the
		/// description is left as it was.
		/// </summary>
		static void ResetWarningsShownToUserIfStatusChangedFor(LicenceLimit licenceLimit)
		{
			foreach (LicenceLimit ll in LicenceLimit.UsageManager.ResourceUsages)
			{
				if (ll.id == licenceLimit.id)
				{
					licenceLimit = ll;
				}
			}
			licenceLimit.inUse = null;
		}

		#endregion

		#region ResourceUsageManager class

		/// <summary>
		/// Holds the licence usages read from the database.
		/// </summary>
		internal class ResourceUsageManager
		{
			#region Class state

			/// <summary>
			/// InUse count for each limit id, read through the indexer. It is not cleared when the
			/// data is reloaded, so ids missing from a later result keep their earlier counts.
			/// </summary>
			private Dictionary<PSLicence.ELimitIDs, long> usages = new Dictionary<PSLicence.ELimitIDs, long>();
			private string earliestExpiryDate;
			/// <summary>
			/// MinValue makes the first non-forced Populate pass the 10-second check.
			/// </summary>
			private DateTime lastUpdate = DateTime.MinValue;
			private string _siteCode;
			private string _licenseTo;
			private LicenceStatus overallStatus = LicenceStatus.Invalid;
			/// <summary>
			/// Readonly, so the same BindingList is cleared and refilled on each load, and anything
			/// bound to it stays attached and gets ListChanged events.
			/// </summary>
			private readonly BindingList<LicenceLimit> resourceUsages = new BindingList<LicenceLimit>();

			#endregion

			#region Class behaviour

			public ResourceUsageManager()
			{
			}

			/// <summary>
			/// Example: a non-forced call at 12:00:00 loads the data; another at 12:00:05 returns
			/// without a query; one at 12:00:11 loads again. lastUpdate is set before the query
			/// runs, so a failing query still blocks non-forced retries for 10 seconds.
			/// </summary>
			public void Populate(PSComDBClient dbClient, bool forceRefresh)
			{
				DateTime now = DateTime.Now;
				TimeSpan diff = now - this.lastUpdate;
				if (!forceRefresh && diff.TotalSeconds < 10 /* within last 10 seconds */)
				{
					return;
				}
				this.lastUpdate = DateTime.Now;

				string expiryDate = string.Empty;

				dbClient.ExecuteQuery(new LicenceLimitQueryAction(null));
				this.resourceUsages.Clear();
				foreach (DataRow dataRow in dbClient.CurrentTable.Rows)
				{
					// Convert.ToInt64 throws InvalidCastException if InUse is DBNull, which leaves
					// the list partly filled.
					this.usages[(PSLicence.ELimitIDs)dataRow["ID"]] = Convert.ToInt64(dataRow["InUse"]);
					this.resourceUsages.Add(new LicenceLimit(dataRow));
				}
				this.overallStatus = LicenceStatus.Normal;
				LicenceStatus licenceStatus = LicenceStatus.Normal;

                var id = PSLicence.ELimitIDs.PSLMTSupportExpiryDate;
                // The earliest expiry date reported is the value of the support-expiry limit, read
                // through SupportLimitedToServer.
                expiryDate = SupportLimitedToServer.GetExpiryDateValue(id, dbClient);

				this.SiteCode = PSLicence.Signature;
				// This is an exact, case-sensitive match, so only the signature "Evaluation"
				// replaces the company name.
				if (string.Compare(SiteCode, "Evaluation") == 0)
				{
					this.LicenceTo = "Evaluation";
				}
				else
				{
					this.LicenceTo = PSLicence.CompanyName;
				}
				this.earliestExpiryDate = expiryDate;
				this.overallStatus = licenceStatus;
			}

			/// <summary>
			/// Returns -1 for an id not loaded by any Populate call. The setter adds the id or
			/// overwrites its count.
			/// </summary>
			public long this[PSLicence.ELimitIDs id]
			{
				get
				{
					if (!usages.ContainsKey(id))
					{
						return -1;
					}
					return usages[id];
				}
				set
				{
					this.usages[id] = value;
				}
			}

			/// <summary>The limits the last read returned, one entry for each limit.</summary>
			public BindingList<LicenceLimit> ResourceUsages
			{
				get { return this.resourceUsages; }
			}

			public string SiteCode
			{
				get { return this._siteCode; }
				private set { this._siteCode = value; }
			}

			public string LicenceTo
			{
				get { return this._licenseTo; }
				private set { this._licenseTo = value; }
			}

			public string EarliestExpiryDate
			{
				get { return this.earliestExpiryDate; }
			}

			public LicenceStatus OverallStatus
			{
				get { return this.overallStatus; }
			}

			#endregion

			#region Utility Methods

			/// <summary>
			/// Maps a component display name to its limit id. Matching is exact and case-sensitive,
			/// so any other spelling returns NoLimitAvailable.
			/// </summary>
			private PSLicence.ELimitIDs GetId(string componentName)
			{
				switch (componentName)
				{
					case "Users": return PSLicence.ELimitIDs.PSLMTUserLimit;
					case "Assets": return PSLicence.ELimitIDs.PSLMTAssetLimit;
					case "UnmappedContainers": return PSLicence.ELimitIDs.PSLMTAssetUnmappedContainerLimit;
					case "Templates Web": return PSLicence.ELimitIDs.PSLMTTemplateWebLimit;
					case "Devices": return PSLicence.ELimitIDs.PSLMTDeviceLimit;
					case "Event Charging": return PSLicence.ELimitIDs.PSLMTEventChargingLimit;
					case "Ghostscript": return PSLicence.ELimitIDs.PSLMTGhostscriptLimit;
					case "Universal Print Driver": return PSLicence.ELimitIDs.PSLMTUniversalPrintDriverLimit;
					case "Web Access": return PSLicence.ELimitIDs.PSLMTWebAccessLimit;
					case "Web Front End": return PSLicence.ELimitIDs.PSLMTWebGraphicalFrontEnd;
					case "Canon Device": return PSLicence.ELimitIDs.PSLMTCanonDeviceLimit;
					case "Epson Device": return PSLicence.ELimitIDs.PSLMTEpsonDeviceLimit;
					case "Ricoh Device": return PSLicence.ELimitIDs.PSLMTRicohDeviceLimit;
					case "Kyocera Device": return PSLicence.ELimitIDs.PSLMTKyoceraDeviceLimit;
					case "Xerox Device": return PSLicence.ELimitIDs.PSLMTXeroxDeviceLimit;
					case "HP Device": return PSLicence.ELimitIDs.PSLMTHPDeviceLimit;
					case "Konica Device": return PSLicence.ELimitIDs.PSLMTKonicaDeviceLimit;
					case "Sharp Device": return PSLicence.ELimitIDs.PSLMTSharpDeviceLimit;
					case "Toshiba Device": return PSLicence.ELimitIDs.PSLMTToshibaDeviceLimit;
					case "XMLPlus": return PSLicence.ELimitIDs.PSLMTXMLPlus;
					case "EIPPlus": return PSLicence.ELimitIDs.PSLMTEIPPlus;
					case "SmartSDKPlus": return PSLicence.ELimitIDs.PSLMTSmartSDKPlus;
					case "OpenXDPlus": return PSLicence.ELimitIDs.PSLMTOpenXdPlus;
					case "WebCountOnly": return PSLicence.ELimitIDs.PSLMTWebCountOnly;
					case "KIPPlus": return PSLicence.ELimitIDs.PSLMTKIPPlus;
					case "JetPlus Device": return PSLicence.ELimitIDs.PSLMTJetPlusDevicelimit;
					case "Converge Device": return PSLicence.ELimitIDs.PSLMTConvergeDevicelimit;
					case "USS Device": return PSLicence.ELimitIDs.PSLMTUSSDevicelimit;
					case "Cloud Enabled": return PSLicence.ELimitIDs.PSLMTCloudEnabled;
					case "Card Reader Device": return PSLicence.ELimitIDs.PSLMTCardReaderDevicelimit;
					default: return PSLicence.ELimitIDs.NoLimitAvailable;
				}
			}

			#endregion
		}

		#endregion
	}

	#endregion
}
