using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;

using ElteLix.Administrator.ContextViews.Roles;

namespace ElteLix.Administrator.Security.UI
{
    /// <summary>The privilege flags the role privileges editor grants on a resource object.</summary>
    internal static class Privilege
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

        /// <summary>The names of the flags set in the privilege.</summary>
        public static IEnumerable<string> Names(int privilege)
        {
            return names.Where(n => (privilege & n.Key) == n.Key).Select(n => n.Value);
        }

        public static string LookUp(int privilege)
        {
            if (privilege == NONE)
                return "None";
            return privilege == ALL ? "All" : string.Join(", ", Names(privilege).ToArray());
        }
    }

    partial class ResourcePrivilege
    {
        private int privilege;
        private bool selected;

        /// <summary>The granted privilege flags.</summary>
        [Browsable(false)]
        public int Privilege
        {
            get { return privilege; }
            set
            {
                privilege = value;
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
            if (Role == null || ResourceObject == null)
                return;
            var granted = UI.Privilege.Names(privilege).ToArray();
            var revoked = UI.Privilege.Names(UI.Privilege.ALL & ~privilege).ToArray();
            if (revoked.Length > 0)
                RevokePrivileges(Role.Name, ResourceObject, revoked);
            if (granted.Length > 0)
                GrantPrivileges(Role.Name, ResourceObject, granted);
        }
    }
}
