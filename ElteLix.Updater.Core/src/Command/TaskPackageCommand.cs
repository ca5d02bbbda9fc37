/*
 * Turns a package id, or every entry of a package task file, into download-pending or
 * install-pending entries in a task file; it never downloads or installs anything itself.
 * ExecuteCommand prepares the options and a package manager, and makes sure the deployment
 * folder's package reference file and the task file both exist. It then either walks the named
 * task file or handles the single requested package. Download scheduling asks the manager which
 * install operations a package still needs and marks each package involved. Install scheduling
 * requires the package and its dependencies to be present locally already, and falls back to
 * download scheduling when they are not. Each mark is checked against the task file, the reference
 * file of installed packages and the local repository, so work already scheduled, downloaded or
 * installed is not added twice unless Force is set.
 */
using System;
using System.IO;
using System.Linq;
using NuGet;
using ElteLix.Updater.Core.Command.Options;
using ElteLix.Updater.Core.Extensions;
using ElteLix.Updater.Core.Repositories;
using ElteLix.Updater.Logging;


namespace ElteLix.Updater.Core.Command
{
    public class TaskPackageCommand : CommandExecutor<ITaskPackageCommandOptions>
    {
        /// <summary>
        /// Executes TaskPackagecommand 
        /// </summary>
        /// <param name="options"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected override void ExecuteCommand(ITaskPackageCommandOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }
            
            // Super worker class for common methods
            PackageCommand.WhatIf(options);
            // Configuration is applied before the package manager is built, so the manager below
            // starts from the filled-in repository path and sources.
            PackageCommand.ApplyConfiguration(options);

            // The package id doubles as a path to a task file; when it is blank, the default task
            // file constant is used instead, and that value goes through the same file-name test
            // below.
            if (String.IsNullOrWhiteSpace(options.PackageId))
            {
                // We need to default to the default package.tasks path
                options.PackageId = Constants.DefaultPackageTaskFile;
            }
            // Get the full path to the file incase it contains any environment variables
            string packageTaskFilePath = Path.GetFullPath(Environment.ExpandEnvironmentVariables(options.PackageId));
            // Only the file name decides whether the argument is treated as a task file, so two
            // paths with the same file name in different folders are judged the same way.
            string fileName = Path.GetFileName(packageTaskFilePath);

            // Build a package manager, this is not a complete package manager because it may 
            // not have any or all sources. But has the deployment file system + core defaults
            var packageManager = options.CreatePackageManager(null, null);

            // Create or get a default installed package repository, used to identify what 
            // packages are current installed under the **deployment** file system
            PackageCommand.EnsurePackageRepositoryFileExists(packageManager.FileSystem, Path.Combine(packageManager.FileSystem.Root, NuGet.Constants.PackageReferenceFile));
            // The reference file records what is installed in the deployment folder; it is ensured
            // first so PackageReferenceFile opens a well-formed document and every later
            // EntryExists check has something to read.
            var packageReferenceFile = new PackageReferenceFile(packageManager.FileSystem, Path.Combine(packageManager.FileSystem.Root, NuGet.Constants.PackageReferenceFile));


            // A version string that is not a valid semantic version throws here, before any task
            // is scheduled; only the single-package path uses this value.
            var version = options.Version != null ? new SemanticVersion(options.Version) : null;

            // Task-file branch: each entry's own version is used, the version computed above is
            // ignored, and the method returns without reaching the single-package code.
            if (PackageTaskFile.IsValidConfigFileName(fileName))
            {
                PackageCommand.EnsurePackageRepositoryFileExists(packageManager.FileSystem, packageTaskFilePath);

                // Options file specified, load packages from package task file or config
                var packageTaskFile = new PackageTaskFile(packageManager.FileSystem, packageTaskFilePath);
                
                PackagesFromTaskFile(packageManager, packageReferenceFile, packageTaskFile, options);
                return;
            }

            // Create or get a default package task file
            PackageCommand.EnsurePackageRepositoryFileExists(packageManager.FileSystem, Path.Combine(packageManager.FileSystem.Root, Constants.PackageTaskFile));
            // For a single package, entries go into the task file at the root of the deployment
            // folder.
            var taskFile = new PackageTaskFile(packageManager.FileSystem, Path.Combine(packageManager.FileSystem.Root, Constants.PackageTaskFile));

            // Check if package file 
            if (options.Download)
            {
                // Download wins when both flags are set; when neither is set, the single-package
                // path schedules nothing.
                PackageDownloadTask(packageManager, packageReferenceFile, taskFile, options, options.PackageId, version);
                return;
            }
            if (options.Install)
            {
                PackageInstallTask(packageManager, packageReferenceFile, taskFile, options, options.PackageId, version);
                return;
            }
        }

