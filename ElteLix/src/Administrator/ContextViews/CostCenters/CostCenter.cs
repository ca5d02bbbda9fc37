/*
 * Represents a cost center record for the administrator UI. Populate fills its fields from a
 * joined DataRow, the properties expose them to the property grid and data grid, and Refresh,
 * Update and Delete call CostCenter stored procedures through PSComDBClient. Category, charging
 * model and rate are each held both as a loaded object and as a raw key (DBCategoryID,
 * DBChargingModelID, DBRateName); getters resolve the key through Cache on first read, and Update
 * sends whichever of the two is set. Five constraint ids hold the user, user group, grant user,
 * parent category and child category selections. UpdateProperties folds those selections and the
 * grant rules into the fields before each Update, and CompareTo orders objects for insertion by
 * category hierarchy and then by UniqueColumnIndex.
 */
using System;
using UserGroup = ElteLix.Administrator.ContextViews.Groups.Group;
using User = ElteLix.Administrator.ContextViews.Users.User;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;
using System.Drawing.Design;

namespace ElteLix.Administrator.ContextViews.CostCenters {
  
  [Serializable]
  [ResourceDefinition(ManagementZonePrivileges = false,  ReferenceType = "Context:Charging Models")]
  [System.Diagnostics.DebuggerDisplay("CostCenter: name={_name}")]
  [RefreshDataObjectPolicy(new []{typeof(ChargingModel), typeof(Category)}, DisableCascadeRefresh = true)]
  public partial class CostCenter : DataObject, IDatabaseRefreshAction, IDatabaseUpdateFilteredAction, 
    IDatabaseDeleteAction, IFindObjectWithDataRow, ICreateDataObject, IGroupRowObject, IDuplicateDataObjectCheck, IComparable, IExpandedStateRetainable {
    #region Fields
    protected int _id;
    protected byte[] _timestamp;
    protected Category _category;
    protected ChargingModel _chargingModel;
    protected string _name;
    protected string _description;
    protected CC_Status _active;
    // Holds a GrantTypeEnum value as a short; IsGrant, EnforceGrantLimit, GrantAmount and
    // UpdateProperties all branch on it, and no_grant makes UpdateProperties zero both the amount
    // and the total charged.
    protected short _grantApplied;
    protected double _grantAmount;
    protected double _totalCharged;
    // Filled from DBRateName by the Rate getter; a null _rate with a non-null DBRateName means the
    // rate has not been looked up yet.
    protected DiscountRates.DiscountRate _rate;

    // Each constraint id pairs an available and a selected constraint type, is rebuilt by
    // Populate, and is sent by Update and Create as the id that GetId returns.
    protected ConstraintIdOf<ConstraintUser<AvailableUserTraits>, ConstraintUser<SelectedUserTraits>> _userConstraintId;
    protected ConstraintIdOf<ConstraintGroup<AvailableUserGroupTraits>, ConstraintGroup<SelectedUserGroupTraits>> _userGroupConstraintId;
    protected ConstraintIdOf<ConstraintCostCenter<AvailableChildTraits>, ConstraintCostCenter<SelectedChildTraits>> _childCategoryConstraintId;
    protected ConstraintIdOf<ConstraintCostCenter<AvailableParentTraits>, ConstraintCostCenter<SelectedParentTraits>> _parentCategoryConstraintId;
    protected ConstraintIdOf<ConstraintUser<AvailableUserTraits>, ConstraintUserGrantSelected> _userGrantConstraintId;

    #endregion
    #region Private Fields

    /// <summary>
    /// The charging model id as loaded from the database
    /// </summary>
    private int? DBChargingModelID;
    // DBRateName, DBCategoryID and DBChargingModelID are raw keys from the last loaded row; the
    // Rate, Category and ChargingModel getters look objects up by them, and the Category and Rate
    // setters keep them in step.
    private string DBRateName;
    protected int DBCategoryID;  
    // Stores the grid's expanded node paths for IExpandedStateRetainable; nothing else in this
    // class reads it.
    private IList<string[]> gridViewExpandedPaths;

    #endregion
    #region Construction
    public CostCenter()
      : this(null)
    {}
    // With no row, Populate(null) builds only the constraint ids and leaves the other fields at
    // their defaults; the five constraint properties are then registered with DataObjectExtensions
    // unless the designer is running.
    public CostCenter(DataRow dataRow) : base(dataRow) {
      if (dataRow == null)
        this.Populate(null);
      DataObjectExtensions.EnableDynamicConstraintsUpdate(this, true);
      DataObjectExtensions.EnableAccessRightConstraintsUpdate(this, true);
      if (!IsInDesignMode()) { 
        DataObjectExtensions.AddPropertyConstraint(this, () => UserConstraintId, null);
        DataObjectExtensions.AddPropertyConstraint(this, () => UserGrantConstraintId, null);
        DataObjectExtensions.AddPropertyConstraint(this, () => UserGroupConstraintId, null);
        DataObjectExtensions.AddPropertyConstraint(this, () => ChildCategoryConstraintId, null);
        DataObjectExtensions.AddPropertyConstraint(this, () => ParentCategoryConstraintId, null);
      }
    }

    #endregion
    #region DataObject Overides
    // The user and user group constraint ids are both built from the charging_models constraint
    // columns, the parent and child ids from categories, and the grant id from cost_centers. They
    // are built before the null-row return, so they are set up even for an object that has no row;
    // every other field is read only from a real row.
    public override void Populate(DataRow dataRow) {
      /// ResolveKnownConstraintTypes ensures that all constraints assigned to the property are populated with the associated ConstraintType
      /// also ensures Dynamic constraints are upgraded to concrete constraints
      _userConstraintId = ConstraintIdExtensions.Of<ConstraintUser<AvailableUserTraits>, ConstraintUser<SelectedUserTraits>>(dataRow, "charging_models.constraint_id", "charging_models.constraint_type");
      this._userConstraintId.ResolveKnownConstraintType(ConstraintUserEx.AvailableUserTraits.ConstraintType, ConstraintUserEx.SelectedUserTraits.ConstraintType);

      _userGroupConstraintId = ConstraintIdExtensions.Of<ConstraintGroup<AvailableUserGroupTraits>, ConstraintGroup<SelectedUserGroupTraits>>(dataRow, "charging_models.constraint_id", "charging_models.constraint_type");
      this._userGroupConstraintId.ResolveKnownConstraintType(ConstraintGroupEx.AvailableUserGroupTraits.ConstraintType, ConstraintGroupEx.SelectedUserGroupTraits.ConstraintType);

      _parentCategoryConstraintId = ConstraintIdExtensions.Of<ConstraintCostCenter<AvailableParentTraits>, ConstraintCostCenter<SelectedParentTraits>>(dataRow, "categories.parent_constraint_id", "categories.parent_constraint_type");
      this._parentCategoryConstraintId.ResolveKnownConstraintType(ConstraintCostCenter<AvailableParentTraits>.RegisteredConstraintType, ConstraintCostCenter<SelectedParentTraits>.RegisteredConstraintType);

      _childCategoryConstraintId = ConstraintIdExtensions.Of<ConstraintCostCenter<AvailableChildTraits>, ConstraintCostCenter<SelectedChildTraits>>(dataRow, "categories.child_constraint_id", "categories.child_constraint_type");
      this._childCategoryConstraintId.ResolveKnownConstraintType(ConstraintCostCenter<AvailableChildTraits>.RegisteredConstraintType, ConstraintCostCenter<SelectedChildTraits>.RegisteredConstraintType);
      
      
      this._userGrantConstraintId = ConstraintIdExtensions.Of<ConstraintUser<AvailableUserTraits>, ConstraintUserGrantSelected>(dataRow, "cost_centers.grant_constraint_id", "cost_centers.grant_constraint_type");
      this._userGrantConstraintId.ResolveKnownConstraintType(ConstraintUserEx.AvailableUserTraits.ConstraintType, ConstraintUserGrantSelected.ConstraintType);

      if (dataRow == null) {
        return;
      }
      this._id = dataRow["cost_centers.id"].GetDataRowValue<int>();
      this._timestamp = dataRow["cost_centers.time_stamp"].GetDataRowValue<byte[]>();

      // GetDataRowValue<int> is stored in the nullable field, so after a real row it always holds
      // a value; it is null only on an object never populated from a row or after SetAsDummy.
      this.DBChargingModelID = dataRow["cost_centers.charging_model_id"].GetDataRowValue<int>();
      
      this.DBCategoryID = dataRow["cost_centers.category_id"].GetDataRowValue<int>();
      this._name = dataRow["cost_centers.name"].GetDataRowValue<string>();
      this._description = dataRow["cost_centers.description"].GetDataRowValue<string>();
      this._active = dataRow["cost_centers.active"].GetDataRowValue<CC_Status>();
      this._grantApplied = dataRow["cost_centers.grant_applied"].GetDataRowValue<short>();
      this._grantAmount = dataRow["cost_centers.grant_amount"].GetDataRowValue<double>();
      this._totalCharged = dataRow["cost_centers.total_charged"].GetDataRowValue<double>();
      // Only the rate name is kept; the Rate getter resolves it to an object on first access.
      this.DBRateName = dataRow["rates.name"].GetDataRowValue<string>();
    }

    // Turns this object into a placeholder: int.MinValue marks the id (outside design mode) and
    // the category as unset, status becomes Active, grant becomes no_grant and the charging model
    // key is cleared.
    internal void SetAsDummy() {
			if (!IsInDesignMode()) {
				this._id = int.MinValue;
			}
      this._active = CC_Status.Active;
      this.DBCategoryID = int.MinValue;
      this._grantApplied = (short)GrantTypeEnum.no_grant;
      this.DBChargingModelID = null;
    }

    // Runs at the start of Update so the values sent reflect the constraint editors. DBCategoryID
    // takes the Id of the first selected parent category, or keeps its current value when none is
    // selected; each other constraint's registered object then pushes its selections into its data
    // object.
    protected void UpdateProperties() {
      ConstraintHelper constraintHelper = new ConstraintHelper();
      if (this._parentCategoryConstraintId != null) {
        this.DBCategoryID = this._parentCategoryConstraintId.RegisteredObject<Category>(constraintHelper).SelectedObjects.FirstOrDefault()?.Id ?? this.DBCategoryID;
      }
      if (this._userConstraintId != null) {
        this._userConstraintId.RegisteredObject<User>(constraintHelper).UpdateDataObjectProperties();
      }
      if (this._userGroupConstraintId != null) {
        this._userGroupConstraintId.RegisteredObject<UserGroup>(constraintHelper).UpdateDataObjectProperties();
      }
      if (this._userGrantConstraintId != null) {
        this._userGrantConstraintId.RegisteredObject<User>(constraintHelper).UpdateDataObjectProperties();
      }
      if (this._childCategoryConstraintId != null) {
        this._childCategoryConstraintId.RegisteredObject<CostCenter>(constraintHelper).UpdateDataObjectProperties();
      }
      /* Database trigger demands that we set to zero when no_grant is selected or do not alter it if so. */
      if (this._grantApplied == (short)GrantTypeEnum.no_grant) {
        this._grantAmount = 0;
        this._totalCharged = 0;
      } else if (this._grantApplied != (short)GrantTypeEnum.user_grant) {
        this._grantApplied = (short) GrantTypeEnum.cost_center_grant;
      }
    }


    // Only IsGrant changes are handled: TypeDescriptor.Refresh clears the cached property
    // information for this object so the grid reads its properties again.
    public override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName=="IsGrant")
        System.ComponentModel.TypeDescriptor.Refresh(this);
    }

    /// <summary>
    /// Indicate that this data object be inserted first.
    /// (The database cascade will insert or update connection_cost_centers.)
    /// </summary>
    /// <param name="obj">Object to compare against.</param>
    /// <returns>1 indicates that this object should be inserted before obj.</returns>
    public int CompareTo(object obj) {
      // Arguments that are not a CostCenter always sort as -1.
      if (!(obj is CostCenter)) {
        return -1;
      }
      CostCenter cc = (CostCenter)obj;

      /* Move up first if they are the same (or parent of ) selected category */

      if (Id == cc.DBCategoryID)
        return 1;

      // A match between this Id and cc's category id has already returned 1; here, when the two
      // category ids differ, 1 is returned if IsWithinCategoryHierarchy accepts cc's category.
      if (DBCategoryID != cc.DBCategoryID && IsWithinCategoryHierarchy(cc.Category))
        return 1;

      /* look up hierachy from cuttried on */
      if (DBCategoryID != cc.DBCategoryID) {
        // Walks up from this object's category through DBParentID using Cache, returning 1 if any
        // category on the way has an Id equal to cc.Id; the walk ends when a lookup returns null.
        Category tempCategory = Cache.FindObject<Category>(new UniquenessConstraint("id", DBCategoryID));
        while (tempCategory != null) { 
          if (tempCategory.Id == cc.Id)
            return 1;
          tempCategory = Cache.FindObject<Category>(new UniquenessConstraint("id", tempCategory.DBParentID));
        }
      }

      /* Compare by UniqueColumn index! */
      if (UniqueColumnIndex == cc.UniqueColumnIndex)
        return 0;
      // With no category rule deciding, UniqueColumnIndex breaks the tie: a lower index returns 1,
      // so an object at index 3 is inserted before one at index 5.
      if (UniqueColumnIndex < cc.UniqueColumnIndex)
        return 1;
      return -1;

      
    }

    // Equality needs both the same UniqueColumnIndex and the same Name; GetHashCode uses only
    // UniqueColumnIndex, so equal objects always share a hash.
    public override bool Equals(object obj) {
      if (!(obj is CostCenter)) {
        return false;
      }
      CostCenter cc = obj as CostCenter;
      return ((this.UniqueColumnIndex == cc.UniqueColumnIndex) && (this.Name == cc.Name));
    }

    public override int GetHashCode() {
      return this.UniqueColumnIndex;
    }

    [System.ComponentModel.Browsable(false)]
    public int Id
    {
      get { return this._id; }
      set {
        if (this._id == value)
          return;
        this._id = value;
        this.OnPropertyChanged();
      }
    }
    [System.ComponentModel.Browsable(false)]
    public byte[] Timestamp {
      // Returns a copy so callers cannot change the stored array; the setter compares by
      // reference, so a new array with equal bytes still counts as a change.
      get { return this._timestamp != null ? (byte[]) this._timestamp.Clone() : null; }
      set {
        if (this._timestamp == value)
          return;
        this._timestamp = value;
        this.OnPropertyChanged();
      }
    }
    
    [SRCategory("CostCenter.Category.General"), PropertySortOrder(1)]
    [System.ComponentModel.MergableProperty(false)]
    [System.ComponentModel.TypeConverter(typeof(TypeConverters.ListBoxItemTypeConverter<ChargingModel>))]
    [System.ComponentModel.Editor(typeof(UITypeEditors.ListBoxEditor<ChargingModel>), typeof(UITypeEditor))]
    [DataObjectGridColumn(GroupByOrder = 0, DbColumnName="charging_models.name", FormatProvider = typeof(TypeConverters.ListBoxItemTypeConverter<ChargingModel>))]
    public ChargingModel ChargingModel
    {
      get {
        // Looks DBChargingModelID up in Cache once and keeps the result; on a miss DummyItem is
        // returned without being stored, so the lookup is tried again on the next read. There is
        // no setter; Update reads _chargingModel or DBChargingModelID directly.
        return this._chargingModel ?? (this._chargingModel = Cache.FindObject<ChargingModel>(new UniquenessConstraint("Id", this.DBChargingModelID))) ?? ChargingModel.DummyItem;
      } 
    }

    [SRCategory("CostCenter.Category.General")]
    [System.ComponentModel.MergableProperty(false)]
    [System.ComponentModel.TypeConverter(typeof(TypeConverters.ListBoxItemNameTypeConverter<Category>))]
    [System.ComponentModel.Editor(typeof(UITypeEditors.SortListBoxEditor<Category>), typeof(UITypeEditor))]
    [PropertySortOrder(2)]
    [DataObjectGridColumn(GroupByOrder = 1, DbColumnName = "categories.name", FormatProvider = typeof(TypeConverters.ListBoxItemTypeConverter<Category>))]
    public Category Category
    {
      // Same lookup by DBCategoryID; a miss returns Category.DummyItem (Root if DummyItem is null)
      // without storing it.
      get { return (this._category ?? (this._category = Cache.FindObject<Category>(new UniquenessConstraint("Id", this.DBCategoryID))) ?? CategoryOrDefault(Category.DummyItem)); }
      set {
        if (this._category == value) 
          return;
        
        // Null is replaced with Category.DummyItem (Root if DummyItem is null), and DBCategoryID
        // follows the stored category's Id so Update sends it.
        this._category = (value ?? CategoryOrDefault(Category.DummyItem));
        this.DBCategoryID = this._category.Id;
        this.OnPropertyChanged();
      }
    }

    
    [SRCategory("CostCenter.Category.General")]
    [DataObjectGridColumn(DbColumnName="cost_centers.name")]
    [System.ComponentModel.MergableProperty(false)]
    [DataObjectEntry(Length=64)]
    [PropertySortOrder(3)]
    public String Name
    {
      get { return this._name; }
      set {
        if (this._name == value)
          return;
        this._name = value;
        this.OnPropertyChanged();
      }
    }

    
    [SRCategory("CostCenter.Category.General")]
    [System.ComponentModel.MergableProperty(false)]
    [DataObjectGridColumn(DbColumnName="cost_centers.description")]
    [PropertySortOrder(4)]
    public string Description
    {
      get { return this._description; }
      set {
        if (this._description == value)
          return;
        this._description = value;
        this.OnPropertyChanged();
      }
    }
    
    [SRCategory("CostCenter.Category.General")]
    [System.ComponentModel.DefaultValue(CC_Status.Active)]
    [System.ComponentModel.MergableProperty(true)]
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.EnumConverter))]
    [System.ComponentModel.Editor(typeof(UITypeEditors.EnumListBoxEditor<CC_Status>), typeof(UITypeEditor))]
    [PropertySortOrder(5)]
    [DataObjectGridColumn(HideByDefault=true, DbColumnName="cost_centers.active", FormatProvider = typeof(TypeConverters.EnumValueFormatter), GridColumnType = typeof(EnumAsIntegerGridColumn))]
    public CC_Status Active
    {
      get { return this._active; }
      set {
        if (this._active == value)
          return;
        this._active = value;
        this.OnPropertyChanged();
      }
    }
    
    
    [SRCategory("CostCenter.Category.General")]
    [PropertySortOrder(5)]
    [System.ComponentModel.Browsable(false)]
    [DataObjectGridColumn(DbColumnName = "cost_centers.grant_applied", FormatProvider = typeof(TypeConverters.YesTypeConverter), ExcludedIfNotBrowsable = false)]
    [System.ComponentModel.Editor(typeof(UITypeEditors.EnumListBoxEditor<bool>), typeof(UITypeEditor))]
    [System.ComponentModel.TypeConverter(typeof(TypeConverters.YesNoTypeConverter))]
    public bool IsGrant {
      // True only for cost_center_grant; user_grant and no_grant both read as false.
      get { return this._grantApplied == (short)GrantTypeEnum.cost_center_grant; }
    }

    
    [SRCategory("CostCenter.Category.Grant")]
    [PropertySortOrder(5)]
    [System.ComponentModel.DefaultValue(true)]
    [System.ComponentModel.Editor(typeof(UITypeEditors.EnumListBoxEditor<bool>), typeof(UITypeEditor))]
    [System.ComponentModel.TypeConverter(typeof(TypeConverters.YesNoTypeConverter))]
    public bool EnforceGrantLimit {
      get { 
        return this._grantApplied == (short)GrantTypeEnum.cost_center_grant; 
      }
      set {
          // True stores cost_center_grant and false stores user_grant, so this setter never
          // produces no_grant. OnPropertyChanged fires before the assignment, while the old value
          // is still stored.
          if (this._grantApplied != (value ? (short)GrantTypeEnum.cost_center_grant : (short)GrantTypeEnum.user_grant))
            this.OnPropertyChanged();
        
        this._grantApplied = value ? (short)GrantTypeEnum.cost_center_grant : (short) GrantTypeEnum.user_grant;
      }
    }

    [System.ComponentModel.Browsable(false)]
    public short GrantApplied {
      get { return this._grantApplied; }
      set {
        // As in EnforceGrantLimit, the change notification runs before the new value is stored.
        if (this._grantApplied != value)
          this.OnPropertyChanged();
        this._grantApplied = value;
      }
    }
    
    
    [SRCategory("CostCenter.Category.Grant")]
    
    [DataObjectGridColumn(HideByDefault = true, FormatProvider = typeof(TypeConverters.CurrencyConverter), AllowFilter = false)]
    [System.ComponentModel.TypeConverter(typeof(TypeConverters.PositiveCurrencyConverter))]
    [PropertySortOrder(6)]
    [DataObjectEntry(Length=14)]
    public double? GrantAmount {
      get { 
        // Reads as null unless the grant type is cost_center_grant, though the stored amount is
        // kept; assigning null stores 0.
        if (this._grantApplied != (short)GrantTypeEnum.cost_center_grant)
          return null;
        return this._grantAmount; 
      }
      set {
        double amount = value ?? 0;
        if (this._grantAmount == amount)
          return;
        this._grantAmount = amount;
        this.OnPropertyChanged();
      }
    }

    
    [SRCategory("CostCenter.Category.Grant")]
    [PropertySortOrder(7)]
    [System.ComponentModel.TypeConverter(typeof(TypeConverters.CurrencyConverter))]
    public double GrantUsed {
      // Reports the same stored total as TotalCharged.
      get {
        return this._totalCharged;
      }
    }

    [SRCategory("CostCenter.Category.General")]
    [DataObjectGridColumn(HideByDefault = true, DbColumnName="cost_centers.total_charged", FormatProvider = typeof(TypeConverters.CurrencyConverter))]
    [System.ComponentModel.TypeConverter(typeof(TypeConverters.CurrencyConverter))]
    [PropertySortOrder(7)]
    [System.ComponentModel.ReadOnly(true)]
    public double TotalCharged
    {
      get { return this._totalCharged; }
      set {
        if (this._totalCharged == value)
          return;
        this._totalCharged = value;
        this.OnPropertyChanged();
      }
    }

    
    [System.ComponentModel.ReadOnly(true)]
    [SRCategory("CostCenter.Category.Grant")]
    [PropertySortOrder(8)]
    [DataObjectGridColumn(HideByDefault = true, FormatProvider = typeof(TypeConverters.CurrencyConverter), AllowFilter = false)]
    [System.ComponentModel.TypeConverter(typeof(TypeConverters.CurrencyConverter))]
    public double? GrantBalance {
      get {
        // No balance is shown while the grant amount is 0; otherwise it is amount minus total
        // charged, e.g. 100 - 130 = -30, so it can be negative. The grant type is not checked
        // here.
        if (this._grantAmount == 0)
          return null;

        return this._grantAmount - this._totalCharged;
      }
    }

    [SRCategory("CostCenter.Category.General")]
    [System.ComponentModel.MergableProperty(false)]
    [PropertySortOrder(9)]
    [System.ComponentModel.Editor(typeof(UITypeEditors.ResourceUsageEditor), typeof(UITypeEditor))]
    [System.ComponentModel.TypeConverter(typeof(TypeConverters.ToStringOnlyTypeConverter))]
    public string ResourceUsage
    {
      get {
        // Without a user constraint the text comes from GetResourceString(null); otherwise it is
        // rebuilt on every read from the counts of selected users and user groups. The setter
        // discards any value.
        if (this._userConstraintId == null)
          return this.GetResourceString(null);

        ConstraintHelper constraintHelper = new ConstraintHelper();
        
        int selectedUsersCount = this._userConstraintId.RegisteredObject<User>(constraintHelper).SelectedObjects.Count();
        int selectedUserGroupsCount = this._userGroupConstraintId.RegisteredObject<UserGroup>(constraintHelper).SelectedObjects.Count();
        return this.GetResourceString(selectedUsersCount, selectedUserGroupsCount);
      }
      set { }
    }

     
    [System.ComponentModel.TypeConverter(typeof(TypeConverters.NullListBoxItemTypeConverter<DiscountRates.DiscountRate>))]
    [System.ComponentModel.Editor(typeof(UITypeEditors.NullListBoxEditor<DiscountRates.DiscountRate>), typeof(UITypeEditor))]
    [SRCategory("CostCenter.Category.General")]
    [System.ComponentModel.MergableProperty(true)]
    [PropertySortOrder(10)]
    public DiscountRates.DiscountRate Rate {
      get { 
        // Three cases: no object and no name gives DummyItem; a name with no object triggers a
        // Cache lookup by name, whose result is stored and may be null if the name is not cached;
        // an object already loaded is returned as is.
        if ((this._rate == null) && (this.DBRateName == null))
          return DiscountRates.DiscountRate.DummyItem;

        if (this._rate == null) {
          if (this.DBRateName == null) {
            this._rate = null;
          } else {
            this._rate = Cache.FindObject<DiscountRates.DiscountRate>(new UniquenessConstraint("name", this.DBRateName));
          }
        }

        return this._rate; 
      }
      set {
        if (this._rate == value)
          return;
        this._rate = value;
        // DBRateName follows the new rate so Update and later reads agree; null clears both.
        this.DBRateName = value == null ? null : value.Name;
        this.OnPropertyChanged();
      }
    }
    
    [SRCategory("CostCenter.Category.Constraints")]
    [System.ComponentModel.Editor(typeof(UITypeEditors.ConstraintsEditor), typeof(UITypeEditor))]
    [UITypeEditors.DisplayMaxRowMessage(true)]
    [PropertySortOrder(3)]
    [System.ComponentModel.MergableProperty(false)]
    public ConstraintIdOf<ConstraintUser<AvailableUserTraits>, ConstraintUser<SelectedUserTraits>>  UserConstraintId
    {
      get { return this._userConstraintId; }
      set {
        if (this._userConstraintId == value)
          return;
        this._userConstraintId = value;
        this.OnPropertyChanged();
      }
    }
    
    [SRCategory("CostCenter.Category.Constraints")]
    [System.ComponentModel.Editor(typeof(UITypeEditors.ConstraintsEditor), typeof(UITypeEditor))]
    [System.ComponentModel.MergableProperty(false)]
    [PropertySortOrder(4)]
    public ConstraintIdOf<ConstraintGroup<AvailableUserGroupTraits>, ConstraintGroup<SelectedUserGroupTraits>> UserGroupConstraintId
    {
      get { return this._userGroupConstraintId; }
      set {
        if (this._userGroupConstraintId == value)
          return;
        this._userGroupConstraintId = value;
        this.OnPropertyChanged();
      }
    }
    
    [SRCategory("CostCenter.Category.Constraints")]
    [System.ComponentModel.Editor(typeof(UITypeEditors.ConstraintsEditor), typeof(UITypeEditor))]
    [System.ComponentModel.MergableProperty(false)]
    [PropertySortOrder(2)]
    public ConstraintIdOf<ConstraintCostCenter<AvailableChildTraits>, ConstraintCostCenter<SelectedChildTraits>> ChildCategoryConstraintId
    {
      get { return this._childCategoryConstraintId; }
      set {
        if (this._childCategoryConstraintId == value)
          return;
        this._childCategoryConstraintId = value;
        this.OnPropertyChanged();
      }
    }
    
    [SRCategory("CostCenter.Category.Constraints")]
    [System.ComponentModel.Editor(typeof(UITypeEditors.ConstraintsEditor), typeof(UITypeEditor))]
    [System.ComponentModel.MergableProperty(false)]
    [PropertySortOrder(1)]
    public ConstraintIdOf<ConstraintCostCenter<AvailableParentTraits>, ConstraintCostCenter<SelectedParentTraits>> ParentCategoryConstraintId
    {
      get { return this._parentCategoryConstraintId; }
      set {
        if (this._parentCategoryConstraintId == value)
          return;
        this._parentCategoryConstraintId = value;
        this.OnPropertyChanged();
      }
    }

    
    [SRCategory("CostCenter.Category.Grant")]
    [System.ComponentModel.Editor(typeof(UITypeEditors.ConstraintsEditor), typeof(UITypeEditor))]
    [System.ComponentModel.MergableProperty(false)]
    [UITypeEditors.DisplayMaxRowMessage(true)]
    [PropertySortOrder(8)]
    public ConstraintIdOf<ConstraintUser<AvailableUserTraits>, ConstraintUserGrantSelected> UserGrantConstraintId
    {
      get { return this._userGrantConstraintId; }
      set {
        if (this._userGrantConstraintId == value)
          return;
        this._userGrantConstraintId = value;
        this.OnPropertyChanged();
      }
    }
    #endregion
    
    #region IDatabaseRefreshAction Implementation

    public void Refresh(PSComDBClient dbClient) {
			if (IsInDesignMode())
				return;

      // Reloads this row by id; if no table or no row comes back, the current field values are
      // kept.
      DataTable result = dbClient.Execute("CostCenter::Refresh(@p0)", this._id.DbValue()).FirstOrDefault();
      if (result == null || result.Rows.Count == 0) {
        return;
      }

      DataRow dataRow = result.Rows[0];
      this.Populate(dataRow);
    }
		#endregion IDatabaseRefreshAction Implementation

    #region IDatabaseUpdateFilteredAction Implementation

    public void Update(PSComDBClient dbClient, string whereFilter) {
      if (IsInDesignMode())
        return;
      ConstraintHelper constraintHelper = new ConstraintHelper();

      // Must run before the parameters are built, since it sets DBCategoryID, _grantAmount,
      // _totalCharged and _grantApplied from the constraints and grant rules.
      this.UpdateProperties();
      // Parameters are positional, p0 to p14, with the filter and then the timestamp last. The
      // charging model is the loaded object's Id, else DBChargingModelID, else NULL. For the rate,
      // reading this.Rate when only DBRateName is known looks the rate up and stores it in _rate,
      // which is what lets _rate.Id be read in that branch.
      var result = dbClient.Execute("CostCenter::Update(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14)",
                                    this._id.DbValue(),
                                    this.DBCategoryID.DbValue(),
                                    (this._chargingModel != null) ? _chargingModel.Id.DbValue() : (this.DBChargingModelID.HasValue ? this.DBChargingModelID.Value.DbValue() : DbValue.NULL),
                                    this._name.DbValue(),
                                    this._description.DbValue(),
                                    ((int)this._active).DbValue(),
                                    this._userConstraintId.GetId(constraintHelper).DbValue(),
                                    this._childCategoryConstraintId.GetId(constraintHelper).DbValue(),
                                    this._userGrantConstraintId.GetId(constraintHelper).DbValue(),
                                    this._userGroupConstraintId.GetId(constraintHelper).DbValue(),
                                    this._grantApplied.DbValue(),
                                    this._grantAmount.DbValue(),
                                    (this._rate != null || (this.DBRateName != null && this.Rate != null)) ? this._rate.Id.DbValue() : DbValue.NULL,
                                    whereFilter.DbValue(),
                                    this._timestamp.DbValue()
                                    );

      // The same constraintHelper was passed to every GetId call above; UpdateObjects runs it
      // against this client after the cost center row has been updated.
      constraintHelper.UpdateObjects(dbClient);

      DataTable updatedDataTable = result.FirstOrDefault();
      if (updatedDataTable != null) {
        // Reloading the first returned row replaces the timestamp and the normalised fields with
        // the stored values.
        this.Populate(updatedDataTable.Rows[0]);
      }
    }
    #endregion IDatabaseUpdateFilteredAction

    #region IDatabaseDeleteAction Implementation
    

    public void Delete(PSComDBClient dbClient) {
			if (IsInDesignMode())
				return;
      // Deletes by id only; no timestamp is sent.
      dbClient.Execute("CostCenter::Delete(@p0)", this._id.DbValue());
    }
    #endregion

    #region IFindObjectWithDataRow Implementation

    // A row matches this object when its cost_centers.id equals _id.
    public Func<DataRow,bool> GetObjectMatchFunction() { 
      return dr => MatchesDataRow(dr);
    }
		#endregion IFindObjectWithDataRow Implementation
    
    public static DataTable Populate(PSComDBClient dbClient, string whereFilter)
    {
      /* Select cost_centers rows and populate objects including a row for each authorized user 
       * with a row containing null values for all but user_id */
     return (dbClient.Execute("[CostCenter::Select](@p0)", whereFilter).FirstOrDefault());
    }


    /// <summary>
    /// ICreateDataObject Implementation
    /// </summary>
    public virtual Type CreateDataObjectType
    {
      // New objects of this type are created as CostCenterCreate; Grant overrides this with
      // GrantCreate.
      get { return typeof(CostCenterCreate); }
    }

    /// <summary>
    /// IGroupRowObject Implementation
    /// </summary>
    public DataObject GroupRowObject(object groupObjectValue)
    {
      // A Category group value gets the shared header object as its group row; any other value
      // groups under this object itself.
      return (this.IsCategoryGroup(groupObjectValue)) ? DataObject.HeaderDataObject : this;
    }

    public bool IsGroupEmpty(object groupObject)
    {
      // A category group counts as empty when this cost center's charging model is null or the
      // dummy item.
      if (this.IsCategoryGroup(groupObject))
        return this.IsEmptyChargingModel(this.ChargingModel);
      return false;
    }


    /// <summary>
    /// IParentHasError Method
    /// for propertygrid to indicate a parent node cannot be selected
    /// </summary>
    public bool ParentHasErrorCondition()
    {
      // Saved rows never report this error; a new object reports it while no parent category is
      // selected.
      if (!this.IsNew)
        return false;

      ConstraintHelper constraintHelper = new ConstraintHelper();
      ConstraintCostCenter<AvailableParentTraits> cost = _parentCategoryConstraintId.RegisteredObject<CostCenter>(constraintHelper) as ConstraintCostCenter<AvailableParentTraits>;
      return cost.SelectedObjects.Count() == 0;
    }


    /// <summary>
    /// IGridViewDataObject Implementation
    /// </summary>
    protected override bool DuplicateDataObjectCheckRequired(string propertyName)
    {
      // The base check must pass first, and only these four properties then trigger duplicate
      // checking.
      if (!base.DuplicateDataObjectCheckRequired(propertyName))
        return false;

      return (propertyName == "HeaderValue" || propertyName == "Id" || propertyName == "Name" || propertyName == "Category");
    }

    public void IsDuplicateDataObject() {
      if (IsInDesignMode())
        return;
      // HeaderValue and Id duplicates are found with predicates that skip this instance; the name
      // check is given Category.Name and Id as extra arguments.
      DataObject.CheckForDuplicate(this, "HeaderValue", HasSameHeaderValue, "This object already exists with this combination of field values");
      DataObject.CheckForDuplicate(this, "Id", HasSameId, "This cost centre already exists with this id");
      // check for name duplicate.
      DataObject.CheckForDuplicate(this, "Name", "This cost centre already exists with this name", "Category.Name", "Id");
    }

    public void ResetUserQuota(bool resetTotalCharged, bool resetUserGrantUsage, bool setUserGrantQuota, double quota) {
      if (IsInDesignMode())
        return;

      // Inside Change the reset procedure runs with this id and the four options. Afterwards this
      // object is marked unmodified, the user constraint's selections are re-read, its data object
      // is marked unmodified with modification checking switched back on, and ResourceUsage is
      // marked modified.
      this.Change(delegate(PSComDBClient dbClient) {
        var result = dbClient.Execute("CostCenter::ResetUserQuota(@p0,@p1,@p2,@p3,@p4)", this._id.DbValue(), resetTotalCharged.DbValue(), resetUserGrantUsage.DbValue(), 
          setUserGrantQuota.DbValue(), quota.DbValue());


        this.ResetModified();
        var updateConstraints = this.GetPropertyValue(() => UserConstraintId) as IConstraintRegistry;
        if (updateConstraints != null) {
          updateConstraints.UpdateConstraintSelections();
          DataObject constraintDataObject = updateConstraints.RegisteredObject<User>();
          constraintDataObject.ResetModified();
          DataObjectExtensions.SetCheckForModified(constraintDataObject, true);
        }
        this.SetModified(true, "ResourceUsage");
      });
    }


    /// <summary>
    /// IDataObjectUIEnhancements Implementation
    /// </summary>
    public override DataObject.InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
    {
      // Edit-time help text for the three user-related constraint properties; any other property
      // or reason falls back to the base message.
      if (propertyName == "UserConstraintId" && reason==InformationReason.Edit)
      {
        return new InformationMessage("information", SR.GetFormatString("CAUHelp.SelectConstraintForUsersSpecifiesWhichUsersAreExcludedAnd'InclusiveOnly'ModeSpecifiesThatTheExcludedUsersCanChargeToAnyConstraintList", ""));
      }
      else if (propertyName == "UserGrantConstraintId" && reason == InformationReason.Edit) {
        return new InformationMessage("information", SR.GetFormatString("CostCenter.Grant.List.ExceptionInformationMessage", "", "Grant:"));
      } else if (propertyName == "UserGroupConstraintId" && reason == InformationReason.Edit) {
        return new InformationMessage("information", SR.GetFormatString("CostCenter.Group.List.ExceptionInformationMessage", "", "Grant:"));
      }
      
      return base.GetInformationMessage(propertyName, reason);
    }

    #region IExpandedStateRetainable Implementation
    System.Collections.Generic.IList<string[]> IExpandedStateRetainable.GetExpandedPaths() {
      return this.gridViewExpandedPaths;
    }
    void IExpandedStateRetainable.SetExpandedPaths(System.Collections.Generic.IList<string[]> paths) {
      this.gridViewExpandedPaths = paths;
    }
    #endregion IExpandedStateRetainable Implementation



    #region HasPermission
    
    /// <summary>
    /// HasPermission override, user will never have permission to add object if no categories exist
    /// </summary>
    public override bool HasPermission(string privilege) {
      // The Create privilege is refused while the cache holds no categories; every other case
      // defers to the base check.
      if (privilege == ResourcePrivilegeConstants.Create && Cache.FindObjects<Category>().IsNullOrEmpty()) {
        return false;
      } else {
        return base.HasPermission(privilege);
      }
    }

 
    public override ResourceObject GetResourceObject()
    {
      // The category name and DBCategoryID as text identify the resource this object belongs to.
      return new ResourceObject(this.Category.Name, this.DBCategoryID.ToString());
    }
    
    public override IEnumerable<string> NewDataObjectPrivileges()
    {
      /* This type can have a constraint on member categories */

      string[] extraPrivileges = new string[2];
      // Write is always the first entry. The second stays null unless the category's resource type
      // supports group privileges and the child selection is not exactly this category; e.g.
      // children {5} with Category.Id 5 leave it null, while {5, 7} fill it from
      // PrivilegeSetForUser.
      extraPrivileges[0] = ResourcePrivilegeConstants.Write;
      if (this.Category != null)
      {
        string resourceType = this.Category.GetResourceType();
        if (Resources.SupportsResourceGroupPrivileges(resourceType))
        {
          ConstraintHelper constraintHelper = new ConstraintHelper();
          ConstraintCostCenter<AvailableChildTraits> cost = _childCategoryConstraintId.RegisteredObject<CostCenter>(constraintHelper) as ConstraintCostCenter<AvailableChildTraits>;
          if (!((cost.SelectedObjects.Count() == 1) && (cost.SelectedObjects.First().Id == this.Category.Id)))
            extraPrivileges[1] = Resources.PrivilegeSetForUser(resourceType, this.Category.Name, this.DBCategoryID);
        }
      }
      return extraPrivileges;
    }
