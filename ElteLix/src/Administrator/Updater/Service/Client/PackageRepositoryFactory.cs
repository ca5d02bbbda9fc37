namespace ElteLix.Administrator.Updater.Service.Client
{
    using NuGet;
    using ElteLix.Updater.Core.Configuration;
using ElteLix.Administrator.Updater.Service.Client.Logging;

    /// <summary>
    /// Creates package repositories for use by http clients.
    /// </summary>
    public class PackageRepositoryFactory : ElteLix.Updater.Core.Repositories.PackageRepositoryFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PackageRepositoryFactory"/> class.
        /// </summary>
        public PackageRepositoryFactory() : this(Configuration.Default)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PackageRepositoryFactory"/> class.
        /// </summary>
        /// <param name="configuration">The configuration for the package repository.</param>
        public PackageRepositoryFactory(ElteLix.Updater.Core.Configuration.Configuration configuration) : base(configuration)
        {
            this.Configuration = configuration;
        }

        /// <summary>The configuration the repositories are made from.</summary>
        public ElteLix.Updater.Core.Configuration.Configuration Configuration { get; private set; }

        public override IPackageRepository CreateRepository(string packageSource)
        {
            return new AggregateRepository(new IPackageRepository[] { new WebServiceRepository(this.Configuration.UpdaterService().Url, this.Configuration.UpdaterService().Uses64BitProgramFiles, null, new EvritroLogAdapter(this.GetType().Name)) });
        }
    }
}
