/*
 * Models a PC station as an editable data object whose settings sit in a keyed value store, read
 * and written through GetValue and SetValue, while attributes on its properties choose the
 * editors, converters and grid columns a property-grid style view uses. The static Populate runs
 * the stations stored procedure, and each resulting row feeds the DataRow constructor and the
 * instance Populate, which also fills empty sort-column titles. GetProperties and
 * GetInformationMessage shape what the editor shows and whether deletion is refused. Refresh,
 * Update and Delete take a database client, send the station's prompt ids to a temporary list, and
 * call QueueUpdate on an enclosing queue when the parent chain allows it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Drawing.Design;
using System.Data.SqlClient;
using System.ComponentModel;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.ContextViews.Prompts;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.ComputerGroups;
using ElteLix.Administrator.ContextViews.ComputerTypes;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.ContextViews.Branches;
using ElteLix.Administrator.ContextViews.Helpers;
using ElteLix.Shared.Library;

using ElteLix.Uniprint.BaseComClient;
namespace ElteLix.Administrator.ContextViews.EvritroStations
{
	[RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
	public partial class PCEvritroStation : EvritroStation, IDatabaseRefreshAction
	                                            , IDatabaseUpdateAction
	                                            , IDatabaseDeleteAction
	                                            , ICreateDataObject
	                                            , IFindObjectWithDataRow 
	{
		/// <summary>The sign-up (consolidation) server of a PC station: its SignupServer.</summary>
		[Browsable(false)]
		public Server ConsolidationServer
		{
			get { return SignupServer; }
			set { SignupServer = value; }
		}

		private string _logoffPassword;
		private bool _disableGuest;
		private bool _createAccount;
		private string _logonMessage;
		private bool _showJobDetails;
		private bool _canDelete;
		private UISizeType _uiSize;
		private string _columnWidths;
		private FilterTabStyleType _filterTabStyle;
		private bool _showSortOptions;
		private SortTitleType _sortTitles;
		private string _dateTimeTitle;
		private string _jobNameTitle;
		private string _ownerTitle;
		private FilterJobsByType _filterJobsBy;
		private ComputerGroup _computerGroup;
		private ComputerType _computerType;
		private SignUpConfigurationFlags _configurationFlags;
		private int? _scheduledReservationLockout;
		private int? _dbComputerGroup;
		private int? _dbComputerType;

		public PCEvritroStation ()
			: this (null)
		{
		}

		/// <summary>
		/// Every instance, new or loaded, is marked as having a UI with a UI limit range of 1 to
		/// 10000, and six settings are cleared to null in one bulk change. Only a brand-new object
		/// (null row, which is also what the parameterless constructor passes) then receives
		/// DefaultValues, so a loaded row's values are never overwritten by defaults.
		/// </summary>
		public PCEvritroStation (DataRow dataRow)
			: base               (dataRow)
		{
			this.SetValue("HasUI", true);
			this.SetValue("UILimit", new Int32Range(1, 10000));

			this.ApplyBulkChanges(obj =>
			{
				obj.SetValue<object>("WorkingPrompts", null);
				obj.SetValue<object>("NonWorkingMsgs", null);
				obj.SetValue<object>("UILocale", null);
				obj.SetValue<object>("Prompts", null);
				obj.SetValue<object>("CPADeviceType", null);
				obj.SetValue<object>("SNMPDeviceType", null);
			});

			if (dataRow == null)
			{
				this.DefaultValues();
			}
		}

		/// <summary>
		/// The base call must run first so SortTitles and the three title strings hold the row's
		/// values before UpdateSortOptions checks which titles are still empty.
		/// </summary>
		public override void Populate(DataRow dataRow)
		{
			base    .Populate(dataRow              );

			UpdateSortOptions(this);
		}

		/// <summary>
		/// Adjusts the descriptors the base class returns before the editor shows them. Under a
		/// Queue parent, StationGroup defaults to that queue and is hidden, because the station's
		/// group is already fixed by where it sits.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			bool isNull = this.GetValue<bool>("NullStation");

			PropertyDescriptorCollection properties = base.GetProperties(attributes);

			if(this.GetParent() is Queue)
			{
				properties["StationGroup"].SetDefaultValue(this.GetParent());
				properties["StationGroup"].SetIsBrowsable(false);
        	}

			//
			// A evritro station can only have a page1 if information checking
			// is enabled ...
			//
			if (isNull)
			{
				properties["AllowPageOne"   ].SetDefaultValue(false);
				properties["CreateAccount"  ].SetDefaultValue(true);
			}
			else
			{
			   properties["AllowPageOne"   ].SetIsBrowsable(this.GetValue<bool>("InformationChecking"));
			}

			return properties;
		}

		/// <summary>
		/// After the base enabling, email messages are forced off, but only when the setting
		/// already holds a bool; a null or unset value is left as it is rather than being turned
		/// into an explicit false.
		/// </summary>
		public override void EnableSignupServer()
		{
			base.EnableSignupServer();

			if (this.GetValue<object>("EnableEmailMessages") is bool)
			{
				this.SetValue("EnableEmailMessages", false);
			}
		}

		public override void EnablePrintServer ()
		{
			base.EnablePrintServer();

			if (this.GetValue<object>("EnableEmailMessages") is bool)
			{
				this.SetValue("EnableEmailMessages", false);
			}
		}

		/// <summary>
		/// Deletion is refused in two steps. Open sessions win first: with 3 sessions the
		/// instruction ends in ": 3". With no sessions, any child data objects block it, so 2
		/// children give the plan-items label followed by " (2)".
		/// </summary>
		public override DataObject.InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
		{
			if (reason == InformationReason.CannotDeleteObject)
			{
				int count = this.GetValue<int>("Sessions");

				if (count > 0)
				{
					return new InformationMessage
					{
						Reason      = reason,
						Description = Properties.Resources.CannotDelete_Message,
					 	Instructions= Properties.Resources.CannotDelete_Instruction + ": " + count.ToString()
					};
				}
				else
				{
					List<DataObject> plans = this.GetChildren<DataObject>().ToList();

					// We mean to prevent deletion if the station is assigned to a plan even if other related objects also exist
					if (plans.Count > 0)
						return new InformationMessage
						{
							Reason = reason
							,
							Description = Properties.Resources.CannotDelete_Message
							 ,
							Instructions = Properties.Resources.CannotDelete_Instruction + ": " + Properties.Resources.PCEvritroStation_PlanItems + " (" + plans.Count + ")"
						};
				}
			}

			// Reached for every other reason, and for a delete check that found neither sessions
			// nor children, so the base rules still apply then.
			return base.GetInformationMessage(propertyName, reason);
		}

		#region Properties
		/// <summary>
		/// The computer group id is stored as an int array under a resource-string key. The getter
		/// yields a value only when the array holds exactly one entry: {5} gives 5, while null, {}
		/// or {5, 6} give null. Setting null stores null; setting 5 stores {5}.
		/// </summary>
		private int? DBComputerGroup
		{
			get
			{
				string label = Properties.Resources.PCEvritroStation_ComputerGroup;

				int[] p = this.GetValue<int[]>(label);
				return p != null && p.Length == 1 ? p[0] : (int?) null;
			}
			set
			{
				string label = Properties.Resources.PCEvritroStation_ComputerGroup;

				this.SetValue(label, value.HasValue ? new[] { value.Value } : null);
			}
		}

		/// <summary>
		/// Same single-element array scheme as DBComputerGroup, stored under the computer type
		/// resource key.
		/// </summary>
		private int? DBComputerType
		{
			get
			{
				string label = Properties.Resources.PCEvritroStation_ComputerType;

				int[] p = this.GetValue<int[]>(label);
				return p != null && p.Length == 1 ? p[0] : (int?) null;
			}
			set
			{
				string label = Properties.Resources.PCEvritroStation_ComputerType;

				this.SetValue(label, value.HasValue ? new[] { value.Value } : null);
			}
		}
		#endregion

		#region Responses
		/// <summary>
		/// Both handlers only forward to the base class; station-specific reactions to edits would
		/// go here.
		/// </summary>
		public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(sender, e);
		}

		public override bool OnPropertyChanging(object sender, CancelPropertyNotificationEventArgs e)
		{
			return base.OnPropertyChanging(sender, e);
		}
		#endregion

		#region Properties
		/// <summary>
		/// MergableProperty(false) keeps the logoff password out of the grid when several stations
		/// are selected at once, so one value cannot be written onto all of them.
		/// </summary>
		[SRCategory              ("PCEvritroStation.Category.General")]
		[PropertySortOrder       (100)]
		[MergableProperty        (false)]
		public string LogoffPassword
		{
			get
			{
				return this.GetValue<string>("LogoffPassword");
			}
			set
			{
				this.SetValue<string>("LogoffPassword", value);
			}
		}

		[SRCategory              ("PCEvritroStation.Category.General")]
		[Editor                  (typeof(EnumListBoxEditor<bool>),             typeof(UITypeEditor))]
		[TypeConverter           (typeof(YesNoTypeConverter))]
		[DefaultValue            (false)]
		[PropertySortOrder       (102)]
		public bool DisableGuest
		{
			get
			{
				return this.GetValue<bool>("DisableGuest");
			}
			set
			{
				this.SetValue<bool>("DisableGuest", value);
			}
		}

		/// <summary>
		/// It has no DefaultValue attribute; a null station gets its true default from
		/// GetProperties instead.
		/// </summary>
		[SRCategory              ("PCEvritroStation.Category.General")]
		[Editor                  (typeof(EnumListBoxEditor<bool>),             typeof(UITypeEditor))]
		[TypeConverter           (typeof(YesNoTypeConverter))]
		[DataObjectGridColumn    (HideByDefault = true, FormatProvider = typeof(YesNoTypeConverter))]
		[PropertySortOrder       (102)]
		public bool CreateAccount
		{
			get
			{
				return this.GetValue<bool>("CreateAccount");
			}
			set
			{
				this.SetValue<bool>("CreateAccount", value);
			}
		}

		[SRCategory              ("PCEvritroStation.Category.Display")]
		[Editor                  (typeof(MultilineStringEditor),               typeof(UITypeEditor))]
		[TypeConverter           (typeof(MultilineToSingleTypeConverter))]
		[PropertySortOrder       (001)]
		public string LogonMessage
		{
			get
			{
				return this.GetValue<string>("LogonMessage");
			}
			set
			{
				this.SetValue<string>("LogonMessage", value);
			}
		}

		[SRCategory              ("PCEvritroStation.Category.Display")]
		[Editor                  (typeof(EnumListBoxEditor<bool>),             typeof(UITypeEditor))]
		[TypeConverter           (typeof(YesNoTypeConverter))]
		[DataObjectGridColumn    (HideByDefault = true, FormatProvider = typeof(YesNoTypeConverter))]
		[PropertySortOrder       (003)]
		[DefaultValue            (true)]
		public bool ShowJobDetails
		{
			get
			{
				return this.GetValue<bool>("ShowJobDetails");
			}
			set
			{
				this.SetValue<bool>("ShowJobDetails", value);
			}
		}
		[SRCategory              ("PCEvritroStation.Category.Display")]
		[Editor                  (typeof(EnumListBoxEditor<bool>),             typeof(UITypeEditor))]
		[TypeConverter           (typeof(YesNoTypeConverter))]
		[DataObjectGridColumn    (HideByDefault = true, FormatProvider = typeof(YesNoTypeConverter))]
		[PropertySortOrder       (004)]
		public bool CanDelete
		{
			get
			{
				return this.GetValue<bool>("CanDelete");
			}
			set
			{
				this.SetValue<bool>("CanDelete", value);
			}
		}

		[SRCategory              ("PCEvritroStation.Category.Display")]
		[Editor                  (typeof(EnumListBoxEditor<UISizeType>),       typeof(UITypeEditor))]
		[TypeConverter           (typeof(EnumDescriptionConverter))]
		[DataObjectGridColumn    (HideByDefault = true, FormatProvider = typeof(EnumValueFormatter), Alignment = DataObjectGridColumnAlignment.Near)]
		[PropertySortOrder       (005)]
		[DefaultValue            (UISizeType.Regular)]
		public UISizeType UISize
		{
			get
			{
				return this.GetValue<UISizeType>("UISize");
			}
			set
			{
				this.SetValue<UISizeType>("UISize", value);
			}
		}

		/// <summary>
		/// Stored as a comma-separated string; the default holds three widths that add up to 100.
		/// </summary>
		[SRCategory              ("PCEvritroStation.Category.Display")]
		[Editor                  (typeof(EvritroStationColumnWidthsEditor),     typeof(UITypeEditor))]
		[PropertySortOrder       (006)]
		[DefaultValue            ("50,25,25")]
		public string ColumnWidths
		{
			get
			{
				return this.GetValue<string> ("ColumnWidths");
			}
			set
			{
				this.SetValue<string> ("ColumnWidths", value);
			}
		}
		#endregion

		#region New EWA related Properties
		[SRCategory              ("PCEvritroStation.Category.Printing")]
		[Editor                  (typeof(EnumListBoxEditor<FilterTabStyleType>),typeof(UITypeEditor))]
		[TypeConverter           (typeof(EnumDescriptionConverter))]
		[DataObjectGridColumn    (HideByDefault = true, FormatProvider = typeof(EnumValueFormatter), Alignment = DataObjectGridColumnAlignment.Near)]
		[PropertySortOrder       (003)]
		public FilterTabStyleType FilterTabStyle
		{
			get
			{
				return this.GetValue<FilterTabStyleType>("FilterTabStyle");
			}
			set
			{
				this.SetValue<FilterTabStyleType>("FilterTabStyle", value);
			}
		}

		[SRCategory              ("PCEvritroStation.Category.Printing")]
		[Editor                  (typeof(EnumListBoxEditor<bool>),typeof(UITypeEditor))]
		[TypeConverter           (typeof(YesNoTypeConverter))]
		[DataObjectGridColumn    (HideByDefault = true, FormatProvider = typeof(YesNoTypeConverter))]
		[PropertySortOrder       (004)]
		[DefaultValue            (true)]
		public bool ShowSortOptions
		{
			get
			{
				return this.GetValue<bool>("ShowSortOptions");
			}
			set
			{
				this.SetValue<bool>("ShowSortOptions", value);
			}
		}

		/// <summary>
		/// A flags value, so several sort columns can be chosen together. Each chosen flag gets its
		/// title filled by UpdateSortOptions when the station is populated.
		/// </summary>
		[SRCategory              ("PCEvritroStation.Category.Printing")]
		[Editor                  (typeof(EnumCheckListBoxEditor<SortTitleType>),typeof(UITypeEditor))]
		[TypeConverter           (typeof(FlagsEnumConverter))]
		[PropertySortOrder       (005)]
		public SortTitleType SortTitles
		{
			get
			{
				return this.GetValue<SortTitleType>("SortTitles");
			}
			set
			{
				this.SetValue<SortTitleType>("SortTitles", value);
			}
		}

		/// <summary>
		/// Used by UpdateSortOptions: when SortTitles includes Datetime and this is null or empty,
		/// it is set from the resources on populate.
		/// </summary>
		[SRCategory              ("PCEvritroStation.Category.Printing")]
		[PropertySortOrder       (006)]
		public string DateTimeTitle
		{
			get
			{
				return this.GetValue<String>("DateTimeTitle");
			}
			set
			{
				this.SetValue<String>("DateTimeTitle", value);
			}
		}

		[SRCategory              ("PCEvritroStation.Category.Printing")]
		[PropertySortOrder       (007)]
		public string JobNameTitle
		{
			get
			{
				return this.GetValue<String>("JobNameTitle");
			}
			set
			{
				this.SetValue<String>("JobNameTitle", value);
			}
		}		

		[SRCategory              ("PCEvritroStation.Category.Printing")]
		[PropertySortOrder       (008)]
		public string OwnerTitle
		{
			get
			{
				return this.GetValue<String>("OwnerTitle");
			}
			set
			{
				this.SetValue<String>("OwnerTitle", value);
			}
		}

		[SRCategory              ("PCEvritroStation.Category.Printing")]
		[Editor                  (typeof(EnumListBoxEditor<FilterJobsByType>), typeof(UITypeEditor))]
		[TypeConverter           (typeof(EnumDescriptionConverter))]
		[PropertySortOrder       (009)]
		public FilterJobsByType FilterJobsBy
		{
			get
			{
				return this.GetValue<FilterJobsByType>("FilterJobsBy");
			}
			set
			{
				this.SetValue<FilterJobsByType>("FilterJobsBy", value);
			}
		}
		#endregion

		#region New Properties For Show Operator Logoff Based On CMS Data And Ticket 5224
		[SRCategory("PCEvritroStation.Category.SignUp")]
		[Editor(typeof(ListBoxEditor<ComputerGroup>), typeof(UITypeEditor))]
		[TypeConverter(typeof(ListBoxItemTypeConverter<ComputerGroup>))]
		[DataObjectGridColumn(HideByDefault = true, FormatProvider = typeof(ListBoxItemTypeConverter<ComputerGroup>))]
		public ComputerGroup ComputerGroup
		{
			get
			{
				return this.GetValue<ComputerGroup>("ComputerGroup");
			}
			set
			{
				this.SetValue<ComputerGroup>("ComputerGroup", value);
			}
		}

		/// <summary>
		/// The null-capable editor and converter allow this to be cleared, unlike ComputerGroup,
		/// which is picked from a plain list.
		/// </summary>
		[SRCategory("PCEvritroStation.Category.SignUp")]
		[Editor(typeof(NullListBoxEditor<ComputerType>), typeof(UITypeEditor))]
		[TypeConverter(typeof(NullListBoxItemTypeConverter<ComputerType>))]
		public ComputerType ComputerType
		{
			get
			{
				return this.GetValue<ComputerType>("ComputerType");
			}
			set
			{
				this.SetValue<ComputerType>("ComputerType", value);
			}
		}

		/// <summary>
		/// Unlike the other properties, this one lives in the _configurationFlags field and not in
		/// the GetValue store, so it is not read from or written to the store's keyed values.
		/// </summary>
		[SRCategory("PCEvritroStation.Category.SignUp")]
		[Editor(typeof(EnumCheckListBoxEditor<SignUpConfigurationFlags>), typeof(UITypeEditor))]
		[TypeConverter(typeof(FlagsEnumConverter))]
		[DefaultValue(7)]
		public SignUpConfigurationFlags ConfigurationFlags
		{
			get
			{
				return _configurationFlags;
			}
			set
			{
				_configurationFlags = value;
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// The setter passes the nullable value through unchanged, so assigning null clears the
		/// lockout in the store.
		/// </summary>
		[SRCategory("PCEvritroStation.Category.SignUp")]
		[DataObjectEntry(Length = 4, KeySetPattern = "^\\d$")]
		public int? ScheduledReservationLockout
		{
			get
			{
				return this.GetValue<int?>("ScheduledReservationLockout");
			}
			set
			{
				this.SetValue("ScheduledReservationLockout", value);
			}
		}

		/// <summary>
		/// Returns an image for this context view
		/// </summary>
		[Browsable (false)]
		public override Image Image
		{
			get
			{
				return StationImage("PCEvritroStation");
			}
		}
		#endregion

		#region Update Helper Methods
		/// <summary>
		/// Gives each chosen sort column a title from the resources when its current title is null
		/// or empty, and keeps any title already set. Example: with SortTitles = Datetime | Owner,
		/// DateTimeTitle "" and OwnerTitle "Who", DateTimeTitle becomes the resource text,
		/// OwnerTitle stays "Who", and JobNameTitle is not touched.
		/// </summary>
		private static void UpdateSortOptions(PCEvritroStation pcEvritroStation)
		{
			SortTitleType sortTitles = pcEvritroStation.GetValue<SortTitleType> ("SortTitles");

			if ((sortTitles & SortTitleType.Datetime) > 0 && string.IsNullOrEmpty(pcEvritroStation.DateTimeTitle))
				pcEvritroStation.DateTimeTitle = Properties.Resources.DateTimeTitle;

			if ((sortTitles & SortTitleType.Docname ) > 0 && string.IsNullOrEmpty(pcEvritroStation.JobNameTitle))
				pcEvritroStation.JobNameTitle  = Properties.Resources.JobNameTitle;

			if ((sortTitles & SortTitleType.Owner    ) > 0 && string.IsNullOrEmpty(pcEvritroStation.OwnerTitle))
				pcEvritroStation.OwnerTitle    = Properties.Resources.OwnerTitle;
		}
		#endregion

		#region Overrides
		/// <summary>
		/// A new station's default Name is its computer number as text: ComputerNumber 12 gives
		/// "12", and a null number gives an empty string. Other properties use the base defaults.
		/// </summary>
		public override Object DefaultValue(PropertyDescriptor propertyDescriptor)
		{
			if (propertyDescriptor.Name == "Name")
			{
				var num = this.GetValue<int?>("ComputerNumber");
				return "" + (num != null ? num.ToString() : "");
			}

			return base.DefaultValue(propertyDescriptor);
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Gathers the PrintServer of every child queue and compares them with their own equality.
		/// Queues on servers A, A and B give 2 distinct servers, so the result is true; no queues,
		/// or all queues on one server, give false.
		/// </summary>
		public bool HasQueuesOnMultipleServers()
		{
			var                       servers=
			from queue in GetChildren<Queue>()
			select queue.PrintServer;

			return servers.Distinct().Count() > 1;
		}
		#endregion

		#region Refresh
		/// <summary>
		/// Prompts are only sent to the temporary list when CascadeRefresh is true; otherwise the
		/// refresh writes nothing.
		/// </summary>
		public void Refresh               (PSComDBClient            dbClient)
		{
			if(this.GetValue<bool>("CascadeRefresh"))
			{
				PromptTempInsert (dbClient);
			}
		}
		#endregion

		#region Update Methods
		protected Int32?         PromptTempInsert    (PSComDBClient dbClient )
		{
			// the station's prompts, by id, in the temporary list the update procedure reads
			return dbClient.PromptTempInsert("T_PROMPT", this.PromptCommand.Select(p => p.Id));
		}
		#endregion

		#region Type Methods
		/// <summary>
		/// Base settings are copied first. The PC-specific ones follow only when the source is
		/// itself a PC station; any other station type brings just the base settings.
		/// </summary>
		public override void Clone(EvritroStation evritroStation)
		{
			//
			// base version ...
			//
			base.Clone(evritroStation);

			if (evritroStation is PCEvritroStation)
			{
				this.LogoffPassword      = ((PCEvritroStation) evritroStation).LogoffPassword;
				this.DisableGuest        = ((PCEvritroStation) evritroStation).DisableGuest;
				this.LogonMessage        = ((PCEvritroStation) evritroStation).LogonMessage;
				this.ShowJobDetails      = ((PCEvritroStation) evritroStation).ShowJobDetails;
				this.CanDelete           = ((PCEvritroStation) evritroStation).CanDelete;
				this.UISize              = ((PCEvritroStation) evritroStation).UISize;
				this.ColumnWidths        = ((PCEvritroStation) evritroStation).ColumnWidths;
				this.FilterTabStyle      = ((PCEvritroStation) evritroStation).FilterTabStyle;
				this.ShowSortOptions     = ((PCEvritroStation) evritroStation).ShowSortOptions;
				this.SortTitles          = ((PCEvritroStation) evritroStation).SortTitles;
				this.DateTimeTitle       = ((PCEvritroStation) evritroStation).DateTimeTitle;
				this.JobNameTitle        = ((PCEvritroStation) evritroStation).JobNameTitle;
				this.OwnerTitle          = ((PCEvritroStation) evritroStation).OwnerTitle;
				this.FilterJobsBy        = ((PCEvritroStation) evritroStation).FilterJobsBy;
				this.ComputerGroup       = ((PCEvritroStation) evritroStation).ComputerGroup;
				this.ComputerType        = ((PCEvritroStation) evritroStation).ComputerType;
			}
		}
		#endregion

		#region IListBoxFilter<ComputerGroup|ComputerType|Client>
		private Func<object, bool> BankPredication(ref string filterDescription)
		{
			string                branch = "";


			filterDescription  = null;

			return obj =>
				   {
					   Branch branches = obj as Branch;

					   //
				       // Build Branch filter ui
				       //
					   if(branches != null)
					   {
							return !(branches.Id == 1073741824);
					   }
						else if (branch  == Properties.Resources.FMenu_Branch_UnassignedBranches)
					   {
							return false;
						}

					   return true;
				   }
            ;
		}

		/// <summary>
		/// The out description is reset to null before the base call, so whatever the caller passed
		/// in never reaches the base predicate.
		/// </summary>
		public override Func<object, bool> ListBoxItemPredication(ITypeDescriptorContext context, Type listType, ref string filterDescription )
		{
			filterDescription  = null;

			// computer groups and types are offered whole: the console keeps no branch editor or station group to filter them by
			return base.ListBoxItemPredication(context, listType, ref filterDescription);
		}
		#endregion

		#region Static Methods
		/// <summary>
		/// QueueUpdate runs only when the parent and grandparent are the same object and the
		/// grandparent is also its own parent; the nearest Queue ancestor, if any, is updated then.
		/// The prompt ids are sent to the temporary list whether or not that holds.
		/// </summary>
		public void Update(PSComDBClient dbClient)
		{
			if(ReferenceEquals(GetParent
				               (), GetParent
				                   (2))
				&& ReferenceEquals(GetParent(2), GetParent(2           ).GetParent
				                   (             )
								  )
			  )
			{
				var                q = GetParent<Queue>();
				if(q != null)QueueUpdate(q);
			}       

			PromptTempInsert(dbClient);
		}
		
		/// <summary>
		/// PromptDelete is cleared first. The nearest Queue ancestor is then updated only when the
		/// station has no parent or its parent is the root.
		/// </summary>
		public void Delete(PSComDBClient dbClient)
		{
			PromptDelete = null;

			if(GetParent()==null || ReferenceEquals(GetParent(), GetRoot()))
			{
				var q = GetParent<Queue>();
				if(q != null)QueueUpdate(q);
			}
		}
		#endregion

		#region ICreateDataObject Members
		/// <summary>
		/// Object creation reports this exact type, so creating from this object produces another
		/// PC station.
		/// </summary>
		public Type CreateDataObjectType
		{
			get
			{
				return typeof(PCEvritroStation);
			}
		}
		#endregion

		#region EvritroStations loader
		public static DataTable Populate (PSComDBClient dbClient)
		{
			DataTable result;

			//
			// Run stored procedure ....
			//
			using  (dbClient)
			{
				result = dbClient.GetDataTable("[dbo].[PSSCMEvritroStationsGet]", new PSComDBParameter("@Id", -1));
			}

			return result;
		}
		#endregion

		#region IFindObjectWithDataRow Members

		/// <summary>
		/// A row matches this station when its Id column equals this Id. The cast requires the
		/// column to hold a boxed int, so a DBNull or another numeric type throws
		/// InvalidCastException rather than returning false.
		/// </summary>
		public Func<DataRow, bool> GetObjectMatchFunction()
		{
			return dr => this.Id == (int)dr["Id"];
		}

		#endregion
	}
}
