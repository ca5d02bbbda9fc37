using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using ElteLix.Administrator.Security;
using ElteLix.Uniprint.BaseComClient;
using ResourcePrivilege = ElteLix.Administrator.Security.UI.ResourcePrivilege;
using UIPrivilege = ElteLix.Administrator.Security.UI.Privilege;

namespace ElteLix.Administrator.ContextViews.Roles
{
    /// <summary>The privileges a role holds on resource objects, as the role privileges editor shows and stores them.</summary>
    public partial class Role
    {
        private const string GrantedPrivilegeTable = "[Security].[ResourceGrantedPrivilege]";
        private static readonly int[] privilegeFlags = { UIPrivilege.LIST, UIPrivilege.READ, UIPrivilege.BASIC, UIPrivilege.MANAGE, UIPrivilege.ALTER };
        private BindingList<ResourcePrivilege> rolePrivileges;

        /// <summary>The built-in administrators' role, which the zone editor does not list.</summary>
        public const int SystemAdminRoleID = (int)EvritroRole.EvritroAdmin;

        /// <summary>The role's id, as the zone editor names it.</summary>
        [Browsable(false)]
        public int RoleId
        {
            get { return Id; }
        }

        /// <summary>Every stored role.</summary>
        public static System.Collections.Generic.IEnumerable<Role> All()
        {
            using (PSComDBClient client = new PSComDBClient())
                return Populate(client).Rows.Cast<DataRow>().Select(row => new Role(row)).ToList();
        }

        /// <summary>The zone tree the role lies in (RootKey); roles are not placed in zones here, so the default zone's (none).</summary>
        [Browsable(false)]
        public int? ManagementZoneReference
        {
            get { return null; }
        }

        /// <summary>Whether the role's privileges may be changed: not for a system or locked role.</summary>
        [Browsable(false)]
        public bool PrivilegesAreEditable
        {
            get { return (this.Flags & (RoleFlags.System | RoleFlags.Locked)) == 0; }
        }

        /// <summary>The role's entries on print queues.</summary>
        [Browsable(false)]
        internal System.Collections.Generic.IEnumerable<ResourcePrivilege> PrintQueues
        {
            get { return RolePrivileges.Where(rp => rp.ResourceObject.IsQueue()); }
        }

        /// <summary>The key the privilege rows name the role by.</summary>
        [Browsable(false)]
        public string PrimaryKey
        {
            get { return Name; }
        }

        /// <summary>One entry per object the role has a privilege row for, read on first use.</summary>
        [Browsable(false)]
        internal BindingList<ResourcePrivilege> RolePrivileges
        {
            get
            {
                if (rolePrivileges == null)
                {
                    rolePrivileges = new BindingList<ResourcePrivilege>();
                    // An entry an editor adds to the list is the role's.
                    rolePrivileges.ListChanged += (sender, e) =>
                    {
                        if (e.ListChangedType == ListChangedType.ItemAdded && rolePrivileges[e.NewIndex].Role == null)
                            rolePrivileges[e.NewIndex].Role = this;
                    };
                    using (PSComDBClient client = new PSComDBClient())
                    {
                        DataTable table = client.ExecuteDataTable(PQ.S0(GrantedPrivilegeTable).W(PQ.F("[Role]").EQ(Name)).U(client));
                        foreach (DataRow row in table.Rows)
                            rolePrivileges.Add(ReadPrivilege(row));
                    }
                }
                return rolePrivileges;
            }
        }

        private ResourcePrivilege ReadPrivilege(DataRow row)
        {
            var resourcePrivilege = new ResourcePrivilege(new ResourceObject(string.Empty, Convert.ToString(row["ObjectName"]))) { Role = this };
            resourcePrivilege.Privilege = privilegeFlags
                .Where(flag => row.Table.Columns.Contains(UIPrivilege.Names(flag).Single()))
                .Where(flag => row[UIPrivilege.Names(flag).Single()] != DBNull.Value && Convert.ToInt32(row[UIPrivilege.Names(flag).Single()]) != 0)
                .Aggregate(UIPrivilege.NONE, (all, flag) => all | flag);
            return resourcePrivilege;
        }

        /// <summary>Adds the privileges of the other role to this role's entries (not stored until AddPrivilegesAsync).</summary>
        internal void MergePrivileges(Role other)
        {
            foreach (ResourcePrivilege granted in other.RolePrivileges.Where(rp => rp.Privilege != UIPrivilege.NONE).ToList())
            {
                ResourcePrivilege own = RolePrivileges.FirstOrDefault(rp => rp.ResourceObject == granted.ResourceObject);
                if (own == null)
                    RolePrivileges.Add(own = new ResourcePrivilege(granted.ResourceObject) { Role = this });
                own.Privilege |= granted.Privilege;
            }
        }

        /// <summary>Stores every privilege entry of the role on a worker thread; the callback gets whether all were stored.</summary>
        public void AddPrivilegesAsync(Action<bool> callback, object state)
        {
            ResourcePrivilege[] privileges = RolePrivileges.ToArray();
            ThreadPool.QueueUserWorkItem(delegate
            {
                bool success = true;
                try
                {
                    foreach (ResourcePrivilege resourcePrivilege in privileges)
                        resourcePrivilege.ApplyPrivileges();
                }
                catch (Exception)
                {
                    success = false;
                }
                if (callback != null)
                    callback(success);
            });
        }
    }
}
