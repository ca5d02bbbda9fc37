namespace ElteLix.Updater.Core.Repositories {
    using NuGet;
    using ElteLix.Updater.Core;
    using ElteLix.Updater.Core.Configuration;
    using System.Collections.Generic;
    
    
    /// <summary>Exposes an aggregate repository that encompasses multiple package repositories together.</summary>
    public interface IUpdaterServiceAggregateRepository : IUpdaterServiceRepository, IServiceBasedRepository, IPackageRepository {
        
        /// <summary>Gets the repositories contained within this repository.</summary>
        IEnumerable<IPackageRepository> Repositories {
            get;
        }
        
        /// <summary>
        /// Initiates the download of the specified packages for later execution.
        /// </summary>
        void DownloadPackagesFor(IEnumerable<IPackageName> packages, IList<IPackageRepository> repositores);
        
        /// <summary>
        /// Initiates the install of the specified packages for later execution.
        /// </summary>
        void InstallPackagesFor(IEnumerable<IPackageName> packages, IList<IPackageRepository> repositores);
        
        /// <summary>
        /// Initiates the download of the specified package for later execution.
        /// </summary>
        void DownloadFor(IPackageName package, IList<IPackageRepository> repositores);
        
        /// <summary>
        /// Initiates the install of the specified package for later execution.
        /// </summary>
        void InstallFor(IPackageName package, IList<IPackageRepository> repositores);
    }
}
