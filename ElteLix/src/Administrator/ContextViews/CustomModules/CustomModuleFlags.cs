/*
 * Bit flags for a custom module; bit 0x01 is not assigned.
 */
using System;
using System.ComponentModel;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.CustomModules
{
    [Flags]
    public enum CustomModuleFlags
    {
        [SRDescription("CustomModuleFlags.IncludeInAllPackages.Description")]
        IncludeInAllPackages = 0x02,


        /// <summary>
        /// HideInAdministrator is marked Browsable(false) and has no localized description, unlike
        /// IncludeInAllPackages.
        /// </summary>
        [Browsable(false)]
        HideInAdministrator = 0x04
    }
}