#endregion HasPermission

    private bool IsOwnCategory(Category cc)
    {
      // Null, the header object and the dummy category never count as this object's category;
      // otherwise the Id is compared with DBCategoryID.
      if (cc == null || cc == DataObject.HeaderDataObject || cc == Category.DummyItem)
        return false;
      return cc.Id == this.DBCategoryID;
    }

    private static Category CategoryOrDefault(Category cat)
    {
      // Replaces null with Category.Root, and with Category.DummyItem if Root is also null.
      return (cat ?? Category.Root) ?? Category.DummyItem;
    }
    #region Compare to support
    private bool IsWithinCategoryHierarchy(Category cc)
    {
      // Three categories, starting at this object's own, are walked up through ParentCategory,
      // each step passed through CategoryOrDefault so that a missing parent becomes Root. Each
      // pass tests IsOwnCategory(cc), and the walk returns false once parent equals
      // grandgrandparent, e.g. after reaching a category whose parent resolves back to itself.
      Category grandgrandparent = CategoryOrDefault(this.Category);
      Category grandparent = CategoryOrDefault((grandgrandparent != null) ? grandgrandparent.ParentCategory : null);
      Category parent = CategoryOrDefault((grandparent != null) ? grandparent.ParentCategory : null);
      for (;;)
      {
        if (this.IsOwnCategory(cc))
          return true;

        if (parent == grandgrandparent)
          return false;
        grandparent = grandgrandparent;
        grandgrandparent = parent;
        parent = CategoryOrDefault(parent.ParentCategory);
      }
    }
    #endregion

    private bool IsCategoryGroup(object category)
    {
      return category is Category;
    }

    private bool IsEmptyChargingModel(object chargingModel)
    {
      return chargingModel == null || chargingModel == ChargingModel.DummyItem;
    }

    // Both duplicate predicates exclude the instance being checked, so an object never counts as
    // its own duplicate.
    private bool HasSameHeaderValue(CostCenter cc)
    {
      return !ReferenceEquals(cc, this) && object.Equals(cc.HeaderValue, this.HeaderValue);
    }

    private bool HasSameId(CostCenter cc)
    {
      return !ReferenceEquals(cc, this) && cc.Id == this.Id;
    }

    private bool MatchesDataRow(DataRow dr)
    {
      return dr["cost_centers.id"].GetDataRowValue<int>() == this._id;
    }
  }
}
