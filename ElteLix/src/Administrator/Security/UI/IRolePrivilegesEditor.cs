/*
 * Internal contract for a role privilege editor. It lists the resource objects it needs, is
 * updated with a role, all roles and a bindable privilege list, and grants privileges to a role.
 */
namespace ElteLix.Administrator.Security.UI
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using ElteLix.Administrator.ContextViews.Roles;

    interface IRolePrivilegesEditor
    {
        IEnumerable<ResourceObject> RequiredResourceObjects();

        void Update(
            Role role,
            IEnumerable<Role> roles,
            BindingList<ResourcePrivilege> resourcePrivileges);

        void GrantPrivileges(
            Role role,
            BindingList<ResourcePrivilege> resourcePrivileges);
    }
}
