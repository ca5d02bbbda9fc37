using System.Security.Principal;
using System.Threading;

namespace ElteLix.Administrator.Security
{
    /// <summary>
    /// Checks, grants and revokes privileges of a principal.
    /// </summary>
    public static class AuthorizationOperations
    {
        public static IPrincipal CurrentPrincipal
        {
            get { return Thread.CurrentPrincipal; }
        }

        public static bool HasPrivilegeRight(Principal principal, ResourceObject resourceObject, string privilege)
        {
            return principal.HasPermission(resourceObject, privilege);
        }

        public static bool GrantPrivilegeRight(Principal principal, ResourceObject resourceObject, string privilege)
        {
            return principal.GrantPrivilege(resourceObject, privilege);
        }

        public static bool RevokePrivilegeRight(Principal principal, ResourceObject resourceObject, string privilege)
        {
            return principal.RevokePrivilege(resourceObject, privilege);
        }
    }
}
