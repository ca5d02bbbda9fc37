namespace ElteLix.Updater.Core.Repositories {
    using NuGet;
    using ElteLix.Updater.Core.DataServices;
    using System.Collections.Generic;
    
    
    /// <summary>An abstraction for an installed package repository.</summary>
    public interface IInstalledPackageRepository : IServiceBasedRepository, IPackageRepository {
        
        /// <summary>Gets the metadata package for the specified package.</summary>
        /// <remarks>The package MUST be installed in order for this operation to succeed.</remarks>
        ElteLix.Updater.Core.DataServices.Package GetMetadataPackage(IPackage package);
        
        /// <summary>Initiates the download of the specified packages for execution later.</summary>
        void DownloadPackages(IEnumerable<IPackageName> packages);
        
        /// <summary>Initiates the install of the specified packages for execution later.</summary>
        void InstallPackages(IEnumerable<IPackageName> packages);
    }
}
