/*
 * What the data objects check about management zones and the logged-in administrator: the
 * security level of a resource type's zones, the roles the administrator holds, and the errors
 * a data object raises while it is populated.
 */
namespace ElteLix.Administrator.ContextViews
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Principal;
    using ElteLix.Administrator.ContextViews.Roles;
    using ElteLix.Administrator.Security;

    public enum ManagementZoneSecurityLevel
    {
        None,
        Relaxed,
        Strict,
    }

    public enum AdministrativeStatus
    {
        Active,
        Inactive,
    }

    /// <summary>
    /// The security level of the management zones of each resource type.
    /// </summary>
    public class ManagementZoneUniPrintPrivilegeManager
    {
        private static readonly ManagementZoneUniPrintPrivilegeManager instance = new ManagementZoneUniPrintPrivilegeManager();

        private readonly Dictionary<string, ManagementZoneSecurityLevel> securityLevels = new Dictionary<string, ManagementZoneSecurityLevel>();

        public static ManagementZoneUniPrintPrivilegeManager Instance
        {
            get { return instance; }
        }

        public void SetSecurityLevelForResourceType(string resourceType, ManagementZoneSecurityLevel securityLevel)
        {
            this.securityLevels[resourceType ?? string.Empty] = securityLevel;
        }

        public ManagementZoneSecurityLevel GetSecurityLevelForResourceType(string resourceType)
        {
            ManagementZoneSecurityLevel securityLevel;
            return this.securityLevels.TryGetValue(resourceType ?? string.Empty, out securityLevel) ? securityLevel : ManagementZoneSecurityLevel.None;
        }
    }

    /// <summary>
    /// The display name and description of a data object's management zone property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ManagementZoneTypeAttribute : Attribute
    {
        public string DisplayName { get; set; }

        public string Description { get; set; }
    }

    /// <summary>
    /// The logged-in administrator as seen by a management-zone check: the roles he holds.
    /// </summary>
    public class ZonePrincipal
    {
        public ZonePrincipal(IEnumerable<Role> roles)
        {
            this.Roles = roles;
        }

        public IEnumerable<Role> Roles { get; private set; }
    }

    public static class PrincipalExtensions
    {
        public static bool HasPrivilege(this IPrincipal principal, string resourceType, ResourceObject resourceObject, string privilege)
        {
            var securityPrincipal = principal as Principal;
            return securityPrincipal != null && securityPrincipal.HasPermission(resourceObject, privilege);
        }
    }

    public class ElteLixException : Exception
    {
        public enum ExceptionIdEnum
        {
            PopulateDataObject,
        }

        public ElteLixException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public ExceptionIdEnum? ExceptionId { get; private set; }

        /// <summary>
        /// Throws the exception again under the id of the operation that failed.
        /// </summary>
        public void SRRethrow(ExceptionIdEnum exceptionId, string message)
        {
            throw new ElteLixException(message, this) { ExceptionId = exceptionId };
        }
    }
}

namespace ElteLix.Administrator.ContextViews.TypeConverters
{
    using System.Collections;
    using System.ComponentModel;

    public static class ListBoxItemTypeConverter
    {
        /// <summary>
        /// The standard values of a list box item converter: the items its list offers.
        /// </summary>
        public class ListBoxItemTypeConverterStandardValuesCollection : TypeConverter.StandardValuesCollection
        {
            public ListBoxItemTypeConverterStandardValuesCollection(ICollection values)
                : base(values)
            {
            }
        }
    }
}
