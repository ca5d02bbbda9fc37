namespace ElteLix.Updater.Core.Repositories {
    using NuGet;
    using System;
    using System.Collections.Generic;
    
    
    /// <summary>Defines the ElteLix Updater Service repository API.</summary>
    public interface IUpdaterServiceRepository : IServiceBasedRepository, IPackageRepository {
        
        /// <summary>Gets the endpoint URI for this repository.</summary>
        Uri Uri {
            get;
        }
        
        /// <summary>Initiates the download of the specified packages for later execution.</summary>
        void DownloadPackages(IEnumerable<IPackageName> packages);
        
        /// <summary>Initiates the install of the specified packages for later execution.</summary>
        void InstallPackages(IEnumerable<IPackageName> packages);
        
        /// <summary>Initiates the download of the specified package for later execution.</summary>
        void Download(IPackageName package);
        
        /// <summary>Initiates the download of the specified package for later execution.</summary>
        void Download(string packageId, SemanticVersion version);
        
        /// <summary>Initiates the install of the specified package for later execution.</summary>
        void Install(IPackageName package);
        
        /// <summary>Initiates the install of the specified package for later execution.</summary>
        void Install(string packageId, SemanticVersion version);
        
        /// <summary>Gets the version of the webservice.</summary>
        Version GetServiceVersion();
    }
    
    /// <summary>Represents the possible states of a task.</summary>
    public enum PackageTaskState : int {
        
        /// <summary>The undefined state.</summary>
        Undefined = 0x00000000,
        
        /// <summary>Tasks staged.</summary>
        Available = 0x00000001,
        
        /// <summary>Pending for download.</summary>
        DownloadPending = 0x00000002,
        
        /// <summary>Downloading.</summary>
        Downloading = 0x00000003,
        
        /// <summary>Package has been downloaded.</summary>
        Downloaded = 0x00000004,
        
        /// <summary>Pending for installation.</summary>
        InstallPending = 0x00000005,
        
        /// <summary>Intallation in progress.</summary>
        Installing = 0x00000006,
        
        /// <summary>Installation has failed.</summary>
        InstallFailed = 0x00000007,
        
        /// <summary>Package has been installed.</summary>
        Installed = 0x00000008,
        
        /// <summary>Pending for restore to previosu state.</summary>
        RestorePending = 0x00000009,
        
        /// <summary>Restoring package back to previous state.</summary>
        Restoring = 0x0000000A,
        
        /// <summary>Package has been restored.</summary>
        Restored = 0x0000000B,
        
        /// <summary>Pending for installation over an installed version.</summary>
        UpdatePending = 0x0000000C,
        
        /// <summary>Ready to be downloaded.</summary>
        DownloadIsReady = 0x0000000D,
        
        /// <summary>Downloaded and ready to be installed.</summary>
        InstallIsReady = 0x0000000E,
        
        /// <summary>This version is installed already.</summary>
        AlreadyInstalled = 0x0000000F,
        
        /// <summary>No task.</summary>
        None = 0x00000010,
        
        /// <summary>Updating.</summary>
        Updating = 0x00000011,
        
        /// <summary>Submitting the request.</summary>
        Submitting = 0x00000012,
        
        /// <summary>Publishing.</summary>
        Publishing = 0x00000013,
        
        /// <summary>Indexing.</summary>
        Indexing = 0x00000014,
        
        /// <summary>Promoting.</summary>
        Promoting = 0x00000015,
        
        /// <summary>Waiting for a request.</summary>
        Pending = 0x00000016,
        
        /// <summary>The request has completed.</summary>
        Completed = 0x00000017,
        
        /// <summary>The request is in progress.</summary>
        InProgress = 0x00000018,
    }
}
