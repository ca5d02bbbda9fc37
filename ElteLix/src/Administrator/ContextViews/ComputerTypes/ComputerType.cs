/*
 * Represents one computer type as an editable data object. Populate fills its fields from a
 * DataRow, the constructor sets ranges and flags on its property descriptors, and the setters go
 * through SetProperty, with OnPropertyChanged resetting an environment that belongs to another
 * branch. Update, and Create in the ComputerTypeCreate subclass, send the scalar fields to a
 * stored procedure, then write the user-group and alternative-type lists in two chained calls, and
 * Refresh re-reads the row by Id. Branch and Environment are resolved from the cached
 * Branch.Branches and Environment.Environments lists, so an id missing from those lists leaves the
 * property null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing.Design;
using SR = ElteLix.Administrator.Properties.Resources;
using ElteLix.Administrator.Properties;
using ElteLix.Administrator.Library;
using ElteLix.Administrator.ContextViews.Branches;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.ContextViews.Environments;
using ElteLix.Administrator.ContextViews.Groups;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.ContextViews.Helpers;
using ElteLix.Administrator.ContextViews.Computers;
using System.Collections;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.ContextViews.Users;
using GCAasp = ElteLix.Administrator.Library.GlobalClientApplicationServicesProvider;
using Environment = ElteLix.Administrator.ContextViews.Environments.Environment;
using System.Linq;
using System.ComponentModel.DataAnnotations;

namespace ElteLix.Administrator.ContextViews.ComputerTypes
{
    [RefreshDataObjectPolicy(DisableCascadeRefresh=true)]
    public partial class ComputerType : DataObject,
                                    IDatabaseRefreshAction, IDatabaseUpdateAction, IDatabaseDeleteAction,
                                    ICreateDataObject, IListBoxItem, IFindObjectWithDataRow, IGroupRowObject, IListBoxItemPredication
    {
        private byte[] _timestamp;
        private int _id;
        private string _name;
        private Branch _branch;
        private string _description;
        private Nullable<int> _maximumNormalReservationDuration;
        private Nullable<int> _minimumNormalReservationDuration;
        private Nullable<int> _maximumStandbyReservationDuration;
        private Nullable<int> _minimumStandbyReservationDuration;
        private ElteLix.Administrator.ContextViews.Environments.Environment _environment;
        private bool _requiresCustomStartupFile;
        private SecurityWindowButtonFlags _securityWindowButtons;
        /// <summary>
        /// Both list fields start as empty lists, so a freshly built instance hands lists rather
        /// than null to the editors and to Update, which projects the items with Select.
        /// </summary>
        private List<IListBoxItem> _userGroupPermissions = new List<IListBoxItem>();
        private List<IListBoxItem> _alternativeComputerTypes = new List<IListBoxItem>();
        private int DBBranchID;
        private Nullable<int> DBEnvironmentID;
        protected IEnumerable<int> DBUserGroupIDs;
        /// <summary>
        /// Passed as is to GetClientValue for the alternative-type id-list parameter of both Update
        /// and Create; the editable AlternativeComputerTypes list is written separately by
        /// AlternativeTypesTempInsert.
        /// </summary>
        protected IEnumerable<int> DBAlternativeComputerTypeIDs;
        
        /// <summary>
        /// Chains to the DataRow constructor with null, so the descriptor ranges and flags set
        /// there also apply to new, unpopulated instances.
        /// </summary>
        public ComputerType()
            : this(null)
        {
        }

        public ComputerType(DataRow dataRow)
            : base(dataRow)
        {
            // The limits go on the property descriptors, not the fields. Normal durations must be
            // at least 1 (maximum up to 2880, minimum up to 1920), while both standby durations
            // accept 0, which GetInformationMessage exempts from its max-below-min warning.
            this.GetPropertyDescriptor("MaximumNormalReservationDuration").SetRange(new Int32Range(1, 2880));
            this.GetPropertyDescriptor("MinimumNormalReservationDuration").SetRange(new Int32Range(1, 1920));
            this.GetPropertyDescriptor("MaximumStandbyReservationDuration").SetRange(new Int32Range(0, 2880));
            this.GetPropertyDescriptor("MinimumStandbyReservationDuration").SetRange(new Int32Range(0, 1920));
            // These four calls make both properties explicitly editable, forbid a null user-group
            // permission list and mark alternative types as optional.
            this.GetPropertyDescriptor("RequiresCustomStartupFile").SetReadOnly(false);
            this.GetPropertyDescriptor("SecurityWindowButtons").SetReadOnly(false);
            this.GetPropertyDescriptor("UserGroupPermissions").SetAllowNull(false);
            this.GetPropertyDescriptor("AlternativeComputerTypes").SetRequired(false);
        }

        /// <summary>
        /// Each column is read in its own try block, so a missing or malformed column is only
        /// logged through Tracer.Exception and leaves that property at its previous value while the
        /// rest still load. The id read is not guarded, so a row without a valid id throws.
        /// </summary>
        public override void Populate(DataRow dataRow)
        {
            GlobalClientApplicationServicesProvider.Get().ValidateParameter("dataRow", dataRow);

            base.Populate(dataRow);
            this.Id = dataRow.Field<int>(ComputerType.DB_Table_ComputerTypeID);

            try
            {
                // The branch id is read as int?, so a NULL column compares false against every Id
                // and the branch becomes null. SingleOrDefault throws, and is caught below, when
                // two cached branches share the id.
                this.Branch = Branch.Branches.Cast<Branch>().Where(o => o.Id == dataRow.Field<int?>(ComputerType.DB_Table_BranchID)).SingleOrDefault();
            }
            catch (Exception e)
            {
                Tracer.Exception(e);
            }

            try
            {
                this.Description = dataRow.Field<string>(ComputerType.DB_Table_Description);
            }
            catch (Exception e)
            {
                Tracer.Exception(e);
            }

            try
            {
                this.MaximumNormalReservationDuration = dataRow.Field<int?>(ComputerType.DB_Table_MaximumNormalReservationDuration);
            }
            catch (Exception e)
            {
                Tracer.Exception(e);
            }

            try
            {
                this.MinimumNormalReservationDuration = dataRow.Field<int?>(ComputerType.DB_Table_MinimumNormalReservationDuration);
            }
            catch (Exception e)
            {
                Tracer.Exception(e);
            }

            try
            {
                this.MaximumStandbyReservationDuration = dataRow.Field<int?>(ComputerType.DB_Table_MaximumStandbyReservationDuration);
            }
            catch (Exception e)
            {
                Tracer.Exception(e);
            }

            try
            {
                this.MinimumStandbyReservationDuration = dataRow.Field<int?>(ComputerType.DB_Table_MinimumStandbyReservationDuration);
            }
            catch (Exception e)
            {
                Tracer.Exception(e);
            }
            try
            {
                // Uses the Environment class's column constant rather than one of ComputerType's,
                // and matches the same way as the branch lookup above.
                this.Environment = Environment.Environments.Cast<Environment>().Where(o => o.Id == dataRow.Field<int?>(Environment.DB_Table_EnvironmentID)).SingleOrDefault();
            }
            catch (Exception e)
            {
                Tracer.Exception(e);
            }
            try
            {
                // A NULL column becomes false through the ?? operator.
                this.RequiresCustomStartupFile = dataRow.Field<bool?>(ComputerType.DB_Table_RequiresCustomStartupFile) ?? false;
            }
            catch (Exception e)
            {
                Tracer.Exception(e);
            }
            try
            {
                // Read as a non-nullable int, so a NULL column throws and is caught, leaving the
                // previous flags. Any int, even one with bits outside the enum, is cast without a
                // check.
                this.SecurityWindowButtons = (SecurityWindowButtonFlags)dataRow.Field<int>(ComputerType.DB_Table_SecurityWindowButtons);
            }
            catch (Exception e)
            {
                Tracer.Exception(e);
            }
            
        }

        /// <summary>
        /// Sets Id to -1 and Name to a resource text. Because Name goes through its setter, any
        /// comma in that text cuts the name off at the comma.
        /// </summary>
        internal void SetAsDummyComputerType()
        {
            this.Id = -1;
            this.Name = SR.Uniprint_Administrator_List_ComputerTypeControl_NoComputerType;
        }

        /// <summary>
        /// Returns the first message found, checking in this order: the base class, the normal
        /// durations, then the standby durations. Null means there is nothing to report.
        /// </summary>
        public override InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
        {
            // Perform information message check.
            InformationMessage info;
            if ((info = base.GetInformationMessage(propertyName, reason)) != null)
            {
                return info;
            }

            // Lifted comparison on int?: if either value is null the test is false and no warning
            // is given. Max 20 with min 30 warns; max 30 with min 30 does not.
            if (this.MaximumNormalReservationDuration < this.MinimumNormalReservationDuration)
            {
                return new InformationMessage(null, InformationReason.Warning, SR.ComputerType_MaximumNormalReservationDurationInformation);
            }
            // A standby maximum of 0 or null is exempt: max 0 with min 10 gives no warning, while
            // max 5 with min 10 does.
            if (this.MaximumStandbyReservationDuration < this.MinimumStandbyReservationDuration && this.MaximumStandbyReservationDuration>0)
            {
                return new InformationMessage(null, InformationReason.Warning, SR.ComputerType_MaximumStandbyReservationDurationInformation);
            }

            return null;
        }

        /// <summary>
        /// Runs the base handler first, then keeps the environment consistent with the branch when
        /// the branch property changes.
        /// </summary>
        public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(sender, e);

            if(e.PropertyName==ComputerType.DB_Table_BranchID)
            {
                // The environment is replaced with AnyEnvironment only when both are set, the
                // environment is not already AnyEnvironment (compared by Id), and its branch Id
                // differs from the new branch's. Switching to branch 2 while the environment
                // belongs to branch 1 resets it.
                if ((this.Branch != null) && (this.Environment != null) && (this.Environment.Id != Environment.AnyEnvironment.Id) && (this.Branch.Id != this.Environment.Branch.Id))
                    this.Environment = Environment.AnyEnvironment;
            }
        }

        #region Properties

        [Browsable(false)]
        public byte[] Timestamp
        {
            get { return this._timestamp; }
            set { this._timestamp = value; }
        }

        [Browsable(false)]
        public int Id
        {
            get{ return _id;}
            set{_id = value;}
        }

        /// <summary>The number of computers in this computertype.</summary>
        [Browsable(false)]
        public int ComputerCount
        {
            // Scans every Computer in DataObject.Cache on each read, matching on ComputerType.Id
            // rather than by reference and skipping computers with no type. The count covers only
            // what the cache holds.
            get { return DataObject.Cache.FindObjects<ElteLix.Administrator.ContextViews.Computers.Computer>().Count(c => c.ComputerType != null && c.ComputerType.Id == Id); }
        }

        [System.ComponentModel.MergableProperty(false), SRCategory("ComputerType.Category.General"), PropertySortOrder(1), DataObjectGridColumn, DataObjectEntry(Length = 32, AsciiOnly = true)]
        public string Name
        {
            get { return this._name; }
            set{
                // Everything from the first comma on is dropped before storing: "Lab A,Lab B"
                // becomes "Lab A" and ",x" becomes an empty string. Null passes through unchanged.
                const char sep = ',';
                if (value != null && value.Contains(sep))
                    value = value.Remove(value.IndexOf(sep));
                SetProperty<string>(ref _name, value);
            }
        }

        [SRCategory("ComputerType.Category.General")]
        public string ListBoxDisplayName { get { return this.DisplayName; } }

        [SRCategory("ComputerType.Category.General"), PropertySortOrder(3), Editor(typeof(ListBoxEditor<Branch>), typeof(UITypeEditor)), TypeConverter(typeof(ListBoxItemTypeConverter<Branch>)), DataObjectGridColumn(GroupByOrder = 1, FormatProvider = typeof(ListBoxItemTypeConverter<Branch>))]
        public Branch Branch
        {
            get { return this._branch; }
            set
            {
                SetProperty(ref _branch, value);
            }
        }

        [SRCategory("ComputerType.Category.General"), PropertySortOrder(2), System.ComponentModel.Editor(typeof(ElteLix.Administrator.ContextViews.UITypeEditors.MultilineStringEditor), typeof(System.Drawing.Design.UITypeEditor)), TypeConverter(typeof(MultilineToSingleTypeConverter)), DataObjectEntry(Length = 255), DataObjectGridColumn]
        public string Description
        {
            set { this.SetProperty<string>(ref this._description, value); }
            get
            {
                return this._description;
            }
        }


        /// <summary>
        /// The defaults of 30 for both normal durations and 0 for both standby durations are
        /// DefaultValue attributes, not field initialisers; the backing fields themselves start
        /// null.
        /// </summary>
        [SRCategory("ComputerType.Category.General"), PropertySortOrder(5), DataObjectGridColumn(HideByDefault = true)]
        [System.ComponentModel.DefaultValue(30)]
        public Nullable<int> MaximumNormalReservationDuration
        {
            get { return _maximumNormalReservationDuration; }
            set { SetProperty<Nullable<int>>(ref _maximumNormalReservationDuration, value); }
        }

        [PropertySortOrder(4), System.ComponentModel.DefaultValue(30), SRCategory("ComputerType.Category.General"), DataObjectGridColumn(HideByDefault = true)]
        public Nullable<int> MinimumNormalReservationDuration
        {
            get { return _minimumNormalReservationDuration; }
            set { SetProperty<Nullable<int>>(ref _minimumNormalReservationDuration, value); }
        }

        [SRCategory("ComputerType.Category.Advanced"), PropertySortOrder(7), System.ComponentModel.DefaultValue(0)]
        public Nullable<int> MaximumStandbyReservationDuration
        {
            get { return _maximumStandbyReservationDuration; }
            set { SetProperty<Nullable<int>>(ref _maximumStandbyReservationDuration, value); }
        }

        [PropertySortOrder(6), SRCategory("ComputerType.Category.Advanced"), System.ComponentModel.DefaultValue(0)]
        public Nullable<int> MinimumStandbyReservationDuration
        {
            get { return _minimumStandbyReservationDuration; }
            set { SetProperty<Nullable<int>>(ref _minimumStandbyReservationDuration, value); }
        }

        [SRCategory("ComputerType.Category.Advanced"), Editor(typeof(NullListBoxEditor<ElteLix.Administrator.ContextViews.Environments.Environment>), typeof(UITypeEditor)), NullListBoxtItemText("ComputerType.Environment.NullItemText"), TypeConverter(typeof(NullListBoxItemTypeConverter<ElteLix.Administrator.ContextViews.Environments.Environment>)), PropertySortOrder(5)]
        public ElteLix.Administrator.ContextViews.Environments.Environment Environment
        {
            get { return this._environment; }
            set { SetProperty(ref _environment, value); }
        }

        [TypeConverter(typeof(YesNoTypeConverter)), Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor)), PropertySortOrder(4), DataObjectGridColumn(HideByDefault = true), SRCategory("ComputerType.Category.Advanced")]
        public bool RequiresCustomStartupFile
        {
            get { return _requiresCustomStartupFile; }
            set { this.SetProperty(ref _requiresCustomStartupFile, value); }
        }

        [TypeConverter(typeof(FlagsEnumConverter)), SRCategory("ComputerType.Category.Advanced"), PropertySortOrder(1), Editor(typeof(EnumCheckListBoxEditor<SecurityWindowButtonFlags>), typeof(UITypeEditor))]
        public SecurityWindowButtonFlags SecurityWindowButtons
        {
            get { return this._securityWindowButtons; }
            set
            {
                // SetProperty is called only when the flags actually differ, so assigning the
                // current value does nothing.
                if (value != this._securityWindowButtons)
                {
                    SetProperty(ref _securityWindowButtons, value);
                }
            }
        }

        /// <summary>
        /// The setter swaps in the whole list. Update and Create send only its items' Ids, through
        /// PermissionTempInsert.
        /// </summary>
        [SRCategory("ComputerType.Category.Advanced"), PropertySortOrder(3), Editor(typeof(CheckListBoxEditor<Group>), typeof(UITypeEditor)), TypeConverter(typeof(ListBoxItemTypeConverter<Group>))]
        public List<IListBoxItem> UserGroupPermissions
        {
            get { return _userGroupPermissions; }
            set { SetProperty(ref _userGroupPermissions, value); }
        }

        /// <summary>
        /// The items of this list are written to the database by AlternativeTypesTempInsert after
        /// the main update or create call.
        /// </summary>
        [TypeConverter(typeof(ListBoxItemTypeConverter<ComputerType>)), SRCategory("ComputerType.Category.Advanced"), PropertySortOrder(3), Editor(typeof(CheckPriorityEditor<ComputerType>), typeof(UITypeEditor))]
        public List<IListBoxItem> AlternativeComputerTypes
        {
            get { return _alternativeComputerTypes; }
            set { SetProperty(ref _alternativeComputerTypes, value); }
        }

        #endregion

        /// <summary>
        /// Fetches the full computer-type table and picks this type's row with DataTable.Select on
        /// its Id. With exactly one match the object is repopulated; with zero or several matches
        /// only an error is traced and the object keeps its current values.
        /// </summary>
        public void Refresh(PSComDBClient dbClient)
        {
            DataRow[] result = ComputerType.Populate(dbClient).Select(DB_Table_ComputerTypeID + " = " + Id);

            if (result.Length == 1)
            {
                this.Populate(result[0]);
            }
            else
            {
                // Just some simple error checking.
                Tracer.Error(ValidationStrings.ObjectNoLongerExist, this.Name);
            }
        }

        /// <summary>
        /// Sends only the Ids of the list items, together with the given temp id and relationship
        /// type, and returns whatever id the client call yields. Update and Create pass this
        /// computer type's Id as temp_id.
        /// </summary>
        protected Nullable<int> PermissionTempInsert(PSComDBClient dbClient, List<IListBoxItem> list, Nullable<int> temp_id, int relType)
        {
            return dbClient.PermissionTempInsert(list.Select(x => x.Id), temp_id, relType);
        }

        /// <summary>
        /// Builds a one-column table named ComputerTypeID, typed int on the .NET side and
        /// SqlDbType.Int on the SQL side, with one single-value row per item: items with Ids 4 and
        /// 7 become rows [4] and [7]. An empty list sends no rows. The id returned by
        /// StringTableInsert is passed back, but Update and Create do not use it.
        /// </summary>
        protected Nullable<int> AlternativeTypesTempInsert(PSComDBClient dbClient, List<IListBoxItem> list, Nullable<int> temp_id)
        {
            Nullable<int> tableId = null;
            string[] StringTableColumnList = new string[1];
            Type[] StringTableColumnTypes = new Type[] { typeof(int) };

            StringTableColumnList[0] = "ComputerTypeID";            
            System.Data.SqlDbType[] InputTableColumnTypes = new System.Data.SqlDbType[1];
            
            List<List<object>> paramValues = new List<List<object>>();
            for (int i = 0; i < list.Count; i++)
            {
                List<object> pList = new List<object>();
                pList.Add(list[i].Id);
                paramValues.Add(pList);
            }

            InputTableColumnTypes[0] = System.Data.SqlDbType.Int; 
            tableId = dbClient.StringTableInsert(temp_id, StringTableColumnList, InputTableColumnTypes, StringTableColumnTypes, paramValues);
            return tableId;                        
        }

        /// <summary>
        /// Order matters. The stored procedure writes the scalar fields first, then the permission
        /// list is staged under this Id, its returned temp id goes to the alternative-type insert,
        /// and Refresh reloads the row so the object shows what the database now holds.
        /// </summary>
        public void Update(PSComDBClient dbClient)
        {
            GCAasp.Get().ValidateParameter("dbClient", dbClient);
            // The name array and the value array are matched by position, 13 entries each, so
            // adding or moving a parameter means editing both in step. A branch that is null or
            // has Id 0, and a null environment, are sent as the text null.
            DataTable result = dbClient.InsertForUniPrint(DB_StoredProc_Update,
                false,
                new string[] { 
               DB_Param_ComputerTypeID ,
               DB_Param_ComputerTypeName,
               DB_Param_BranchID,
               DB_Param_Description,
               DB_Param_EnvironmentID,
               DB_Param_MaximumNormalReservationDuration,
               DB_Param_MinimumNormalReservationDuration,
               DB_Param_MaximumStandbyReservationDuration,
               DB_Param_MinimumStandbyReservationDuration,
               DB_Param_RequiresCustomStartupFile,
               DB_Param_AllowUsersMask,
               DB_Param_AlternativeComputerTypeIDList,
               DB_Param_SecurityWindowButtons},


                new string[] { 
                    Id.ToString() ,
                    GCAasp.Get().DataManager.GetClientValue(Name),
                    (this.Branch == null || this.Branch.Id == 0)? "null":Branch.Id.ToString(),
                    GCAasp.Get().DataManager.GetClientValue(Description),
                    (this.Environment == null)? "null":Environment.Id.ToString(),
                    GCAasp.Get().DataManager.GetClientValue(MaximumNormalReservationDuration),
                    GCAasp.Get().DataManager.GetClientValue(MinimumNormalReservationDuration),
                    GCAasp.Get().DataManager.GetClientValue(MaximumStandbyReservationDuration),
                    GCAasp.Get().DataManager.GetClientValue(MinimumStandbyReservationDuration),
                    GCAasp.Get().DataManager.GetClientValue(RequiresCustomStartupFile),
                    GCAasp.Get().DataManager.GetClientValue(((int)SecurityWindowButtons).ToString()),
                    GCAasp.Get().DataManager.GetClientValue(DBAlternativeComputerTypeIDs),
                    GCAasp.Get().DataManager.GetClientValue((int)SecurityWindowButtons)});

            Nullable<int> temp_id = this.PermissionTempInsert(dbClient, UserGroupPermissions,
                                                                Id, (int)RelationshipTypes.GroupUser);
            this.AlternativeTypesTempInsert(dbClient, AlternativeComputerTypes, temp_id);
            Refresh(dbClient);
        }


        /// <summary>
        /// Deletes by Id alone through the delete procedure and does not refresh or clear this
        /// object afterwards.
        /// </summary>
        public void Delete(PSComDBClient dbClient)
        {
            GCAasp.Get().ValidateParameter("dbClient", dbClient);
            dbClient.Execute(DB_StoredProc_Delete,
               new string[] { DB_Param_ComputerTypeID },
               new string[] { Id.ToString() });
        }

        /// <summary>
        /// Passes the id parameter as null to the list procedure; Refresh filters the returned
        /// table locally by Id.
        /// </summary>
        public static DataTable Populate(PSComDBClient dbClient)
        {
            GCAasp.Get().ValidateParameter("dbClient", dbClient);
            return dbClient.GetListForUniPrint(GetList_Status.Success, DB_StoredProc_GetList,
                DB_Param_ComputerTypeID + "=null");
        }

        #region IDatabaseCreateAction Members

        /// <summary>
        /// Names ComputerTypeCreate, the subclass that implements Create, as the type built for new
        /// records.
        /// </summary>
        public Type CreateDataObjectType { get { return typeof(ComputerTypeCreate); } }

        /// <summary>A computer type's lists (user group permissions, alternative types) start empty, as Create reads them.</summary>
        public override object DefaultValue(PropertyDescriptor propertyDescriptor)
        {
            // Any property whose type is exactly List<IListBoxItem> gets a new list on each call,
            // so new objects do not receive a shared instance from here. Other properties fall
            // through to the base default.
            if (propertyDescriptor.PropertyType == typeof(List<IListBoxItem>))
                return new List<IListBoxItem>();
            return base.DefaultValue(propertyDescriptor);
        }

        #endregion

        #region IGroupRowObject Members

        /// <summary>
        /// Maps a grid group value back to a branch by comparing it with each cached branch's Name.
        /// The value is cast to string, and the first branch with a matching name is returned.
        /// </summary>
        public DataObject GroupRowObject(object groupObjectValue)
        {
            foreach (Branch branch in Branch.Branches)
            {
                if (branch.Name == (string)groupObjectValue)
                {
                    return branch;
                }
            }
            // The groupObjectValue is no longer valid.
            return null;
        }

        /// <summary>
        /// Reports every group as empty, whatever the argument.
        /// </summary>
        public bool IsGroupEmpty(object groupObject)
        {
            return true;
        }
        #endregion

        #region IConditionedObject Members

        public bool ParentHasErrorCondition()
        {
            return false;
        }

        #endregion

        #region IFindObjectWithDataRow Members

        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            // DataRow is a reference type without an == overload, so this matches only the very
            // row instance held in this.DataRow, not a row with equal values.
            return (dataRow) => { return (this.DataRow == dataRow); };
        }

        #endregion

        #region IListBoxItemPredication Members

        /// <summary>
        /// Returns a filter only while the property being edited has the name held in
        /// DB_Table_AlternativeComputerTypeIDList. That filter casts each candidate to ComputerType
        /// and keeps it when CanAutoSelect accepts it. For any other property it returns null and
        /// leaves filterDescription untouched.
        /// </summary>
        public Func<object, bool> ListBoxItemPredication(ITypeDescriptorContext context, Type listType, ref string filterDescription)
        {
            string currentProperty = context.PropertyDescriptor.Name;
            if (currentProperty == ComputerType.DB_Table_AlternativeComputerTypeIDList)
            {
                return (computerType) => { return this.CanAutoSelect((ComputerType)computerType); };
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Looks up the descriptor of the property named by DB_Table_ComputerTypeName, takes its
        /// ReadOnlyAttribute and writes that attribute's non-public isReadOnly field through
        /// reflection. Passing true makes the property read-only, and false makes it editable
        /// again.
        /// </summary>
        public static void MultiBranchSelection(ComputerType compType, bool multiBranchSelected)
        {
            PropertyDescriptorCollection descriptors = TypeDescriptor.GetProperties(compType);
            PropertyDescriptor pd = descriptors[ComputerType.DB_Table_ComputerTypeName];
            ReadOnlyAttribute attribute = (ReadOnlyAttribute)pd.Attributes[typeof(ReadOnlyAttribute)];
            FieldInfo fieldInfo = attribute.GetType().GetField("isReadOnly",
                                                 BindingFlags.NonPublic | BindingFlags.Instance);
            fieldInfo.SetValue(attribute, multiBranchSelected);
        }
    }
}
