namespace ElteLix.Updater.Core.Repositories {
    using NuGet;
    using ElteLix.Updater.Core.DataServices;
    
    
    /// <summary>An abstraction for a server based package repository.</summary>
    public interface IServerPackageRepository : IServiceBasedRepository, IPackageRepository {
        
        /// <summary>Removes the specified package from the repository.</summary>
        void RemovePackage(string packageId, SemanticVersion version);
        
        /// <summary>Gets the metadata package for the specified package.</summary>
        /// <remarks>
        /// Since we are aggregating repositories some features of the underlying repo services are
        /// not always available.  This package provides access to the data services state and information
        /// for GUI's and command line interfaces to be updated for operations.
        /// </remarks>
        ElteLix.Updater.Core.DataServices.Package GetMetadataPackage(IPackage package);
    }
}
