/*
 * Gives the current principal a privilege on a resource for the lifetime of a using scope.
 * Construction grants the privilege only when the principal lacks it, and Dispose revokes it only
 * if this instance made the grant. Dispose reads the current principal again instead of keeping
 * the one used at construction.
 */
using System;
namespace ElteLix.Administrator.Security
{
    internal sealed class GrantTemporaryPrivilege : IDisposable
    {
        private ResourceObject resourceObject;
        private string privilege;
        private bool granted;
        /// <summary>
        /// Constructor
        /// </summary>
        public GrantTemporaryPrivilege(ResourceObject resourceObject, string privilege)
        {
            this.Init(resourceObject, privilege);
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public GrantTemporaryPrivilege(Type type, string privilege)
        {
            object[] attributes = type.GetCustomAttributes(typeof(ResourceDefinitionAttribute), true);
            // Setup happens only when exactly one ResourceDefinitionAttribute is found on the type
            // or its ancestors. With zero or several, nothing is granted and Dispose does nothing.
            if (attributes.Length == 1)
            {
                ResourceDefinitionAttribute rdAttribute = attributes[0] as ResourceDefinitionAttribute;
                ResourceObject obj = new ResourceObject { ReferenceType = rdAttribute.ReferenceType, Name = string.Empty };
                this.Init(obj, privilege);
            }
        }
        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Init(ResourceObject resourceObject, string privilege)
        {
            this.resourceObject = resourceObject;
            this.privilege = privilege;
            Principal principal = AuthorizationOperations.CurrentPrincipal as Principal;
            if (principal != null)
            {
                // Skipping the grant when the right already exists leaves granted false, so
                // Dispose never revokes a right the principal held beforehand.
                if (!AuthorizationOperations.HasPrivilegeRight(principal, this.resourceObject, this.privilege))
                {
                    this.granted = AuthorizationOperations.GrantPrivilegeRight(principal, this.resourceObject, this.privilege);
                }
            }
        }
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Principal principal = AuthorizationOperations.CurrentPrincipal as Principal;
                if (principal != null)
                {
                    // Only rights this instance granted are revoked, and nothing is revoked when
                    // there is no current principal.
                    if (this.granted)
                    {
                        bool result = AuthorizationOperations.RevokePrivilegeRight(principal, this.resourceObject, this.privilege);
                    }
                }
            }
        }
    }
}
