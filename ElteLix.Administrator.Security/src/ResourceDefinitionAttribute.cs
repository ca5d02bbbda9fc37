/*
 * Marks a class, at most once, with the reference type its objects are secured under, the property
 * that names an object, and whether privileges apply per object or per management zone.
 * GetResourceObject turns the marking into a type-level resource with an empty name, and
 * ResourceObject's Type constructor reads the same attribute, including one inherited from a base
 * class.
 */
using System;

namespace ElteLix.Administrator.Security
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ResourceDefinitionAttribute : Attribute
    {
        #region Constructor

        public ResourceDefinitionAttribute()
        {
            this.ObjectLevelPrivileges = false;

            this.ManagementZonePrivileges = false;
        }

        #endregion

        #region Methods

        public ResourceObject GetResourceObject()
        {
            return new ResourceObject()
            {
                ReferenceType = this.ReferenceType,

                Name = string.Empty
            };
        }

        #endregion

        #region Constants

        /// <summary>The privilege that creates an object of the resource type.</summary>
        public const string PrivilegesCreate = "Create";

        /// <summary>The privilege that changes an object of the resource type.</summary>
        public const string PrivilegesUpdate = "Update";

        #endregion

        #region Properties

        public string ReferenceType { get; set; }

        public string NameProperty { get; set; }

        public bool ObjectLevelPrivileges { get; set; }

        public bool ManagementZonePrivileges { get; set; }

        #endregion
    }
}