        /// <summary>
        /// For Command task executions that use a package task file,  
        /// </summary>
        /// <param name="packageManager"></param>
        /// <param name="packageTaskFile"></param>
        /// <param name="packageReferenceFile"></param>
        /// <param name="options"></param>
        private void PackagesFromTaskFile(IPackageManager packageManager, PackageReferenceFile packageReferenceFile, PackageTaskFile packageTaskFile, ITaskPackageCommandOptions options)
        {
            // Create immutable list 
            var packageTasks = packageTaskFile.GetPackageReferences().ToList();

            // The entries were copied into a list before this loop because scheduling below can
            // add or delete entries in this same task file while the loop runs.
            foreach (var packageTask in packageTasks)
            {
                // The flags are read for each entry with download checked first, so a run applies
                // one action to every entry; with neither flag set, the entry is only looked up
                // and printed.
                if (options.Download)
                {
                    PackageDownloadTask(packageManager, packageReferenceFile, packageTaskFile, options, packageTask.Id, packageTask.Version);
                    continue;
                }
                if (options.Install)
                {
                    PackageInstallTask(packageManager, packageReferenceFile, packageTaskFile, options, packageTask.Id, packageTask.Version);
                    continue;
                }
                // A package that cannot be found is logged and skipped, so one bad entry does not
                // stop the rest of the file from being processed.
                var package = packageManager.FindPackage(packageTask.Id, packageTask.Version);
                if (package == null)
                {
                    Log.Error("Package {0} does not exist in any package repository source", PackageCommand.BuildPackageName(packageTask.Id, packageTask.Version));
                    continue;
                }
                DisplayPackageDetails(package, packageTask, options);
            }
        }

        /// <summary>
        /// Pretty presents package information with verbosity output taken into conderation.
        /// </summary>
        /// <param name="package">IPackage</param>
        /// <param name="packageTask">Package Task - null if not exist</param>
        /// <param name="options">IPackageCommandOptions</param>
        private void DisplayPackageDetails(IPackageMetadata package, PackageTask packageTask, ICommandOptions options)
        {
            // Only Detailed and Normal print anything; any other verbosity is silent, and a
            // missing task entry shows as Undefined. Detailed spreads id, version and description
            // over three lines, while Normal prints the full name on one.
            switch (options.Verbosity)
            {
                case CommandVerbosity.Detailed:
                    Log.Info("{0} - {1}", package.Id, packageTask == null ? PackageTaskState.Undefined : packageTask.PackageTaskState);
                    Log.Info(" {0}", package.Version.ToString());
                    Log.Info(" {0}", package.Description);
                    break;
                case CommandVerbosity.Normal:
                    Log.Info("{0} - {1}", package.GetFullName(), packageTask == null ? PackageTaskState.Undefined : packageTask.PackageTaskState);
                    break;
            }
        }

