using System;
using System.Security;
using System.Security.Permissions;
using Microsoft.ManagementConsole;

namespace ElteLix.Administrator.Security
{
    /// <summary>
    /// Evaluates the permission attributes a node class carries against the logged-on user.
    /// </summary>
    public static class ApplicationSecurity
    {
        /// <summary>True when every permission attribute on the node's class is granted.</summary>
        public static bool HasNodePermission(ScopeNode node)
        {
            if (node == null)
                return false;
            foreach (CodeAccessSecurityAttribute attribute in
                     DeclarativeSecurity.GetCustomAttributes(node.GetType(), typeof(CodeAccessSecurityAttribute), true)) {
                if (!HasCustomPermission(node, attribute))
                    return false;
            }
            return true;
        }

        /// <summary>True when the permission the attribute describes is granted.</summary>
        public static bool HasCustomPermission(ScopeNode node, CodeAccessSecurityAttribute attribute)
        {
            try {
                attribute.CreatePermission().Demand();
                return true;
            } catch (SecurityException) {
                return false;
            } catch (InvalidOperationException) {
                return false;
            }
        }
    }
}
