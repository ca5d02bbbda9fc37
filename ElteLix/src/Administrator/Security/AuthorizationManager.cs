using System.Threading;

namespace ElteLix.Administrator.Security
{
    /// <summary>
    /// Decides whether the logged-on user may use a part of the user interface.
    /// </summary>
    public static class AuthorizationManager
    {
        /// <summary>The logged-on user's principal (null before log-on).</summary>
        public static Principal GetAuthorization()
        {
            return Thread.CurrentPrincipal as Principal;
        }

        /// <summary>
        /// True when the resource is not secured, or the principal holds the privilege named by the
        /// property on it.
        /// </summary>
        public static bool Authorized(Principal principal, ResourceObject resource, string property)
        {
            if (principal == null)
                return false;
            return !principal.IsSecurable(resource) || principal.HasPermission(resource, property);
        }
    }
}