        /// <summary>
        /// Requests InstallPending package task for specific packageId and NuGet semantic version. If IPackageManager.WhatIf is true, install file is not 
        /// updated.
        /// </summary>
        /// <param name="packageManager"></param>
        /// <param name="packageReferenceFile"></param>
        /// <param name="packageTaskFile"></param>
        /// <param name="options"></param>
        /// <param name="packageId"></param>
        /// <param name="version">Can be null, if null and a package task entry exists for packageId it will be used </param>
        private void PackageInstallTask(IPackageManager packageManager, PackageReferenceFile packageReferenceFile, PackageTaskFile packageTaskFile, ITaskPackageCommandOptions options, string packageId, SemanticVersion version)
        {
            // When no version is asked for, the version of an existing task entry for this id is
            // reused, so running the command again for an already scheduled package targets the
            // same version.
            if (version == null)
            {
                // Check tasks for the entry
                var task = packageTaskFile.FindEntry(packageId, null);
                if (task != null)
                {
                    version = task.Version;
                }
            }
            
            // Display information for package
            Log.Info("Attempting to schedule package {0} for {1}", PackageCommand.BuildPackageName(packageId, version), PackageTaskState.InstallPending);
            if (options.Force)
            {
                Log.Info("The --FORCE option used, this will override the task state for this package and any of its dependices.");
            }
            // Without a version, the latest version already in the local repository is chosen
            // (pre-release only when allowed) rather than the latest in the sources, so only
            // downloaded packages can be scheduled for install.
            var package = version == null ? packageManager.LocalRepository.GetLastestPackageVersion(packageId, options.PreRelease) : packageManager.FindPackage(packageId, version);
            // Check that package exists
            if (package == null)
            {
                Log.Error("Requested package {0} could not be found.", PackageCommand.BuildPackageName(packageId, version));
                return;
            }

            // The caller's value is saved, then forced on while the install operations are
            // computed, so they are not driven by newer dependency versions.
            bool ignoreDependencyUpdates = options.IgnoreDependencyUpdates;
            options.IgnoreDependencyUpdates = true; 
            
            // Any remaining operation means the package or one of its dependencies is not in the
            // local repository yet, so an install cannot be scheduled.
            var operations = packageManager.GetPackageInstallOperations(package, options);
            // Check if there are any missing dependices
            if (operations.Any())
            {
                // Run as download instead
                options.Force = true;
                // Force is set on the shared options object and is not reset afterwards, so in a
                // task-file run every later entry is also handled as forced.
                options.IgnoreDependencyUpdates = ignoreDependencyUpdates;
                Log.Error("Package {0} {1} has missing dependenices, running as --download instead",packageId, version == null ? "(Latest)" : version.ToString() );
                PackageDownloadTask(packageManager, packageReferenceFile, packageTaskFile, options, packageId, version);
                return;
            }

            options.IgnoreDependencyUpdates = ignoreDependencyUpdates;

            // Get the downloaded package so that we have a NuGet.Core.DataServicePackage 
            var localDownloadedPackge = packageManager.LocalRepository.FindPackage(packageId, version);

            // Get the downloaded deps, we can use the local repo to ensure these are downloaded
            // and we get NuGet.Core.DataServicePackage not ODataPackage from a single full
            // package query
            var dependencies = packageManager.LocalRepository.GetCompatiblePackageDependencies(localDownloadedPackge, options.PreRelease, options.DependencyVersion);

            // Get lastest version of each dep
            foreach (var dependency in dependencies)
            {
                // Dependencies are scheduled before the package itself, so their entries are
                // written before the entry of the package that needs them.
                SetPackageInstallTask(packageManager, packageReferenceFile, packageTaskFile, dependency, options);
            }

            // Set scheduled task for package
            SetPackageInstallTask(packageManager, packageReferenceFile, packageTaskFile, localDownloadedPackge, options);
        }

        /// <summary>
        /// Adds an InstallPending entry for one exact id and version. Without Force, it skips a
        /// package whose task entry is already pending, installing or installed. It also skips a
        /// package the reference file already lists as installed, deleting that package's task
        /// entry instead.
        /// </summary>
        private void SetPackageInstallTask(IPackageManager packageManager, PackageReferenceFile packageReferenceFile, PackageTaskFile packageTaskFile, IPackage package, ITaskPackageCommandOptions options)
        {
            
            var packageTask = packageTaskFile.FindEntry(package.Id, package.Version);
            DisplayPackageDetails(package, packageTask, options);

            // All checks should be skiped when options.Force = true
            if (!options.Force && packageTask != null)
            {

                // Check status of package install task
                switch (packageTask.PackageTaskState)
                {
                    case PackageTaskState.InstallPending:
                    case PackageTaskState.Installing:
                        Log.Warning("Install task already scheduled for package");
                        return;
                    case PackageTaskState.Installed:
                        Log.Warning("Package has already been installed");
                        return;
                }
            }

            // The reference file is the record of what is actually installed, so a match there
            // overrides whatever the task file says and the leftover task entry is removed.
            if (!options.Force && packageReferenceFile.EntryExists(package.Id, package.Version))
            {
                Log.Warning("Package has already been installed");
                package.PackageTaskDeleteEntry(packageTaskFile, options.WhatIf);
                return;
            }

            // Check if the package is already there
            if (packageTask != null && packageTask.PackageTaskState == PackageTaskState.InstallPending)
            {
                // Only reachable with Force set, because otherwise the switch above has already
                // returned for InstallPending; even when forced, a pending entry is not added a
                // second time.
                Log.Warning("Packge has already pending install");
                return;
            }

            package.PackageTaskAddEntry(packageTaskFile, PackageTaskState.InstallPending,  packageManager.WhatIf);
        }
        /// <summary>
        /// Requests DownloadPending package task for specific packageId and NuGet semantic version. If IPackageManager.WhatIf is true, install file is not 
        /// updated.
        /// </summary>
        /// <param name="packageManager"></param>
        /// <param name="packageReferenceFile"></param>
        /// <param name="packageTaskFile"></param>
        /// <param name="options"></param>
        /// <param name="packageId"></param>
        /// <param name="version">Can be null, if null and a package task entry exists for packageId it will be used </param>
        private void PackageDownloadTask(IPackageManager packageManager, PackageReferenceFile packageReferenceFile, PackageTaskFile packageTaskFile, ITaskPackageCommandOptions options, string packageId, SemanticVersion version)
        {
            // As for installs, a missing version is taken from an existing task entry for the id
            // before the package is looked up.
            if (version == null)
            {
                // Check tasks for the entry
                var task = packageTaskFile.FindEntry(packageId, null);
                if (task != null)
                {
                    version = task.Version;
                }
            }

            // Display information for package
            Log.Info("Attempting to schedule package {0} for {1}", PackageCommand.BuildPackageName(packageId, version), PackageTaskState.DownloadPending);
            if (options.Force)
            {
                Log.Info("The --FORCE option used, this will override the task state for this package and any of its dependices.");
            }
            // Find the latest version of package
            var package = packageManager.FindPackage(packageId, version);

            if (package == null)
            {
                Log.Error("Requested package {0} could not be found.", PackageCommand.BuildPackageName(packageId, version));
                return;
            }

            // Get the download operations
            var operations = packageManager.GetPackageInstallOperations(package, options);

            // Each operation's package is marked, covering the requested package and every
            // dependency that would still be fetched; no operations means everything is already in
            // the local repository.
            if (operations.Any())
            {
                // Alright, for each operation we need to make sure there is a downloaded package task, anything that has explicitly bee able to be downloaded
                // should have a Downloaded state added to the taskPackageFle
                foreach (var operation in operations)
                {
                    SetPackageDownloadTask(packageManager, packageReferenceFile, packageTaskFile, operation.Package, options);
                }
            }
            else
            {
                // Thereare no operations required so it must be downloaded
                Log.Info("Package and dependencies already downloaded.");
            }
        }

