namespace ElteLix.Updater.Core.Install {
    using Newtonsoft.Json;
    using NuGet;
    using ElteLix.Updater.Core;
    using System;
    
    
    /// <summary>
    /// The list of available states for <see cref="PackageInstallResult.Status"/>.
    /// </summary>
    public enum PackageInstallResultState {
        
        /// <summary>Unknown package error.</summary>
        Unknown = 0x00000000,
        
        /// <summary>Install of package failed.</summary>
        Failed = 0x00000001,
        
        /// <summary>Install of package was successful.</summary>
        [System.ObsoleteAttribute("Successful package installs should NOT result in a result file.")]
        Succeeded = 0x00000002,
    }
}
