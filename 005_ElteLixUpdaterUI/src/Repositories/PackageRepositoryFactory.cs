using System;
using NuGet;
using ElteLix.Updater.Core.Configuration;
using ElteLix.Updater.Core.Repositories;
using Log = ElteLix.Updater.Logging.Log;

namespace ElteLix.Updater.UI.Repositories
{
    public class PackageRepositoryFactory : Core.Repositories.PackageRepositoryFactory
    {
        public PackageRepositoryFactory()
            : this(Configuration.Default)
        {
            // default to using the NuGet HttpClient implementation.
            HttpClientFactory = uri => new HttpClient(uri);
        }

        public PackageRepositoryFactory(Configuration configuration)
            : base(configuration)
        {
        }

        public override IPackageRepository CreateRepository(string packageSource)
        {
            /* building any packagesource based on the fact the distination is the packages/installed endpoint */
            var packagesInstalledSource = "https://$machine$:2350/ElteLix/Updater/packages/installed".Replace("$machine$",
                packageSource);

            var uri = new Uri(packagesInstalledSource);

            Log.Debug("Create Repository for source: {0}", packagesInstalledSource);

            // NoGet.DataServicePackageRepository has been deprecated and no longer works well in the updater scenario...
            if (uri.IsFile)
            {
                return null;
            }
                        
            return new DataServicePackageRepository<Core.Packages.DataServicePackage>(HttpClientFactory(uri));
        }
    }
}
