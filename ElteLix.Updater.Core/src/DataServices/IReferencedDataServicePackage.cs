namespace ElteLix.Updater.Core.DataServices {
    using NuGet;
    using ElteLix.Updater.Core.Install;
    using ElteLix.Updater.Core.Repositories;
    using System;
    
    
    /// <summary>Represents a data service package with its processing state attached.</summary>
    public interface IReferencedDataServicePackage : IPackage, IPackageMetadata, IPackageName, IServerPackageMetadata {
        
        /// <summary>Gets the URL the package is downloaded from.</summary>
        Uri DownloadUrl {
            get;
        }
        
        /// <summary>Gets the time the package was installed, if any.</summary>
        DateTimeOffset? Installed {
            get;
        }
        
        /// <summary>Gets the time the package was downloaded, if any.</summary>
        DateTimeOffset? Downloaded {
            get;
        }
        
        /// <summary>The state of the package being processed.</summary>
        PackageTaskState State {
            get;
            set;
        }
        
        /// <summary>Gets or sets the result of the package install.</summary>
        PackageInstallResult InstallResult {
            get;
            set;
        }
    }
}