        /// <summary>
        /// Marks one exact id and version as DownloadPending, or as Downloaded when it is already
        /// in the local repository. Before that, the existing task state is checked against what
        /// the local repository actually holds.
        /// </summary>
        private void SetPackageDownloadTask(IPackageManager packageManager, PackageReferenceFile packageReferenceFile, PackageTaskFile packageTaskFile, IPackage package, ITaskPackageCommandOptions options)
        {
            var packageTask = packageTaskFile.FindEntry(package.Id, package.Version);
            DisplayPackageDetails(package, packageTask, options);

            // All checks should be skiped when options.Force = true
            if (!options.Force && packageTask != null)
            {

                // Check status of package install task
                switch (packageTask.PackageTaskState)
                {
                    // A pending or running download is left alone without looking at the local
                    // repository.
                    case PackageTaskState.DownloadPending:
                    case PackageTaskState.Downloading:
                        Log.Warning("Download task already scheduled for package");
                        return;
                    // A Downloaded entry is trusted only while the package is still in the local
                    // repository; if it is gone, control falls through and the package is
                    // scheduled for download again.
                    case PackageTaskState.Downloaded:
                        // Setch the downloaded path
                        var downloaded = packageManager.LocalRepository.FindPackage(package.Id, package.Version);
                        if (downloaded != null)
                        {
                            Log.Info("Package has already been downloaded");
                            return;
                        }
                        // Alright incase something dangerous went away just let it fall through
                        break;
                    // Install states block a new download only while the package is present
                    // locally; an InstallPending entry whose package has gone from the local
                    // repository gets scheduled for download again.
                    case PackageTaskState.InstallPending:
                    case PackageTaskState.Installing:
                        // We can check although due to the WhatIF we cannot expect to find the package.
                        var installing = packageManager.LocalRepository.FindPackage(package.Id, package.Version);
                        // We can check although due to the WhatIF we cannot expect to find the package.
                        if (installing != null)
                        {
                            Log.Warning("Install task already scheduled for package");
                            return;
                        }
                        break;
                    // Installed is handled the same way: if the package is missing locally, it is
                    // downloaded again rather than skipped.
                    case PackageTaskState.Installed:
                        // Lets just double check that we DONT need to allow re-downloads when the package is not there.
                        // We can check although due to the WhatIF we cannot expect to find the package.
                        var installed = packageManager.LocalRepository.FindPackage(package.Id, package.Version);
                        if (installed != null)
                        {
                            Log.Warning("Package has already been installed");
                            return;
                        }
                        break;
                }
            }

            // Check if the package is already there
            if (!options.Force && packageManager.LocalRepository.FindPackage(package.Id, package.Version) != null)
            {
                package.PackageTaskAddEntry(packageTaskFile, PackageTaskState.Downloaded, options.WhatIf);
                // A package already present locally is recorded as Downloaded instead of being
                // scheduled; with Force this check is skipped and a download is always scheduled.
                return;
            }
            
            // Only reachable with Force set for a DownloadPending entry, since otherwise the
            // switch above returned; even when forced, a pending download is not added twice.
            if (packageTask != null && packageTask.PackageTaskState == PackageTaskState.DownloadPending)
            {
                Log.Warning("Packge has already pending downloaded");
                return;
            }
            
            package.PackageTaskAddEntry(packageTaskFile, PackageTaskState.DownloadPending,  options.WhatIf);
        }
    }
}
