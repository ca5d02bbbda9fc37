/*
 * Exposes a remote updater service as a NuGet package repository, reading package lists as JSON
 * over HTTP and posting download or install requests back to it. Every query first calls
 * InstalledPackageQuery or UpdatesPackageQuery, which fetch a fresh list from the ManagedPackages
 * or UpdatablePackages endpoint. Lookups then filter that in-memory list with LINQ. State changes
 * are POSTed as JSON to UpdatablePackages, and the service's API version is read from a response
 * header. The batch download and install calls use that version to reject services at or below
 * 1.1.
 */
namespace ElteLix.Updater.Core.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Runtime.Versioning;
    using ElteLix.Administrator.Updater.Service.Client;
    using ElteLix.Updater.Logging;
    using ElteLix.Updater.Core.Packages;
    using ElteLix.Updater.Core.Repositories;
    using NuGet;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Newtonsoft.Json.Converters;
    using DataServicePackage = ElteLix.Updater.Core.Packages.DataServicePackage;

    /// <summary>
    /// Generic over the concrete package type so the JSON arrays from the service deserialize
    /// straight into T, which also carries the download URL and latest-version flags used by the
    /// lookups below.
    /// </summary>
    public class DataServicePackageRepository<T> : PackageRepositoryBase, IPackageLookup, ILatestPackageLookup, ICloneableRepository, IUpdaterServiceRepository, IServiceBasedRepository where T : DataServicePackage
    {
        /// <summary>
        /// Its Uri is the base for every endpoint built below; OriginalUri is reported as Source.
        /// </summary>
        private readonly IHttpClient _httpClient;
        /// <summary>
        /// Only stored here and handed to the copy made by Clone.
        /// </summary>
        private readonly PackageDownloader _packageDownloader;
        /// <summary>
        /// Threshold for the batch calls: a reported service version less than or equal to this
        /// makes DownloadPackages and InstallPackages throw.
        /// </summary>
        public static Version ServiceVersion11 = new Version(1, 1, 0, 0);

        /// <summary>
        /// Builds a NuGet HttpClient for the given root and falls through to the default
        /// downloader.
        /// </summary>
        public DataServicePackageRepository(Uri serviceRoot)
            : this(new NuGet.HttpClient(serviceRoot))
        {
        }

        public DataServicePackageRepository(IHttpClient client)
            : this(client, new PackageDownloader())
        {
        }

        /// <summary>
        /// Both arguments are kept as given and shared with any clone.
        /// </summary>
        public DataServicePackageRepository(IHttpClient client, PackageDownloader packageDownloader)
        {
            _httpClient = client;
            _packageDownloader = packageDownloader;
        }

        /// <summary>
        /// The url of the service
        /// </summary>
        public override string Source
        {
            get
            {
                // OriginalString keeps the URI text as it was supplied, not a normalized form.
                return _httpClient.OriginalUri.OriginalString;
            }
        }

        /// <summary>
        /// True if it supports prerelease packages.
        /// </summary>
        public override bool SupportsPrereleasePackages
        {
            get
            {
                // Fixed at false, so callers that check this flag treat the repository as
                // release-only.
                return false;
            }
        }

        /// <summary>
        /// The list of reachable packages
        /// </summary>
        public IQueryable<T> InstalledPackageQuery()
        {
            // Each call issues a new HTTP request; the returned IQueryable runs over the
            // downloaded array, not against the service.
            Trace.WriteLine("Request list of available packages", new object[0]);
            return RequestPackages(new Uri(string.Format("{0}/{1}", _httpClient.Uri, "ManagedPackages"))).AsQueryable<T>();
        }

        public IQueryable<T> UpdatesPackageQuery()
        {
            Trace.WriteLine("Request list of updatable packages", new object[0]);
            // Same request path as InstalledPackageQuery but against UpdatablePackages, so the
            // list holds only packages the service reports as updatable.
            return RequestPackages(new Uri(string.Format("{0}/{1}", _httpClient.Uri, "UpdatablePackages"))).AsQueryable<T>();
        }

        /// <summary>
        /// Gets the JSON array at requestUri, deserializes it into T[], and gives each package a
        /// download URL built from the request URI. If the error response carries an
        /// ExceptionMessage, that text replaces the transport error.
        /// </summary>
        private static IEnumerable<T> RequestPackages(Uri requestUri)
        {
            Trace.WriteLine("Requesting package list from {0}", requestUri);
            JObject jobject;
            JToken jtoken;
            try
            {
                HttpStatusCode httpStatusCode;
                // A plain GET; the response body is expected to be a JSON array of packages.
                WebRequest request = HttpWebRequest.Create(requestUri);
                return HttpHelper.HttpRequestHelper<T[]>(request, out httpStatusCode, null, (response) =>
                {
                    using (StreamReader streamReader = new StreamReader(response.GetResponseStream()))
                    {
                        // The whole body is read into memory before deserializing.
                        string s = streamReader.ReadToEnd();
                        T[] result = JsonConvert.DeserializeObject<T[]>(s); //DataServicePackage[]
                        Trace.WriteLine("{0} packages", result.Count());
                        foreach (T package in result)
                        {
                            package.DownloadUrl = new Uri(string.Format("{0}/{1}/{2}/Package", requestUri.ToString(), package.Id, package.Version));
                        }
                        return result;
                    }
                });
            }
            catch (WebException ex)
            {
                Trace.WriteLine(ex, "Web exception while requesting package list from {0}: {1}", requestUri, ex.Message);
                // Only an error with a response body can carry the service's JSON error object;
                // transport failures without a response are rethrown unchanged.
                if (ex.Response != null)
                {
                    jobject = JObject.Load(new JsonTextReader(new StreamReader(ex.Response.GetResponseStream())));
                    if (jobject.TryGetValue("ExceptionMessage", out jtoken))
                    {
                        // The original WebException stays as the inner exception, so status and
                        // response remain reachable.
                        throw new WebException(jtoken.Value<string>(), ex);
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// And enumerator of packages
        /// </summary>
        public override IQueryable<IPackage> GetPackages()
        {
            // Backed by the managed list, so repository-wide NuGet operations see installed
            // packages rather than updatable ones.
            return InstalledPackageQuery();
        }

        IQueryable<IPackage> IServiceBasedRepository.Search(string searchTerm, IEnumerable<string> targetFrameworks, bool allowPrereleaseVersions)
        {
            // Find applies the search term; the prerelease filter keeps everything when
            // allowPrereleaseVersions is true, otherwise only release versions.
            IQueryable<IPackage> query = GetPackages().Find(searchTerm).Where(p => allowPrereleaseVersions || p.IsReleaseVersion()).AsQueryable();

            // With no target frameworks given, the framework filter is skipped entirely and every
            // matching package is returned.
            if (targetFrameworks.Any())
            {
                IEnumerable<FrameworkName> frameworkNames = targetFrameworks.Select(VersionUtility.ParseFrameworkName);
                // A package passes if any framework it supports is compatible with the requested
                // set.
                query = query.Where(p => p.GetSupportedFrameworks().Any(frameworkName => VersionUtility.IsCompatible(frameworkName, frameworkNames)));
            }
            return query;
        }

        /// <summary>
        /// Determines whether a package with the given id and version exists in the repository.
        /// </summary>
        /// <param name="packageId">The package to find</param>
        /// <param name="version">The version of package to find.</param>
        bool IPackageLookup.Exists(string packageId, SemanticVersion version)
        {
            // Tries each equivalent textual form of the version in turn, because Version is
            // compared as a plain string; each attempt fetches the package list again.
            foreach (string versionString in version.GetComparableVersionStrings())
            {
                var selectedPackages = from package in InstalledPackageQuery()
                                       where package.Id == packageId && package.Version == versionString
                                       select package.Id;
                // Returns on the first form that matches, so later forms are never queried.
                if (selectedPackages.ToArray().Length > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds a package in a repository with the given package Id and version.
        /// A null value is returned if the package is stored in a repository but not the particular version that was passed.
        /// </summary>
        IPackage IPackageLookup.FindPackage(string packageId, SemanticVersion version)
        {
            // Same string-form loop as Exists, but returns the first matching package object; null
            // means no form of the version matched.
            foreach (string versionString in version.GetComparableVersionStrings())
            {
                T[] selectedPackages = (from package in InstalledPackageQuery()
                                        where package.Id == packageId && package.Version == versionString
                                        select package).ToArray();
                if (selectedPackages.Length > 0)
                {
                    return selectedPackages[0];
                }
            }
            return null;
        }

        /// <summary>
        /// Finds all packages in a repository that have a certain Id.
        /// An empty list of packages is returned if no packages with the Id are found in the repository.
        /// </summary>
        internal static IEnumerable<IPackage> FindPackagesByIdCore(IPackageRepository repository, string packageId)
        {
            // A culture-aware repository lowercases the requested id with its own culture;
            // otherwise the current culture is used. The package ids on the other side are always
            // lowercased with the current culture.
            var cultureAwareRepository = repository as ICultureAwareRepository;
            if (cultureAwareRepository != null)
            {
                packageId = packageId.ToLower(cultureAwareRepository.Culture);
            }
            else
            {
                packageId = packageId.ToLower();
            }

            var selectedPackages = from package in repository.GetPackages()
                                   where package.Id.ToLower() == packageId
                                   orderby package.Id
                                   select package;
            // Materialized with ToList so the caller gets a fixed result, an empty list when
            // nothing matches.
            return selectedPackages.ToList();
        }

        /// <summary>
        /// Finds all packages in a repository that have a certain Id.
        /// An empty list of packages is returned if no packages with the Id are found in the repository.
        /// </summary>
        IEnumerable<IPackage> IPackageLookup.FindPackagesById(string packageId)
        {
            try
            {
                // Matches ids without regard to case by lowercasing both sides, then sorts by id.
                var selectedPackages = from package in GetPackages()
                                       where package.Id.ToLower() == packageId.ToLower()
                                       orderby package.Id
                                       select package;
                return selectedPackages.ToList();
            }
            catch (Exception exception)
            {
                // Any failure, from HTTP or parsing, is wrapped with the service URI so the
                // message points at the endpoint that was tried.
                string message = string.Format("Failed to get list of packages from `{0}`. Check that ElteLix.Updater.Service is installed and running and is available at that URI. Error: ({1})", _httpClient.Uri, exception.Message);
                throw new PackageRepositoryException(message, exception);
            }
        }

        IEnumerable<IPackage> IServiceBasedRepository.GetUpdates(IEnumerable<IPackageName> packages, bool includePrerelease, bool includeAllVersions, IEnumerable<FrameworkName> targetFrameworks, IEnumerable<IVersionSpec> versionConstraints)
        {
            // Returns the service's full updatable list; the package names, prerelease flag,
            // frameworks and version constraints passed in are not used for filtering.
            return UpdatesPackageQuery();
        }

        IPackageRepository ICloneableRepository.Clone()
        {
            // The clone shares this instance's HTTP client and downloader rather than creating new
            // ones.
            return new DataServicePackageRepository<T>(_httpClient, _packageDownloader);
        }

        bool ILatestPackageLookup.TryFindLatestPackageById(string id, out SemanticVersion latestVersion)
        {
            latestVersion = null;
            // Relies on the service's IsLatestVersion flag rather than comparing versions locally.
            var latestPackages = from package in this.InstalledPackageQuery()
                                 where package.Id == id && package.IsLatestVersion == true
                                 select new { id = package.Id, version = package.Version };
            var list = latestPackages.ToList();
            // If several entries carry the flag, the first in service order wins.
            var latest = list.FirstOrDefault();
            if (latest != null)
            {
                // The version string is parsed into a SemanticVersion here, so a string it cannot
                // parse throws instead of returning false.
                latestVersion = new SemanticVersion(latest.version);
                return true;
            }
            return false;
        }

        bool ILatestPackageLookup.TryFindLatestPackageById(string id, bool includePrerelease, out IPackage package)
        {
            T t;
            var installedPackageQuery = this.InstalledPackageQuery();
            // Without prerelease the flag checked is IsLatestVersion; with it,
            // IsAbsoluteLatestVersion. The descending sort then compares Version as a string.
            if (!includePrerelease)
            {
                t = installedPackageQuery.Where(p => p.Id == id && p.IsLatestVersion == true).OrderByDescending(p => p.Version).FirstOrDefault();
            }
            else
            {
                t = installedPackageQuery.Where(p => p.Id == id && p.IsAbsoluteLatestVersion == true).OrderByDescending(p => p.Version).FirstOrDefault();
            }
            package = t;
            // Success is reported only when a package was found; package is null otherwise.
            return package != null;
        }

        #region IUpdaterServiceRepository Members

        Uri IUpdaterServiceRepository.Uri
        {
            // The raw service base URI, used to build every endpoint in this region.
            get { return _httpClient.Uri; }
        }

        void IUpdaterServiceRepository.DownloadPackages(IEnumerable<IPackageName> packages)
        {
            // Batch requests are POSTed to the same UpdatablePackages endpoint used for listing
            // updates.
            Uri uri = new Uri(string.Format("{0}/{1}", _httpClient.Uri, "UpdatablePackages"));
            BatchPackageStateChange batchPackageStateChange = new BatchPackageStateChange();
            batchPackageStateChange.State = PackageStateChangeAction.Download;
            BatchPackageStateChange packageStateChange = batchPackageStateChange;
            // Each package becomes an id plus a version string, so the service receives the
            // textual form of the SemanticVersion.
            packageStateChange.Packages = (from package in packages select new PackageIdVersion() { Id = package.Id, Version = package.Version.ToString() }).ToList();
            var version = ExecutePackageStateChange(uri, packageStateChange);
            if (version <= DataServicePackageRepository<T>.ServiceVersion11)
            {
                throw new PackageRepositoryException(Messages.PackageManager_Updater_DownloadOldService_Operation_Failed, _httpClient.Uri, new UriFormatException(Messages.PackageManager_Updater_DownloadOldService_Url_Not_Supporting_Library_Installation));
            }
        }

        void IUpdaterServiceRepository.InstallPackages(IEnumerable<IPackageName> packages)
        {
            // Mirrors DownloadPackages with the Install action; the same version check follows the
            // POST.
            Uri uri = new Uri(string.Format("{0}/{1}", _httpClient.Uri, "UpdatablePackages"));
            BatchPackageStateChange batchPackageStateChange = new BatchPackageStateChange();
            batchPackageStateChange.State = PackageStateChangeAction.Install;
            BatchPackageStateChange packageStateChange = batchPackageStateChange;
            packageStateChange.Packages = (from package in packages select new PackageIdVersion() { Id = package.Id, Version = package.Version.ToString() }).ToList();
            var version = ExecutePackageStateChange(uri, packageStateChange);
            if (version <= DataServicePackageRepository<T>.ServiceVersion11)
            {
                throw new PackageRepositoryException(Messages.PackageManager_Updater_InstallOldService_Operation_Failed, _httpClient.Uri, new UriFormatException(Messages.PackageManager_Updater_InstallOldService_Url_Not_Supporting_Library_Installation));
            }
        }

        /// <summary>
        /// Forwards through the interface so both overloads share one implementation.
        /// </summary>
        void IUpdaterServiceRepository.Download(IPackageName package)
        {
            ((IUpdaterServiceRepository)this).Download(package.Id, package.Version);
        }

        void IUpdaterServiceRepository.Download(string packageId, SemanticVersion version)
        {
            Uri uri = new Uri(string.Format("{0}/{1}", _httpClient.Uri, "UpdatablePackages"));
            var ps = new PackageStateChange
            {
                Id = packageId,
                Version = version.ToString(),
                State = PackageStateChangeAction.Download
            };
            // Unlike the batch form, the returned service version is not checked, so no
            // old-service error is raised here.
            var version2 = ExecutePackageStateChange(uri, ps);
        }

        void IUpdaterServiceRepository.Install(IPackageName package)
        {
            ((IUpdaterServiceRepository)this).Install(package.Id, package.Version);
        }

        /// <summary>
        /// Single-package install; like the single download, it posts one PackageStateChange and
        /// discards the returned version.
        /// </summary>
        void IUpdaterServiceRepository.Install(string packageId, SemanticVersion version)
        {
            Uri uri = new Uri(string.Format("{0}/{1}", _httpClient.Uri, "UpdatablePackages"));
            var ps = new PackageStateChange
            {
                Id = packageId,
                Version = version.ToString(),
                State = PackageStateChangeAction.Install
            };
            var version2 = ExecutePackageStateChange(uri, ps);
        }


        Version IUpdaterServiceRepository.GetServiceVersion()
        {
            // The version is read from the response headers of this endpoint, not from its body.
            Uri uri = new Uri(string.Format("{0}/{1}", _httpClient.Uri, "ManagedPackages/ServiceVersion"));
            try
            {
                var request = HttpWebRequest.Create(uri);
                request.ContentType = "application/json";
                using (var response = request.GetResponse())
                {
                    return this.GetServiceVersionFromHeaders(response.Headers);
                }
            }
            catch (WebException ex2)
            {
                using (var response = ex2.Response)
                {
                    if (response != null)
                    {
                        return this.GetServiceVersionFromHeaders(response.Headers);
                    }
                }
            }
            catch (Exception ex)
            {
                // Other failures are only traced, and the default version is returned.
                Trace.WriteLine(ex, "Cannot get the service version for DataServicePackageRepository for URI {0}", uri.ToString());
            }
            return new Version(0, 9, 0, 0);
        }

        private Version GetServiceVersionFromHeaders(WebHeaderCollection headers)
        {
            if (headers == null)
            {
                return new Version(0, 9, 0, 0);
            }
            string[] values = headers.GetValues("X-ElteLix-Updater-API");
            if (values != null && values.Any<string>())
            {
                return new Version(values.First<string>());
            }
            return new Version(0, 9, 0, 0);
        }

        /// <summary>
        /// POSTs one state change as JSON and returns the service version from the reply headers.
        /// An HTTP error that has a response returns its header version instead of throwing.
        /// </summary>
        private Version ExecutePackageStateChange(Uri requestUri, PackageStateChange packageStateChange)
        {
            try
            {
                var request = HttpWebRequest.Create(requestUri);
                request.ContentType = "application/json";
                request.Method = "POST";
                HttpStatusCode httpStatusCode;
                var version = ElteLix.Administrator.Updater.Service.Client.HttpHelper.HttpRequestHelper<Version>(request, out httpStatusCode, (stream) =>
                {
                    StreamWriter streamWriter = new StreamWriter(stream);
                    // StringEnumConverter writes the action by name, such as "Download", rather
                    // than its number.
                    var json = JsonConvert.SerializeObject(packageStateChange, new JsonSerializerSettings() { Converters = new JsonConverter[] { new StringEnumConverter() } });
                    streamWriter.Write(json);
                    streamWriter.Flush();
                }, (response) => GetServiceVersionFromHeaders(response.Headers));
                // Any status other than 200 or 202 throws, and the catch below rethrows it because
                // it carries no response.
                if (httpStatusCode != HttpStatusCode.OK && httpStatusCode != HttpStatusCode.Accepted)
                {
                    throw new WebException("Error executing package state change on remote library service. " + httpStatusCode);
                }
                return version;
            }
            catch (WebException ex)
            {
                using (var response = ex.Response)
                {
                    if (response != null)
                    {
                        // The error is absorbed here, so the caller sees only the version, and the
                        // batch calls then fail only if that version is 1.1 or lower.
                        return this.GetServiceVersionFromHeaders(response.Headers);
                    }
                }
                throw;
            }
        }

        #endregion

    }
}
