using System.Security.Principal;
using ElteLix.Administrator.Security;

namespace ElteLix.ERP.Framework.Data
{
    public static class DataExtensions
    {
        public static bool IsNotValid(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        public static bool IsWildCard(this string value)
        {
            return value != null && value.Contains("*");
        }

        public static bool IsIntegrated(this IPrincipal principal)
        {
            var identity = principal.Identity as Identity;
            return identity != null && identity.Integrated;
        }
    }
}
