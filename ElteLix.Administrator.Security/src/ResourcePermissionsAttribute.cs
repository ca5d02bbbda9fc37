using System;
using System.Linq;
using System.Collections.Generic;
using System.Security;
using System.Security.Permissions;
namespace ElteLix.Administrator.Security
{
    /// <summary>
    /// Represents the base functionality for ResourcePermissions types.
    /// </summary>
#if NET40
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
#endif
    public sealed class ResourcePermissionsAttribute : CodeAccessSecurityAttribute, IComparable, IEqualityComparer<ResourcePermissionsAttribute>
    {
        public ResourcePermissionsAttribute(SecurityAction securityAction)
            : base(securityAction)
        {
            this.Name = this.ReferenceType = string.Empty;
            this.ResourcePrincipalOperator = ResourcePrincipalOperator.Or;
            this.RequiresAllPrivileges = false;
        }
        /// <summary>
        /// Gets or sets the ReferenceType to evaluate.
        /// </summary>
        public string ReferenceType { get; set; }
        /// <summary>
        /// Gets or sets the Name to evaluate.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the semicolon (;) delimited privileges to evaluate.
        /// </summary>
        public string Privileges { get; set; }
        /// <summary>
        /// Gets or sets the RequiresAllPrivileges property to evaluate all the privileges.
        /// </summary>
        public bool RequiresAllPrivileges { get; set; }
        /// <summary>
        /// Gets or sets the ResourcePrincipalOperator value to evaluate when invoking the underlying resource permission exists in the security system.
        /// </summary>
        public ResourcePrincipalOperator ResourcePrincipalOperator { get; set; }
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
                    resourcePrivileges.Add(new ResourcePrivilege { ReferenceType = this.ReferenceType, Name = this.Name, RequiredOwnershipLevel = null, Privileges = new string[] { privilege } });
                }
            }
            else
            {
                resourcePrivileges.Add(new ResourcePrivilege { ReferenceType = this.ReferenceType, Name = this.Name, RequiredOwnershipLevel = null, Privileges = this.Privileges.Split(new char[] { ';' })});
            }
            return new ResourcePrincipalPermission(resourcePrincipalOperator: this.ResourcePrincipalOperator, resourcePrivileges: resourcePrivileges);
        }
        #region Equality Operations
        /// <summary>
        /// Determines whether an object instance and this instance are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;
            if (ReferenceEquals(obj, this))
                return true;
            if (obj is ResourcePermissionsAttribute)
            {
                if (string.Compare(this.ReferenceType, ((ResourcePermissionsAttribute)obj).ReferenceType) != 0)
                    return false;
                if (string.Compare(this.Name, ((ResourcePermissionsAttribute)obj).Name) != 0)
                    return false;
                if (string.Compare(this.Privileges, ((ResourcePermissionsAttribute)obj).Privileges) != 0)
                    return false;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Determines whether two instances are equal.
        /// </summary>
        public static bool operator ==(ResourcePermissionsAttribute a, ResourcePermissionsAttribute b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (ReferenceEquals(a, null))
                return false;
            if (ReferenceEquals(b, null))
                return false;
            return a.Equals(b);
        }
        /// <summary>
        /// Determines whether two instances are not equal.
        /// </summary>
        public static bool operator !=(ResourcePermissionsAttribute a, ResourcePermissionsAttribute b)
        {
            return !(a == b);
        }
        /// <summary>
        /// Returns the hashcode for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
        #region IComparable Members
        int IComparable.CompareTo(object obj)
        {
            if (ReferenceEquals(obj, null))
                return 1;
            if (ReferenceEquals(obj, this))
                return 0;
            int compare = 1;
            if (obj is ResourcePermissionsAttribute)
            {
                compare = string.Compare(this.ReferenceType, ((ResourcePermissionsAttribute)obj).ReferenceType);
                if (compare == 0)
                {
                    compare = string.Compare(this.Name, ((ResourcePermissionsAttribute)obj).Name);
                    if (compare == 0)
                        compare = string.Compare(this.Privileges, ((ResourcePermissionsAttribute)obj).Privileges);
                }
            }
            return compare;
        }
        #endregion
        #region IEqualityComparer<ResourcePermissionsAttribute> Members
        public bool Equals(ResourcePermissionsAttribute x, ResourcePermissionsAttribute y)
        {
            return (x == y);
        }
        public int GetHashCode(ResourcePermissionsAttribute obj)
        {
            return HashCodeProvider.GetHashCode(string.Concat(obj.GetType().FullName, "-", obj.ReferenceType, "-", obj.Name, "-", obj.Privileges));
        }
        #endregion
    }
}
