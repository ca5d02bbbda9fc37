using System.Collections.Generic;
using System.Linq;
using ElteLix.Administrator.Security.UI;
using UIPrivilege = ElteLix.Administrator.Security.UI.Privilege;

namespace ElteLix.Administrator.ContextViews.Roles
{
    /// <summary>A resource privilege's flags by name ("Read", "Alter", ...), as the role editors read and set them.</summary>
    internal static class ResourcePrivilegeNames
    {
        private static readonly int[] flags = { UIPrivilege.LIST, UIPrivilege.READ, UIPrivilege.BASIC, UIPrivilege.MANAGE, UIPrivilege.ALTER };

        public static string[] GetPrivileges(this ResourcePrivilege resourcePrivilege)
        {
            return UIPrivilege.Names(resourcePrivilege.Privilege).ToArray();
        }

        /// <summary>Sets the flags of the named privileges; names without a flag are left out.</summary>
        public static void SetPrivileges(this ResourcePrivilege resourcePrivilege, IEnumerable<string> privileges)
        {
            resourcePrivilege.Privilege = flags.Where(flag => privileges.Contains(UIPrivilege.Names(flag).Single()))
                .Aggregate(UIPrivilege.NONE, (all, flag) => all | flag);
        }
    }
}
