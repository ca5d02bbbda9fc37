/*
 * Role is the data object for a Role table row (Id, Name, Flags), and RoleCreate is its subclass
 * used for inserting new roles. Refresh, Update and Delete each key on Id and build their queries
 * with PQ through the client they are given, while the static Populate returns all roles ordered
 * by Name. Each Role constructor marks Name as not updatable, whereas RoleCreate enables updates
 * of Flags and adds a RoleGroup property chosen from a list of roles. Flags drive the derived
 * values: NiceName's asterisk, Status (template means inactive) and AllowManageUsers (locked means
 * false).
 */
using System;
using System.Data;
using System.Drawing.Design;
using System.ComponentModel;
using System.Security.Permissions;


using System.Windows.Forms;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.ContextViews.UITypeEditors;

using DevExpress.XtraEditors;

using System.Windows.Forms.Design;
using ElteLix.Updater.Logging;
using ElteLix.Administrator.ContextViews;
using System.ServiceModel;
using ElteLix.Library.Utility;
using DevExpress.XtraScheduler;

namespace ElteLix.Administrator.ContextViews.Roles
{
    /// <summary>
    /// Role BO class
    /// </summary>
    [ResourceDefinitionAttribute(ManagementZonePrivileges = false, ReferenceType = "Context:Roles")]
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    public partial class Role : DataObject, IDatabaseRefreshAction, IDatabaseUpdateAction, IDatabaseDeleteAction, ICreateDataObject, IFindObjectWithDataRow, IListBoxItem, ICloneable, IDuplicateDataObjectCheck, IListBoxItemPredication
    {
        /// <summary>
        /// Backing fields for Id, Name and Flags; Populate and ApplyBulkChanges set them through
        /// the properties.
        /// </summary>
        private int _id;
        private String _name;
        private RoleFlags _flags;

        #region Construction

        public Role()
            : base()
        {
            // Disables the PropertyUpdateEnabled behaviour for Name; the data-row and copy
            // constructors repeat the same call.
            this.SetBehaviorMask("Name", DataObjectPropertyBehaviour.PropertyUpdateEnabled, false);
        }

        public Role(DataRow dataRow)
            : base(dataRow)
        {
            this.SetBehaviorMask("Name", DataObjectPropertyBehaviour.PropertyUpdateEnabled, false);
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="role"></param>
        public Role(Role role)
        {
            this.SetBehaviorMask("Name", DataObjectPropertyBehaviour.PropertyUpdateEnabled, false);
            // Unlike RoleCreate(Role), this copies Id as well, so the copy refers to the same
            // database row.
            this.ApplyBulkChanges(obj =>
            {
                obj.Id = role.Id;
                obj.Name = role.Name;
                obj.Flags = role.Flags;
            });
        }

        public override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(sender, e);
        }

        #endregion Construction

        #region Public Methods
        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public Role Clone()
        {
            // MemberwiseClone is shallow: reference-typed fields, including those held by the
            // DataObject base, are shared with the original.
            return (Role)this.MemberwiseClone();
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        object ICloneable.Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// UpdateFromDataRow
        /// </summary>
        /// <param name="dataRow"></param>
        public override void Populate(DataRow dataRow)
        {
            // Refresh reaches this through SetDataObject with the freshly read row.
            DataStoreHelpers.PopulateFromDataRow(this, dataRow);
        }

        #endregion Public Methods

        #region Main Properties

        /// <summary>
        /// ID
        /// </summary>
        [Browsable(false)]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Name
        /// </summary>
        [SRCategory("Role.Category.General")]
        [PropertySortOrder(1)]
        [DataObjectGridColumn]
        [MergableProperty(false)]
        [DataObjectEntry(Length = 64)]
        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// NiceName
        /// </summary>
        [Browsable(false)]
        public String NiceName
        {
            get
            {
                // For example, "Admins" with any flag set gives "Admins *", and with
                // RoleFlags.None gives "Admins".
                String suffix = Flags != RoleFlags.None ? " *" : "";
                return Name + suffix;
            }
        }

        /// <summary>A template role grants no real access rights: it counts as inactive.</summary>
        [Browsable(false)]
        public AdministrativeStatus Status
        {
            // Tests the Template bit alone, so Template combined with other flags still gives
            // Inactive.
            get { return (this.Flags & RoleFlags.Template) == RoleFlags.Template ? AdministrativeStatus.Inactive : AdministrativeStatus.Active; }
        }

        /// <summary>Whether the logged-in administrator's roles grant the privilege on the object.</summary>
        public static bool IsRoleSet(DataObject dataObject, string privilege)
        {
            // A null object gives false without calling HasPermission.
            return dataObject != null && dataObject.HasPermission(privilege);
        }

        /// <summary>
        /// Flags
        /// </summary>
        [SRCategory("Role.Category.General")]
        [PropertySortOrder(6)]
        [Editor(typeof(EnumCheckListBoxEditor<RoleFlags>), typeof(UITypeEditor))]
        [TypeConverter(typeof(FlagsEnumConverter))]
        [MergableProperty(false)]
        [ReadOnly(true)]
        public RoleFlags Flags
        {
            get { return _flags; }
            set { _flags = value; }
        }

        #endregion Main Properties
        /// <summary>Whether the role's users may be managed (their privileges changed): not for a locked role.</summary>
        [Browsable(false)]
        public bool AllowManageUsers
        {
            // True for any combination of flags that lacks the Locked bit.
            get { return (this.Flags & RoleFlags.Locked) == 0; }
        }

        #region IDatabase ////////////////////////////
        /// <summary>
        /// GetInformationMessage
        /// 
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="reason"></param>
        /// <returns></returns>
        public override InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
        {
            if (propertyName == "Flags")
            {
                // The switch compares the whole Flags value, so the message appears only when
                // Flags is exactly AssetOfficer; AssetOfficer combined with another bit falls
                // through to the base message.
                switch (Flags)
                {
                    case RoleFlags.AssetOfficer:
                        return new InformationMessage(SR.LoadString("Role.Flags.AssetOfficer.Message"), "AssetOfficerInformation", SR.LoadString("Role.Flags.AssetOfficer.Message.DetailLink"));
                }
            }

            return base.GetInformationMessage(propertyName, reason);
        }
        /// <summary>
        /// Refresh
        /// </summary>
        /// <param name="dbClient"></param>
        public void Refresh(Uniprint.BaseComClient.PSComDBClient dbClient)
        {
            // If no row with this Id comes back, SetDataObject receives null and the object keeps
            // its current values.
            this.SetDataObject(dbClient.ExecuteDataObject(PQ.S0("Role").W(PQ.F("Id").EQ(Id)).U(dbClient)));
        }

        private void SetDataObject(DataRow dataRow)
        {
            if (dataRow != null)
                this.Populate(dataRow);
        }

        /// <summary>
        /// Update
        /// </summary>
        /// <param name="dbClient"></param>
        public void Update(Uniprint.BaseComClient.PSComDBClient dbClient)
        {
            // Writes Name and Flags to the row with this Id.
            dbClient.ExecuteNonQuery(PQ.U("Role")
               .S("Name", Name).S("Flags", Flags)
               .W(PQ.F("Id").EQ(Id)).U(dbClient));
        }

        public void Delete(Uniprint.BaseComClient.PSComDBClient dbClient)
        {
            // Deletes by Id only; the name and flags in memory play no part.
            dbClient.ExecuteNonQuery(PQ.D0("Role").W(PQ.F("Id").EQ(Id)).U(dbClient));
        }

        /// <summary>
        /// Populate
        /// </summary>
        /// <param name="dbClient"></param>
        /// <returns></returns>
        public static DataTable Populate(Uniprint.BaseComClient.PSComDBClient dbClient)
        {
            // Returns every role row, sorted by Name.
            return dbClient.ExecuteDataTable(PQ.S0("Role").OB(PQ.F("Name")).U());
        }
        #endregion IDatabase

        #region ICreateDataObject ////////////////////////////////////
        /// <summary>
        /// CreateDataObjectType
        /// </summary>
        public Type CreateDataObjectType
        {
            get
            {
                return typeof(Role);
            }
        }
        #endregion ICreateDataObject

        #region IFindDataObject Members

        /// <summary>
        /// GetObjectMatchFunction
        /// </summary>
        /// <returns></returns>
        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            // The unboxing cast needs the Id column to hold an int; any other stored type throws
            // InvalidCastException.
            return dr => (int)dr["Id"] == this.Id;
        }

        #endregion

        /// <summary>
        /// ListBoxDisplayName
        /// </summary>
        string IListBoxItem.ListBoxDisplayName
        {
            get
            {
                return this.Name;
            }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// IsDuplicateDataObject
        /// </summary>
        public void IsDuplicateDataObject()
        {
            // Object.Equals on the Name cell gives an exact, case-sensitive match for string
            // values.
            Func<DataRow, bool> dbCheck = dr => dr["Name"].Equals(Name);
            DataObjectUtil.DuplicateCheck(dbCheck);
        }

        #region IListBoxItemPredication Members

        /// <summary>
        /// ListBoxItemPredication
        /// </summary>
        /// <param name="context"></param>
        /// <param name="listType"></param>
        /// <param name="filterDescription"></param>
        /// <returns></returns>
        public Func<object, bool> ListBoxItemPredication(ITypeDescriptorContext context, Type listType, ref string filterDescription)
        {
            // Rejects objects that are not IListBoxItem, items with ListBoxId -1 and this role
            // itself; with Id 5, items 5 and -1 are dropped.
            Func<object, bool> listFunc = o =>
            {
                IListBoxItem role = o as IListBoxItem;
                return role == null ? false : (role.ListBoxId != -1 && role.ListBoxId != this.Id);
            };

            // Describes the same exclusion as text, for example "Not (RoleId=5)" for Id 5.
            filterDescription = String.Format("Not (RoleId={0})", Id);
            return listFunc;
        }

        #endregion
    }

    /// <summary>
    /// Creating a role demands the Create privilege on the Context:Roles resource.
    /// </summary>
    [AdministratorHelpTopic(39300)]
    [SRDisplayName("Role.Insert.DisplayName")]
    [ResourcePermission(SecurityAction.Demand, ReferenceType = "Context:Roles", Privilege = "Create")]
    public class RoleCreate : Role, IDatabaseCreateAction
    {
        public RoleCreate()
            : base()
        {
            // The RoleGroup property starts as an empty ListBoxItem and is edited with a list box
            // of Role objects.
            var prop = new DataObjectCustomProperty()
            {
                Description = SR.LoadString("ActiveDirectoryListBoxItem.RoleGroupProperty.Description"),
                Category = SR.LoadString("Role.Category.General"),
                PropertyName = "RoleGroup",
                Value = new ListBoxItem(""),
                DisplayName = SR.LoadString("ActiveDirectoryListBoxItem.RoleGroupProperty.DisplayName"),
                EvaluateDelegate = null,
                TypeConverterType = typeof(ListBoxItemTypeConverter<Role>),
                EditorType = typeof(ListBoxEditor<Role>),
            };

            // Unlike an existing Role, a new one allows Flags to be updated.
            base.SetBehaviorMask("Flags", DataObjectPropertyBehaviour.PropertyUpdateEnabled, true);
            this.AddCustomProperty(prop);
        }

        public RoleCreate(Role role)
            : this()
        {
            // Copies Name and Flags but not Id; Create writes no Id either.
            this.ApplyBulkChanges(obj =>
            {
                obj.Name = role.Name;
                obj.Flags = role.Flags;
            });
        }

        public override string SRRootName
        {
            get
            {
                // Returns "Role", the same root name as the base class uses for its resource
                // strings.
                return "Role";
            }
        }
        
        public void Create(Uniprint.BaseComClient.PSComDBClient dbClient)
        {
            // Inserts only Name and Flags; the RoleGroup custom property is not written by this
            // statement.
            dbClient.ExecuteNonQuery(PQ.I0("Role")
               .S("Name", Name).S("Flags", Flags).U(dbClient));
        }
    }
}
