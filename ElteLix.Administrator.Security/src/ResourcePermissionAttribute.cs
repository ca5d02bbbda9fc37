using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Security.Permissions;
namespace ElteLix.Administrator.Security
{
    /// <summary>
    /// Represents the base functionality for ResourcePermission types.
    /// </summary>
#if NET40
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
#endif
    public sealed class ResourcePermissionAttribute : CodeAccessSecurityAttribute, IComparable, IEqualityComparer<ResourcePermissionAttribute>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ResourcePermissionAttribute(SecurityAction securityAction)
            : base(securityAction)
        {
            this.Privilege = this.ReferenceType = null;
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
        /// Gets or sets the Privilege to evaluate.
        /// </summary>
        public string Privilege { get; set; }
        /// <summary>
        /// Creates and returns a new ResourcePermission instance.
        /// </summary>
        public override System.Security.IPermission CreatePermission()
        {
            ResourcePrivilege resourcePrivilege = new ResourcePrivilege
            {
                ReferenceType = this.ReferenceType,
                Name = this.Name,
                RequiredOwnershipLevel = 0,
                Privileges = new string[] { this.Privilege }
            };
            return new ResourcePrincipalPermission(resourcePrivilege);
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
            if (obj is ResourcePermissionAttribute)
            {
                if (string.Compare(this.ReferenceType, ((ResourcePermissionAttribute)obj).ReferenceType) != 0)
                    return false;
                if (string.Compare(this.Name, ((ResourcePermissionAttribute)obj).Name) != 0)
                    return false;
                if (string.Compare(this.Privilege, ((ResourcePermissionAttribute)obj).Privilege) != 0)
                    return false;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Determines whether two instances are equal.
        /// </summary>
        public static bool operator ==(ResourcePermissionAttribute a, ResourcePermissionAttribute b)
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
        public static bool operator !=(ResourcePermissionAttribute a, ResourcePermissionAttribute b)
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
            if (obj is ResourcePermissionAttribute)
            {
                compare = string.Compare(this.ReferenceType, ((ResourcePermissionAttribute)obj).ReferenceType);
                if (compare == 0)
                {
                    compare = string.Compare(this.Name, ((ResourcePermissionAttribute)obj).Name);
                    if (compare == 0)
                        compare = string.Compare(this.Privilege, ((ResourcePermissionAttribute)obj).Privilege);
                }
            }
            return compare;
        }
        #endregion

        #region IEqualityComparer<ResourcePermissionAttribute> Members
        public bool Equals(ResourcePermissionAttribute x, ResourcePermissionAttribute y)
        {
            return (x == y);
        }
        public int GetHashCode(ResourcePermissionAttribute obj)
        {
            return HashCodeProvider.GetHashCode(string.Concat(obj.GetType().FullName, "-", obj.ReferenceType, "-", obj.Name, "-", obj.Privilege));
        }
        #endregion
    }
}
