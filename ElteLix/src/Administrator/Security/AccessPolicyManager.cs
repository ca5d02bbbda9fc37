using System;
using System.Threading;
using ElteLix.Administrator.ContextViews;

namespace ElteLix.Administrator.Security
{
    /// <summary>Holds the access policy the console applies to the logged-on user.</summary>
    public static class AccessPolicyManager
    {
        private static readonly AccessPolicy accessPolicy = new AccessPolicy("Power User", "Evritro Administrator");

        public static AccessPolicy AccessPolicy
        {
            get { return accessPolicy; }
        }
    }

    /// <summary>
    /// An access policy: the access level a user logs on with, and what the user may see and do (decided by
    /// the permission attributes of the nodes and the user's role).
    /// </summary>
    public class AccessPolicy
    {
        private readonly string administratorRole;

        public AccessPolicy(string accessPolicyName, string administratorRole)
        {
            AccessPolicyName = accessPolicyName;
            this.administratorRole = administratorRole;
        }

        /// <summary>The access level the server checks at log-on.</summary>
        public string AccessPolicyName { get; private set; }

        /// <summary>Adds a node of the type to the parent when the user may see it.</summary>
        public void CanViewContext(AdminScopeNode parentScopeNode, Type adminScopeNodeType, params object[] args)
        {
            AdminScopeNode node = (AdminScopeNode)Activator.CreateInstance(adminScopeNodeType, args);
            if (ApplicationSecurity.HasNodePermission(node))
                parentScopeNode.Children.Add(node);
        }

        /// <summary>Menu items are offered to a logged-on user.</summary>
        public bool CanAccessContextMenuItem(ContextViewMenuItem item)
        {
            return Thread.CurrentPrincipal is Principal;
        }

        public bool CanAccessContextMenuItem(ContextViewMenuItemGroup group)
        {
            return Thread.CurrentPrincipal is Principal;
        }

        /// <summary>Only administrators change many records at once.</summary>
        public bool CanPerformBulkOperations()
        {
            return Thread.CurrentPrincipal != null && Thread.CurrentPrincipal.IsInRole(administratorRole);
        }
    }
}
