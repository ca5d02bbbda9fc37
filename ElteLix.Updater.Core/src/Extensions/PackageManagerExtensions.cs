/*
 * Extension methods that build a NuGet package manager from command options and then query it or
 * change its install folder. CreatePackageManager expands environment variables in the repository
 * path, builds a file system and path resolver over it, and pairs them with the configured sources
 * and a local repository. FindPackage and GetPackageOperations read from the local repository and
 * the source repository. GetPackageOperations picks which repository takes priority from the
 * dependency options, logs that choice and hands off to a repository-level helper.
 * RemovePackageFile deletes one file from a package's install directory.
 */
using NuGet;
using ElteLix.Updater.Core.Command;
using ElteLix.Updater.Core.Command.Options;
using ElteLix.Updater.Core.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using ElteLix.Updater.Logging;

namespace ElteLix.Updater.Core.Extensions
{
    public static class PackageManagerExtensions
    {
        public static IPackage FindPackage(this IPackageManager packageManager, string packageId, SemanticVersion version)
        {
            // The local repository is checked first, and the source is queried only when the local
            // lookup yields null; the result is null when neither holds that id and version.
            return packageManager.LocalRepository.FindPackage(packageId, version) ?? packageManager.SourceRepository.FindPackage(packageId, version);
        }

        public static IPackageManager CreatePackageManager(this IPackageCommandOptions options, ILogger logger = null, IPackageRepository localRepository = null)
        {
            var packageSourceRespository = PackageCommand.GetRepositories(options.Sources);
            // Variables such as %TEMP% in the configured path are expanded before the file system
            // is created, so the stored option can stay portable.
            var fileSystem = PackageCommand.CreateFileSystem(Environment.ExpandEnvironmentVariables(options.RepositoryPath));
            // AllowMultipleVersions is passed as the resolver's side-by-side flag, which decides
            // whether the version is part of each package's install directory name.
            var packagePathResolver = new DefaultPackagePathResolver(fileSystem, options.AllowMultipleVersions);

            // A caller-supplied repository replaces the default one, which would otherwise be
            // built over the same resolver and file system as the manager.
            localRepository = localRepository ?? new LocalPackageRepository(packagePathResolver, fileSystem);
            return new PackageManager(
                packageSourceRespository,
                packagePathResolver,
                fileSystem,
                localRepository)
            {
                Logger = logger ?? NuGetLoggingAdaptor.Instance,
                CheckDowngrade = options.CheckDowngrade,
                DependencyVersion = options.DependencyVersion,
                WhatIf = options.WhatIf
            };
        }


        [SuppressMessage(
            "Microsoft.Reliability",
            "CA2000:DisposeObjectsBeforeLosingScope",
            Justification =
                "The temporary package repositories cannot be disposed because multiple enumerations are performed while the return enumeration is enumerated."
            )]
        public static IEnumerable<PackageOperation> GetPackageInstallOperations(this IPackageManager packageManager, IPackage package, IPackageCommandOptions options)
        {
            // Only operations whose action is Install are kept, so any uninstall steps computed
            // for the package are dropped.
            return packageManager.GetPackageOperations(package, options, operation => operation.Action == PackageAction.Install);
        }

        [SuppressMessage(
            "Microsoft.Reliability",
            "CA2000:DisposeObjectsBeforeLosingScope",
            Justification = "The temporary package repositories cannot be disposed because multiple enumerations are performed while the return enumeration is enumerated."
        )]
        public static IEnumerable<PackageOperation> GetPackageOperations(
            this IPackageManager packageManager,
            IPackage package,
            IPackageCommandOptions options,
            Func<PackageOperation, bool> packageOperationFilter)
        {
            try
            {
                // The same fallback as in CreatePackageManager applies, so logging works even when
                // the manager was built without a logger.
                var logger = packageManager.Logger ?? NuGetLoggingAdaptor.Instance;
                // When updating a pacakge use the source repository to determine the updated package operations. When installing another package
                // it is possible that a different version of the same package is installed, but it is different, then when updating this package and 
                // not the dependnecies the package manager will want to update the dependnecies as well.
                var localRepository = options.IgnoreDependencyUpdates || options.IgnoreDependenices ? packageManager.LocalRepository : new LocalPackageRepository(Path.GetTempPath());
                // Logs which repository was chosen, as "Local" when it is the manager's own local
                // repository and "Source" when it is the temporary one.
                logger.Log(MessageLevel.Warning,
                    "Determine package operations: Priority given to {0} repository",
                    localRepository == packageManager.LocalRepository ? "Local" : "Source");
                return localRepository.GetPackageOperations(packageManager.SourceRepository, package, options, packageOperationFilter,
                    logger);
            }
            catch (Exception ex)
            {
                // Any exception is logged with the package's full name and then swallowed, so the
                // method never throws to its caller.
                Log.Error(
                    ex,
                    "Failed to get package operations for {0}",
                    package.GetFullName()
                    );
            }

            // On failure the caller gets an empty array, which looks the same as a package that
            // needs no operations.
            return Enumerable.Empty<PackageOperation>().ToArray();
        }

        public static void RemovePackageFile(this IPackageManager packageManager, IPackage package, string file)
        {
            var installPath = packageManager.PathResolver.GetInstallPath(package);
            var logger = packageManager.Logger ?? NuGetLoggingAdaptor.Instance;
            // The removal is logged before the WhatIf check, so a dry run still reports what would
            // be deleted.
            logger.Log(MessageLevel.Info, "Remove file '{0}' from package directory '{1}'", file, installPath);
            if(packageManager.WhatIf)
            {
                return;
            }
            var filePath = Path.Combine(installPath, file);
            // A file that is already gone is skipped without any error.
            if (!File.Exists(filePath))
            {
                return;
            }
            File.Delete(filePath);
        }
    }
}
