using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Permissions;
namespace ElteLix.Administrator.Security
{
    /// <summary>
    /// Represents the permission attribute for a resource type.
    /// </summary>
#if NET40
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
#endif
    public sealed partial class ReferenceTypePermissionAttribute : CodeAccessSecurityAttribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ReferenceTypePermissionAttribute(SecurityAction securityAction)
            : base(securityAction)
        {
            this.RequiresAllPrivileges = false;
        }
        /// <summary>
        /// Gets or sets the ReferenceType to evaluate.
        /// </summary>
        public string ReferenceType { get; set; }
        /// <summary>
        /// Gets or sets the semicolon (;) delimited privileges to evaluate.
        /// </summary>
        public string Privileges { get; set; }
        /// <summary>
        /// Gets or sets the RequiresAllPrivileges property to evaluate all the privileges.
        /// </summary>
        public bool RequiresAllPrivileges { get; set; }
        /// <summary>
        /// Creates and returns a new ResourcePermission instance.
        /// </summary>
        public override System.Security.IPermission CreatePermission()
        {
            List<ResourcePrivilege> resourcePrivileges = new List<ResourcePrivilege>();
            if (!this.RequiresAllPrivileges)
            {
                foreach (string privilege in this.Privileges.Split(new char[] { ';' }))
                {
                    resourcePrivileges.Add(new ResourcePrivilege { ReferenceType = this.ReferenceType, Name = null, Privileges = new string[] { privilege } });
                }
            }
            else
            {
                resourcePrivileges.Add(new ResourcePrivilege { ReferenceType = this.ReferenceType, Name = null, Privileges = this.Privileges.Split(new char[] { ';' }) });
            }
            return new ResourcePrincipalPermission(resourcePrivileges);
        }
    }
}
