using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;

using ElteLix.Administrator.ContextViews.Roles;
using ElteLix.Administrator.Library.Enums;

namespace ElteLix.Administrator.Security.UI
{
    /// <summary>
    /// The privilege a resource privilege entry holds: the flags the role privileges editor grants on the object (it
    /// converts to and from them), and the operation the basic privilege view leaves for them.
    /// </summary>
    public class Privilege : IComparable<Privilege>
    {
        public const int NONE = 0;
        public const int LIST = 1;
        public const int READ = 2;
        public const int BASIC = 4;
        public const int MANAGE = 8;
        public const int ALTER = 16;
        public const int ALL = LIST | READ | BASIC | MANAGE | ALTER;

        private static readonly KeyValuePair<int, string>[] names =
        {
            new KeyValuePair<int, string>(LIST, "List"), new KeyValuePair<int, string>(READ, "Read"),
            new KeyValuePair<int, string>(BASIC, "Use"), new KeyValuePair<int, string>(MANAGE, "Manage"),
            new KeyValuePair<int, string>(ALTER, "Alter")
        };

        private string privilegeOperation = PrivilegeOperator.None.ToString();

        public Privilege() { }

        public Privilege(int flags)
        {
            PrivilegeFlags = flags;
        }

        /// <summary>The granted privilege flags.</summary>
        public int PrivilegeFlags { get; set; }

        /// <summary>Checked while any flag is granted.</summary>
        public PrivilegeStatus Status
        {
            get { return PrivilegeFlags != NONE ? PrivilegeStatus.Checked : PrivilegeStatus.Unchecked; }
        }

        /// <summary>The flags a grant gives.</summary>
        protected virtual int GrantedFlags
        {
            get { return PrivilegeFlags; }
        }

        /// <summary>A PrivilegeOperator's name: Grant sets the flags a grant gives, Revoke clears them, None leaves them.</summary>
        public string PrivilegeOperation
        {
            get { return privilegeOperation; }
            set
            {
                privilegeOperation = value;
                if (value == PrivilegeOperator.Grant.ToString())
                    PrivilegeFlags = GrantedFlags;
                else if (value == PrivilegeOperator.Revoke.ToString())
                    PrivilegeFlags = NONE;
            }
        }

        /// <summary>The names of the flags set in the privilege.</summary>
        public static IEnumerable<string> Names(int privilege)
        {
            return names.Where(n => (privilege & n.Key) == n.Key).Select(n => n.Value);
        }

        /// <summary>The flags of the named privileges; names without a flag are left out.</summary>
        public static int FromNames(IEnumerable<string> privileges)
        {
            return names.Where(n => privileges != null && privileges.Contains(n.Value)).Aggregate(NONE, (all, n) => all | n.Key);
        }

        public static string LookUp(int privilege)
        {
            if (privilege == NONE)
                return "None";
            return privilege == ALL ? "All" : string.Join(", ", Names(privilege).ToArray());
        }

        public int CompareTo(Privilege other)
        {
            return PrivilegeFlags.CompareTo(ReferenceEquals(other, null) ? NONE : other.PrivilegeFlags);
        }

        public static implicit operator int(Privilege privilege)
        {
            return ReferenceEquals(privilege, null) ? NONE : privilege.PrivilegeFlags;
        }

        public static implicit operator Privilege(int flags)
        {
            return new Privilege(flags);
        }

        public override string ToString()
        {
            return LookUp(PrivilegeFlags);
        }
    }

    partial class ResourcePrivilege
    {
        private Privilege privilege = new Privilege();
        private bool selected;

        /// <summary>
        /// The granted privilege. A plain value (flags, as the detailed editor assigns them) is taken into the privilege
        /// held, which keeps its kind; a privilege of another kind replaces it.
        /// </summary>
        [Browsable(false)]
        public Privilege Privilege
        {
            get { return privilege; }
            set
            {
                if (!ReferenceEquals(value, null) && value.GetType() == typeof(Privilege))
                    privilege.PrivilegeFlags = value.PrivilegeFlags;
                else
                    privilege = ReferenceEquals(value, null) ? new Privilege() : value;
                OnPropertyChanged(new PropertyChangedEventArgs("Privilege"));
            }
        }

        /// <summary>The name of the privilege, as the side panel's check boxes show it.</summary>
        [Browsable(false)]
        public string PrivilegeName
        {
            get { return UI.Privilege.LookUp(privilege); }
        }

        /// <summary>The role the privilege is inherited from.</summary>
        [Browsable(false)]
        public Role Parent
        {
            get { return ParentResourcePrivilege != null ? ParentResourcePrivilege.Role : Role; }
        }

        [Browsable(false)]
        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Selected"));
            }
        }

        [Browsable(false)]
        public ManagementZone Zone { get; set; }

        /// <summary>The privilege flags that apply to the kind of object.</summary>
        [Browsable(false)]
        public IEnumerable<int> UseablePrivileges
        {
            get
            {
                if (ResourceObject == null || ResourceObject.IsUserGroup())
                    return new int[0];
                if (ResourceObject.IsPrinter())
                    return new[] { UI.Privilege.BASIC, UI.Privilege.MANAGE };
                if (ResourceObject.IsQueue())
                    return new[] { UI.Privilege.READ };
                return new[] { UI.Privilege.LIST, UI.Privilege.READ, UI.Privilege.ALTER };
            }
        }

        public void AddPrivilege(int value)
        {
            Privilege = privilege | (value & UseablePrivileges.Aggregate(0, (all, p) => all | p));
        }

        public void RemovePrivilege(int value)
        {
            Privilege = privilege & ~value;
        }

        /// <summary>Splits a privilege name such as "ManagePrinter" into words.</summary>
        public static string SplitPrivilege(string name)
        {
            return name == null ? null : Regex.Replace(name, "(?<=[a-z])(?=[A-Z])", " ");
        }

        /// <summary>Stores the privilege of the role on the object: the set flags granted, the others revoked.</summary>
        private void ApplyGlobalLocalRolePrivileges()
        {
            if (Role == null || ResourceObject == null || string.IsNullOrEmpty(ResourceObject.Name))
                return;
            var granted = UI.Privilege.Names(privilege).ToArray();
            var revoked = UI.Privilege.Names(UI.Privilege.ALL & ~(int)privilege).ToArray();
            if (revoked.Length > 0)
                RevokePrivileges(Role.Name, ResourceObject, revoked);
            if (granted.Length > 0)
                GrantPrivileges(Role.Name, ResourceObject, granted);
        }
    }
}
