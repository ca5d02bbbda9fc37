/*
 * Lets callers ask Security.Principal, from the resource itself, whether the current principal
 * holds a privilege on it, either plainly or with the right to grant it.
 */
namespace ElteLix.Administrator.Security
{
    public static class ResourceObjectExtensions
    {
        public static bool HasPermission(this ResourceObject resourceObject, string privilege)
        {
            return Security.Principal.HasPermission(resourceObject, privilege);
        }

        public static bool HasPermissionWithGrant(this ResourceObject resourceObject, string privilege)
        {
            return Security.Principal.HasPermissionWithGrant(resourceObject, privilege);
        }
    }
}
