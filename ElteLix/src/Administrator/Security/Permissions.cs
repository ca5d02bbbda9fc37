using System.Threading;

namespace ElteLix.Administrator.Security
{
    /// <summary>The administrator's permissions over the console's own actions.</summary>
    public static class Permissions
    {
        /// <summary>Whether the administrator logged on may archive records: the privilege "Archive" (or a grant on ADMIN).</summary>
        public static bool HasArchivePermission
        {
            get
            {
                Principal principal = Thread.CurrentPrincipal as Principal;
                return principal != null && principal.HasPermission(new ResourceObject("Archive", string.Empty), "Archive");
            }
        }
    }
}
