using System.ComponentModel;
using ElteLix.Administrator.StringResources;
using System;

using System.ComponentModel;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ElteLix.Administrator.Properties;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.CustomModules
{
    [Flags]
    public enum CustomModuleBehaviourFlags
    {
        /// <summary>
        /// Indication that no special behaviour is associated with module.
        /// </summary>
        [Description(""), Browsable(false)]
        None = 0x0,

        /// <summary>
        /// Indication that silent reboot of target machine required on completion of module installation.
        /// </summary>
        [SRDescription("CustomModuleBehaviourFlags.Reboot.Description")]
        Reboot = 0x1,

        /// <summary>
        /// Indicates that the module should appear in the list of mandatory custom modules to be installation on packages.
        /// </summary>
        [Browsable(false), SRDescription("CustomModuleBehaviourFlags.Mandatory.Description")]
        Mandatory = 0x2,

        /// <summary>
        ///  Indicates that the module is hidden in the administrator and can only be controlled by the behaviour engine.
        /// </summary>
        [SRDescription("CustomModuleBehaviourFlags.HideInAdministrator.Description")]
        [Browsable(false)]
        HideInAdministrator = 0x4,

        /// <summary>
        /// Indication that client behaviour installation procedure should continue even if module fails.
        /// </summary>
        [SRDescription("CustomModuleBehaviourFlags.ContinueInstall.Description")]
        ContinueInstall = 0x8,
        
        /// <summary>
        /// Indication that a report file is required for output after the module is executed.
        /// </summary>
        [SRDescription("CustomModuleBehaviourFlags.Report.Description")]
        Report = 0x10,
        
        /// <summary>
        /// This needs to be visible in the administrator.
        /// </summary>
        [SRDescription("CustomModuleBehaviourFlags.Execute.Description")]
        Execute = 0x20
    }
}
