using System;
using System.ComponentModel;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.Roles
{
    [Flags]
    public enum RoleFlags
    {
        [SRDescription("RoleFlags.None.Description")]
        None = 0x0,

        /// <summary>
        /// hide and protect core default line item from the principal Administrator
        /// </summary>
        [SRDescription("RoleFlags.System.Description")]
        System = 0x1,

        [SRDescription("RoleFlags.Locked.Description")]
        Locked = 0x2,

        /// <summary>
        /// Used to indicate that this role does not implement any real access rights.
        /// </summary>
        [SRDescription("RoleFlags.Template.Description")]
        Template = 0x4,

        /// <summary>
        /// The role's members manage assets.
        /// </summary>
        [SRDescription("RoleFlags.AssetOfficer.Description")]
        AssetOfficer = 0x8
    }
}
