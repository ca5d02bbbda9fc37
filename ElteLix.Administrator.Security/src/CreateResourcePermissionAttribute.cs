using System;
using System.Security;
using System.Security.Permissions;
using System.Collections.Generic;
using System.Linq;
namespace ElteLix.Administrator.Security
{
    /// <summary>
    /// Represents the base functionality for CreateResourcePermission types.
    /// </summary>
#if NET40
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
#endif
    public sealed class CreateResourcePermissionAttribute : CodeAccessSecurityAttribute, IComparable, IEqualityComparer<CreateResourcePermissionAttribute>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CreateResourcePermissionAttribute(SecurityAction securityAction)
            : base(securityAction)
        {
            this.Name = this.ReferenceType = null;
            this.Privilege = "Apply";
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
        public string Privilege { get; private set; }
        /// <summary>
        /// Creates and returns a new ResourcePermission instance.
        /// </summary>
        public override System.Security.IPermission CreatePermission()
        {
            List<ResourcePrivilege> privileges = new List<ResourcePrivilege>();
            privileges.Add(new ResourcePrivilege { ReferenceType = this.ReferenceType, Name = this.Name, RequiredOwnershipLevel = 0, Privileges = new string[] { this.Privilege } });
            Principal principal = AuthorizationOperations.CurrentPrincipal as Principal;
            if (principal == null)
                throw new NullReferenceException("Invalid Thread.Current.Principal value");
            privileges.Add(new ResourcePrivilege { ReferenceType = "ElteLix.Administrator.Security.Principal", Name = principal.Name, RequiredOwnershipLevel = 0, Privileges = new string[] { "Read", "Write" } });
            return new ResourcePrincipalPermission(ResourcePrincipalOperator.And, privileges);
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
            if (obj is CreateResourcePermissionAttribute)
            {
                if (string.Compare(this.ReferenceType, ((CreateResourcePermissionAttribute)obj).ReferenceType) != 0)
                    return false;
                if (string.Compare(this.Name, ((CreateResourcePermissionAttribute)obj).Name) != 0)
                    return false;
                if (string.Compare(this.Privilege, ((CreateResourcePermissionAttribute)obj).Privilege) != 0)
                    return false;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Determines whether two instances are equal.
        /// </summary>
        public static bool operator ==(CreateResourcePermissionAttribute a, CreateResourcePermissionAttribute b)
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
        public static bool operator !=(CreateResourcePermissionAttribute a, CreateResourcePermissionAttribute b)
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
            if (obj is CreateResourcePermissionAttribute)
            {
                compare = string.Compare(this.ReferenceType, ((CreateResourcePermissionAttribute)obj).ReferenceType);
                if (compare == 0)
                {
                    compare = string.Compare(this.Name, ((CreateResourcePermissionAttribute)obj).Name);
                    if (compare == 0)
                        compare = string.Compare(this.Privilege, ((CreateResourcePermissionAttribute)obj).Privilege);
                }
            }
            return compare;
        }
        #endregion

        #region IEqualityComparer<CreateResourcePermissionAttribute> Members
        public bool Equals(CreateResourcePermissionAttribute x, CreateResourcePermissionAttribute y)
        {
            return (x == y);
        }
        public int GetHashCode(CreateResourcePermissionAttribute obj)
        {
            return HashCodeProvider.GetHashCode(string.Concat(obj.GetType().FullName, "-", obj.ReferenceType, "-", obj.Name, "-", obj.Privilege));
        }
        #endregion
    }
}
