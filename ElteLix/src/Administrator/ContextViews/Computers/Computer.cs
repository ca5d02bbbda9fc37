using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Linq;
using ElteLix.Administrator.ContextViews.Branches;
using ElteLix.Administrator.ContextViews.ComputerGroups;
using ElteLix.Administrator.ContextViews.ComputerTypes;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.Utilities;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Computers
{
    /// <summary>Implementation for Computers.
    /// </summary>
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    public partial class Computer : DataObject, IDatabaseRefreshAction, IDatabaseUpdateAction, IDatabaseDeleteAction, ICreateDataObject, IListBoxItem, IFindObjectWithDataRow, IListBoxItemPredication, IGroupRowObject, ILicensable
    {
        byte[] _timestamp;

        int _id;

        string _name;
        string _displayName;
        string _description;
        Branch _branch;
        ComputerGroup _computerGroup;
        ComputerType _computerType;
        bool _active;
        string _osType;
        string _versionNumber;

        // properties for references
        protected int DBBranchId;
        protected int DBComputerGroupId;
        protected int DBComputerTypeId;

        /// <summary>Creates and initializes a new instance of the <see cref="ElteLix.Administrator.ContextViews.Computers.Computer"/> class.
        /// </summary>
        public Computer()
            : this((DataRow)null)
        {
        }

        /// <summary>Creates and initializes a new instance of the <see cref="ElteLix.Administrator.ContextViews.Computers.Computer"/> class.
        /// </summary>
        /// <param name="dataRow">The data row.</param>
        public Computer(DataRow dataRow)
            : base(dataRow)
        {
            "Name".TrackChange(true);
            "DisplayName".TrackChange(true);
            "Branch.Name".UpdateInformationMessage(false);
            "Branch".UpdateInformationMessage(false);
            "ComputerGroup".UpdateInformationMessage(false);
            "ComputerType".UpdateInformationMessage(false);
        }

        /// <summary>Get the information message about the specified property.
        /// </summary>
        /// <param name="propertyName">The name of the property for which to get information.</param>
        /// <param name="reason">The explanation for the information.</param>
        /// <returns>The information message.</returns>
        public override DataObject.InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
        {
            if (propertyName == "Name" && reason == InformationReason.ItemExistExplanation)
            {
                return new InformationMessage("Branch", reason);
            }

            return base.GetInformationMessage(propertyName, reason);
        }

        /// <summary>Populate the properties from the database row.
        /// </summary>
        /// <param name="dataRow">The data row.</param>
        public override void Populate(DataRow dataRow)
        {
            if (dataRow != null)
            {
                _timestamp = (byte[])dataRow["timestamp"];

                _id = int.Parse(dataRow["id"].ToString());

                _name = dataRow["name"].ToString();

                _displayName = dataRow["displayName"].ToString();

                _description = dataRow["description"].ToString();

                DBComputerGroupId = int.Parse(dataRow["computerGroupId"].ToString());

                DBComputerTypeId = int.Parse(dataRow["computerTypeId"].ToString());

                DBBranchId = int.Parse(dataRow["branchId"].ToString());

                _computerType = ComputerTypes.ComputerType.ComputerTypeByID(DBComputerTypeId);

                _active = bool.Parse(dataRow["active"].ToString());

                _osType = dataRow["osType"].ToString();

                _versionNumber = dataRow["versionNumber"].ToString();

                // populate object bindings
                _branch = ComputerGroups.DataDirector.FindOnId<Branches.Branch>(ComputerGroups.DataDirector.Current.BranchTable, DBBranchId);

                _computerGroup = ComputerGroups.DataDirector.FindOnId<ComputerGroups.ComputerGroup>(ComputerGroups.DataDirector.Current.ComputerGroupTable, DBComputerGroupId);

                RefreshDataObjectPolicy policy = TypeDescriptor.GetAttributes(this)[typeof(RefreshDataObjectPolicy)] as RefreshDataObjectPolicy;
                if (policy == null || !policy.DisableCascadeRefresh)
                {
                    if (ComputerType != null && ComputerTypes.ComputerType.ComputerTypes != null)
                    {
                        BindingListCache.Cache.RefreshList(typeof(ComputerTypes.ComputerType), true, null);
                    }

                    if (ComputerGroup != null && ComputerGroups.ComputerGroup.ComputerGroups != null)
                    {
                        BindingListCache.Cache.RefreshList(typeof(ComputerGroups.ComputerGroup), true, null);
                    }

                    if (Branch != null && Branches.Branch.Branches != null)
                    {
                        BindingListCache.Cache.RefreshList(typeof(Branches.Branch), true, null);
                    }
                }
            }
            else
            {
                _timestamp = new byte[8];
            }
        }

        internal void SetAsDummyComputer()
        {
            this.Active = false;
            this.Branch = ElteLix.Administrator.ContextViews.Branches.Branch.ActiveBranch;
            this.ComputerGroup = ElteLix.Administrator.ContextViews.ComputerGroups.ComputerGroup.DefaultGroup;
            this.ComputerType = ComputerTypes.ComputerType.ComputerGeneric;
            this.Name = "***DUMMY***";
            this.Description = "***Description***";
        }

        /// <summary>Called when one of the properties changes.
        /// </summary>
        /// <param name="sender">The object that has changed.</param>
        /// <param name="e">Information about the property change.</param>
        public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(sender, e);
        }

        #region Properties

        /// <summary>Gets or sets the timestamp.
        /// </summary>
        /// <value>The timestamp.</value>
        [Browsable(false)]
        public byte[] Timestamp { get { return _timestamp; } set { _timestamp = value; } }

        /// <summary>Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [Browsable(false)]
        public int Id { get { return _id; } set { _id = value; } }

        /// <summary>Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataObjectEntry(Length = 32)]
        [DataObjectGridColumn]
        [SRCategory("Computer.Category.General")]
        [PropertySortOrder(1)]
        [MergableProperty(false)]
        public string Name { get { return _name; } set { _name = value; } }

        /// <summary>Gets or sets the display name.
        /// </summary>
        /// <value>The display name.</value>
        [DataObjectEntry(Length = 24)]
        [DataObjectGridColumn]
        [SRCategory("Computer.Category.General")]
        [PropertySortOrder(2)]
        [MergableProperty(false)]
        public string DisplayName { get { return _displayName; } set { _displayName = value; } }

        /// <summary>Gets the list box display name for the computer.
        /// </summary>
        /// <value>The list box display name.</value>
        [SRCategory("Computer.Category.General")]
        public string ListBoxDisplayName { get { return DisplayName; } }

        /// <summary>Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [SRCategory("Computer.Category.General")]
        [PropertySortOrder(3)]
        public string Description { get { return _description; } set { _description = value; } }

        /// <summary>Gets or sets the branch.
        /// </summary>
        /// <value>The branch.</value>
        [SRCategory("Computer.Category.General")]
        [PropertySortOrder(5)]
        [Editor(typeof(ListBoxEditor<Branch>), typeof(UITypeEditor))]
        [TypeConverter(typeof(ListBoxItemTypeConverter<Branch>))]
        [DataObjectGridColumn(GroupByOrder = 1, FormatProvider = typeof(ListBoxItemTypeConverter<Branch>))]
        public Branch Branch { get { return _branch; } set { _branch = value; } }

        /// <summary>Gets or sets the computer group.
        /// </summary>
        /// <value>The computer group.</value>
        [SRCategory("Computer.Category.General")]
        [PropertySortOrder(6)]
        [Editor(typeof(ListBoxEditor<ComputerGroup>), typeof(UITypeEditor))]
        [TypeConverter(typeof(ListBoxItemTypeConverter<ComputerGroup>))]
        [DataObjectGridColumn(HideByDefault = false, FormatProvider = typeof(ListBoxItemTypeConverter<ComputerGroup>))]
        public ComputerGroup ComputerGroup { get { return _computerGroup; } set { _computerGroup = value; } }

        /// <summary>Gets or sets the type of the computer.
        /// </summary>
        /// <value>The type of the computer.</value>
        [SRCategory("Computer.Category.General")]
        [PropertySortOrder(7)]
        [Editor(typeof(ListBoxEditor<ComputerType>), typeof(UITypeEditor))]
        [TypeConverter(typeof(ListBoxItemTypeConverter<ComputerType>))]
        [DataObjectGridColumn(HideByDefault = false, FormatProvider = typeof(ListBoxItemTypeConverter<ComputerType>))]
        public ComputerType ComputerType { get { return _computerType; } set { _computerType = value; } }

        /// <summary>Gets or sets a value indicating whether this <see cref="Computer"/> is active.
        /// </summary>
        /// <value><c>True</c> if active; otherwise, <c>False</c>.</value>
        [SRCategory("Computer.Category.General")]
        [PropertySortOrder(8)]
        [DefaultValue(true)]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        public bool Active { get { return _active; } set { _active = value; } }

        /// <summary>Gets or sets the type of the operating system.
        /// </summary>
        /// <value>The type of the operating system.</value>
        [SRCategory("Computer.Category.General")]
        [PropertySortOrder(9)]
        [DataObjectGridColumn]
        public string OsType { get { return _osType; } set { _osType = value; } }

        /// <summary>Gets or sets the version number.
        /// </summary>
        /// <value>The version number.</value>
        [SRCategory("Computer.Category.General")]
        [PropertySortOrder(10)]
        [DataObjectGridColumn]
        public string VersionNumber { get { return _versionNumber; } set { _versionNumber = value; } }

        /// <summary>Marks the computer as multi branch selected, if appropriate.
        /// </summary>
        /// <param name="computer">The computer.</param>
        /// <param name="multiBranchSelected">Whether the user has selected multiple branchs in the create computer wizard.</param>
        public static void MultiBranchSelection(Computer computer, bool multiBranchSelected)
        {
            if (computer != null && computer is IMultiBranch)
            {
                (computer as IMultiBranch).MultiBranchSelected = multiBranchSelected;
            }
        }
        #endregion Properties

        #region IDatabase Members
        /// <summary>
        /// Refresh the properties from the database.
        /// </summary>
        /// <param name="dbClient">The DB client.</param>
        public void Refresh(PSComDBClient dbClient)
        {
            DataRow dataRow = dbClient.ComputerGet(Id);

            Populate(dataRow);
        }

        /// <summary>
        /// Update the properties to the database.
        /// </summary>
        /// <param name="dbClient">The DB client.</param>
        public void Update(PSComDBClient dbClient)
        {
            int computerGroupId = ComputerGroup.Id;
            dbClient.ComputerUpdate(Id, Timestamp, Name, DisplayName, Description, Branch.Id, computerGroupId, ComputerType.Id, Active, OsType, VersionNumber, null);
        }

        /// <summary>
        /// Delete the object from the database.
        /// </summary>
        /// <param name="dbClient">The DB client.</param>
        public void Delete(PSComDBClient dbClient)
        {
            dbClient.ComputerDelete(Id, Timestamp);
        }
        #endregion IDatabase Members

        #region Static Methods
        /// <summary>Gets the computer database table.
        /// </summary>
        /// <param name="dbClient">The database client.</param>
        /// <returns>The computer data table</returns>
        public static new DataTable Populate(PSComDBClient dbClient)
        {
            return dbClient.ComputerGet(null);
        }
        #endregion Static Methods

        #region ICreateDataObject Members
        /// <summary>Gets the type of object to create.
        /// </summary>
        public Type CreateDataObjectType { get { return typeof(ComputerCreate); } }
        #endregion ICreateDataObject Members

        #region IFindObjectWithDataRow Members
        /// <summary>
        /// Get the function to use for finding an object in a list of objects.
        /// </summary>
        /// <returns>The function to use when finding an object.</returns>
        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            return new Func<DataRow, bool>(delegate(DataRow dataRow)
                {
                    return int.Parse(dataRow["id"].ToString()) == Id;
                });
        }

        #endregion

        #region IListBoxItemPredication Members
        /// <summary>
        /// Get a function that returns if the called object (this) should be used as the root object for editing.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="listType">The type of items in the list box.</param>
        /// <returns>
        /// Function that retuns True to indicate the item should be included in the item list.
        /// </returns>
        public Func<object, bool> ListBoxItemPredication(ITypeDescriptorContext context, Type listType, ref string filterDescription)
        {
            if (listType == typeof(ComputerGroup))
            {
                filterDescription = "Displaying Groups only. Right click the object to change the group being displayed.";
                return new Func<object, bool>(delegate(object computerGroup)
                {
                    return ElteLix.Administrator.ContextViews.ComputerGroups.ComputerGroup.DisplayingGroup((DataObject)computerGroup);
                });
            }
            else if (listType == typeof(ComputerType))
            {
                return new Func<object, bool>(delegate(object computerType)
                {
                    return true;
                });
            }
            else if (listType == typeof(Branch))
            {
                filterDescription = "Displaying Branches only. Right click the object to change the branch being displayed.";
                return new Func<object, bool>(delegate(object branch)
                {
                    return ElteLix.Administrator.ContextViews.Branches.Branch.DisplayingBranch((DataObject)branch);
                });
            }
            filterDescription = null;
            return null;
        }
        #endregion IListBoxItemPredication Members

        #region IGroupRowObject Members
        /// <summary>
        /// Get a copy of this object to be used as the group data object.
        /// </summary>
        /// <param name="groupObjectValue">The group by object.</param>
        /// <returns>
        /// The data object to use for edit operations.
        /// </returns>
        public DataObject GroupRowObject(object groupObjectValue)
        {
            // Left out of the build (README): the grouping wrapper and data-transfer copy of another grid model are not
            // in this program, so no group value is one and no group row object is made.
#if GROUP_ROW_EDITING
            GroupingWrapper groupObject = groupObjectValue as GroupingWrapper;
            if (groupObject != null && groupObject.First is Computer)
            {
                Computer computer = groupObject.First as Computer;
                DataObjectEntryAttribute dataObjectEntryAttribute = "Name".GetAttribute(typeof(DataObjectEntryAttribute)) as DataObjectEntryAttribute;
                Computer result = Utilities.DataTransfer.CopyDataObject(computer, groupObject.GroupItems.Cast<Computer>(), (Computer obj) =>
                 {
                     string nameDisplayName = "Computer.Update.Multiple.Name.DisplayName";
                     if (dataObjectEntryAttribute != null)
                     {
                         nameDisplayName += ".Required";
                         if (dataObjectEntryAttribute.MustContain != null && dataObjectEntryAttribute.MustContain.Length > 0)
                         {
                             nameDisplayName += UniPrint.Usage.StringResources.Instance.FieldSeparator + "Required";
                         }
                     }

                     // there is no name to start with
                     obj.Name = null;
                     "Name".GetPropertyDescriptor(nameDisplayName.MultipleValue()).SetValue(obj, new string[] { "PropertiesBrowserRules" }, null);
                 });
                return result;
            }
#endif
            return null;
        }

        /// <summary>
        /// Clean up a group object to remove 'inter item differences'.
        /// </summary>
        /// <param name="groupObject">The group by object.</param>
        /// <returns>
        /// True if the group is empty, otherwise False.
        /// </returns>
        public bool IsGroupEmpty(object groupObject)
        {
#if GROUP_ROW_EDITING
            GroupingWrapper wrapper = groupObject as GroupingWrapper;
            if (wrapper != null)
            {
                return wrapper.GroupItems.Count() == 0;
            }
#endif
            return false;
        }

        #endregion IGroupRowObject Members

        #region ICreateInheritedRestrictions Members

        /// <summary>
        /// Determine if the parent of the object has the error condition.
        /// </summary>
        /// <returns>
        /// True if the parent has the error condition, otherwise False.
        /// </returns>
        public bool ParentHasErrorCondition()
        {
            return false;
        }

        /// <summary>
        /// Retun if the branch context is correct for the item.
        /// </summary>
        /// <param name="branch">The branch to test.</param>
        /// <returns>
        /// <c>True</c> if the branch is correct for the item, otherwise <c>False</c>.
        /// </returns>
        public bool IsGoodBranch(Branch branch)
        {
            return Branch.Id == branch.Id;
        }
        #endregion ICreateInheritedRestrictions Members

        /// <summary>Gets the duplicate property value.
        /// </summary>
        /// <remarks>
        /// Duplicate property values are used when a new object of the this type is created.
        /// For computers, we do not have any duplicate property values, so null is returned.
        /// </remarks>
        /// <value>The duplicate property value.</value>
        public override string DuplicatePropertyValue
        {
            get
            {
                return null;
            }
        }

        public override object DefaultValue(System.ComponentModel.PropertyDescriptor propertyDescriptor)
        {
            if (Active == false && propertyDescriptor.Name == "Name")
            {
                return null;
            }
            return base.DefaultValue(propertyDescriptor);
        }

        /// <summary>Gets the identifiers used for licensing.
        /// </summary>
        /// <returns>The licensing identifiers.</returns>
        public IEnumerable<int> LimitIDs()
        {
            return new int[] { Id };
        }
    }
}
