/*
 * Holds one computer-group record for the administrator's property grid and moves it between
 * DataRows and the database. Populate copies a row's columns into fields. It turns foreign-key ids
 * into Branch, AccessTime, HolidayGroup and StartupNotice objects through the DB* properties, and
 * loads user-group permissions from the relation table. Edits go through the public properties,
 * and Update and Delete send the state back through a PSComDBClient, with prompt and permission
 * ids staged into temporary sets first. Refresh reloads the row and refuses it when it was deleted
 * or its timestamp differs, and the static members expose the cached group list to other views.
 */
using System;
using ElteLix.Administrator.ContextViews.GeneralSQLStatements;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Diagnostics;
using System.Collections;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Xml.Serialization;

using ElteLix.Library.Utility;
using ElteLix.Administrator.StringResources;

using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Branches;
using ElteLix.Administrator.ContextViews.AccessTimes;
using ElteLix.Administrator.ContextViews.Holidays;
using ElteLix.Administrator.ContextViews.Prompts;
using ElteLix.Administrator.ContextViews.Groups;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.StartupNotices;

using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.ComputerGroups
{
    [RefreshDataObjectPolicy(DisableCascadeRefresh=true)]
    public class ComputerGroup : DataObject, 
                                 IDatabaseRefreshAction, 
                                 IDatabaseUpdateAction,
                                 IDatabaseDeleteAction, 
                                 ICreateDataObject,
                                 IListBoxItem,
                                 IFindObjectWithDataRow,
                                 IGroupRowObject,
                                 IListBoxItemPredication,
                                 IPropertyGridOnPropertyChanged
    {
        /// <summary>
        /// Row version read from TIMESTAMP; Refresh compares it with the database row, and while it
        /// is null that check is skipped.
        /// </summary>
        byte[] _timestamp;
        /// <summary>
        /// Name given to DemandDataTable for the single-row table Refresh reloads.
        /// </summary>
        const string dataTableName = "COMPUTERGROUPS";
        int _id;

        string _name;
        Branch _branch = null;
        string _description;
        AccessTime _accessTime = null;
        HolidayGroup _holiday = null;
        bool _allowStandAlone;
        bool _canExtend;
        bool _rebootOnLogoff;
        StartupNotice _startupNotice;
        ReservationTypeFlags _reservationType;
        bool _expressReservation;
        bool _showExpressInfo;
        bool _showLibrarianLogon;
        PowerOffItem _powerOff;

        /// <summary>
        /// One permission item per related user group; stays null until Populate fills it, and
        /// DBUserGroupPermissions only fills it while it is null.
        /// </summary>
        List<IListBoxItem> _userGroupPermissions;
        
        public ComputerGroup()
            : this(null)
        {
        }

        /// <summary>
        /// These defaults run after the base constructor for both new and row-backed objects. Only
        /// ShowExpressInfo depends on the row: it is set to true when no row is given and otherwise
        /// stays false here.
        /// </summary>
        public ComputerGroup(DataRow dataRow)
            : base(dataRow)
        {
            AllowStandAlone = true;
            CanExtend = true;
            RebootOnLogoff = false;
            ReservationType = ReservationTypeFlags.All;
            ExpressReservation = true;
            
            if (dataRow == null)
                // New object
                ShowExpressInfo = true;



            ShowLibrarianLogon = false;

        }
        
        /// <summary>
        /// Copies every column of a COMPUTERGROUPS row into this object. Foreign keys go through
        /// the DB* setters, which look the id up in the already loaded tables, so those tables must
        /// hold the referenced rows. Permissions are read last from RELCOMPUTERGROUPSTOUSERGROUPS
        /// rows whose COMPUTERGROUP value is "sp_" plus the id (id 7 matches "sp_7"). The filtering
        /// runs when the DBUserGroupPermissions setter enumerates it.
        /// </summary>
        public override void Populate(DataRow dataRow)
        {
            _timestamp = dataRow.Field<byte[]>("TIMESTAMP");
            _id = dataRow.Field<int>("ID");
            _name = dataRow.Field<string>("COMPUTERGROUP");
            
            
            DBBranch = dataRow.Field<int?>("BRANCH");
            _description = dataRow.Field<string>("DESCRIPTION");


            DBAccessTime = dataRow.Field<int?>("ACCESSTIME");
            DBHoliday = dataRow.Field<int?>("HOLIDAYGROUP");
            
            AllowStandAlone = dataRow.Field<bool>("ALLOWSTANDALONE");
            CanExtend = dataRow.Field<bool>("CANEXTEND");
            
            DBStartupNotice = dataRow.Field<int?>("STARTUPNOTICE");
            RebootOnLogoff = dataRow.Field<bool>("REBOOTONLOGOFF");

            // RESERVATIONTYPE is stored as an int and cast straight to the flags enum, so any bit
            // combination read from the row is kept.
            ReservationType = (ReservationTypeFlags)dataRow.Field<int>("RESERVATIONTYPE"); ;
            ExpressReservation = dataRow.Field<bool>("EXPRESSRESERVATION");
            ShowExpressInfo = (bool)dataRow["SHOWEXPRESSINFO"];

            // A null POWEROFF column gives a null PowerOff; known minute values map to the shared
            // PowerOffItem instances.
            this.PowerOff = PowerOffItem.GetItem(dataRow.Field<int?>("POWEROFF"));


            ShowLibrarianLogon = dataRow.Field<bool>("SHOWLIBRARIANLOGON");

            // has to be here after others are popualted, so that
            // onPropertyChanged events work...
            DBUserGroupPermissions = from su in DataDirector.Current.DemandDataTable("SELECT * FROM RELCOMPUTERGROUPSTOUSERGROUPS", dataRow.Table.TableName)
                                     where (string)su["COMPUTERGROUP"] == "sp_" + this.Id.ToString()
                                     select (int)su["USERGROUP"];

        }

        /// <summary>
        /// Turns this object into a placeholder with id -1 and a fixed name in angle brackets; no
        /// other field changes.
        /// </summary>
        internal void SetAsDummyComputerGroup()
        {
            this._id = -1;
            this._name = "<parent_not_found>";

        }
        
        #region Database field mutators/accesors
        
        /// <summary>
        /// Foreign-key view of Branch. The setter filters BranchTable on the BRANCH column and
        /// calls Single, so it throws unless exactly one row matches; a null id clears the branch.
        /// The getter returns the branch's Id, or null when there is none.
        /// </summary>
        int? DBBranch
        {
            get
            {
                return _branch != null ? _branch.Id : (int?)null;
            }
            set
            {
                if (value.HasValue)
                    _branch = DataDirector.Current.BranchTable.Select(String.Format("BRANCH = {0}", value.Value)).Single() as Branch;
                else
                    _branch = null;
                
            }
        }
        
        /// <summary>
        /// Same pattern for ACCESSTIME: the nullable id is looked up with Single, which needs
        /// exactly one matching row, and null clears the access time.
        /// </summary>
        int? DBAccessTime
        {
            get
            {
                
                return _accessTime != null ? _accessTime.Id : (int?)null; 
                
            }
            set
            {
                if (value.HasValue)
                    _accessTime = DataDirector.Current.AccessTimeTable.Select(String.Format("ACCESSTIME = {0}", value)).Single() as AccessTime;
                else
                    _accessTime = null;
            }
        }
        
        /// <summary>
        /// Same pattern for HOLIDAYGROUP: exactly one matching row is required, and null clears the
        /// holiday group.
        /// </summary>
        int? DBHoliday
        {
            get
            {
                return _holiday != null ? _holiday.Id : (int?)null;
            }
            set
            {
                if (value.HasValue)
                    _holiday = DataDirector.Current.HolidayGroupTable.Select(String.Format("HOLIDAYGROUP = {0}", value.Value)).Single() as HolidayGroup;
                else
                    _holiday = null;

            }
        }

        /// <summary>
        /// Same pattern for STARTUPNOTICE: exactly one matching row is required, and null clears
        /// the notice.
        /// </summary>
        int? DBStartupNotice
        {
            get
            {
                return _startupNotice != null ? _startupNotice.Id : (int?) null;
            }
            set
            {
                if (value.HasValue)
                    _startupNotice = DataDirector.Current.StartupNoticeTable.Select(String.Format("STARTUPNOTICE = {0}", value.Value)).Single() as StartupNotice;
                else
                    _startupNotice = null;
                
            }
        }

        /// <summary>
        /// Bridges user-group ids and permission items. The getter projects the Id of each item.
        /// The setter builds the list with Group.FindByComputerGroup for each id, but only while
        /// the list is null, so a later assignment on the same object, such as a second Populate,
        /// keeps the first list.
        /// </summary>
        IEnumerable<int> DBUserGroupPermissions
        {
            get
            {
                return from ugp in _userGroupPermissions select ugp.Id;
            }
            set
            {
                if (_userGroupPermissions == null)
                {
                    _userGroupPermissions = new List<IListBoxItem>();
                    foreach (int v in value)
                        _userGroupPermissions.Add(Group.FindByComputerGroup(this, v));
                }
            }
        }
        #endregion

        #region Fields
        [Browsable(false)]
        public byte[] Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        [Browsable(false)]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>The number of computers in this computer group.</summary>
        [Browsable(false)]
        public int ComputerCount
        {
            // Scans every cached Computer on each call and counts those whose group has this Id;
            // computers without a group are skipped.
            get { return DataObject.Cache.FindObjects<ElteLix.Administrator.ContextViews.Computers.Computer>().Count(c => c.ComputerGroup != null && c.ComputerGroup.Id == Id); }
        }


        // General
        [DataObjectGridColumn]
        [MergableProperty(false)]
        [PropertySortOrder(1)]
        [SRCategory("ComputerGroup.Category.General")]
        [DataObjectEntry(Length = 32, AsciiOnly = true)]
        public string Name
        {
            get { return _name; }
            set { if(EntryValueChanged(_name, value)) _name = value; }
        }

        [SRCategory("ComputerGroup.Category.General")]
        public string ListBoxDisplayName
        {
            get
            {
                return Name;
            }
        }

        [PropertySortOrder(3)]
        [Editor(typeof(ListBoxEditor<Branch>), typeof(UITypeEditor))]
        [TypeConverter(typeof(ListBoxItemTypeConverter<Branch>))]
        [DataObjectGridColumn(GroupByOrder = 1, FormatProvider = typeof(ListBoxItemTypeConverter<Branch>))]
        [SRCategory("ComputerGroup.Category.General")]
        public Branch Branch
        {
            get { return _branch; }
            set { if(EntryValueChanged(_branch, value))_branch = value; }
        }

        [PropertySortOrder(2)]
        [SRCategory("ComputerGroup.Category.General")]
        public string Description
        {
            get { return _description; }
            set { if (_description != value) _description = value; }
        }

        [PropertySortOrder(4)]
        [TypeConverter(typeof(ListBoxItemTypeConverter<AccessTime>))]
        [Editor(typeof(ListBoxEditor<AccessTime>), typeof(UITypeEditor))]
        [DataObjectGridColumn(FormatProvider = typeof(ListBoxItemTypeConverter<AccessTime>))]
        [SRCategory("ComputerGroup.Category.General")]
        public AccessTime AccessTime
        {
            get { return _accessTime; }
            set { if (EntryValueChanged(_accessTime, value)) _accessTime = value; }
        }

        [PropertySortOrder(5)]
        [Editor(typeof(NullListBoxEditor<HolidayGroup>), typeof(UITypeEditor))]
        [TypeConverter(typeof(NullListBoxItemTypeConverter<HolidayGroup>))]
        [SRCategory("ComputerGroup.Category.General")]
        public HolidayGroup Holiday
        {
            get { return _holiday; }
            set { if(EntryValueChanged(_holiday, value))_holiday = value; }
        }

        [PropertySortOrder(6)]
        [Editor(typeof(EnumCheckListBoxEditor<ReservationTypeFlags>), typeof(UITypeEditor))]
        [TypeConverter(typeof(FlagsEnumConverter))]
        [DataObjectGridColumn(Alignment=DataObjectGridColumnAlignment.Near, FormatProvider=typeof(EnumValueFormatter))]
        [SRCategory("ComputerGroup.Category.General")]
        public ReservationTypeFlags ReservationType
        {
            get { return _reservationType; }
            set { if(EntryValueChanged(_reservationType, value))_reservationType = value; }
        }

        // Advanced
        [PropertySortOrder(1)]
        [Editor(typeof(CheckListBoxEditor<Group>), typeof(UITypeEditor))]
        [TypeConverter(typeof(ListBoxItemTypeConverter<Group>))]
        [SRCategory("ComputerGroup.Category.Advanced")]
        public List<IListBoxItem> UserGroupPermissions
        {
            get { return _userGroupPermissions; }
            set { if(EntryValueChanged(_userGroupPermissions, value))_userGroupPermissions = value; }
        }

        [PropertySortOrder(2)]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        [DataObjectGridColumn]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [SRCategory("ComputerGroup.Category.Advanced")]
        public bool AllowStandAlone
        {
            get { return _allowStandAlone; }
            set { if(EntryValueChanged(_allowStandAlone, value))_allowStandAlone = value; }
        }

        [PropertySortOrder(3)]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        [DataObjectGridColumn]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [SRCategory("ComputerGroup.Category.Advanced")]
        public bool CanExtend
        {
            get { return _canExtend; }
            set { if(EntryValueChanged(_canExtend, value))_canExtend = value; }
        }

        [PropertySortOrder(4)]
        [Editor(typeof(NullListBoxEditor<StartupNotice>), typeof(UITypeEditor))]
        [TypeConverter(typeof(NullListBoxItemTypeConverter<StartupNotice>))]
        [SRCategory("ComputerGroup.Category.Advanced")]
        public StartupNotice StartupNotice
        {
            get { return _startupNotice; }
            set { if(EntryValueChanged(_startupNotice, value))_startupNotice = value; }
        }

        [PropertySortOrder(5)]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        [DataObjectGridColumn]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [SRCategory("ComputerGroup.Category.Advanced")]
        public bool RebootOnLogoff
        {
            get { return _rebootOnLogoff; }
            set { if(EntryValueChanged(_rebootOnLogoff, value))_rebootOnLogoff = value; }
        }

        [PropertySortOrder(7)]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        [DataObjectGridColumn]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [SRCategory("ComputerGroup.Category.Advanced")]
        public bool ExpressReservation
        {
            get { return _expressReservation; }
            set { if(EntryValueChanged(_expressReservation, value))_expressReservation = value; }
        }

        [PropertySortOrder(8)]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        [DataObjectGridColumn]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [SRCategory("ComputerGroup.Category.Advanced")]
        public bool ShowExpressInfo
        {
            get { return _showExpressInfo; }
            set { if(EntryValueChanged(_showExpressInfo, value)) _showExpressInfo = value; }
        }

        [PropertySortOrder(9)]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        [DataObjectGridColumn]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [SRCategory("ComputerGroup.Category.Advanced")]
        public bool ShowLibrarianLogon
        {
            get { return _showLibrarianLogon; }
            set { if(EntryValueChanged(_showLibrarianLogon, value))_showLibrarianLogon = value; }
        }

        [PropertySortOrder(10)]
        [Editor(typeof(ListBoxEditor<PowerOffItem>), typeof(UITypeEditor))]
        [TypeConverter(typeof(PowerOffTypeConverter))]
        [SRCategory("ComputerGroup.Category.Advanced")]
        public PowerOffItem PowerOff
        {
            get { return _powerOff; }
            set { if (_powerOff != value) _powerOff = value; }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Re-reads this group by Id and repopulates it. It throws with a localized message, before
        /// anything is overwritten, when no row comes back or when the stored timestamp differs
        /// from the row's. StructuralEqualityComparer compares the byte arrays element by element
        /// rather than by reference.
        /// </summary>
        public void Refresh(PSComDBClient dbClient)
        {
            DataTable result = dbClient.DemandDataTable(String.Format("SELECT * FROM COMPUTERGROUPS WHERE ID = {0}", Id), dataTableName);

            if (result.Rows.Count == 0)
                // Deleted by another process
                throw new Exception(SR.GetText("Action.Cancelled.RecordWasDeleted", "Record was deleted by another process"));

            if (Timestamp != null && !StructuralComparisons.StructuralEqualityComparer.Equals(DBTransform.GetTimestamp(result.Rows[0]["TIMESTAMP"]), Timestamp))
                // Modified by another process
                throw new Exception(SR.GetText("Exception.RecordNeedsRefreshing", "Record has been modified by another process and needs refreshing"));

            Populate(result.Rows[0]);
        }

        /// <summary>
        /// Stages this group's limit and additional-info prompts through PromptTable.TempInsert and
        /// returns the temp id it yields, or null when no prompt table is loaded.
        /// </summary>
        protected int? PromptTempInsert(PSComDBClient dbClient)
        {
            if (DataDirector.Current.PromptTable == null)
                return null;

            return DataDirector.Current.PromptTable.TempInsert(dbClient, this,
                                                               new Predicate<LocalizedPrompt>(delegate(LocalizedPrompt prompt)
                                                                                                  {
                                                                                                      return prompt.PromptType == PromptType.Limit ||
                                                                                                             prompt.PromptType == PromptType.AdditionalInfo;
                                                                                                  }));
        }

        /// <summary>The group's limit and additional-information prompts: its localized-prompt properties of that type.</summary>
        internal IEnumerable<LocalizedPrompt> Limits { get { return GroupPrompts(PromptType.Limit); } }
        internal IEnumerable<LocalizedPrompt> AdditionalInformations { get { return GroupPrompts(PromptType.AdditionalInfo); } }

        /// <summary>
        /// Finds prompts among this object's property descriptors. It asks TypeDescriptor for the
        /// properties, keeps DataObjectCustomPropertyDescriptor entries whose CustomProperty is a
        /// LocalizedPrompt, and filters on the prompt type. The query is lazy, so it reflects the
        /// descriptors at enumeration time.
        /// </summary>
        IEnumerable<LocalizedPrompt> GroupPrompts(PromptType promptType)
        {
            return TypeDescriptor.GetProperties(this).OfType<DataObjectCustomPropertyDescriptor>()
                .Select(d => d.CustomProperty).OfType<LocalizedPrompt>().Where(p => p.PromptType == promptType);
        }

        /// <summary>
        /// Passes the ids of the list items, the given temp id and the relation type to the client
        /// and returns the client's result.
        /// </summary>
        protected int? PermissionTempInsert(PSComDBClient dbClient, List<IListBoxItem> list, int? temp_id, int relType)
        {
            return dbClient.PermissionTempInsert(list.Select(x => x.Id), temp_id, relType);
        }

        /// <summary>
        /// Writes the whole group with UPDFULLCOMPUTERGROUP between BeginUpdateChanges and
        /// EndUpdateChanges. First the client stages the applied limit and additional-info prompt
        /// ids and the user-group permission ids, and returns temp ids that are passed as
        /// parameters. A null permission list stages an empty set.
        /// </summary>
        public void Update(PSComDBClient dbClient)
        {
            BeginUpdateChanges();

            // Clearing here means @TIMESTAMP below carries null and, until Populate sets it again,
            // Refresh skips its timestamp comparison.
            _timestamp = null;

            int? limitTempID = dbClient.PromptTempInsert("T_LIMITPROMPT",
                                                         Limits.WhereApplied(_id).Select(x => x.Id));
            int? additionTempID = dbClient.PromptTempInsert("T_ADDINFOPROMPT",
                                                            AdditionalInformations.WhereApplied(_id).Select(x => x.Id));
            int? branchTempID = dbClient.PermissionTempInsert((UserGroupPermissions ?? new List<UITypeEditors.IListBoxItem>()).Select(x => x.Id), null,
                                                              GeneralSQLStatement.RelComputerGroupToUserGroup);

            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@ID", Id));
            parameters.Add(new SqlParameter("@COMPUTERGROUP", Name));
            // @BRANCH sends Branch.BranchValue, not the Id that the DBBranch getter returns.
            parameters.Add(new SqlParameter("@BRANCH", Branch != null ? Branch.BranchValue : null));
            parameters.Add(new SqlParameter("@ACCESSTIME", AccessTime != null ? AccessTime.Id : (int?)null));
            parameters.Add(new SqlParameter("@HOLIDAYGROUP", Holiday != null ? Holiday.Id : (int?)null));
            parameters.Add(new SqlParameter("@ALLOWSTANDALONE", AllowStandAlone));
            parameters.Add(new SqlParameter("@CANEXTEND", CanExtend));
            // An empty description is stored as NULL rather than as an empty string.
            parameters.Add(new SqlParameter("@DESCRIPTION", String.IsNullOrEmpty(Description) ? null : Description));
            parameters.Add(new SqlParameter("@STARTUPNOTICE", StartupNotice == null ? (int?) null : StartupNotice.Id));
            parameters.Add(new SqlParameter("@REBOOTONLOGOFF", RebootOnLogoff));
            parameters.Add(new SqlParameter("@RESERVATIONTYPE", (int)ReservationType));
            parameters.Add(new SqlParameter("@EXPRESSRESERVATION", ExpressReservation));
            parameters.Add(new SqlParameter("@SHOWEXPRESSINFO", ShowExpressInfo));
            // Minutes is null for any item whose value is not an int, such as dontPowerOff, so
            // that choice is saved as NULL. Populate turns a NULL column back into a null
            // PowerOff, not into dontPowerOff.
            parameters.Add(new SqlParameter("@POWEROFF", PowerOff != null ? PowerOff.Minutes : null));
            parameters.Add(new SqlParameter("@SHOWLIBRARIANLOGON", ShowLibrarianLogon));
            parameters.Add(new SqlParameter("@TIMESTAMP", Timestamp));
            parameters.Add(new SqlParameter("@LIMITPROMPT_TEMP_ID", limitTempID));
            parameters.Add(new SqlParameter("@ADDINFOPROMPT_TEMP_ID", additionTempID));
            parameters.Add(new SqlParameter("@BRANCH_TEMP_ID", branchTempID));
            
            dbClient.ExecuteStoredProcedure("UPDFULLCOMPUTERGROUP", parameters);

            EndUpdateChanges();

        }
        
        /// <summary>
        /// Removes the group from the group table and three related tables, keyed by Id as a
        /// string; which column each table matches on is decided by DeleteCompleteRecord.
        /// </summary>
        public void Delete(PSComDBClient dbClient)
        {
            dbClient.DeleteCompleteRecord(new string[] { "COMPUTERGROUPS", "RELCOMPUTERGROUPSTOUSERGROUPS", "PROMPTVALUES", "RELCOMPUTERGROUPSTODISCOUNTS" }, Id.ToString());
        }
        #endregion

        #region static Methods

        /// <summary>The computer groups, from the data object cache.</summary>
        public static IBindingList ComputerGroups
        {
            get { return BindingListCache.Cache.Populate(typeof(ComputerGroup)); }
        }

        public static IEnumerable<ComputerGroup> Groups
        {
            // Typed view of ComputerGroups; Cast throws if the list holds anything else.
            get { return ComputerGroups.Cast<ComputerGroup>(); }
        }

        /// <summary>The group a new placeholder computer is put in: the first group of the displayed branch.</summary>
        public static ComputerGroup DefaultGroup
        {
            // Null when no cached group belongs to a displayed branch.
            get { return Groups.FirstOrDefault(g => Branch.DisplayingBranch(g.Branch)); }
        }

        /// <summary>Whether the group belongs to the branch being displayed.</summary>
        public static bool DisplayingGroup(DataObject computerGroup)
        {
            // The cast throws for any object that is not a ComputerGroup.
            return Branch.DisplayingBranch(((ComputerGroup)computerGroup).Branch);
        }

        public static DataTable Populate(PSComDBClient dbClient)
        {            
            // Loads all fields of COMPUTERGROUPS, ordered or keyed by ID as the shared statement
            // builder decides, into a table named COMPUTERGROUPS.
            return dbClient.DemandDataTable(GeneralSQLStatement.AllFieldsSelect("COMPUTERGROUP", "COMPUTERGROUPS", "ID", false), "COMPUTERGROUPS");
        }
        #endregion
        public Type CreateDataObjectType
        {
            // New groups are created through ComputerGroupCreate, which adds the insert path.
            get { return typeof(ComputerGroupCreate); }
        }

        /// <summary>
        /// Resolves a group-by value to the object that heads its grid group. Negative values mean
        /// no group and give null. Otherwise the id is tried against BranchTable, then
        /// AccessTimeTable, then HolidayGroupTable, and the first hit wins, so an id found in
        /// several tables resolves to the branch. No hit yields null.
        /// </summary>
        public DataObject GroupRowObject(object groupObjectValue)
        {
            int v = DataConversions.GetInt32(groupObjectValue);

            if (v < 0)
                return null;

            Branch branch = DataDirector.FindOnId<Branch>(DataDirector.Current.BranchTable, (int)groupObjectValue);

            if (branch != null)
                return branch;

            AccessTime accessTime = DataDirector.FindOnId<AccessTime>(DataDirector.Current.AccessTimeTable, (int)groupObjectValue);

            if (accessTime != null)
                return accessTime;

            HolidayGroup holiday = DataDirector.FindOnId<HolidayGroup>(DataDirector.Current.HolidayGroupTable, (int)groupObjectValue);

            return holiday ?? null;
        }

        public bool IsGroupEmpty(object groupObject)
        {
            // Negative group values mark the empty group, the same values for which GroupRowObject
            // returns null.
            return (int)groupObject < 0;
        }

        public bool ParentHasErrorCondition()
        {
            // Requires a branch; the assert only checks this in debug builds.
            Debug.Assert(Branch != null);

            return Branch.IsDummyBranch;
        }

        /// <summary>
        /// Returns a predicate that converts a row with ComputerGroupTable.ToDataObject and tests
        /// the result against this instance with ==, picking out the row whose object is this one.
        /// </summary>
        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            return delegate(DataRow dataRow)
                        {
                            return DataDirector.Current.ComputerGroupTable.ToDataObject(dataRow) as ComputerGroup == this;
                        };
        }

        #region IListBoxItemPredicate Members

        /// <summary>
        /// Chooses the filter for the list editor of the property being edited. Branch lists hide
        /// dummy branches. AccessTime lists hide dummy access times and, when an operator session
        /// exists, also apply the session's predicate and set filterDescription to explain the
        /// filtering. Any other property gets null.
        /// </summary>
        public Func<object, bool> ListBoxItemPredication(ITypeDescriptorContext context, Type listType, ref string filterDescription)
        {
            switch (context.PropertyDescriptor.Name)
            {
                case "Branch":
                    return dataObject => dataObject is Branch && (dataObject as Branch).IsDummyBranch == false;

                case "AccessTime":
                    {
                        Func<object, bool> accessTimeFunc = null;
                        accessTimeFunc = dataObject => dataObject is AccessTime &&   (dataObject as AccessTime).IsDummyAccessTime == false;

                        if (DataDirector.Current.OperatorSession != null)
                        {                            
                            filterDescription = SR.GetText("ListBoxItemPredicate.FilteredByDatabasePrompts", "Filtered records based on the configured database prompt values");
                            return PredicateBuilder.And<object>(accessTimeFunc, DataDirector.Current.OperatorSession.ListBoxItemPredication());
                        }
                        else
                            return accessTimeFunc;
                    }

                
                    default:
                    return null;
            }
                    
            
        }

        #endregion

        #region IPropertyGridOnPropertyChanged Members

        /// <summary>
        /// After the base checks, a stand-alone group must allow all reservation types, express
        /// reservation and express info. Each value that differs is reset and adds one warning. For
        /// example, AllowStandAlone true with only ExpressReservation false yields one message and
        /// sets ExpressReservation to true.
        /// </summary>
        public virtual List<string> PropertyGridOnPropertyChanged(object sender, PropertyValueChangedEventArgs e)
        {
            List<String> messages = new List<string>(base.PropertyGridOnPropertyChanged(sender, e));

            if (AllowStandAlone == true)
            {
                if (ReservationType != ReservationTypeFlags.All)
                {
                    messages.Add(SR.GetText("Warn.ReservationTypeIsLetter"));
                    ReservationType = ReservationTypeFlags.All;
                }
                if (ExpressReservation != true)
                {
                    messages.Add(SR.GetText("Warn.ExpressReservationIsLetter"));
                    ExpressReservation = true;
                }
                if (ShowExpressInfo != true)
                {
                    messages.Add(SR.GetText("Warn.ShowExpressInfoIsLetter"));
                    ShowExpressInfo = true;
                }              
            }

            return messages;
        }

        #endregion

        /// <summary>
        /// Gives false as RebootOnLogoff's default, matching the constructor; every other property
        /// uses the base default.
        /// </summary>
        public override object DefaultValue(PropertyDescriptor propertyDescriptor)
        {
            if (propertyDescriptor.Name == "RebootOnLogoff")
                return false;
            return base.DefaultValue(propertyDescriptor);

        }
    }
}
