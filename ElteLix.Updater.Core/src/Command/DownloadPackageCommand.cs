/*
 * Downloads or restores packages through a NuGet package manager and records each package's
 * progress as an entry in a package task file. ExecuteCommand chooses a mode from the file name in
 * PackageId: a package reference file restores every listed package, a package task file downloads
 * its DownloadPending entries, and any other value is downloaded as a single package id. Each
 * package runs inside SynchronisationContext under a per-id key, then its install operations are
 * downloaded one after another or as parallel tasks. The RestorePackage flag, set only in restore
 * mode, is shared by these methods and decides whether Restored/RestorePending or
 * Downloaded/DownloadPending states are written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;

using ElteLix.Updater.Core.Command.Options;
using ElteLix.Updater.Core.Extensions;
using ElteLix.Updater.Core.Repositories;
using ElteLix.Updater.Logging;

using NuGet;

using PackageReferenceFile = NuGet.PackageReferenceFile;

namespace ElteLix.Updater.Core.Command
{
    public class DownloadPackageCommand : CommandExecutor<IDownloadPackageCommandOptions>
    {
        /// <summary>
        /// Set to true only in the restore branch of ExecuteCommand, and nothing here sets it back,
        /// so a reused instance keeps writing restore states after one restore.
        /// </summary>
        private bool RestorePackage { get; set; }

        /// <summary>
        /// Builds the SynchronisationContext key, e.g. "Download\Foo" for id "Foo"; the
        /// operation-level callers pass "DownloadOperation:Foo", giving
        /// "Download\DownloadOperation:Foo", which is a different key from the per-package one.
        /// </summary>
        public static string SynchronisationContextKey(string packageId)
        {
            return string.Format("{0}\\{1}", "Download", packageId);
        }

        protected override void ExecuteCommand(IDownloadPackageCommandOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            // These option steps run before CreatePackageManager, so the package manager is built
            // from options that already have them applied.
            PackageCommand.WhatIf(options);
            PackageCommand.ApplyConfiguration(options);

            // Default to packages task.
            if (string.IsNullOrWhiteSpace(options.PackageId))
            {
                options.PackageId = Constants.DefaultPackageTaskFile;
            }

            // Only the file name decides the mode: a plain id such as "Foo" resolves to a path
            // ending in "Foo", matches neither config-name check and falls to the single-package
            // branch, which then uses options.PackageId as given.
            var taskFile = Path.GetFullPath(Environment.ExpandEnvironmentVariables(options.PackageId));
            var taskFileName = Path.GetFileName(taskFile);

            IPackageManager packageManager = options.CreatePackageManager();

            // In restore mode only the name is checked; both the reference file and the task file
            // are then opened at the package manager's root, not at the given path.
            if (PackageReferenceFile.IsValidConfigFileName(taskFileName))
            {
                // Path to packages listed in the file.
                PackageCommand.EnsurePackageRepositoryFileExists(packageManager.FileSystem,
                    Path.Combine(packageManager.FileSystem.Root, NuGet.Constants.PackageReferenceFile));

                var packageReferenceFile =
                    new PackageReferenceFile(packageManager.FileSystem,
                        Path.Combine(packageManager.FileSystem.Root, NuGet.Constants.PackageReferenceFile));

                PackageCommand.EnsurePackageRepositoryFileExists(packageManager.FileSystem, Path.Combine(packageManager.FileSystem.Root, Constants.PackageTaskFile));
                var packageTaskFile =
                    new PackageTaskFile(packageManager.FileSystem,
                        Path.Combine(packageManager.FileSystem.Root, Constants.PackageTaskFile));

                Log.Info("Restoring packages listed in {0}", packageReferenceFile.FullPath);

                // Materialised because the references are enumerated twice, once to mark entries
                // and once to restore them.
                var packageReferences = packageReferenceFile.GetPackageReferences().ToArray();
                if (packageReferences.Any())
                {
                    // Must be set before any restore runs, because PackageDownload and
                    // ExecutePackageDownload read it to pick restore states rather than download
                    // states.
                    this.RestorePackage = true;

                    // Every package is marked RestorePending before the first restore starts;
                    // under WhatIf only the log line is written.
                    foreach (var referencedPackage in packageReferences)
                    {
                        Log.Info("Mark package {0} as {1}", PackageCommand.BuildPackageName(referencedPackage.Id, referencedPackage.Version), PackageTaskState.RestorePending);
                        if (!packageManager.WhatIf)
                        {
                            packageTaskFile.AddEntry(referencedPackage.Id, referencedPackage.Version, PackageTaskState.RestorePending);
                        }
                    }

                    foreach (var referencedPackage in packageReferences)
                    {
                        SynchronisationContext.Execute(SynchronisationContextKey(referencedPackage.Id),
                            () => PackageRestore(packageManager, packageTaskFile, referencedPackage.Id, referencedPackage.Version, options));
                    }

                    // Maintain the task file
                    Log.Warning("Removing tasks in the {0} state", "Restored");
                    // After all restores, entries that reached Restored are dropped, so only
                    // packages whose restore did not finish stay in the task file.
                    var restoredTasks = packageTaskFile.GetPackageReferences().Where(packageTask => packageTask.PackageTaskState == PackageTaskState.Restored);
                    foreach (var restoredTask in restoredTasks)
                    {
                        packageTaskFile.DeleteEntry(restoredTask.Id, restoredTask.Version);
                    }
                }
                else
                {
                    Log.Warning("There are no packages referenced as {0}, restore not executed", "installed");
                }
            }
            else if (PackageTaskFile.IsValidConfigFileName(taskFileName))
            {
                // Unlike the restore branch, this branch opens the task file at the resolved path
                // itself.
                PackageCommand.EnsurePackageRepositoryFileExists(packageManager.FileSystem, taskFile);
                var packageTaskFile = new PackageTaskFile(packageManager.FileSystem, taskFile);

                Log.Info("Downloading packages listed in {0}, with state {1}", packageTaskFile.FullPath, PackageTaskState.DownloadPending);
                // Entries are grouped by id ignoring case, and only the highest version is kept.
                // For example, DownloadPending Foo 1.0 and foo 2.0 keep 2.0 and delete the 1.0
                // entry. The deletion happens inside Select, so it runs only when ToArray forces
                // the query.
                var downloadPendingTasks = packageTaskFile.GetPackageReferences()
                    .Where(packageTask => packageTask.PackageTaskState == PackageTaskState.DownloadPending)
                    .GroupBy(packageTask => packageTask.Id, StringComparer.OrdinalIgnoreCase)
                    .Select(group =>
                    {
                        // Newest versions first.
                        var orderedGroups = group.OrderByDescending(packageTask => packageTask.Version).ToArray();
                        var resultGroup = orderedGroups.First();

                        // Delete task for other version of the packages
                        foreach (var redundantTask in orderedGroups.Skip(1).ToArray())
                        {
                            if (!packageManager.WhatIf)
                            {
                                packageTaskFile.DeleteEntry(redundantTask.Id, redundantTask.Version);
                            }
                        }

                        return resultGroup;
                    })
                    .ToArray();

                if (downloadPendingTasks.Any())
                {
                    Log.Debug("Downloading package(s) {0} : {1}", 
                        downloadPendingTasks.Count(),
                        string.Join(",", downloadPendingTasks.Select(packageTask => string.Format("[{0}, {1}]", packageTask.Id, packageTask.Version.ToString()))));


                    foreach (var downloadPendingTask in downloadPendingTasks)
                    {
                        // Each surviving entry is downloaded at the version it records, under the
                        // same per-id key that the other branches use.
                        SynchronisationContext.Execute(SynchronisationContextKey(downloadPendingTask.Id), () =>
                            PackageDownload(packageManager, packageTaskFile, downloadPendingTask.Id, downloadPendingTask.Version, options));
                    }
                }
                else
                {
                    Log.Warning("There are no {0} tasks to execute", "DownloadPending");
                    // No Package tasks, no, error.
                }
            }
            else
            {
                // Download package or dependencies here.
                PackageCommand.EnsurePackageRepositoryFileExists(packageManager.FileSystem, Path.Combine(packageManager.FileSystem.Root, Constants.PackageTaskFile));
                var packageTaskFile = new PackageTaskFile(packageManager.FileSystem,
                    Path.Combine(packageManager.FileSystem.Root, Constants.PackageTaskFile));
                // A missing version stays null, so PackageDownload resolves the latest version
                // from the source.
                SemanticVersion version = options.Version == null ? null : new SemanticVersion(options.Version);

                SynchronisationContext.Execute(SynchronisationContextKey(options.PackageId), () =>
                    PackageDownload(packageManager, packageTaskFile, options.PackageId, version, options));
            }
        }

        /// <summary>
        /// Sets IgnoreDependencyUpdates on the shared options object, so every later call using
        /// these options sees it. It opens a Restore operation on the source repository, then hands
        /// the found package to the PackageDownload overload.
        /// </summary>
        private void PackageRestore(IPackageManager packageManager, PackageTaskFile packageTaskFile, string packageId, SemanticVersion version, IDownloadPackageCommandOptions options)
        {
            options.IgnoreDependencyUpdates = true;

            using (IDisposable operation = packageManager.SourceRepository.StartOperation(
                RepositoryOperationNames.Restore, packageId, (version == null ? null : version.ToString())))
            {
                // We know the details of what we we want to restore, now find and restore it/them.
                var package = packageManager.FindPackage(packageId, version);

                Log.Info("*****************");
                Log.Info("Restore Package: {0}", package);

                PackageDownload(packageManager, packageTaskFile, package, options);
            }
        }

        /// <summary> 
        /// Performs downloading of package for the given package id and version. 
        /// </summary>
        /// <param name="packageManager"></param>
        /// <param name="packageTaskFile"></param>
        /// <param name="packageId"></param>
        /// <param name="version"></param>
        /// <param name="options"></param>
        private void PackageDownload(IPackageManager packageManager, PackageTaskFile packageTaskFile, string packageId, SemanticVersion version, IDownloadPackageCommandOptions options)
        {
            // With no version given, the latest version from the source is used, including
            // pre-release versions only when PreRelease is set; if nothing is found, version stays
            // null.
            if (version == null)
            {
                IPackage package = packageManager.SourceRepository.GetLastestPackageVersion(packageId, options.PreRelease);
                if (package != null)
                {
                    // Get version number
                    version = package.Version;
                }
            }

            // Picks the entry state from local presence and mode: already present locally gives
            // Restored or Downloaded, missing gives RestorePending or DownloadPending.
            var state = packageManager.LocalRepository.FindPackage(packageId, version) != null ?
                (RestorePackage ? PackageTaskState.Restored : PackageTaskState.Downloaded) :
                (RestorePackage ? PackageTaskState.RestorePending  : PackageTaskState.DownloadPending);

            Log.Info("Mark package {0} {1} as {2}", packageId, version, state);
            if (!packageManager.WhatIf)
            {
                packageTaskFile.AddEntry(packageId, version, state);
            }
            // The download is wrapped in an Install operation on the source repository, which is
            // disposed when the using block ends.
            using (IDisposable operation = packageManager.SourceRepository.StartOperation(
                RepositoryOperationNames.Install, packageId, (version == null ? null : version.ToString())))
            {
                // We know the details of what we want to install now find and install it/them.
                var package = packageManager.FindPackage(packageId, version);

                Log.Info("******************");
                Log.Info("Download Package: {0}", package);

                PackageDownload(packageManager, packageTaskFile, package, options);
            }
        }

        /// <summary> 
        /// Executes downloading of packages. 
        /// </summary>
        /// <param name="packageManager"></param>
        /// <param name="package"></param>
        /// <param name="options"></param>
        protected void PackageDownload(IPackageManager packageManager, PackageTaskFile packageTaskFile, IPackage package, IDownloadPackageCommandOptions options)
        {
            // Forwards the instance's restore flag and the options' parallel setting to the static
            // worker.
            ExecutePackageDownload(packageManager, packageTaskFile, package, options, options.DisableParallelProcessing, this.RestorePackage);
        }
        
        internal static void ExecutePackageDownload(IPackageManager packageManager, PackageTaskFile packageTaskFile, IPackage package, IPackageCommandOptions options, bool disableParallelProcessing, bool restorePackage)
        {
            // Restore mode asks the local repository for the operations needed against the source;
            // download mode asks the package manager for its install operations.
            var operations = restorePackage ? packageManager.LocalRepository.GetPackageInstallOperations(packageManager.SourceRepository, package, options, null) : packageManager.GetPackageInstallOperations(package, options);
            if (operations.Any())
            {
                // Find out dependant packages installed
                var onlyDependentPackages = operations.Where(op =>
                {
                    // Retore is always instaall operation on the explicitly created package task.
                    if (restorePackage)
                    {
                        return true;
                    }

                    // Only add task of install operation if only the dependant packages need to be downloaded (not explicitly requested for install)
                    var installed = packageManager.LocalRepository.Exists(op.Package);
                    var packageTaskState = installed
                        ? PackageTaskState.Downloaded
                        : PackageTaskState.DownloadPending;
                    op.Package.PackageTaskAddEntry(packageTaskFile, packageTaskState, packageManager.WhatIf);

                    return !installed;
                });
                // Download assembly
                try
                {
                    // A failure in any operation, including an AggregateException from
                    // Task.WaitAll, is caught below.
                    ExecutePackageDownloadParallel(packageManager, packageTaskFile, onlyDependentPackages, options, disableParallelProcessing, restorePackage);
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "Error during download operation for package {0} and it's dependenices.", package.GetFullName());
                    // Maintain Package Task management one exception has occured.
                    foreach (var op in onlyDependentPackages)
                    {
                        var entry = packageTaskFile.FindEntry(op.Package.Id, op.Package.Version);
                        if (entry != null && entry.PackageTaskState != PackageTaskState.Downloaded)
                        {
                            op.Package.PackageTaskDeleteEntry(packageTaskFile, options.WhatIf);
                        }
                    }
                }
            }
            else
            {
                // No operations were needed: a package already in the local repository is marked
                // done, otherwise its entry is removed.
                if (packageManager.LocalRepository.Exists(package))
                {
                    PackageTaskState packageTaskState = restorePackage ? PackageTaskState.Restored : PackageTaskState.Downloaded;
                    package.PackageTaskAddEntry(packageTaskFile, packageTaskState, packageManager.WhatIf);
                }
                else
                {
                    package.PackageTaskDeleteEntry(packageTaskFile, packageManager.WhatIf);
                }
            }
        }

        internal static void ExecutePackageDownloadParallel(IPackageManager packageManager, PackageTaskFile packageTaskFile, IEnumerable<PackageOperation> operations, IPackageCommandOptions options, bool disableParallelProcessing, bool restorePackage)
        {
            // ServicePointManager.DefaultConnectionLimit is process-wide, so raising it affects
            // every later HTTP request in the process.
            var connectionLimit = ServicePointManager.DefaultConnectionLimit;

            // Increase the number of outgoing http connections so we can grab packages faster
            if (operations.Count() > connectionLimit)
            {
                // The limit is only ever raised, up to 10. For example, a limit of 2 with 15
                // operations gives Max(2, Min(10, 15)) = 10, while a limit of 12 stays 12.
                ServicePointManager.DefaultConnectionLimit = Math.Max(connectionLimit, Math.Min(10, operations.Count()));
            }

            // Resolve the packages to download
            if (disableParallelProcessing)
            {
                // Single threaded method to download packages
                foreach (var operation in operations)
                {
                    // Each operation is locked under its own key, so the same package id is not
                    // downloaded twice at once.
                    SynchronisationContext.Execute(
                        SynchronisationContextKey(string.Format("DownloadOperation:{0}", operation.Package.Id)), 
                        () => ExecutePackageDownload(packageManager, packageTaskFile, operation, options, restorePackage));
                }
            }
            else
            {
                // Multi-threaded method to download packages
                var downloadingTasks = operations.Select(operation => Task.Factory.StartNew(() => 
                    SynchronisationContext.Execute(SynchronisationContextKey(string.Format("DownloadOperation:{0}", operation.Package.Id)), 
                        () => ExecutePackageDownload(packageManager, packageTaskFile, operation, options, restorePackage)))).ToArray();

                Task.WaitAll(downloadingTasks);
            }
        }

        internal static void ExecutePackageDownload(IPackageManager packageManager, PackageTaskFile packageTaskFile, PackageOperation operation, IPackageCommandOptions options, bool restorePackage)
        {
            // Under WhatIf nothing is downloaded and the task file is untouched; only the log line
            // is written.
            if (packageManager.WhatIf)
            {
                Log.Info("Package {0} has been downloaded", operation.Package.GetFullName());
                return;
            }

            ExecutePackageDownload(packageManager, packageTaskFile, operation.Package, options, restorePackage);
        }

        internal static void ExecutePackageDownload(IPackageManager packageManager, PackageTaskFile packageTaskFile, IPackage package, IPackageCommandOptions options, bool restorePackage)
        {
            Log.Info("Package {0} {1} started", package.GetFullName(), restorePackage ? "restore" : "download");

            // Only the Package and FileSystem of these event args are used below.
            var eventArgs = new PackageOperationEventArgs(package, packageManager.FileSystem, packageManager.PathResolver.GetInstallPath(package));
            // Check if the package exists locally
            if (!restorePackage && packageManager.LocalRepository.FindPackage(package.Id, package.Version) != null)
            {
                Log.Info("Package {0} already downloaded.", package.GetFullName());

                package.PackageTaskAddEntry(packageTaskFile, PackageTaskState.Downloaded, packageManager.WhatIf);

                return;
            }

            package.PackageTaskAddEntry(packageTaskFile, restorePackage ? PackageTaskState.Restoring : PackageTaskState.Downloading, packageManager.WhatIf);

            // Without side-by-side paths an older version sits in the folder the new one is expanded into, and its files
            // and package file would be kept over the new ones: remove it first, so the newer version replaces it.
            var installPath = packageManager.PathResolver.GetInstallPath(package);
            // ToList snapshots the matches before UninstallPackage changes the local repository.
            // Only older versions resolving to the same install path are removed, and their task
            // entries are deleted with them.
            foreach (var olderPackage in packageManager.LocalRepository.FindPackagesById(package.Id).Where(p => p.Version < package.Version && packageManager.PathResolver.GetInstallPath(p) == installPath).ToList())
            {
                Log.Info("Package {0} replaces {1}", package.GetFullName(), olderPackage.GetFullName());
                packageManager.UninstallPackage(olderPackage, true, false);
                olderPackage.PackageTaskDeleteEntry(packageTaskFile, packageManager.WhatIf);
            }

            // The download URL is used only for logging; when the package is not a
            // DataServicePackage, the error is logged and the download still proceeds.
            var dataServicePackage = package as DataServicePackage;
            if (dataServicePackage != null)
            {
                Log.Debug("Downloading package '{0}' from: '{1}'", package.GetFullName(), dataServicePackage.DownloadUrl);
            }
            else
            {
                Log.Error("Unable to determine download location for package: '{0}'", package.GetFullName());
            }

            // Reflection on the manager's runtime type finds a non-public instance ExpandFiles
            // method, which is invoked with the package. If that type has no such method,
            // GetMethod returns null and the Invoke call throws.
            var expandFiles = packageManager.GetType().GetMethod("ExpandFiles", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod);
            expandFiles.Invoke(packageManager, new object[] {eventArgs.Package});

            // Add the just downloaded package to the local repository
            packageManager.LocalRepository.AddPackage(package);

            // Cached the package file if necessary
            if (!restorePackage && !packageManager.WhatIf && options.Configuration.CachePackages)
            {
                try
                {
                    var installedPackageFile = Path.Combine(packageManager.PathResolver.GetInstallPath(package),
                                                            packageManager.PathResolver.GetPackageFileName(package));

                    var cachedPackageFile = Path.Combine(Environment.ExpandEnvironmentVariables(options.Configuration.RepositoryCachePath),
                                                         packageManager.PathResolver.GetPackageFileName(package));

                    if (eventArgs.FileSystem.FileExists(installedPackageFile) &&
                        !packageManager.FileSystem.FileExists(cachedPackageFile))
                    {
                        Log.Debug("cache package '{0}' to '{1}'", installedPackageFile, cachedPackageFile);
                        using (var inputStream = packageManager.FileSystem.OpenFile(installedPackageFile))
                        using (var outputStream = packageManager.FileSystem.CreateFile(cachedPackageFile))
                        {
                            inputStream.CopyTo(outputStream);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Caching errors are logged and swallowed, so a failed cache copy still lets
                    // the package end as Downloaded.
                    Log.Error(exception, "Error caching package {0}", exception.Message);
                }
            }

            Log.Info("Package {0} {1} complete", package.GetFullName(), restorePackage ? "restore" : "download");

            package.PackageTaskAddEntry(packageTaskFile, restorePackage ? PackageTaskState.Restored : PackageTaskState.Downloaded, packageManager.WhatIf);
        }
    }
}
