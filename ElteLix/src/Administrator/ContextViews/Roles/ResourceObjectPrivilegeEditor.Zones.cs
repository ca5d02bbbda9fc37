namespace ElteLix.Administrator.ContextViews.Roles
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using ElteLix.Administrator.ContextViews.UITypeEditors;
    using ElteLix.Administrator.Managers;
    using ElteLix.Administrator.Security;
    using ElteLix.Administrator.Security.UI;
    using ResourcePrivilege = ElteLix.Administrator.Security.UI.ResourcePrivilege;

    /// <summary>
    /// The editor as the basic privilege view uses it: a row for each management zone (and the default zone's), whose
    /// permission level is the role's entry on the zone.
    /// </summary>
    public partial class ResourceObjectPrivilegeEditor
    {
        /// <summary>The zone the view works in: the default zone until another is picked.</summary>
        internal ManagementZone focusedManagementZone;

        /// <summary>Whether rows may be dragged to another list (this grid has none to drop them on).</summary>
        public bool AllowDragDrop { get; set; }

        /// <summary>Asked before a row's level is offered for change.</summary>
        internal event Func<ResourceObjectPermissionLevel, ResourcePrivilege, bool> CanChangeSelection
        {
            add { this.canChangePrivilege += value; }
            remove { this.canChangePrivilege -= value; }
        }

        internal GridControl gridControl2
        {
            get { return this.resourceObjectGridControl; }
        }

        private BindingList<ResourcePrivilege> privileges = new BindingList<ResourcePrivilege>();

        /// <summary>The entries of the rows, which the grid shows once bound to them.</summary>
        internal BindingList<ResourcePrivilege> Privileges
        {
            get { return this.privileges; }
        }

        public int Count
        {
            get { return this.resourceObjectPrivileges == null ? 0 : this.resourceObjectPrivileges.Count; }
        }

        public bool HasError
        {
            get { return this.resourceObjectPrivileges != null && this.resourceObjectPrivileges.Any(r => r.HasError()); }
        }

        /// <summary>The stored zones, whose entries the role's list must hold.</summary>
        internal IEnumerable<ResourceObject> RequiredResourceObjects
        {
            get { return ManagementZone.GetManagementZone().Select(zone => zone.ResourceObject()); }
        }

        /// <summary>The zones the logged-on administrator manages, each with the highest permission held there.</summary>
        internal IEnumerable<ManagementZonePermission> ManagementZones
        {
            get
            {
                return StaticHelper.IAvailableManagementZones.ManagementZones
                    .GroupBy(m => m.Zone.Id)
                    .Select(zone => zone.OrderByDescending(m => m.Permission).First())
                    .ToList();
            }
        }

        public void Initialize()
        {
            this.Initialize(this.objectCaption);
        }

        /// <summary>Starts an empty list of rows of the kind of object named; row names are edited only when allowed.</summary>
        public void Initialize(string objectCaption)
        {
            this.ObjectCaption = objectCaption;
            if (objectCaption != null)
                this.objectColumn.Caption = objectCaption;
            this.objectColumn.OptionsColumn.AllowEdit = this.AllowEditObjectName;
            this.resourcePrivileges = this.resourcePrivileges ?? new List<ResourcePrivilege>();
            this.createResourcePrivileges.Clear();
            this.resourceObjectPrivileges = new BindingList<ResourceObjectPrivilege>();
            this.privileges = new BindingList<ResourcePrivilege>();
            this.resourceObjectGridControl.DataSource = this.resourceObjectPrivileges;
            this.focusedManagementZone = new ManagementZone();
            this.HideCreateCheckBox();
        }

        internal void SetupRoles(IEnumerable<Role> roles)
        {
            this.SetupResourceObjects(roles.Cast<IListBoxItem>());
        }

        /// <summary>Adds a row for the entry, at the top when asked.</summary>
        internal void Add(ResourcePrivilege resourcePrivilege, bool atTop)
        {
            var rop = new ResourceObjectPrivilege { ResourcePrivilege = resourcePrivilege, ObjectName = resourcePrivilege.ResourceObject.DisplayName };
            rop.PropertyChanged += this.Forward_PropertyChanged;
            if (atTop)
            {
                this.resourceObjectPrivileges.Insert(0, rop);
                this.privileges.Insert(0, resourcePrivilege);
            }
            else
            {
                this.resourceObjectPrivileges.Add(rop);
                this.privileges.Add(resourcePrivilege);
            }
        }

        /// <summary>Adds a row for each stored zone with the role's entry on it (added to the list while missing).</summary>
        internal void Update(BindingList<ResourcePrivilege> resourcePrivileges, bool editable)
        {
            this.resourcePrivileges = resourcePrivileges;
            // the rows already there (the default zone's) show the level the role holds under their name
            foreach (ResourcePrivilege row in this.privileges.Where(row => resourcePrivileges.Any(rp => PrivilegeResource.ReferenceMatch(rp, row))))
                row.Privilege = PrivilegeResource.Find(resourcePrivileges, row.ResourceObject, PrivilegeTypes.ManagementZone).Privilege;
            foreach (ManagementZone zone in ManagementZone.GetManagementZone())
                this.Add(PrivilegeResource.Find(resourcePrivileges, zone.ResourceObject(), PrivilegeTypes.ManagementZone), false);
            this.resourceObjectGridView.OptionsBehavior.Editable = editable;
            this.resourceObjectGridView.OptionsBehavior.ReadOnly = !editable;
        }

        /// <summary>Gives the entries of the zones the level of the rows not among them (the default zone's row).</summary>
        internal void GrantPrivileges(BindingList<ResourcePrivilege> resourcePrivileges)
        {
            foreach (ResourcePrivilege row in this.privileges.Where(rp => !resourcePrivileges.Contains(rp)).ToList())
            {
                if (row.Privilege == Privilege.NONE)
                    continue;
                ResourcePrivilege entry = PrivilegeResource.Find(resourcePrivileges,
                    new ResourceObject(row.ResourceObject.ReferenceType, row.ResourceObject.Name), PrivilegeTypes.ManagementZone);
                entry.Privilege = entry.Privilege | row.Privilege;
            }
        }

        /// <summary>The logged-on administrator's privilege: all of them for a full administrator.</summary>
        internal ResourcePrivilege ReferencedUserPrivilegesValidator()
        {
            return new ResourcePrivilege(new ResourceObject(ResourceObject.TYPE_ANYOBJECT, AdminGlobal.AdministratorUser))
            {
                Privilege = LoggedInAdminInfo.AdminGroup == AdminGroup.UserType_FullAdmin ? Privilege.ALL : Privilege.NONE
            };
        }

    }
}
