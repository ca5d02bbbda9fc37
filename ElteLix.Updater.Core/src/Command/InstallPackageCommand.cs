/*
 * Installs packages named either by a task file of pending entries or by a single package id and
 * optional version, recording each step's state in a package task file. ExecuteCommand applies
 * WhatIf and configuration, builds a package manager and a reference repository of installed
 * packages, then picks one of two branches by the file name of the expanded id. Each install runs
 * through PackageInstall under a per-id synchronisation key. PackageInstall resolves the version,
 * downloads, walks dependencies with PackageReferenceWalker, drops downgrades and hands each
 * install operation to InstallPackage, which runs the installer and adds the installed reference.
 * WhatIf mode skips installers, repository changes and direct task-file writes, and passes its
 * flag to the state-entry helpers.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Versioning;
using ElteLix.Updater.Logging;
using ElteLix.Updater.Core.Command.Options;
using ElteLix.Updater.Core.Extensions;
using ElteLix.Updater.Core.Install;
using ElteLix.Updater.Core.Repositories;
using NuGet;

namespace ElteLix.Updater.Core.Command
{
    public class InstallPackageCommand : CommandExecutor<IInstallPackageCommandOptions>
    {
        /// <summary>
        /// Builds the key passed to SynchronisationContext.Execute around each install; for
        /// packageId "Foo" the key is "Install\Foo", so the key depends only on the id and not on
        /// the version.
        /// </summary>
        public static string SynchronisationContextKey(string packageId)
        {
            return string.Format("{0}\\{1}", "Install", packageId);
        }

        protected override void ExecuteCommand(IInstallPackageCommandOptions options)
        {
            // Checked first because the WhatIf and configuration helpers below receive and read
            // the same options object.
            if(options == null)
            {
                throw new ArgumentNullException("options");
            }
            Command.PackageCommand.WhatIf(options);
            Command.PackageCommand.ApplyConfiguration(options);
            // With no id, the command falls back to the default task file name, so a bare
            // invocation processes pending tasks instead of failing on an empty id.
            if(string.IsNullOrWhiteSpace(options.PackageId))
            {
                options.PackageId = Constants.DefaultPackageTaskFile;
            }

            // Even a plain package id is expanded and turned into a full path here; only its file
            // name part decides the branch below.
            string configFile = Path.GetFullPath(Environment.ExpandEnvironmentVariables(options.PackageId));
            string configFileName = Path.GetFileName(configFile);

            IPackageManager packageManager = PackageManagerExtensions.CreatePackageManager(options);

            // The reference file must exist before the PackageReferenceRepository on the next line
            // is built over that same path.
            Command.PackageCommand.EnsurePackageRepositoryFileExists(packageManager.FileSystem, Path.Combine(packageManager.FileSystem.Root, NuGet.Constants.PackageReferenceFile));

            // Installed packages are tracked in the reference file, backed by a shared repository
            // over the local package source; PackageInstall uses it to tell an update from a fresh
            // install.
            PackageReferenceRepository packageReferenceRepository = new PackageReferenceRepository(Path.Combine(packageManager.FileSystem.Root, NuGet.Constants.PackageReferenceFile), new SharedPackageRepository(packageManager.LocalRepository.Source));
            // A recognised task file name selects batch mode; anything else is treated as a single
            // package id.
            if(PackageTaskFile.IsValidConfigFileName(configFileName))
            {
                // Ensures the task file exists before PackageTaskFile reads its entries.
                Command.PackageCommand.EnsurePackageRepositoryFileExists(packageManager.FileSystem, configFile);
                PackageTaskFile packageTaskFile = new PackageTaskFile(packageManager.FileSystem, configFile);

                Log.Info("Installing packages listed in {0}, with state {1}", packageTaskFile.FullPath, PackageTaskState.InstallPending);
                // Pending entries are grouped by id ignoring case and only the highest version of
                // each is kept; for example Foo 1.0 and foo 2.0 yield one task for 2.0 and the 1.0
                // entry is deleted. The ToArray forces this, deletions included, before any
                // install starts.
                PackageTask[] installTasks = packageTaskFile.GetPackageReferences()
                    .Where(packageTask => packageTask.PackageTaskState == PackageTaskState.InstallPending)
                    .GroupBy(packageTask => packageTask.Id, StringComparer.OrdinalIgnoreCase)
                    .Select(group =>
                    {
                        var groupTasks = group.OrderByDescending(packageTask => packageTask.Version).ToArray();
                        var task = groupTasks.First();
                        foreach(var oldTask in groupTasks.Skip(1).ToArray())
                        {
                            // In WhatIf mode the older duplicate entries stay in the task file.
                            if(!packageManager.WhatIf)
                            {
                                packageTaskFile.DeleteEntry(oldTask.Id, oldTask.Version);
                            }
                        }
                        return task;
                    })
                    .ToArray();

                if(installTasks.Any())
                {
                    Log.Debug("Installing package(s) {0} : {1}", installTasks.Count(), string.Join(",", installTasks.Select(packageTask => string.Format("[{0}, {1}]", packageTask.Id, packageTask.Version))));
                    foreach(PackageTask installPendingTask in installTasks)
                    {
                        // The lambda captures this local, so each call installs the task of its
                        // own iteration.
                        PackageTask nowStandingaskOnList = installPendingTask;
                        // Tasks run one after another, each under the key of its own id; an
                        // exception from one install ends the loop for the rest.
                        SynchronisationContext.Execute(SynchronisationContextKey(installPendingTask.Id), () =>
                        {
                            PackageInstall(packageManager, packageReferenceRepository, packageTaskFile, nowStandingaskOnList.Id, nowStandingaskOnList.Version, options);
                        });
                    }
                }
                else
                {
                    // Nothing pending is only a warning; the command returns without error.
                    Log.Warning("There are no {0} tasks to execute", PackageTaskState.InstallPending);
                }
            }
            else
            {
                // Single-package mode records its state in the default task file at the package
                // root, created here if missing.
                Command.PackageCommand.EnsurePackageRepositoryFileExists(packageManager.FileSystem, Path.Combine(packageManager.FileSystem.Root, Constants.PackageTaskFile));
                PackageTaskFile packageTaskFile = new PackageTaskFile(packageManager.FileSystem, Path.Combine(packageManager.FileSystem.Root, Constants.PackageTaskFile));

                // A null version means the latest one; PackageInstall resolves it.
                SemanticVersion version = options.Version != null ? new SemanticVersion(options.Version) : null;
                SynchronisationContext.Execute(SynchronisationContextKey(options.PackageId), () =>
                {
                    PackageInstall(packageManager, packageReferenceRepository, packageTaskFile, options.PackageId, version, options);
                });
            }
        }

        /// <summary>
        /// Installs one package and its dependencies, keeping the task file in step; download
        /// errors are tolerated when the package is already local, while errors while resolving or
        /// installing mark the package InstallFailed and are rethrown.
        /// </summary>
        private void PackageInstall(IPackageManager packageManager, IPackageReferenceRepository packageReferenceRepository, PackageTaskFile packageTaskFile, string packageId, SemanticVersion version, IInstallPackageCommandOptions options)
        {
            //find the package if the version is not specified - resolve to absolute version number
            if(version == null)
            {
                // Resolves to the newest locally available version, honouring the prerelease
                // option; if nothing is local, version stays null and the lookups below run
                // without a version.
                var localPackage = packageManager.LocalRepository.GetLastestPackageVersion(packageId, options.PreRelease);
                if(localPackage != null)
                {
                    version = localPackage.Version;
                }
            }

            // A package already in the reference repository at this version is marked
            // UpdatePending, otherwise InstallPending; the entry is written before the download so
            // a later failure still leaves a record.
            var packageTaskState = packageReferenceRepository.FindPackage(packageId, version) != null ? PackageTaskState.UpdatePending : PackageTaskState.InstallPending;
            Log.Info("Mark package {0} {1} as {2}", packageId, version, packageTaskState);
            if(!packageManager.WhatIf)
            {
                packageTaskFile.AddEntry(packageId, version, packageTaskState);
            }

            // The version string is passed as null when no version could be resolved.
            using(packageManager.SourceRepository.StartOperation(RepositoryOperationNames.Install, packageId, version == null ? null : version.ToString()))
            {
                IPackage package = packageManager.FindPackage(packageId, version);

                try
                {
                    // Any download or restore exception is caught so a local copy of the package
                    // can still be used.
                    DownloadPackageCommand.ExecutePackageDownload(packageManager, packageTaskFile, package, options, options.DisableParallelProcessing, false);
                }
                catch(Exception ex)
                {
                    Log.Error(ex, "Error occured during package download/restore for {0} {1}", packageId, version);
                    //always determine if the intended package is available locally
                    package = packageManager.FindPackage(packageId, version);
                    // Only a package missing locally stops the install: its entry is removed and
                    // the original exception rethrown.
                    if(package == null)
                    {
                        Log.Error("Install package {0} {1} does not exist locally, installation terminated", packageId, version);
                        if(!packageManager.WhatIf)
                        {
                            packageTaskFile.DeleteEntry(packageId, version);
                        }
                        throw;
                    }
                    //only terminate installation if package is not locally available
                    Log.Warning("Installation will continue with locally available package and package dependencies. Missing dependenices will result in package installation failure.");
                }

                // Declared outside the try so the cleanup after it can read the resolved
                // operations.
                IEnumerable<PackageOperation> operations;
                try
                {
                    // The reference repository acts as the walker's local repository and the
                    // manager's local repository as its source, so dependencies are resolved from
                    // already downloaded packages. Dependency updates are on unless
                    // IgnoreDependencyUpdates is set, and both walkers share the configured
                    // DependencyVersion.
                    PackageReferenceWalker walker = new PackageReferenceWalker(packageReferenceRepository, packageManager.LocalRepository, new DependentsWalker(packageManager.LocalRepository, null) { DependencyVersion = options.DependencyVersion }, NullConstraintProvider.Instance, null, packageManager.Logger, !options.IgnoreDependencyUpdates, options.PreRelease)
                    {
                        DependencyVersion = options.DependencyVersion
                    };
                    // Install operations are compared with the highest installed version of the
                    // same id; installed 2.0 against an operation for 1.5 is a downgrade, so its
                    // task entry is removed and it is dropped, while an equal or higher version
                    // passes. Non-install operations pass this filter but are discarded by the
                    // next one.
                    operations = walker.ResolveOperations(package)
                        .Where(operation =>
                        {
                            if(operation.Action != PackageAction.Install)
                                return true;
                            var installedPackage = packageReferenceRepository.FindPackagesById(operation.Package.Id).OrderByDescending(p => p.Version).FirstOrDefault();
                            if(installedPackage == null)
                                return true;
                            var downgrade = installedPackage.Version > operation.Package.Version;
                            if(downgrade)
                            {
                                operation.Package.PackageTaskDeleteEntry(packageTaskFile, options.WhatIf);
                                Log.Warning("Package downgrades not supported; package '{0}' ignored", operation.Package.GetFullName());
                            }
                            return !downgrade;
                        })
                        .Where(operation => operation.Action == PackageAction.Install)
                        .ToList();

                    // Starts true so an empty operation list counts as success; the first failed
                    // install stops the loop.
                    bool success = true;
                    PackageEqualityComparer comparer = PackageEqualityComparer.IdAndVersion;
                    foreach(PackageOperation operation in operations)
                    {
                        switch(operation.Action)
                        {
                            case PackageAction.Install:
                                // Old install.log and InstallResult.txt files are removed before
                                // the installer runs, so any result file found afterwards comes
                                // from this run.
                                operation.Package.PackageTaskAddEntry(packageTaskFile, PackageTaskState.InstallPending, options.WhatIf);
                                packageManager.RemovePackageFile(operation.Package, "install.log");
                                packageManager.RemovePackageFile(operation.Package, "InstallResult.txt");
                                success = InstallPackage(packageReferenceRepository, packageTaskFile, operation.Package, packageManager.PathResolver, options);
                                if(!success)
                                {
                                    // When a dependency fails, the requested package is marked
                                    // InstallFailed with a result naming that dependency; when the
                                    // requested package itself fails, InstallPackage has already
                                    // recorded it.
                                    if(!comparer.Equals(operation.Package, package))
                                    {
                                        Log.Error("Error installing dependent package {0}", operation.Package.GetFullName());
                                        package.PackageTaskAddEntry(packageTaskFile, PackageTaskState.InstallFailed, options.WhatIf, LogLevel.Error);
                                        if(!options.WhatIf)
                                        {
                                            package.WriteResult(packageManager.PathResolver, PackageInstallResultState.Failed, "Installation of dependent package '{0}' failed. Review dependent package for specific error.", operation.Package.GetFullName());
                                        }
                                    }
                                }
                                break;
                        }
                        // Later operations are not attempted after a failure; a failed install
                        // returns false rather than throwing, so the cleanup below still runs.
                        if(!success)
                        {
                            break;
                        }
                    }
                }
                catch(Exception ex)
                {
                    // Errors from resolving operations or from the install loop mark the requested
                    // package failed, write a result file unless in WhatIf mode, and rethrow.
                    Log.Error(ex, "Package {0} installation error", package.GetFullName());
                    package.PackageTaskAddEntry(packageTaskFile, PackageTaskState.InstallFailed, options.WhatIf, LogLevel.Error);
                    if(!options.WhatIf)
                    {
                        package.WriteResult(packageManager.PathResolver, PackageInstallResultState.Failed, "Installation of package '{0}' failed with error {1}.", package.GetFullName(), ex.Message);
                    }
                    throw;
                }
                // No operations means nothing was installed and the target is already resolved
                // locally, so there are no entries to clean up.
                if(!operations.Any())
                {
                    return; //an empty update task means there are no dependent tasks to remove AND the target package has been locally resolved
                }

                //remove any reference to installed operations
                foreach(PackageOperation operation in operations)
                {
                    // Entries are deleted only for packages that the reference repository now
                    // holds at the same id and version.
                    IPackage installedPackage = packageReferenceRepository.FindPackage(operation.Package.Id, operation.Package.Version);
                    if(installedPackage != null)
                    {
                        installedPackage.PackageTaskDeleteEntry(packageTaskFile, options.WhatIf);
                    }
                }

                //remove reference to dependent update tasks
                var updateOperations = operations.Where(packageOperation => packageOperation.Action == PackageAction.Install);
                foreach(PackageOperation operation in updateOperations)
                {
                    // Each remaining task entry is looked up by id and version and deleted only
                    // when still present.
                    PackageTask packageTask = packageTaskFile.FindEntry(operation.Package.Id, operation.Package.Version);
                    if(packageTask != null)
                    {
                        operation.Package.PackageTaskDeleteEntry(packageTaskFile, options.WhatIf);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the package through Installing and Installed in the task file, checks integrity
        /// and runs the installer, then adds the installed reference. Any exception is turned into
        /// an InstallFailed state and a false return so the caller decides what to do next.
        /// </summary>
        private bool InstallPackage(IPackageRepository packageReferenceRepository, PackageTaskFile packageTaskFile, IPackage package, IPackagePathResolver packagePathResolver, IPackageCommandOptions options)
        {
            try
            {
                package.PackageTaskAddEntry(packageTaskFile, PackageTaskState.Installing, options.WhatIf);
                // WhatIf mode skips the integrity check and the installer but still passes through
                // the state transitions.
                if(!options.WhatIf)
                {
                    package.CheckPackageIntegrity(packagePathResolver);
                    package.RunInstaller(packagePathResolver);
                }
                package.PackageTaskAddEntry(packageTaskFile, PackageTaskState.Installed, options.WhatIf);

                Log.Info("Add installed reference for package {0}", package.GetFullName());
                if(!options.WhatIf)
                {
                    packageReferenceRepository.AddPackage(package);
                }
                return true;
            }
            catch(Exception ex)
            {
                Log.Error("Package {0} installer failed with error {1}", package.GetFullName(), ex.Message);
                package.PackageTaskAddEntry(packageTaskFile, PackageTaskState.InstallFailed, options.WhatIf, LogLevel.Error);
                // A result file already written by the installer is kept, so its own message is
                // not overwritten by the generic one.
                string packageInstallResultFile = Path.Combine(packagePathResolver.GetInstallPath(package), "InstallResult.txt");
                if(!File.Exists(packageInstallResultFile))
                {
                    package.WriteResult(packagePathResolver, PackageInstallResultState.Failed, "Installation of package '{0}' failed with error '{1}'.", package.GetFullName(), ex.Message);
                }
                return false;
            }
        }

        /// <summary>
        /// Removes the installed reference for a package, except in WhatIf mode.
        /// </summary>
        private void UnInstallPackage(IPackageRepository packageReferenceRepository, PackageTaskFile packageTaskFile, IPackage package, IPackageCommandOptions options)
        {
            Log.Info("Remove installed reference for package {0}", package.GetFullName());
            if(!options.WhatIf)
            {
                packageReferenceRepository.RemovePackage(package);
            }
        }

        /// <summary>
        /// An update walker whose dependency lookup first tries its source repository directly
        /// before using the base resolution.
        /// </summary>
        private class PackageReferenceWalker : UpdateWalker
        {
            public PackageReferenceWalker(IPackageRepository localRepository, IPackageRepository sourceRepository, IDependentsResolver dependentsResolver, IPackageConstraintProvider constraintProvider, FrameworkName targetFramework, ILogger logger, bool updateDependencies, bool allowPrereleaseVersions)
                : base(localRepository, sourceRepository, dependentsResolver, constraintProvider, targetFramework, logger, updateDependencies, allowPrereleaseVersions)
            {
            }
            protected override IPackage ResolveDependency(PackageDependency dependency)
            {
                // Looks up the dependency without version constraints, honouring the prerelease
                // setting and the configured DependencyVersion, and falls back to the base
                // resolution when nothing is found.
                return SourceRepository.ResolveDependency(dependency, NullConstraintProvider.Instance, AllowPrereleaseVersions, true, DependencyVersion)
                    ?? base.ResolveDependency(dependency);
            }
        }
    }
}
