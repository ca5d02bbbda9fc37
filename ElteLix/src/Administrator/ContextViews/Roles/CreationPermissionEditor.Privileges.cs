namespace ElteLix.Administrator.ContextViews.Roles
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using ElteLix.Administrator.Security;
    using ElteLix.Administrator.Security.UI;
    using ResourcePrivilege = ElteLix.Administrator.Security.UI.ResourcePrivilege;

    /// <summary>
    /// The creation permissions of a role in the basic privilege view: each one is the role's entry on the context
    /// (named by its reference type), whose Alter flag permits creating the context's objects.
    /// </summary>
    public partial class CreationPermissionEditor
    {
        /// <summary>The entry of the management zone the created objects go to.</summary>
        internal ResourcePrivilege selectedRow;

        /// <summary>Whether the creation permissions may be changed.</summary>
        public bool CreationAllowed
        {
            get { return this.HasModifyPrivilege; }
            set { this.HasModifyPrivilege = value; }
        }

        /// <summary>The zone the created objects go to.</summary>
        internal ResourceObject SelectedResourceObject
        {
            get { return this.selectedRow != null ? this.selectedRow.ResourceObject : null; }
        }

        /// <summary>
        /// Shows the creation permissions of the scope tree (built once) as the role's entries hold them; they may be
        /// changed while editable (those reaching past a zone only by a full administrator). The role's queues need no
        /// entry of their own: creating queues is one permission on their context.
        /// </summary>
        internal void Update(BindingList<ResourcePrivilege> resourcePrivileges, IEnumerable<ResourcePrivilege> printQueues, bool editable)
        {
            this.ReadOnly = !editable;
            this.HasModifyPrivilege = this.HasAnyModifyPrivilege = editable;
            this.CanModifyServer = editable && LoggedInAdminInfo.AdminGroup == AdminGroup.UserType_FullAdmin;
            if (this.permissionData == null)
            {
                AdminScopeNode root = AdminGlobal.adminSnapIn == null ? null : AdminGlobal.adminSnapIn.RootNode as AdminScopeNode;
                if (root == null)
                    this.permissionData = new List<CreationPermission>();
                else
                    this.SetupTree(root);
            }
            // The entries' states are loaded while the tree has no nodes, then the nodes take them.
            this.objectTreeList.DataSource = null;
            Role role = resourcePrivileges.Select(rp => rp.Role).FirstOrDefault(r => r != null) ?? new Role();
            this.UpdatePrivileges(role, resourcePrivileges);
            this.objectTreeList.DataSource = this.permissionData;
            var nodes = new Stack<DevExpress.XtraTreeList.Nodes.TreeListNode>(this.objectTreeList.Nodes);
            while (nodes.Count > 0)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode node = nodes.Pop();
                node.CheckState = this.permissionData[node.Id].checkState;
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode child in node.Nodes)
                    nodes.Push(child);
            }
            this.UpdateStatus();
        }

        /// <summary>Grants (or revokes) the creation permissions as the tree is checked; an entry missing so far is added.</summary>
        internal void UpdateResourcePrivileges(BindingList<ResourcePrivilege> resourcePrivileges)
        {
            this.RefreshTreeData();
            foreach (CreationPermission permission in this.permissionData)
            {
                ResourcePrivilege resource = permission.Resource;
                bool permit = permission.checkState == CheckState.Checked;
                if (resource == null || permit == (resource.CreateNature == PrivilegeNature.Permit))
                    continue;
                if (!resourcePrivileges.Contains(resource))
                    resourcePrivileges.Add(resource);
                resource.Privilege = permit ? resource.Privilege | Privilege.ALTER : resource.Privilege & ~Privilege.ALTER;
            }
        }

        private partial class CreationPermission
        {
            /// <summary>The resource of the permission: the context it lets a role create objects of.</summary>
            private ResourceObject Context
            {
                get { return new ResourceObject(this.permissionAttribute.ReferenceType, this.permissionAttribute.ReferenceType); }
            }

            /// <summary>Takes the role's entry on the context (a new one while it has none) and its Create state; true when the state changed.</summary>
            public bool UpdatePrivileges(IEnumerable<ResourcePrivilege> privileges, PropertyChangedEventHandler propertyChanged)
            {
                if (this.Resource != null)
                    this.Resource.PropertyChanged -= propertyChanged;
                var resource = new ResourcePrivilege(this.Context) { Data = this.permissionAttribute };
                this.Resource = privileges.FirstOrDefault(rp => PrivilegeResource.ReferenceMatch(rp, resource)) ?? resource;
                this.Resource.Data = this.permissionAttribute;
                this.Resource.PropertyChanged += propertyChanged;
                CheckState state = this.Resource.CreateNature == PrivilegeNature.Permit ? CheckState.Checked : CheckState.Unchecked;
                bool changed = state != this.checkState;
                this.checkState = state;
                return changed;
            }
        }
    }
}
