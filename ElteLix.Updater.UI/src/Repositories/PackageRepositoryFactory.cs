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

        private readonly Configuration _configuration;

        public PackageRepositoryFactory(Configuration configuration)
            : base(configuration)
        {
            _configuration = configuration;
        }

        public override IPackageRepository CreateRepository(string packageSource)
        {
            /* building any packagesource based on the fact the distination is the packages/installed endpoint */
            /* the host address of the settings (https://localhost:2350/ElteLix/Updater/ by default) with the machine as its host */
            var packagesInstalledSource = new Uri(new UriBuilder(_configuration.HostAddress) { Host = packageSource }.Uri, "packages/installed").ToString();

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
