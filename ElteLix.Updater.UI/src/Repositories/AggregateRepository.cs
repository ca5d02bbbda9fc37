/*
 * Extends the core aggregate repository so each query or action runs against every child
 * repository in parallel, one task per repository, and per-repository failures are kept instead of
 * lost. Before a repository is called, any stored failure for the same action and repository is
 * removed. After all tasks finish, each faulted task is logged and its PackageRepositoryException
 * is stored in Exceptions under an "action:uri" key. Results from successful repositories are
 * merged, de-duplicated by Id and version, and sorted. IgnoreFailingRepositories decides whether a
 * failure also propagates to the caller.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Versioning;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using NuGet;
using ElteLix.Updater.Core;
using ElteLix.Updater.Core.Extensions;
using ElteLix.Updater.Core.Packages;
using ElteLix.Updater.Core.Repositories;

namespace ElteLix.Updater.UI.Repositories
{
    public class AggregateRepository : Core.Repositories.AggregateRepository, IServiceBasedRepository, IPackageRepository
    {
        public AggregateRepository(IPackageRepositoryFactory repositoryFactory, IEnumerable<string> packageSources, bool ignoreFailingRepositories)
            : base(repositoryFactory, packageSources, ignoreFailingRepositories)
        {
            RepositoryFactory = repositoryFactory;
            // A concurrent dictionary is needed because the per-repository tasks remove entries
            // while running on thread-pool threads.
            Exceptions = new ConcurrentDictionary<string, PackageRepositoryException>();
        }

        internal IPackageRepositoryFactory RepositoryFactory { get; set;}

        /// <summary>
        /// Holds at most one exception per key, so a repeated failure of the same action on the
        /// same repository replaces the earlier one.
        /// </summary>
        public ConcurrentDictionary<string, PackageRepositoryException> Exceptions { get; set; }

        public void ClearPackageRepositoryExceptions()
        {
            Exceptions.Clear();
        }

        protected void AddPackageRepositoryException(PackageRepositoryException exception)
        {
            // check for a exception need to add.
            if (ReferenceEquals(null, exception))
            {   // if not, bail now, no need to tap the server.
                // Callers pass InnerException through an as-cast, which yields null when the inner
                // exception is of another type; such a failure is then only logged, not stored.
                return;
            }

            // Both the add and the update delegate return the new exception, so the latest failure
            // for a key always wins.
            Exceptions.AddOrUpdate(GetPackageRepositoryExceptionKey(exception), key => exception, (key, e) => exception);
        }

        protected void RemovePackageRepositoryException(string key)
        {
            PackageRepositoryException ignored;
            // TryRemove on a missing key just returns false, so removing a key that was never
            // stored does nothing.
            Exceptions.TryRemove(key, out ignored);
        }

        protected void RemovePackageRepositoryException(PackageRepositoryException exception)
        {
            // check for a exception need to remove.
            if (ReferenceEquals(null, exception))
            {   // if not, bail now, no need to tap the server.
                return;
            }

            RemovePackageRepositoryException(GetPackageRepositoryExceptionKey(exception));
        }

        protected string GetPackageRepositoryExceptionKey(PackageRepositoryException exception)
        {
            return this.GetPackageRepositoryExceptionKey(exception.Action, exception.Repository);
        }

        protected string GetPackageRepositoryExceptionKey(string action, Uri repository)
        {
            // The key is the action name and the repository URI exactly as it was written; for
            // example, action "GetUpdates" and a repository whose OriginalString is X give
            // "GetUpdates:X". ExecuteActionOnRepositories relies on this prefix form when it
            // clears keys by action name.
            return string.Format("{0}:{1}", action, repository.OriginalString);
        }

        public override IQueryable<IPackage> GetPackages()
        {
            // The repository is passed as the task state so it can be recovered from AsyncState
            // for logging when the task faults.
            var tasks = Repositories.Select(repository => Task.Factory.StartNew(state =>
                                                                    {
                                                                        var uri = (state as IUpdaterServiceRepository).Uri;
                                                                        try
                                                                        {
                                                                            // The stale entry is removed before the call, so a
                                                                            // repository that now succeeds stops reporting its
                                                                            // earlier failure; if it fails again, the entry is
                                                                            // re-added after all tasks finish.
                                                                            RemovePackageRepositoryException(GetPackageRepositoryExceptionKey("GetPackages", uri));
                                                                            return repository.GetPackages();
                                                                        }
                                                                        catch (Exception exception)
                                                                        {
                                                                            // Wrapping ties the failure to the action name and
                                                                            // repository URI, which later form its key in
                                                                            // Exceptions.
                                                                            throw new PackageRepositoryException("GetPackages", uri, exception);
                                                                        }

                                                                    }, repository))
                                          .ToArray();
            try
            {
                Task.WaitAll(tasks); // this call will throw if a single task throws 
            }
            catch (AggregateException)
            {
                // When failures are ignored, execution falls through and the results of the
                // successful tasks are still merged.
                if (!IgnoreFailingRepositories)
                {
                    throw; // only throw on a failing repository if we are not ignoring failing repositories.
                }
            }

            // Two packages count as the same only when their hash codes match and their Id and
            // version are equal, so the set holds one package per such pair even when several
            // repositories return it.
            var comparer = AnonymousComparer.Create<IPackage>((x, y) => x.GetHashCode() == y.GetHashCode() && PackageEqualityComparer.IdAndVersion.Equals(x, y), x => x.GetHashCode());
            var allPackages = new HashSet<IPackage>(comparer);
            foreach (var task in tasks)
            {
                if (task.IsFaulted)
                {
                    LogRepository(task.AsyncState as IPackageRepository, task.Exception);

                    // Task.Exception is an AggregateException, and its InnerException is the
                    // PackageRepositoryException thrown inside the task.
                    AddPackageRepositoryException(task.Exception.InnerException as PackageRepositoryException);
                    continue;
                }

                // A repository that returns null is treated as having no packages.
                if (task.Result == null)
                {
                    continue;
                }
                
                allPackages.AddRange(task.Result);
            }

            // Ordered by Id ignoring case, then by version; ToArray materializes the sorted result
            // so enumerating the returned IQueryable does not repeat the sort.
            return allPackages.OrderBy(p => p.Id, StringComparer.OrdinalIgnoreCase).ThenBy(p => p.Version)
                                    .ToArray().AsQueryable();

        }

        #region IServiceBasedRepository Members
        /// <summary>
        /// Follows the same parallel pattern as GetPackages, recording failures under the
        /// "GetUpdates" action, but differs in how each repository is asked for updates and how the
        /// merged set is returned.
        /// </summary>
        IEnumerable<IPackage> IServiceBasedRepository.GetUpdates(IEnumerable<IPackageName> packages,
            bool includePrerelease, bool includeAllVersions, IEnumerable<FrameworkName> targetFrameworks, IEnumerable<IVersionSpec> versionConstraints)
        {
            var tasks = Repositories.Select(repository => Task.Factory.StartNew(state =>
                                                                    {
                                                                        var uri =
                                                                            (state as IUpdaterServiceRepository).Uri;
                                                                        try
                                                                        {
                                                                            RemovePackageRepositoryException(
                                                                                GetPackageRepositoryExceptionKey(
                                                                                    "GetUpdates", uri));
                                                                            
                                                                            // A child that itself implements
                                                                            // IServiceBasedRepository answers the query
                                                                            // directly; any other repository goes through
                                                                            // NuGet's GetUpdatesCore extension.
                                                                            var IPackageService = repository as IServiceBasedRepository;


                                                                            return IPackageService != null ? 
                                                                                IPackageService.GetUpdates(packages, includePrerelease,
                                                                                    includeAllVersions, targetFrameworks, versionConstraints) : repository.GetUpdatesCore(
                                                                                        packages, includePrerelease, includeAllVersions, targetFrameworks, versionConstraints);
                                                                        }
                                                                        catch (Exception exception)
                                                                        {
                                                                            throw new PackageRepositoryException(
                                                                                "GetUpdates", uri, exception);
                                                                        }
                                                                        
                                                                    }, repository))
                .ToArray();
            try
            {
                Task.WaitAll(tasks); // this call will throw if a single task throws 
            }
            catch (AggregateException)
            {
                if (!IgnoreFailingRepositories)
                {
                    throw; // only throw on a failing repository if we are not ignoring failing repositories.
                }
            }

            // Same identity rule as in GetPackages, with the two checks in the other order.
            var comparer = AnonymousComparer.Create<IPackage>((x, y) => PackageEqualityComparer.IdAndVersion
                .Equals(x, y) &&
                                                                        x.GetHashCode() == y.GetHashCode(),
                    x => x.GetHashCode());
            var allUpdates = new HashSet<IPackage>(comparer);
            foreach (var task in tasks)
            {
                if (task.IsFaulted)
                {
                    LogRepository(task.AsyncState as IPackageRepository, task.Exception);

                    AddPackageRepositoryException(task.Exception.InnerException as PackageRepositoryException);
                    continue;
                }

                if (task.Result == null)
                {
                    continue;
                }

                allUpdates.AddRange(task.Result);
            }

            // With includeAllVersions, every distinct Id and version pair is returned, ordered by
            // Id and then by version; otherwise the set is handed to CollapseById.
            if (includeAllVersions)
            {
                return
                    allUpdates.OrderBy(p => p.Id, StringComparer.OrdinalIgnoreCase).ThenBy(p => p.Version)
                        .AsEnumerable();
            }
            return allUpdates.CollapseById();
        }
        #endregion

        /// <summary>
        /// Runs an action on every repository that passes the predicate, in parallel, and records
        /// failures the same way the queries above do; it returns no data.
        /// </summary>
        protected override void ExecuteActionOnRepositories(string actionName,
            Action<IUpdaterServiceRepository> action, Func<IPackageRepository, bool> repositoryPredicate = null)
        {
            // if the repository predicate delegate is not set, use a predicate that will otherwise pass any repository.
            repositoryPredicate = repositoryPredicate ?? (repository => true);

            // Clears the stored failures for this action before running it. The pattern matches,
            // ignoring case, keys that start with the action name, optionally followed by more
            // word characters, and then a colon. For actionName "Install" it clears "Install:..."
            // and "InstallPackage:..." but not "Uninstall:...".
            var partExceptionKey = new Regex(string.Format("^{0}\\w*:.*$", actionName), RegexOptions.IgnoreCase);
            // Matching keys are copied with ToArray first, so the removals work on a fixed
            // snapshot of keys.
            foreach (string key in Exceptions.Keys.Where(key => partExceptionKey.IsMatch(key)).ToArray())
            {
                RemovePackageRepositoryException(key);
            }

            var tasks = Repositories
                        .Where(repositoryPredicate)
                        .Select(repository => Task.Factory.StartNew(state =>
                                                                        {
                                                                            try
                                                                            {
                                                                                action(state as IUpdaterServiceRepository);
                                                                            }
                                                                            catch (PackageRepositoryException)
                                                                            {
                                                                                // A PackageRepositoryException thrown by the action
                                                                                // is kept as it is, so its own action name and URI
                                                                                // decide its key.
                                                                                throw;
                                                                            }
                                                                            catch (Exception exception)
                                                                            {
                                                                                var IPackageService = state as IUpdaterServiceRepository;
                                                                                // When the task state is not an
                                                                                // IUpdaterServiceRepository, a fixed fallback URI
                                                                                // gives the wrapped exception a repository to build
                                                                                // its key from.
                                                                                var uri = IPackageService != null ? IPackageService.Uri : new Uri("http://unknown-package-source/ElteLix/Updater");
                                                                                throw new PackageRepositoryException(actionName, uri, exception);
                                                                            }
                                                                        }, repository))
                        .ToArray();
            try
            {
                Task.WaitAll(tasks); // this call will throw if a single task throws 
            }
            catch (AggregateException)
            {
                if (!IgnoreFailingRepositories)
                {
                    throw; // only throw on a failing repository if we are not ignoring failing repositories.
                }
            }

            // Because the action returns nothing, only faulted tasks need handling after the wait.
            foreach (var task in tasks.Where(task => task.IsFaulted))
            {
                LogRepository(task.AsyncState as IPackageRepository, task.Exception);
                AddPackageRepositoryException(task.Exception.InnerException as PackageRepositoryException);
            }
        }
    }
}
