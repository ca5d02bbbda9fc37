namespace ElteLix.Administrator.Updater.Service.Client
{
    using System;
    using NuGet;
    using ElteLix.Updater.Core.Repositories;
    using ElteLix.Updater.Logging;
    using ElteLix.Updater.Logging.Adapters;

    /// <summary>The repository of the updater service at the configured address, logging through the given adapter.</summary>
    public class WebServiceRepository : DataServicePackageRepository<ElteLix.Updater.Core.Packages.DataServicePackage>
    {
        public WebServiceRepository(string url, bool uses64BitProgramFiles, PackageDownloader packageDownloader, BaseLogAdapter logAdapter)
            : base(new HttpClient(new Uri(url)), packageDownloader ?? new PackageDownloader())
        {
            Uses64BitProgramFiles = uses64BitProgramFiles;
            if (logAdapter != null)
            {
                LogManager.Instance.RegisterLogger(logAdapter.SourceName, logAdapter);
            }
        }

        /// <summary>Whether the service is installed under the 64-bit program files folder.</summary>
        public bool Uses64BitProgramFiles { get; private set; }
    }
}
