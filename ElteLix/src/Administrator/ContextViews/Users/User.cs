/*
 * Represents one user account as an editable object for the administrator's property grid and
 * saves it back through stored procedures. Populate fills the fields from a row returned by the
 * static Populate (sp_get_users). Each validated setter passes through VE.Execute and
 * OnPropertyChanging before Set stores the value and raises notification. Role, group and rate ids
 * read at load are kept in the DB fields, so HiddenUpdate can compare them with the edited objects
 * and call only the procedures whose value differs. Refresh runs the base refresh before
 * RefreshUserBalance, which rebuilds the usage text and the purses. UserCreate derives from this
 * class to insert new users.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using VE = ElteLix.Administrator.ContextViews.Users.ValidationExtensions;
using StringResource = ElteLix.Administrator.StringResources.SR;
using Environment = System.Environment;
using ElteLix.Administrator.ContextViews.CostCenters;
using ElteLix.Administrator.ContextViews.Roles;
using ElteLix.Administrator.ContextViews.DiscountRates;
using ElteLix.Administrator.ContextViews.Groups;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.SystemSettings;
using ElteLix.Administrator.ContextViews.Alerts;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Com;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Shared.Library;


namespace ElteLix.Administrator.ContextViews.Users
{
    [ResourceDefinition(ReferenceType = "Context:User Accounts", ManagementZonePrivileges = false)]
    [DefaultProperty("LogonId")]
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    public partial class User : DataObject,
                        IDatabaseRefreshAction, 
                        IDatabaseUpdateAction, 
                        IDatabaseDeleteAction,
                        ICreateDataObject,
                        IDuplicateDataObjectCheck,
                        ILicensable,
                        IListBoxItemPredication {
        
        
        // properties
        protected Byte[] _timestamp;
        /// <summary>
        /// Set from PRI_ID in Populate; it is 0 for an object not yet inserted, and Equals and
        /// GetHashCode use it alone.
        /// </summary>
        protected Int32 _id;
        protected String _logonId;
        protected String _lastName;
        protected String _firstNames;
        protected String _middleInitial;
        protected String _alias;
        protected String _cardId;
        /// <summary>
        /// The real password text lives only here; the Password getter masks any non-empty value.
        /// </summary>
        String _password;
        protected Boolean _active;
        /// <summary>
        /// After Populate this holds a Role that carries only its Id; the AccessLevel getter swaps
        /// it for the cached role of that id on first read.
        /// </summary>
        Role _accessLevel;
        UserBillingOption _billingOption;
        /// <summary>
        /// Nullable limit whose setter checks that its money text fits 10 characters before storing
        /// it.
        /// </summary>
        Double? _offlineLimit;
        Double? _offlineAmount;
        protected Group _group;
        DiscountRate _rate;
        String _comment;
        String _custom1;
        String _custom2;
        String _address;
        String _phone;
        String _email;
        /// <summary>
        /// Replaced from the group's constraints whenever Group really changes and SystemProperties
        /// allows the hierarchy change.
        /// </summary>
        ConstraintIdOf<ConstraintCostCenter<AvailableUserTraits>, ConstraintCostCenter<SelectedUserTraits>> _costCenterConstraints;
        /// <summary>
        /// Built from the data row in Populate, rebuilt from this object by HiddenRefresh, and
        /// replaced by empty purses in UserCreate.
        /// </summary>
        protected UserPurses _purses;

        // hidden properties
        Int32 DBAccessLevel;
        /// <summary>
        /// These DB fields hold the role, group and discount ids as loaded, so HiddenUpdate can
        /// tell which of them the user changed.
        /// </summary>
        Int32 DBGroupID;
        Int32 DBDiscountRate;

        /// <summary>
        /// Text shown by the ResourceUsage editor; it starts as the formatted combined balance and
        /// HiddenRefresh replaces it with the full breakdown.
        /// </summary>
        String _resourceUsage;


        // constructors

        public User() : this(null) {
        }
        
        
        /// <summary>
        /// The parameterless constructor passes a null row through here, so the same row value
        /// reaches base and Changed in both cases.
        /// </summary>
        public User(System.Data.DataRow dataRow) : base(dataRow) {

            Logging.LogService.DebugMethod("Constructor: User");

            // Alerts are off when user alerts are disabled globally; OnPropertyChanged later
            // toggles this again whenever Alias changes.
            DisableAlerts = !PrimaryDataObjectAlerts.UserEnabled;
            AccessLevel = null;
            Group = null;
            Rate = null;
            Purses = null;
            ResourceUsage = String.Empty;
            this.Changed(dataRow);
            // Called with a null event argument, as RefreshUserBalance also does after a balance
            // refresh.
            this.POScrollableDataObject_PropertyChanged(this, null);
        }

        // methods

        public override void Populate(System.Data.DataRow dataRow) {

            Logging.LogService.DebugMethod("Method: Populate");
            
            base.Populate(dataRow);
            // These column names match the rows sp_get_users returns; a column missing from the
            // row makes the DataRow indexer throw.
            Id = Convert.ToInt32(dataRow["PRI_ID"]);
            DBGroupID = Convert.ToInt32(dataRow["DBGroupID"]);
            DBAccessLevel = Convert.ToInt32(dataRow["DBAccessLevel"]);
            DBDiscountRate = Convert.ToInt32(dataRow["DBDiscountRate"]);

            // this nonsense is because enums have to be of the exact type!
            UInt64 tmp = Convert.ToUInt64(dataRow["billing_option"]);
            // The enum field is assigned directly, bypassing the BillingOption setter, so loading
            // does not flag a privilege reset.
            _billingOption = (UserBillingOption)tmp;
            _timestamp = (Byte[])dataRow["timestamp"];

            // Only the ids are known here; the AccessLevel getter later resolves its stub through
            // the cache, while Rate keeps its id-only object.
            AccessLevel = new Role() { Id = DBAccessLevel };
            Rate = new DiscountRate() { Id = DBDiscountRate };;

            // The purses read their values from the same row, including its DataSet's config table
            // added by the static Populate.
            Purses = new UserPurses(dataRow);

            // A missing or DBNull balance converts to 0, and the figure is formatted as a
            // technology-purse amount until a refresh replaces the text.
            Double balance = DataTypeConverter.ConvertTo<Double>(dataRow["purse_balance"], 0f);

            ResourceUsage = Money.ToString(balance, CurrencyType.TechnologyPurse);
        }


        public override Boolean Equals(Object obj) {

            Logging.LogService.DebugMethod("Method: Equals");

            // Equality is decided by the lambda comparing Id alone, so two user objects with the
            // same Id compare equal regardless of their other fields.
            return PSLib.StructuralEqualityHashCode(this, obj, (l,r) => l.Id == r.Id);
        }


        /// <summary>
        /// Hashes the same Id that Equals compares, keeping the two consistent for dictionaries and
        /// sets.
        /// </summary>
        public override Int32 GetHashCode() {
            return PSLib.StructuralHashCode(this, o => o.Id);
        }


        public override InformationMessage GetInformationMessage(String propertyName, InformationReason reason) {
            // Both arguments are ignored; every property and reason gets the same non-licensed
            // message.
            return new InformationMessage(StringResource.GetString("Settings.aws.DataObject.NonLicensedDataObject"));
        }


        public override Boolean HasPermission(String privilege) {

            Logging.LogService.DebugMethod("Method: HasPermission");

            // don't permit updates to roles if they aren't allowed
            if (this.AccessLevel != null)
                if (!this.AccessLevel.AllowManageUsers)
                    switch(privilege) {
                        // Only the update privilege is refused when the role lacks
                        // AllowManageUsers; other privileges, and every privilege when no role is
                        // set, fall through to the base check.
                        case ResourceDefinitionAttribute.PrivilegesUpdate:
                            return false;
                    }

            return base.HasPermission(privilege);
            
        }


        public override ResourceObject GetResourceObject() {

            Logging.LogService.DebugMethod("Method: GetResourceObject");

            return base.GetResourceObject();
        }


        public override IEnumerable<String> NewDataObjectPrivileges() {

            Logging.LogService.DebugMethod("Method: NewDataObjectPrivileges");

            // Creating a user needs just the create privilege from the resource definition.
            return new[] { ElteLix.Administrator.Security.ResourceDefinitionAttribute.PrivilegesCreate };
        }


        public override void OnPropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e) {

            Logging.LogService.DebugMethod("Method: OnPropertyChanged");
            
            // A change to this object's Alias only toggles alerts, off while the alias is empty,
            // and skips the base handler; every other change, including changes raised by other
            // senders, goes to base.
            if (sender == this && e.PropertyName == "Alias")
                DisableAlerts = String.IsNullOrEmpty(Alias);
            else
                base.OnPropertyChanged(sender, e);

            // An empty property name means a blanket change; on that, or on a Balance change, the
            // purses update their currency symbol.
            if (String.IsNullOrEmpty(e.PropertyName) || e.PropertyName == PropertyName<User>(o => o.Balance))
                Purses.UpdateCurrencySymbol();
        }
        
        
        public override Boolean OnPropertyChanging(Object sender, CancelPropertyNotificationEventArgs e) {

            Logging.LogService.DebugMethod("Method: OnPropertyChanging");
            
            if (sender == this) {
                if (e.PropertyName == PropertyName<User>(o => o.Alias))
                    AutoGeneratedAlias = null;
            }
            
            return base.OnPropertyChanging(sender, e);
        }


        // properties

        [Browsable(false)]
        public Byte[] Timestamp {
            get { 
                Logging.LogService.DebugMethod("Method: Timestamp Get");
                return _timestamp; 
            }
            set {

                Logging.LogService.DebugMethod("Method: Timestamp Set");

                var newValue = value;
                
                var args = new CancelPropertyNotificationEventArgs(nameof(Timestamp));
                // Pattern shared by the validated setters: VE.Execute runs the changing hook and
                // only on success does Set store the value and raise notification; a cancelled
                // change leaves the field as it was.
                if (VE.Execute(this, args, type => WithWork.Do(() => OnPropertyChanging(this, args)))) 
                    Set(o => o.Timestamp, ref _timestamp, newValue);
            }
        }
        

        [Browsable(false)]
        public System.Int32 Id {
            
            get {
                
                Logging.LogService.DebugMethod("Method: Id Get");
                
                return _id;
            }
            
            set {
               
                Logging.LogService.DebugMethod("Method: Id Set");
                
                var newValue = value;
                
                var args = new CancelPropertyNotificationEventArgs(nameof(Id));
                if (VE.Execute(this, args, type => WithWork.Do(() => OnPropertyChanging(this, args)))) 
                    Set(o => o.Id, ref _id, newValue);
            }
        }

        [Browsable(false)]
        public String Name {

            get {
                Logging.LogService.DebugMethod("Method: Name Get");
              // Read-only and computed on each get from FullName and LogonId through the User.Name
              // format resource.
              return StringResource.GetString("User.Name", FullName, LogonId);
            }
        }

        [SRCategory("User.Category.General")]
        [RefreshProperties(RefreshProperties.All)]
        [PropertySortOrder(1)]
        [MergableProperty(false)]
        [DataObjectGridColumn(DbColumnName="u.id")]
        public System.String LogonId {
            
            get {

                Logging.LogService.DebugMethod("Method: LogonId Get");

                return _logonId;
            }
            
            set {

                Logging.LogService.DebugMethod("Method: LogonId Set");

                var newValue = value;
                var args = new CancelPropertyNotificationEventArgs(nameof(LogonId));
                // The resource key passed to VE.Execute names the message for a failed check on
                // this property; LogonId also keys the duplicate check.
                if (VE.Execute(this, args, type => WithWork.Do(() => OnPropertyChanging(this, args)), "Common.Exceptions.ReadOnlyOrMaximumLengthOrNotNull"))
                    Set(o => o.LogonId, ref _logonId, newValue);
            }
        }

        [SRCategory("User.Category.General")]
        [RefreshProperties(RefreshProperties.All)]
        [MergableProperty(false)]
        [PropertySortOrder(3)]
        [DataObjectGridColumn(DbColumnName="u.last_name")]
        public System.String LastName {
            
            get {

                Logging.LogService.DebugMethod("Method: LastName Get");

                return _lastName;
            }
            
            set {

                Logging.LogService.DebugMethod("Method: LastName Set");

                var newValue = value;
                var args = new CancelPropertyNotificationEventArgs(nameof(LastName));


                if (VE.Execute(this, args, type => WithWork.Do(() => OnPropertyChanging(this, args)), "Common.Exceptions.ReadOnlyOrMaximumLengthOrNotNull"))
                    if (Set(o => o.LastName, ref _lastName, newValue)) {
                        // FullName is rebuilt only when Set reports a real change, with LastName
                        // then FirstNames as the format arguments, and a save of the alternate
                        // name format is begun.
                        FullName = String.Format(StringResource.GetString("User.FullNameFormat"), LastName, FirstNames);
                        SystemProperties.Instance.BeginUpdateSaveAlternateNameFormat();
                    }
            }
        }

        [SRCategory("User.Category.General")]
        [RefreshProperties(RefreshProperties.All)]
        [MergableProperty(false)]
        [PropertySortOrder(2)]
        [DataObjectGridColumn(DbColumnName="u.first_names")]
        public System.String FirstNames {
            
            get {
               
                Logging.LogService.DebugMethod("Method: FirstNames Get");
                
                return _firstNames;
            }
            
            set {
                
                Logging.LogService.DebugMethod("Method: FirstNames Set");

                var newValue = value;
                var args = new CancelPropertyNotificationEventArgs(nameof(FirstNames));
                if (VE.Execute(this, args, type => WithWork.Do(() => OnPropertyChanging(this, args)), "Common.Exceptions.ReadOnlyOrMaximumLengthOrNotNull"))
                    if (Set(o => o.FirstNames, ref _firstNames, newValue)) {
                        // Same rebuild as LastName, so the full name stays in step whichever part
                        // is edited.
                        FullName = String.Format(StringResource.GetString("User.FullNameFormat"), LastName, FirstNames);
                        SystemProperties.Instance.BeginUpdateSaveAlternateNameFormat();
                    }
            }
        }

        [Browsable(false)]
        public System.String MiddleInitial {

            get {

                Logging.LogService.DebugMethod("Method: MiddleInitial Get");

                return _middleInitial;
            }

            set {

                Logging.LogService.DebugMethod("Method: MiddleInitial Set");

                var newValue = value;
                var args = new CancelPropertyNotificationEventArgs(nameof(MiddleInitial));
                if (VE.Execute(this, args, type => WithWork.Do(() => OnPropertyChanging(this, args)), "Common.Exceptions.ReadOnlyOrMaximumLength"))
                    if (Set(o => o.MiddleInitial, ref _middleInitial, newValue)) {
                        // MiddleInitial is not a format argument, yet a real change still rebuilds
                        // FullName and begins the same save.
                        FullName = String.Format(StringResource.GetString("User.FullNameFormat"), LastName, FirstNames);
                        SystemProperties.Instance.BeginUpdateSaveAlternateNameFormat();
                    }
            }
        }

        /// <summary>
        /// Protected alias accessor that skips VE validation and the changing hook but reports the
        /// change under the Alias name; DefaultValue returns it for Alias.
        /// </summary>
        protected String AutoGeneratedAlias {

            get {
                Logging.LogService.DebugMethod("Method: AutoGeneratedAlias Get");
                return _alias;
            }
            
            set {
                
                Logging.LogService.DebugMethod("Method: AutoGeneratedAlias Set");

                var newValue = value;
                Set(o => o.Alias, ref _alias, newValue);
            }
        }

        [SRCategory("User.Category.General")]
        [PropertySortOrder(4)]
        [DataObjectGridColumn(DbColumnName="u.user_alias")]
        [MergableProperty(false)]
        public System.String Alias {

            get {

                Logging.LogService.DebugMethod("Method: Alias Get");

                return _alias;
                
            }
            
            set {

                Logging.LogService.DebugMethod("Method: Alias Set");

                var newValue = value;
                var args = new CancelPropertyNotificationEventArgs(nameof(Alias));
                // Alias may be empty, as its message key carries no not-null check; an empty alias
                // also turns alerts off through OnPropertyChanged.
                if (VE.Execute(this, args, type => WithWork.Do(() => OnPropertyChanging(this, args)), "Common.Exceptions.ReadOnlyOrMaximumLength"))
                    Set(o => o.Alias, ref _alias, newValue);
            }
        }

        [SRCategory("User.Category.General")]
        [DataObjectGridColumn(DbColumnName="u.card_id")]
        [MergableProperty(false)]
        public System.String CardId {
            
            get { 
                
                Logging.LogService.DebugMethod("Method: CardId Get");
                
                return _cardId; 
            }
            
            set {
                
                Logging.LogService.DebugMethod("Method: CardId Set");

                var newValue = value;
                var args = new CancelPropertyNotificationEventArgs(nameof(CardId));
                if (VE.Execute(this, args, type => WithWork.Do(() => OnPropertyChanging(this, args)), "Common.Exceptions.ReadOnlyOrMaximumLengthOrNotNull"))
                    Set(o => o.CardId, ref _cardId, newValue);
            }
        }

        [SRCategory("User.Category.General")]
        [Editor(typeof(ObscureStringEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(ObscureStringConverter))]
        [ObscureString("User.PasswordDialog.Title", "User.PasswordDialog.Entry", 
                       "User.PasswordDialog.Confirm", AllowEmptyValue=true, MismatchError="User.PasswordDialog.MismatchError")]
        [MergableProperty(false)]
        public System.String Password {
            
            get { 

                Logging.LogService.DebugMethod("Method: Password Get");
                
                // Null or empty passwords come back unchanged; any other value reads as a single
                // asterisk, so this getter never returns the stored text.
                return String.IsNullOrEmpty(_password) ? _password : "*";
            }
            
            set {

                Logging.LogService.DebugMethod("Method: Password Set");
                
                var newValue = value;
                var args = new CancelPropertyNotificationEventArgs(nameof(Password));


                if (VE.Execute(this, args, type => WithWork.Do(() => OnPropertyChanging(this, args)), "Common.Exceptions.ReadOnlyOrMaximumLength"))
                    Set(o => o.Password, ref _password, newValue);
            }
        }

        [SRCategory("User.Category.General")]
        [DataObjectGridColumn(HideByDefault=true, DbColumnName="u.active", FormatProvider=typeof(YesNoTypeConverter))]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [Editor(typeof(EnumListBoxEditor<Boolean>), typeof(UITypeEditor))]
        [DefaultValue(true)]
        public System.Boolean Active {
            
            get {
                Logging.LogService.DebugMethod("Method: Active Get");
                
                return _active;
            }
            
            set {

                Logging.LogService.DebugMethod("Method: Active Set");
                
                var newValue = value;
                var args = new CancelPropertyNotificationEventArgs(nameof(Active));
                // Active has no message key, so only the changing hook can refuse the change.
                if (VE.Execute(this, args, type => WithWork.Do(() => OnPropertyChanging(this, args))))
                    Set(o => o.Active, ref _active, newValue);
            }
        }

        [SRCategory("User.Category.General")]
        [DataObjectGridColumn(DbColumnName="role.name", FormatProvider = typeof(ListBoxItemTypeConverter<Role>), Alignment=DataObjectGridColumnAlignment.Near)]
        [Editor(typeof(RoleListBoxEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(ListBoxItemTypeConverter<Role>))]
        public Role AccessLevel {
            
            get {

                Logging.LogService.DebugMethod("Method: AccessLevel Get");

                // a role read as its id alone (Populate) stands for the listed role of that id
                if (_accessLevel != null && _accessLevel.Name == null)
                    _accessLevel = Cache.FindObject<Role>(new UniquenessConstraint("Id", _accessLevel.Id)) ?? _accessLevel;
                return _accessLevel;
            }
            
            set {

                Logging.LogService.DebugMethod("Method: AccessLevel Set");
                
                var newValue = value;
                // Role changes skip VE validation and the changing hook; the follow-up steps run
                // only when Set reports a real change.
                if (Set(o => o.AccessLevel, ref _accessLevel, newValue)) {
                    // Tells HiddenUpdate to rerun the privilege fixup and ListBoxItemPredication
                    // to use the matching role filter.
                    ResetPrivilegesFromRole = true;
                    // The user is forced active unless the role allows managing users; with no
                    // role, the AccessLevel default decides, and a null default converts to false,
                    // which also forces active.
                    if (!Convert.ToBoolean(AccessLevel != null? AccessLevel.AllowManageUsers : DefaultValue(PropertyDescriptor<User>(o => o.AccessLevel))))
                        Active = true;
                }
            }
        }

        [SRCategory("User.Category.Billing")]
        [DataObjectGridColumn(HideByDefault=true, DbColumnName="u.billing_option", FormatProvider=typeof(EnumValueFormatter), Alignment=DataObjectGridColumnAlignment.Near)]
        [Editor(typeof(EnumListBoxEditor<UserBillingOption>), typeof(UITypeEditor))]
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [PropertySortOrder(1)]
        public UserBillingOption BillingOption {
            
            get { 

                Logging.LogService.DebugMethod("Method: BillingOption Get");
                
                return _billingOption; 
            }
            
            set {
                
                Logging.LogService.DebugMethod("Method: BillingOption Set");

                var newValue = value;
                // A billing change also flags privileges for reset from the role, as a role change
                // does.
                if(Set(o => o.BillingOption, ref _billingOption, newValue))
                    ResetPrivilegesFromRole = true;
            }
        }

        [SRCategory("User.Category.Billing")]
        [DefaultValue(0d)]
        [DataObjectEntry(Length=10)]
        [TypeConverter(typeof(PositiveCurrencyConverter))]
        [PropertySortOrder(4)]
        public System.Nullable<System.Double> OfflineLimit {
            
            get { 
                
                Logging.LogService.DebugMethod("Method: OfflineLimit Get");
                
                return _offlineLimit; 
            }
            
            set {

                Logging.LogService.DebugMethod("Method: OfflineLimit Set");

                var newValue = value;
                var args = new CancelPropertyNotificationEventArgs(nameof(OfflineLimit));

                // Two checks in order: the value, formatted as money (negatives with
                // Money.ToString, others as a technology-purse amount), must fit the 10-character
                // entry length; then the changing hook runs. The && means the hook never sees a
                // value that failed the length check.
                if (VE.Execute(this, args, type => WithMessageBox.DoRead<Double?, Boolean>(newValue, o => MaximumLengthCheck(StringResource.GetString("User.OfflineLimit"), 10, o.HasValue && o.Value < 0f ? Money.ToString(o.Value) : Money.FormatAmount(o.Value, CurrencyType.TechnologyPurse)), o => o)) &&
                    VE.Execute(this, args, type => WithWork.Do(() => OnPropertyChanging(this, args))))
                    Set(o => o.OfflineLimit, ref _offlineLimit, newValue);
            }
        }

        [SRCategory("User.Category.Billing")]
        [DefaultValue(0d)]
        [DataObjectEntry(Length=10)]
        [TypeConverter(typeof(CurrencyConverter))]
        [PropertySortOrder(5)]
        [ReadOnly(true)]
        public System.Nullable<System.Double> OfflineAmount {
            
            get {
                Logging.LogService.DebugMethod("Method: OfflineAmount Get");
                
                return _offlineAmount;
            }
            
            set {

                Logging.LogService.DebugMethod("Method: OfflineAmount Set");

                var newValue = value;
                var args = new CancelPropertyNotificationEventArgs(nameof(OfflineAmount));


                // Same two-stage length-then-hook check as OfflineLimit, though the grid shows
                // this property read-only.
                if (VE.Execute(this, args, type => WithMessageBox.DoRead<Double?, Boolean>(newValue, o => MaximumLengthCheck(StringResource.GetString("User.OfflineAmount"), 10, o.HasValue && o.Value < 0f ? Money.ToString(o.Value) : Money.FormatAmount(o.Value, CurrencyType.TechnologyPurse)), o => o)) &&
                    VE.Execute(this, args, type => WithWork.Do(() => OnPropertyChanging(this, args))))
                    Set(o => o.OfflineAmount, ref _offlineAmount, newValue);
            }
        }

        [SRCategory("User.Category.General")]
        [DataObjectGridColumn(DbColumnName="g.id", FormatProvider = typeof(ListBoxItemTypeConverter<Group>))]
        [Editor(typeof(ListBoxEditor<Group>), typeof(UITypeEditor))]
        [TypeConverter(typeof(ListBoxItemTypeConverter<Group>))]
        public Group Group {
            
            get {

                Logging.LogService.DebugMethod("Method: Group Get");

                return _group;
            }
            
            set {

                Logging.LogService.DebugMethod("Method: Group Set");

                var newValue = value;


                // Group changes skip validation; constraints are touched only when the group
                // really changed and SystemProperties accepts the hierarchy change for this user.
                if (Set(o => o.Group, ref _group, newValue))
                    if (SystemProperties.Instance.AlterHierarchy(this)) {
                        // Cleared through the public setter first, then DelayedSet stores the new
                        // group's constraint set, or null when the group is removed.
                        CostCenterConstraints = null;
                        DelayedSet(o => o.CostCenterConstraints, ref _costCenterConstraints, Group == null ? null : Group.CostCenterConstraints);
                    }
            }
        }

        [SRCategory("User.Category.Billing")]
        [DataObjectGridColumn(HideByDefault=true, DbColumnName="r.name", FormatProvider= typeof(NullListBoxItemTypeConverter<DiscountRate>))]
        [TypeConverter(typeof(NullListBoxItemTypeConverter<DiscountRate>))]
        [Editor(typeof(NullListBoxEditor<DiscountRate>), typeof(UITypeEditor))]
        [NullListBoxtItemText("User.Rate.NullItemText")]
        [PropertySortOrder(2)]
        public DiscountRate Rate {
            
            get {

                Logging.LogService.DebugMethod("Method: Rate Get");

                return _rate;
            }
            
            set {

                Logging.LogService.DebugMethod("Method: Set");

                var newValue = value;
                // No validation or changing hook; HiddenUpdate compares the rate with
                // DBDiscountRate to decide whether to save it.
                Set(o => o.Rate, ref _rate, newValue);
            }
        }

        [SRCategory("User.Category.General")]
        [DataObjectGridColumn(HideByDefault=true, DbColumnName="u.comment")]
        [TypeConverter(typeof(MultilineToSingleTypeConverter))]
        [Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
        public System.String Comment {
            
            get {

                Logging.LogService.DebugMethod("Method: Comment Get");

                return _comment;
            
            }
            
            set {

                Logging.LogService.DebugMethod("Method: Comment Set");

                var newValue = value;
                var args = new CancelPropertyNotificationEventArgs(nameof(Comment));


                // Free-text fields like this carry only a maximum-length check, so null and empty
                // values are accepted.
                if (VE.Execute(this, args, type => WithWork.Do(() => OnPropertyChanging(this, args)), "Common.Exceptions.MaximumLength"))
                    Set(o => o.Comment, ref _comment, newValue);
            }
        }

        [SRCategory("User.Category.General")]
        [DataObjectGridColumn(HideByDefault=true, DbColumnName="u.custom1")]
        public System.String Custom1 {
            
            get { 

                Logging.LogService.DebugMethod("Method: Custom1 Get");
                
                return _custom1; 
            }
            
            set {
                
                Logging.LogService.DebugMethod("Method: Custom1 Set");

                var newValue = value;
                var args = new CancelPropertyNotificationEventArgs(nameof(Custom1));
                if (VE.Execute(this, args, type => WithWork.Do(() => OnPropertyChanging(this, args)), "Common.Exceptions.MaximumLength"))
                    Set(o => o.Custom1, ref _custom1, newValue);
            }
        }

        [SRCategory("User.Category.General")]
        [DataObjectGridColumn(HideByDefault=true, DbColumnName="u.custom2")]
        public System.String Custom2 {
            
            get { 
                
                Logging.LogService.DebugMethod("Method: Custom2");
                
                return _custom2; 
            }
            
            set { 
                
                Logging.LogService.DebugMethod("Method: Custom2");


                var newValue = value;
                var args = new CancelPropertyNotificationEventArgs(nameof(Custom2));
                if (VE.Execute(this, args, type => WithWork.Do(() => OnPropertyChanging(this, args)), "Common.Exceptions.MaximumLength"))
                    Set(o => o.Custom2, ref _custom2, newValue);
            }
        }

        [SRCategory("User.Category.Address")]
        [DataObjectGridColumn(HideByDefault=true, DbColumnName="u.address")]
        [TypeConverter(typeof(MultilineToSingleTypeConverter))]
        [Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
        public System.String Address {
            
            get {
                
                Logging.LogService.DebugMethod("Method: Address Get");
                
                return _address;
            }
            
            set {

                Logging.LogService.DebugMethod("Method: Address Set");

                var newValue = value;
                var args = new CancelPropertyNotificationEventArgs(nameof(Address));

                if (VE.Execute(this, args, type => WithWork.Do(() => OnPropertyChanging(this, args)), "Common.Exceptions.MaximumLength"))
                    Set(o => o.Address, ref _address, newValue);
            }
        }

        [SRCategory("User.Category.Address")]
        [DataObjectGridColumn(HideByDefault=true, DbColumnName="u.phone")]
        public System.String Phone {
            
            get {
                
                Logging.LogService.DebugMethod("Method: Phone Get");
                
                return _phone;
            }
            
            set {
                
                Logging.LogService.DebugMethod("Method: Phone Set");

                var newValue = value;
                var args = new CancelPropertyNotificationEventArgs(nameof(Phone));

                if (VE.Execute(this, args, type => WithWork.Do(() => OnPropertyChanging(this, args)), "Common.Exceptions.MaximumLength"))
                    Set(o => o.Phone, ref _phone, newValue);
            }
        }

        [SRCategory("User.Category.Address")]
        [DataObjectGridColumn(HideByDefault=true, DbColumnName="u.email")]
        [MergableProperty(false)]
        public System.String Email {
            
            get {

                Logging.LogService.DebugMethod("Method: Email Get");

                return _email;
            }
            
            set {

                Logging.LogService.DebugMethod("Method: Email Set");

                var newValue = value;
                var args = new CancelPropertyNotificationEventArgs(nameof(Email));
                if (VE.Execute(this, args, type => WithWork.Do(() => OnPropertyChanging(this, args)), "Common.Exceptions.MaximumLength"))
                    Set(o => o.Email, ref _email, newValue);
            }
        }

        [SRCategory("User.Category.Billing")]
        [DataObjectGridColumn(FormatProvider=typeof(CurrencyConverter), Alignment=DataObjectGridColumnAlignment.Far, DbColumnName="ub.technology_purse + ub.tuition_purse + ub.user_purse", ExcludedIfNotBrowsable=false)]
        [TypeConverter(typeof(CurrencyConverter))]
        [PropertySortOrder(3)]
        [Browsable(false)]
        public System.Double Balance {
            
            get {

                Logging.LogService.DebugMethod("Method: Balance Get");

                // The sum reported by the purses, or 0 when they are not valid; the grid column
                // instead adds the technology, tuition and user purse columns in SQL.
                return PSLib.IsValid(Purses) ? Purses.Value : 0f;
            }
        }

        [SRCategory("User.Category.Billing")]
        [PropertySortOrder(7)]
        [MergableProperty(false)]
        [Editor(typeof(ConstraintsEditor), typeof(UITypeEditor))]
        public ConstraintIdOf<ConstraintCostCenter<AvailableUserTraits>, ConstraintCostCenter<SelectedUserTraits>> CostCenterConstraints {
            
            get {

                Logging.LogService.DebugMethod("Method: CostCenterConstraints Get");

                // In debug builds a non-null constraint set must also be valid.
                System.Diagnostics.Debug.Assert((null != _costCenterConstraints) == PSLib.IsValid(_costCenterConstraints));
                return _costCenterConstraints;
            }
            
            set {

                Logging.LogService.DebugMethod("Method: CostCenterConstraints Set");

                var newValue = value;

                // When a valid new set holding no constraints is stored, a clear of the user's
                // computer constraint is begun on SystemProperties.
                if (Set(o => o.CostCenterConstraints, ref _costCenterConstraints, newValue) && PSLib.IsValid(_costCenterConstraints))
                    if (!_costCenterConstraints.HasConstraints)
                        SystemProperties.Instance.BeginClearUserComputerConstraint(this);
            }
        }

        [SRCategory("User.Category.Billing")]
        [PropertySortOrder(3)]
        [ReadOnly(true)]
        [MergableProperty(false)]
        public UserPurses Purses {

            get {

                Logging.LogService.DebugMethod("Method: Purses Get");

                return _purses;
            }
            
            set {

                Logging.LogService.DebugMethod("Method: Purses Set");

                var newValue = value;
                Set(o => o.Purses, ref _purses, newValue);
            }
        }

        [SRCategory("User.Category.Billing")]
        [PropertySortOrder(6)]
        [TypeConverter(typeof(ToStringOnlyTypeConverter))]
        [MergableProperty(false)]
        [Editor(typeof(ResourceUsageEditor), typeof(UITypeEditor))]
        public String ResourceUsage {
            
            get {

                Logging.LogService.DebugMethod("Method: ResourceUsage Get");

                return _resourceUsage;
            }
            
            set {

                Logging.LogService.DebugMethod("Method: ResourceUsage Set");

                var newValue = value;
                Set(o => o.ResourceUsage, ref _resourceUsage, newValue);
            }
        }


        // overrides

        public override object DefaultValue(PropertyDescriptor propertyDescriptor) {
            
            // Alias defaults to the generated alias and CostCenterConstraints to the group's set,
            // or null without a group; every other property uses the base default.
            switch(propertyDescriptor.Name) {
                case "Alias":
                    return AutoGeneratedAlias;
                case "CostCenterConstraints":
                    return Group == null ? null : Group.CostCenterConstraints;
                default:
                    return base.DefaultValue(propertyDescriptor);
            }
        }


        protected override String DuplicatePropertyName {
            get {
                // Duplicate detection keys on the logon id.
                return PropertyName<User>(o=>o.LogonId);
            }
        }
        

        // refreshes ONLY the ResourceUsage property
        public void RefreshUserBalance(PSComDBClient dbClient) {

            Logging.LogService.DebugMethod("Method: RefreshUserBalance");

            // HiddenRefresh rebuilds the usage text and, when that text changed, new purses; the
            // notification call afterwards passes null arguments.
            this.HiddenRefresh(dbClient);
            this.POScrollableDataObject_PropertyChanged(this, null);
        }


        // methods

        public new void Refresh(PSComDBClient dbClient) {

            Logging.LogService.DebugMethod("Method: Refresh");

            // The base refresh runs first so the balance procedures see current data for this Id.
            base.Refresh(dbClient);

            this.RefreshUserBalance(dbClient);

            // Reading and writing back the same constraint set sends it through the setter again;
            // the clearing step there runs only when Set reports a change.
            var ccc = this.CostCenterConstraints;

            this.CostCenterConstraints = ccc;

        }

        
        public new void Update(PSComDBClient dbClient) {

            //if user id is the admin, don't update
            if (this.LogonId != "Admin")
            {
                // Nothing is saved when LogonId is "Admin"; otherwise the base update runs, then
                // sp_update_user with the scalar columns (card id converted to bytes), then
                // HiddenUpdate.
                base.Update(dbClient);
                // the user's own columns: authentication, names and contact details
                using (System.Data.IDbCommand command = dbClient.OpenCommand())
                using (CallUtility.ExecuteReader(command, "sp_update_user", "@user_id", Id, "@logon_id", LogonId, "@user_alias", Alias, "@password", Password,
                    "@last_name", LastName, "@first_names", FirstNames, "@card_id", PSConvert.ToByteArray(CardId), "@active", Active, "@comment", Comment,
                    "@custom1", Custom1, "@custom2", Custom2, "@address", Address, "@phone", Phone, "@email", Email)) { }
                // Role, group, rate, constraint and discount changes are saved after the scalar
                // columns.
                this.HiddenUpdate(dbClient);
            }
        }

        
        public new void Delete(PSComDBClient dbClient) {

            Logging.LogService.DebugMethod("Method: Delete");

            //if user id is the admin, don't delete

            if (this.LogonId != "Admin")
            {
                // The base delete runs before sp_delete_user removes the row by Id; the reader
                // returned by the call is disposed unread.
                base.Delete(dbClient);
                using (System.Data.IDbCommand command = dbClient.OpenCommand())
                using (CallUtility.ExecuteReader(command, "sp_delete_user", "@user_id", Id)) { }
            }
        }


        public static System.Data.DataTable Populate(PSComDBClient dbClient, String whereFilter) {

            Logging.LogService.DebugMethod("Method: Populate");

            var result = new System.Data.DataTable();
            
            using(System.Data.IDbCommand command = dbClient.OpenCommand())
            using(System.Data.IDbTransaction transaction = command.Connection.BeginTransaction()) {
                // The whole table loads inside one transaction opened on the command's connection.
                command.CommandText = "dbo.sp_get_users";

                // A null or empty filter becomes "1 = 1", so all users are returned; any other
                // filter is passed as text for the procedure's where clause.
                command.CommandParameters().Set("@whereClause", PSLib.IsNullOrEmpty(whereFilter) ? "1 = 1" : whereFilter);

                // Loading the reader fills result with every row of the procedure's result;
                // returning true lets the call go on.
                PSComTable.Callback callback = (reader) => { 
		            result.Load(reader);
                    return true;
                };

                // invoke the stored procedure
                command.ExecuteWithReader(transaction, callback);
            }

            // the purses read their labels from the configuration beside the rows
            System.Data.DataTable config = dbClient.GetDataTable("SELECT * FROM config").Copy();
            // The name lets code in the rows reach this table as "config" through the shared
            // DataSet.
            config.TableName = "config";
            // Copy gives a table free of any DataSet the fetched one may belong to, since a
            // DataTable can sit in only one DataSet; result and config become siblings here.
            new System.Data.DataSet().Tables.AddRange(new[] { result, config });
            return result;
        }


        public Type CreateDataObjectType {
            // Names UserCreate as the type to create when a new user is requested.
            get { return typeof(UserCreate); }
        }


        public void IsDuplicateDataObject() {

            Logging.LogService.DebugMethod("Method: IsDuplicateDataObject");

            // Throws only when duplicate checks are enabled, LogonId is non-empty and LimitIDs
            // yields at least one id; the exception carries the user alert for this logon id.
            if (!DisableDuplicateChecks)
                if (!PSLib.IsNullOrEmpty(this.LogonId))
                    if (this.LimitIDs().Count() > 0)
                        throw new PSDuplicateDataObjectException(ElteLix.Administrator.Module.Alerts.Alert.UserAlert(this.LogonId));
        }


        public IEnumerable<Int32> LimitIDs() {

            Logging.LogService.DebugMethod("Method: LimitIDs");

            // limit never exceeds 1: with no group it stays 1; with a group it is 0 when the
            // group's LimitIDs is empty. E.g. a group yielding 3 ids gives Min(1, 3) = 1.
            Int32 limit = 1;
            if (this.Group != null)
                limit = Math.Min(limit, this.Group.LimitIDs().Count());

            // The duplicates of the logon id's user alert, capped at the limit computed above.
            return ElteLix.Administrator.Module.Alerts.Alert.UserAlert(this.LogonId).Duplicates(limit);

        }


        /// <summary>
        /// Builds the usage text with three procedure calls on one command inside Work.Do, then
        /// stores it; the purses are rebuilt only when the text changed.
        /// </summary>
        private void HiddenRefresh(PSComDBClient dbClient) {

            Logging.LogService.DebugMethod("Method: HiddenRefresh");

            // Stays null if the Work.Do body ends before the first assignment.
            String newValue = null;
            Work.Do(() => {
                using(System.Data.IDbCommand command = dbClient.OpenCommand()) {
               using(System.Data.IDataReader reader = CallUtility.ExecuteReader(command, "sp_user_balance", new Object[] { "@user_id", this.Id })) {

		        // Only the first balance row is used; with no row, all three amounts format as
		        // zero.
		        if (reader.Read()) 
                    newValue = StringResource.Format("ResourceUsage.Format", Money.ToString((Double)reader["technology_purse"], CurrencyType.TechnologyPurse), 
                                                                             Money.ToString((Double)reader["user_purse"], CurrencyType.UserPurse),
                                                     Money.ToString((Double)reader["tuition_purse"], CurrencyType.TuitionPurse));
                else
                    newValue = StringResource.Format("ResourceUsage.Format", Money.ToString(0.0), Money.ToString(0.0), Money.ToString(0.0));
                }

	            // This reader is opened and disposed without reading any rows.
	            using (CallUtility.ExecuteReader(command, "sp_get_user_server_outstanding", new Object[] { "@user_id", this.Id })) { }

            using(System.Data.IDataReader reader = CallUtility.ExecuteReader(command, "sp_get_user_outstanding", new Object[] { "@user_id", this.Id })) {

                // Each first-set row adds one timestamped line: oper_type 322 uses the vend
                // message, any other value the charge message after a dash.
                while(reader.Read())
			                if ((Int32)reader["oper_type"] == 322) 
                        newValue += PSConvert.ToString((DateTime)reader["closure_stamp"]) + "    " + StringResource.Format("ResourceUsage.OutstandingVend", Money.ToString((Double)reader["amount"])) + Environment.NewLine;
                    else
                        newValue += PSConvert.ToString((DateTime)reader["closure_stamp"]) + " -  " + StringResource.Format("ResourceUsage.OutstandingCharge", Money.ToString((Double)reader["amount"])) + Environment.NewLine;

                // skip to the next result set
                if (!reader.NextResult())
                    throw new InvalidOperationException(StringResource.GetString("ResourceUsage.UnexpectedResult", StringResource.GetString("External.User")));

                // The second set lists the same kinds of rows per server: oper_type 322 lines show
                // the server id in parentheses, others prefix it with "Server".
                while(reader.Read())
			                if ((Int32)reader["oper_type"] == 322) 
                        newValue += PSConvert.ToString((DateTime)reader["closure_stamp"]) + "(" + reader["server_id"] + 
                                    ")    " + StringResource.Format("ResourceUsage.OutstandingVend", Money.ToString((Double)reader["amount"])) + Environment.NewLine;
                    else
                        newValue += PSConvert.ToString((DateTime)reader["closure_stamp"]) + "(Server " + reader["server_id"] + 
                                    ")    " + StringResource.Format("ResourceUsage.OutstandingCharge", Money.ToString((Double)reader["amount"])) + Environment.NewLine;
                }
            }
            });

            // The double negation leaves Set's result unchanged, so refreshAll is true only when
            // the usage text really changed.
            Boolean refreshAll = !!Set(o => o.ResourceUsage, ref _resourceUsage, newValue);

            // Rebuilding from this object keeps the purses in step with the refreshed balances.
            if (refreshAll)
                this.Purses = new UserPurses(this);
        }


        /// <summary>
        /// Static selector returning the role's name.
        /// </summary>
        static String roleName(Role r) {
            return r.Name;
        }


        static Int32 groupId(Group g) {
            return g.Id;
        }


        static String rateName(DiscountRate r) {
            return r.Name;
        }


        /// <summary>
        /// Saves role, group, rate, cost-center constraints and discount flags in one transaction
        /// through WithTransaction; each save is chosen by comparing the edited objects with the
        /// ids read in Populate.
        /// </summary>
        void HiddenUpdate(PSComDBClient dbClient) {

            Logging.LogService.DebugMethod("Method: HiddenUpdate");

            // verify the new access level exists (it may of been deleted)
            Role accessLevel = AccessLevel;
            // Role, group and rate are captured before the transaction, and the procedures below
            // send these captured values.
            Group group = Group;
            DiscountRate rate = Rate;


            Work.Do(() => WithTransaction.Do(dbClient, (dbc, dbt) => {  
                // user id group not part of constrained group???
                if (this.LogonId != "Admin")
                    if (this.Group != null && this.DBGroupID != this.Group.Id) {

                            // When the group changed, constrained payment locations are read, and
                            // each domain id missing from a user constraint is looked up in the
                            // new group's constraints.
                            PSComTable upl = new PSComTable(dbc, dbt);
                            upl.InitQueryColumns("a.computer_domain_id");
                            upl.Command.CommandText = "sp_get_user_constrained_payment_locations";
                            upl.Command.AddParameters("@user_id", this.Id, "@is_constrained", 1);
                
                            PSComTable.Callback pulCallback = (reader) => {
                                // A DBNull domain id ends the read by returning false.
                                if (reader["computer_domain_id"] == DBNull.Value)
                                    return false;
                                Int32 id = (Int32)reader["computer_domain_id"];
                
                                System.Diagnostics.Debug.Assert(this.CostCenterConstraints != null);
                                // The constraint set must be non-null here, as the debug assert
                                // states, or the loop throws.
                                foreach (ConstraintCostCenter<AvailableUserTraits> constraint in this.CostCenterConstraints) {
                                    // Constraints that already hold the domain id are skipped.
                                    if (constraint.CheckedNodes.Any(o => o.Contains(id, CostCenter.CheckIn(c => c.CostCenterConstraint=constraint))))
                                        continue;
                                        
                                bool isIn = false;
                                    foreach (ConstraintCostCenter<AvailableUserTraits> constraint2 in Group.CostCenterConstraints) {
                                        foreach(CostCenter o in constraint2.CheckedNodes) {
                                            // Flatten walks the group's cost-center tree, giving
                                            // each child the path of its ancestors; the first node
                                            // whose Id matches the domain id is taken.
                                            var cc = o.Flatten<CostCenter>((p, parameter) => p.Content.Any() ? p.Content.Select(c => new Parameter<CostCenter>{
                                                                           Node=c, Path=parameter.Path.Acquire(() => new List<CostCenter>()).With(q => q.Add(p.Node))}) : Enumerable.Empty<Parameter<CostCenter>>(),
                                                                           new Parameter<CostCenter>{Node=o}).FirstOrDefault(c => c.Node.Id == id);

                                            if (cc != null) {
                                                // The new checked node takes Path[1], the second
                                                // ancestor on that path, together with the matched
                                                // node.
                                                constraint.CheckedNodes.Add(new CostCenter(cc.Path[1], cc.Node, CostCenter.CheckIn(c => c.CostCenterConstraint=constraint)));
                                                isIn = true;
                                                break;
                                            }
                                        }
                                        if (isIn)
                                            break;
                                     }
                                    // This break ends the outer loop after the first user
                                    // constraint that lacked the id, whether or not the id was
                                    // found in the group.
                                    break;
                                }
                
                                // Returning true lets the read continue with the next location
                                // row.
                                return true;
                            }; 
                
                            upl.ReadAll(pulCallback);
                    }

                // Inside the transaction the user is again forced active unless the role allows
                // managing users, as the AccessLevel setter does.
                if (this.AccessLevel == null || !this.AccessLevel.AllowManageUsers)
                    Active = true;

                if (accessLevel != null)
                {
                    // The role procedure runs when there is no current role or its id differs from
                    // DBAccessLevel, sending the captured role and the logged-on user as actor.
                    if (this.AccessLevel == null || (this.DBAccessLevel != this.AccessLevel.Id))
                                CallUtility.ExecuteReader(dbc, "sp_update_user_access_level", new Object[] { "@user_id", this.Id, "@role_id", accessLevel.Id, "@override", null, "@actor_id", LoggedOnUser.Instance.Id });
                    
                    // role may of changed type (and database has already applied default roles)
                    if ((this.DBAccessLevel == this.AccessLevel.Id) || ResetPrivilegesFromRole)
                    { //  if the user id is admin, the rights cannot change
                        // Privileges of the "Admin" logon are never rewritten by the fixup.
                        if (this.LogonId != "Admin")
                        {
                            // The fixup procedure returns the user's privilege rows; the callback
                            // updates PrivilegeTable for each row.
                            PSComTable upl = new PSComTable(dbc, dbt);
                            upl.InitQueryColumns("pu.privilege_id, pu.denied");
                            upl.Command.CommandText = "dbo.sp_update_user_access_level_fixup";
                            upl.Command.AddParameters("@user_id", this.Id);

                            PSComTable.Callback pullCallback = (reader) =>
                            {
                                // A row with both columns null ends the read.
                                if (reader["privilege_id"] == DBNull.Value && reader["denied"] == DBNull.Value)
                                    return false;

                                // both will be DBNull.Value if no rows, but just in case
                                if (reader["privilege_id"] != DBNull.Value && reader["denied"] != DBNull.Value)
                                {
                                    // Both columns are present here, so the id converts without a
                                    // DBNull failure.
                                    Int32 privilegeid = Convert.ToInt32(reader["privilege_id"]);

                                    // Rows for these two ids leave PrivilegeTable untouched and
                                    // the read continues.
                                    if (privilegeid == 1076 || privilegeid == 4084) //printer privileges
                                        return true;

                                    // When CanDeny is set or the row is denied, all entries for
                                    // the id are removed and one is added with Override false.
                                    if (this.CanDeny || Convert.ToBoolean(reader["denied"]))
                                    {
                                        PrivilegeTable.Do(o => o.RemoveAll(privilegeid));

                                        // The group is the role id for privilege 3001, otherwise
                                        // the privilege's group, or 1 when PrivilegeGroup has none
                                        // for the id.
                                        PrivilegeTable.Do(o =>
                                        o.Add(new Privilege
                                        {
                                            Group = privilegeid == 3001 ? accessLevel.Id : PrivilegeGroup.Get(privilegeid) != null ? PrivilegeGroup.Get(privilegeid).Id : 1,
                                            Id = privilegeid,
                                            Override = false
                                        })
                                      );
                                    }
                                }

                                // The read stops once privilege 3001 has been handled; any later
                                // rows are left unprocessed.
                                if (reader["privilege_id"] != DBNull.Value && Convert.ToInt32(reader["privilege_id"]) == 3001)
                                    return false;
                                
                                return true;

                            };
                            // read all results set, stopping if the required privilege is found
                            upl.ReadAll(pullCallback);
                        }
                    }
                }  
                
                // The group procedure runs only when the group changed since load, and sends the
                // captured group's id.
                if ((Group != null) && (this.DBGroupID != this.Group.Id))
                    CallUtility.ExecuteReader(dbc, "sp_update_user_group",
                        new Object[] { "@user_id", this.Id, "@group_id", group.Id });

                // A null rate counts as id 0. It is saved when it differs from DBDiscountRate,
                // with a null captured rate sent as -1. E.g. DBDiscountRate 5 with Rate null calls
                // the procedure with -1.
                if ((this.Rate == null && this.DBDiscountRate != 0) ||
                    (this.Rate != null && this.DBDiscountRate != this.Rate.Id))
                    if (rate != null)
                        CallUtility.ExecuteReader(dbc, "sp_update_user_discount", 
                            new Object[] { "@user_id", Id, "@discount_id", rate.Id });
                    else
                        CallUtility.ExecuteReader(dbc, "sp_update_user_discount",
                            new Object[] { "@user_id", Id, "@discount_id", -1 });

                // Only a non-null constraint set is written back.
                if (this.CostCenterConstraints != null)
                {
                    // Group ids are stripped from each constraint before its checked nodes are
                    // collected as parameters.
                    IEnumerable<IEnumerable<CostCenter>> checks = this.CostCenterConstraints.Select(o => o.EliminateGroupIDs().CheckedNodes);
                        PrincipalConstraint.Populate(dbc, this, "sp_update_user_computer_constraint");
                        PrincipalConstraint.InsertParameters(dbc, Id, checks);
                }

                // With both discount flags equal nothing more is saved; this return ends the
                // transaction body.
                if (Purses.DiscountPays == Purses.DiscountTuition)
                    return;

                if (this.LogonId != "Admin")
                {
                    // The flags differ at this point, so at most one of the two calls runs and its
                    // value is always 1. Tuition is saved only when the group is unchanged since
                    // load.
                    if (Purses.DiscountTuition && Group != null && DBGroupID == Group.Id) //  empty implies direct association with user
                        CallUtility.ExecuteReader(dbc, "sp_update_user_discount_hierarchy", new Object[] { "@table_name", "tbl_user", "@column_name", "discount_tuition", "@row_id", Id, "@value", Purses.DiscountTuition ? 1 : 0 });
                    
                    // Pays is saved whenever set, with no group condition.
                    if (Purses.DiscountPays)
                        CallUtility.ExecuteReader(dbc, "sp_update_user_discount_hierarchy", new Object[] { "@table_name", "tbl_user", "@column_name", "discount_pays", "@row_id", Id, "@value", Purses.DiscountPays ? 1 : 0 });
                }                
            }));
        }


        /// <summary>
        /// Filter predicates for the drop-down lists: this one passes groups whose Id changed.
        /// </summary>
        static Boolean group(Group g) {
            return PropertyChanged(g, o => o.Id);
        }


        /// <summary>
        /// Passes groups whose constraint set changed and holds constraints.
        /// </summary>
        static Boolean costCenter(Group g) {
            return PropertyChanged(g, o => o.CostCenterConstraints) && g.CostCenterConstraints.HasConstraints;
        }


        /// <summary>
        /// Passes roles whose Name changed.
        /// </summary>
        static Boolean role(Role r) {
            return PropertyChanged(r, o => o.Name);
        }


        /// <summary>
        /// Checks the Group Id property name on any source object, so it can filter lists of any
        /// type.
        /// </summary>
        static Boolean ign(Object source) {
            return PropertyChanged(source, PropertyName<Group>(o => o.Id));
        }


        /// <summary>
        /// Chooses the filter for a drop-down list by its item type: groups get ign, roles get role
        /// or its negation, and any other type gets the nullable-values predication.
        /// </summary>
        public System.Func<object, bool> ListBoxItemPredication(ITypeDescriptorContext context, Type listType, ref string filterDescription) {


            Logging.LogService.DebugMethod("Method: ListBoxItemPredication");


            // filter out none actionable issues
            if (listType == typeof(Group))
                return ign;
            // The role filter casts each item to Role, so it only suits role lists.
            if (listType == typeof(Role))
            {
                Func<Role, Boolean> roleCheck = r => !role(r);
                // With no group, LookAhead gets a null source. When it reports a match for the
                // condition (reset flag or tuition discount, and id equal to the group), roles
                // passing role are kept; otherwise only those failing it.
                Func<Role, Boolean> predicate = PSLib.LookAhead(this.Group == null ? null : GroupTable.GetGroups(this.Group.Id), o => (ResetPrivilegesFromRole || Purses.DiscountTuition) && o.Id == this.Group.Id)
                     ? role
                     : roleCheck;
                return o => predicate((Role)o);
            }
            // The description is set only for list types other than Group and Role.
            filterDescription = "< less than zero";
            return ElteLix.Administrator.ContextViews.UITypeEditors.Predications.NullableValuesPredication;
        }
    }
}
