/*
 * Fans package operations out to every member repository of a NuGet aggregate that also implements
 * the updater service interface. Each public operation logs its request and then hands a
 * per-repository lambda to ExecuteActionOnRepositories, which starts one task per selected
 * repository, waits for them all, and then either rethrows or logs failures depending on
 * IgnoreFailingRepositories. The "For" variants restrict the work to a given repository list, and
 * the package-list variants also send each repository only the packages whose download URL lies
 * under that repository's Uri.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NuGet;
using ElteLix.Updater.Core.DataServices;
using ElteLix.Updater.Logging;

namespace ElteLix.Updater.Core.Repositories
{
    public class AggregateRepository : NuGet.AggregateRepository, IUpdaterServiceAggregateRepository
    {
        public AggregateRepository(IEnumerable<IPackageRepository> repositories)
            : base(repositories)
        {
        }

        public AggregateRepository(IPackageRepositoryFactory repositoryFactory, IEnumerable<string> packageSources, bool ignoreFailingRepositories)
            : base(repositoryFactory, packageSources, ignoreFailingRepositories)
        {
        }

        /// <summary>
        /// The aggregate has no single address of its own, so this always returns null.
        /// </summary>
        public Uri Uri
        {
            get { return null; }
        }

        /// <summary>
        /// Null or empty input does nothing, and a single package goes through Download so it gets
        /// the single-package call on each repository. Only two or more packages reach the
        /// repositories as one batch.
        /// </summary>
        public void DownloadPackages(IEnumerable<IPackageName> packages)
        {
            if (packages == null) return;
            if (!packages.Any()) return;
            if (packages.Count() == 1)
            {
                Download(packages.FirstOrDefault());
                return;
            }
            Log.Debug("(AggregateRepository.DownloadPackages) package(s) {0} : {1}",
                         packages.Count(),
                         string.Join(",", packages.Select(package => string.Format("[{0}]", package.GetFullName()))));
            ExecuteActionOnRepositories("Download", repository =>
            {
                if (repository != null) repository.DownloadPackages(packages);
            });
        }

        public void InstallPackages(IEnumerable<IPackageName> packages)
        {
            if (packages == null) return;
            if (!packages.Any()) return;
            if (packages.Count() == 1)
            {
                Install(packages.FirstOrDefault());
                return;
            }
            Log.Debug("(AggregateRepository.InstallPackages) package(s) {0} : {1}",
                         packages.Count(),
                         string.Join(",", packages.Select(package => string.Format("[{0}]", package.GetFullName()))));
            ExecuteActionOnRepositories("Install", repository =>
            {
                if (repository != null) repository.InstallPackages(packages);
            });
        }

        public void Download(IPackageName package)
        {
            Download(package.Id, package.Version);
        }

        public void Download(string packageId, SemanticVersion version)
        {
            Log.Debug("(AggregateRepository.Download) package {0} {1}", packageId, version.ToString());
            ExecuteActionOnRepositories("Download", repository =>
            {
                if (repository != null) repository.Download(packageId, version);
            });
        }

        public void Install(IPackageName package)
        {
            Install(package.Id, package.Version);
        }

        public void Install(string packageId, SemanticVersion version)
        {
            Log.Debug("(AggregateRepository.Install) package {0} {1}", packageId, version.ToString());
            ExecuteActionOnRepositories("Install", repository =>
            {
                if (repository != null) repository.Install(packageId, version);
            });
        }

        /// <summary>
        /// Queries every repository concurrently and returns the lowest version reported, e.g. 2.1
        /// and 1.5 give 1.5.
        /// </summary>
        public Version GetServiceVersion()
        {
            // A ConcurrentBag is used because the lambda below runs on several thread-pool tasks
            // at once.
            var versions = new ConcurrentBag<Version>();
            Log.Debug("(AggregateRepository.GetServiceVersion)");
            ExecuteActionOnRepositories("ServiceVersion", repository =>
            {
                if (repository != null) versions.Add(repository.GetServiceVersion());
            });
            // A repository whose call faulted, or that is not an updater service repository, adds
            // nothing. If the bag ends up empty, Min over this reference type returns null rather
            // than throwing.
            return versions.Min(version => version);
        }

        /// <summary>
        /// The predicate selects which base Repositories take part, and with no predicate all of
        /// them do. Every selected repository gets its own task, even one that is not an
        /// IUpdaterServiceRepository. In that case the action receives null, which is why every
        /// caller's lambda checks for null.
        /// </summary>
        protected virtual void ExecuteActionOnRepositories(string actionName, Action<IUpdaterServiceRepository> action, Func<IPackageRepository, bool> repositoryPredicate = null)
        {
            repositoryPredicate = repositoryPredicate ?? (repository => true);
            var executions = Repositories.Where(repositoryPredicate).Select(repository =>
            {
                var localRepository = repository as IUpdaterServiceRepository;
                Log.Debug("(AggregateRepository.ExecuteActionOnRepositories) repository '{0}'",
                             (localRepository == null) ? "Unable to deterine source" : localRepository.Uri.OriginalString);
                // The repository is passed as task state so that AsyncState can identify it later
                // when a fault is logged.
                return Task.Factory.StartNew(state => action(state as IUpdaterServiceRepository), repository);
            })
            .ToArray();
            try
            {
                // WaitAll waits for all tasks to finish even when some fail, and then throws one
                // AggregateException that holds their faults.
                Task.WaitAll(executions);
            }
            catch (AggregateException)
            {
                // When failures are not ignored, the exception propagates and the logging loop
                // below never runs.
                if (!IgnoreFailingRepositories) throw;
            }
            // This is reached only when no task faulted or when failures are ignored, so each
            // faulted repository is logged once with its exception.
            foreach (var task in executions.Where(task => task.IsFaulted))
            {
                LogRepository(task.AsyncState as IPackageRepository, task.Exception);
            }
        }

        /// <summary>
        /// Exposes the base class's repository failure logging through a public method.
        /// </summary>
        public void LogRepository(IPackageRepository repository, Exception exception)
        {
            base.LogRepository(repository, exception);
        }

        /// <summary>
        /// An empty repository list means every repository takes part. Otherwise only repositories
        /// contained in the list are used, compared by Contains. Unlike DownloadPackages, there is
        /// no null, empty or single-package shortcut here.
        /// </summary>
        public void DownloadPackagesFor(IEnumerable<IPackageName> packages, IList<IPackageRepository> repositores)
        {
            Log.Debug("(AggregateRepository.DownloadPackagesFor) package(s) {0} : {1}",
                         packages.Count(),
                         string.Join(",", packages.Select(package => string.Format("[{0}]", package.GetFullName()))));
            ExecuteActionOnRepositories("Download", repository =>
            {
                if (repository != null)
                {
                    // Keeps only packages of type IReferencedDataServicePackage whose DownloadUrl
                    // begins with this repository's Uri, ignoring case, so each feed downloads
                    // just its own packages. Packages of any other type are silently dropped, and
                    // a repository with no matches gets an empty list.
                    var filteredPackages = packages.OfType<IReferencedDataServicePackage>().Where(package => package.DownloadUrl.OriginalString.StartsWith(repository.Uri.OriginalString, StringComparison.OrdinalIgnoreCase)).ToList();
                    Log.Debug("(AggregateRepository.DownloadPackagesFor) '{0}', package(s) {1} : {2}",
                                 repository.Uri.OriginalString,
                                 filteredPackages.Count(),
                                 string.Join(",", filteredPackages.Select(package => string.Format("[{0}]", package.GetFullName()))));
                    repository.DownloadPackages(filteredPackages);
                }
            },
            repository => repositores.IsEmpty() || repositores.Contains(repository));
        }
        

        /// <summary>
        /// Uses the same repository selection as DownloadPackagesFor, with an empty list meaning
        /// all repositories.
        /// </summary>
        public void InstallPackagesFor(IEnumerable<IPackageName> packages, IList<IPackageRepository> repositores)
        {
            Log.Debug("(AggregateRepository.InstallPackagesFor) package(s) {0} : {1}",
                         packages.Count(),
                         string.Join(",", packages.Select(package => string.Format("[{0}]", package.GetFullName()))));
            ExecuteActionOnRepositories("Install", repository =>
            {
                if (repository != null)
                {
                    // This applies the same case-insensitive URL-prefix filter as in
                    // DownloadPackagesFor, so each repository installs only the packages it
                    // serves.
                    var filteredPackages = packages.OfType<IReferencedDataServicePackage>().Where(package => package.DownloadUrl.OriginalString.StartsWith(repository.Uri.OriginalString, StringComparison.OrdinalIgnoreCase)).ToList();
                    Log.Debug("(AggregateRepository.InstallPackagesFor) '{0}', package(s) {1} : {2}",
                                 repository.Uri.OriginalString,
                                 filteredPackages.Count(),
                                 string.Join(",", filteredPackages.Select(package => string.Format("[{0}]", package.GetFullName()))));
                    repository.InstallPackages(filteredPackages);
                }
            },
            repository => repositores.IsEmpty() || repositores.Contains(repository));
        }

        /// <summary>
        /// Unlike DownloadPackagesFor, the package is not filtered by URL, so every selected
        /// repository is asked to download it.
        /// </summary>
        public void DownloadFor(IPackageName package, IList<IPackageRepository> repositores)
        {
            Log.Debug("(AggregateRepository.DownloadFor) package {0}", package.GetFullName());
            ExecuteActionOnRepositories("Download", repository =>
            {
                if (repository != null) repository.Download(package.Id, package.Version);
            },
            repository => repositores.IsEmpty() || repositores.Contains(repository));
        }

        /// <summary>
        /// Every selected repository is asked to install the package, and an empty list selects
        /// them all.
        /// </summary>
        public void InstallFor(IPackageName package, IList<IPackageRepository> repositores)
        {
            Log.Debug("(AggregateRepository.InstallFor) package {0}", package.GetFullName());
            ExecuteActionOnRepositories("Install", repository =>
            {
                if (repository != null) repository.Install(package.Id, package.Version);
            }, 
            repository => repositores.IsEmpty() || repositores.Contains(repository));
        }

        /// <summary>
        /// Explicit interface implementation that exposes the base class's Repositories collection
        /// to interface callers.
        /// </summary>
        IEnumerable<IPackageRepository> IUpdaterServiceAggregateRepository.Repositories
        {
            get { return Repositories; }
        }
    }
}
