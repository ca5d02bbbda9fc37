using System;
using System.Security;
using System.Security.Permissions;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.Security
{
    /// <summary>
    /// Represents the permission attribute for an application role: the current principal must be in Role.
    /// </summary>
    public sealed class ApplicationRolePermissionAttribute : CodeAccessSecurityAttribute
    {
        public ApplicationRolePermissionAttribute(SecurityAction securityAction)
            : base(securityAction)
        {
        }

        /// <summary>
        /// Gets or sets the role to evaluate.
        /// </summary>
        public string Role { get; set; }

        public override IPermission CreatePermission()
        {
            return new PrincipalPermission(null, this.Role);
        }
    }

    /// <summary>
    /// Represents the permission attribute for an application name: an application built as BuiltAs
    /// requires the principal to hold the RequiredName role; other builds are not restricted.
    /// </summary>
    public sealed class ApplicationNamePermissionAttribute : CodeAccessSecurityAttribute
    {
        public ApplicationNamePermissionAttribute(SecurityAction securityAction)
            : base(securityAction)
        {
        }

        /// <summary>
        /// Gets or sets the name the application must run under.
        /// </summary>
        public string RequiredName { get; set; }

        /// <summary>
        /// Gets or sets the application name the demand applies to.
        /// </summary>
        public string BuiltAs { get; set; }

        public override IPermission CreatePermission()
        {
            if (string.Compare(this.BuiltAs, AdminGlobal.ApplicationName, true) != 0)
                return new PrincipalPermission(PermissionState.Unrestricted);
            return new PrincipalPermission(null, this.RequiredName);
        }
    }

    /// <summary>
    /// Represents the permission attribute for a licensed feature: the feature must be in the server's licence.
    /// </summary>
    public sealed class LicenseFeaturePermissionAttribute : CodeAccessSecurityAttribute
    {
        public LicenseFeaturePermissionAttribute(SecurityAction securityAction)
            : base(securityAction)
        {
        }

        /// <summary>
        /// Gets or sets the licence feature bit (PSLicence.ELicenceFeature) to evaluate.
        /// </summary>
        public long Feature { get; set; }

        /// <summary>
        /// Gets or sets the feature's description.
        /// </summary>
        public string FeatureDescription { get; set; }

        public override IPermission CreatePermission()
        {
            return new LicenseFeaturePermission(this.Feature, this.FeatureDescription);
        }
    }

    /// <summary>
    /// The permission a LicenseFeaturePermissionAttribute demands; Demand asks the licence service.
    /// </summary>
    public sealed class LicenseFeaturePermission : IPermission
    {
        public LicenseFeaturePermission(long feature, string featureDescription)
        {
            this.Feature = feature;
            this.FeatureDescription = featureDescription;
        }

        public long Feature { get; private set; }

        public string FeatureDescription { get; private set; }

        public void Demand()
        {
            if (!AdminGlobal.IsFeatureLicenced((PSLicence.ELicenceFeature)this.Feature, this.FeatureDescription, false))
                throw new SecurityException("The feature is not licensed: " + this.FeatureDescription);
        }

        public IPermission Copy()
        {
            return new LicenseFeaturePermission(this.Feature, this.FeatureDescription);
        }

        public IPermission Intersect(IPermission target)
        {
            LicenseFeaturePermission other = target as LicenseFeaturePermission;
            return (other == null) ? null : new LicenseFeaturePermission(this.Feature & other.Feature, this.FeatureDescription);
        }

        public bool IsSubsetOf(IPermission target)
        {
            LicenseFeaturePermission other = target as LicenseFeaturePermission;
            return other != null && (this.Feature & other.Feature) == this.Feature;
        }

        public IPermission Union(IPermission target)
        {
            LicenseFeaturePermission other = target as LicenseFeaturePermission;
            return (other == null) ? Copy() : new LicenseFeaturePermission(this.Feature | other.Feature, this.FeatureDescription);
        }

        public void FromXml(SecurityElement e)
        {
            this.Feature = long.Parse(e.Attribute("Feature"));
            this.FeatureDescription = e.Attribute("FeatureDescription");
        }

        public SecurityElement ToXml()
        {
            SecurityElement element = new SecurityElement("IPermission");
            element.AddAttribute("class", GetType().AssemblyQualifiedName);
            element.AddAttribute("Feature", this.Feature.ToString());
            element.AddAttribute("FeatureDescription", SecurityElement.Escape(this.FeatureDescription));
            return element;
        }
    }

    /// <summary>
    /// Licence feature bits named by the nodes' LicenseFeaturePermission attributes.
    /// </summary>
    public static class License
    {
        public static class FeatureType
        {
            public const long PR = (long)PSLicence.ELicenceFeature.kBFPrinting;
            public const long SCR = (long)PSLicence.ELicenceFeature.kBFScripts;
            public const long TPC = (long)PSLicence.ELicenceFeature.kBFThirdPartyCharging;
            public const long TPDRS = (long)PSLicence.ELicenceFeature.kBFDiscountRateSchedules;
        }
    }
}
