/*
 * Repository helpers that find the newest version of a package id, resolve a package's dependency
 * closure, and plan install operations. GetLastestPackageVersion first tries the repository's own
 * ILatestPackageLookup. For an AggregateRepository it fans out to each member in parallel through
 * GetLatestVersionPackageByIdFromAggregateRepository, which calls back into
 * GetLastestPackageVersion per child. In all other cases it sorts every version itself. Operation
 * planning is handed to NuGet's UpdateWalker, configured from IPackageCommandOptions.
 */
namespace ElteLix.Updater.Core.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Versioning;
    using System.Threading.Tasks;

    using ElteLix.Updater.Core.Command.Options;
    using ElteLix.Updater.Core.Logging;

    using NuGet;

    public static class PackageRepositoryExtensions
    {
        /// <summary>
        /// In the fallback path versions are sorted newest first and prerelease versions are
        /// filtered out unless allowed, e.g. 1.0 and 2.0-beta with prerelease disallowed return
        /// 1.0; null when nothing matches.
        /// </summary>
        public static IPackage GetLastestPackageVersion(this IPackageRepository repo, string id, bool allowPrereleaseVersions)
        {
            IPackage result;
            var p = repo as ILatestPackageLookup;
            if ((p != null) && p.TryFindLatestPackageById(id, allowPrereleaseVersions, out result))
                return result;

            var aggregateRepo = repo as AggregateRepository;
            if (aggregateRepo != null)
            {
                return aggregateRepo.GetLatestVersionPackageByIdFromAggregateRepository(id, allowPrereleaseVersions);
            }


            IEnumerable<IPackage> packageVersions = from v in repo.FindPackagesById(id)
                                  orderby v.Version descending
                                  select v;

            if (!allowPrereleaseVersions)
            {
                packageVersions = packageVersions.Where(v => v.IsReleaseVersion());
            }

            result = packageVersions.FirstOrDefault();

            return result;
        }

        /// <summary>
        /// Each child repository is queried on its own task with the repository as AsyncState, so a
        /// failure can be attributed when logged.
        /// </summary>
        public static IPackage GetLatestVersionPackageByIdFromAggregateRepository(this AggregateRepository repo, string id, bool allowPrereleaseVersions)
        {
            // Results aren't guaranteed to be in order of the repo that they were requested from
            // So just collect them all and find the max manually.
            var tasks = (from p in repo.Repositories
                         select Task.Factory.StartNew((object state) => GetLastestPackageVersion(p, id, allowPrereleaseVersions), p)).ToArray();
            try
            {
                Task.WaitAll(tasks);
            }
            catch (AggregateException)
            {
                // When failing repositories are not ignored, any child failure rethrows the
                // AggregateException; otherwise faulted tasks are logged below and skipped.
                if (!repo.IgnoreFailingRepositories)
                {
                    throw;
                }
            }

            var items = new List<IPackage>();

            foreach (var task in tasks)
            {
                if (task.IsFaulted)
                {
                    repo.LogRepository((IPackageRepository)task.AsyncState, task.Exception);
                }
                else if (task.Result != null)
                {
                    items.Add(task.Result);
                }
            }

            // The highest version among the non-null child results wins, or null if none returned
            // a package.
            return items
                .OrderByDescending(v => v.Version)
                .FirstOrDefault();
        }

        /// <summary>
        /// Walks dependencies depth-first, adding each resolved dependency and then its own
        /// dependencies, and collapses the combined list with AsCollapsed.
        /// </summary>
        public static IList<IPackage> GetCompatiblePackageDependencies(this IPackageRepository repository, IPackage package, bool prerelease, DependencyVersion dependencyVersion)
        {
            var dependencies = new List<IPackage>();
            var constraintProvider = new DefaultConstraintProvider();
            foreach (var dependency in package.GetCompatiblePackageDependencies(null))
            {
                var dependentPackage = repository.ResolveDependency(dependency, constraintProvider, prerelease, preferListedPackages: true, dependencyVersion: dependencyVersion);
                dependencies.Add(dependentPackage);
                dependencies.AddRange(repository.GetCompatiblePackageDependencies(dependentPackage, prerelease, dependencyVersion));
            }

            return dependencies.AsCollapsed().ToList();
        }

        /// <summary>
        /// Keeps only the Install actions from the full operation plan.
        /// </summary>
        public static IEnumerable<PackageOperation> GetPackageInstallOperations(this IPackageRepository localRepository, IPackageRepository sourceRepository, IPackage package, IPackageCommandOptions options, ILogger logger = null)
        {
            return localRepository.GetPackageOperations(sourceRepository, package, options, operation => (operation.Action == PackageAction.Install), logger);
        }

        public static IEnumerable<PackageOperation> GetPackageOperations(this IPackageRepository localRepository, IPackageRepository sourceRepository, IPackage package, IPackageCommandOptions options, Func<PackageOperation, bool> packageOperationFilter, ILogger logger = null)
        {
            // A null filter keeps every operation and a null logger falls back to
            // NuGetLoggingAdaptor.Instance.
            packageOperationFilter = packageOperationFilter ?? (operation => true);
            logger = logger ?? NuGetLoggingAdaptor.Instance;
            // Dependencies are followed unless IgnoreDependenices is set, and prerelease and
            // dependency-version behaviour come from the options; ToArray runs the resolution
            // immediately.
            var walker = new UpdateWalker(localRepository, sourceRepository, new DependentsWalker(localRepository, null), NullConstraintProvider.Instance, null, logger, !options.IgnoreDependenices, options.PreRelease) { DependencyVersion = options.DependencyVersion };
            return walker.ResolveOperations(package).Where(packageOperationFilter).ToArray();
        }
    }
}
