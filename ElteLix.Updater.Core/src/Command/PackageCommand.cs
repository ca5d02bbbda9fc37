/*
 * Prepares the shared groundwork the package commands need before they touch any package file. It
 * warns when dry-run mode is on. It fills the repository path and source list from configuration
 * when the caller gave none. It then publishes the final repository path as the RepositoryPath
 * environment variable, so paths expanded later can refer to it. Source strings become one NuGet
 * aggregate repository, and a path becomes a physical file system; the two combine into a package
 * manager whose local repository lives in that folder. XML package files are checked, or rebuilt
 * empty, inside a callback run under SynchronisationContext with the file path as its key.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Linq;
using NuGet;
using NuGet.Resources;
using ElteLix.Updater.Core.Command.Options;
using ElteLix.Updater.Core.Logging;
using ElteLix.Updater.Core.Repositories;
using ElteLix.Updater.Logging;
using AggregateRepository = ElteLix.Updater.Core.Repositories.AggregateRepository;
using PackageRepositoryFactory = ElteLix.Updater.Core.Repositories.PackageRepositoryFactory;

namespace ElteLix.Updater.Core.Command
{
    public static class PackageCommand
    {
        /// <summary>
        /// Checks IPackageCommandOptions for WhatIs option and displays warning to user
        /// </summary>
        /// <param name="options">IPackageCommandOptions</param>
        public static void WhatIf(IPackageCommandOptions options)
        {
            // Just a warning 
            if (options.WhatIf)
            {
                Log.Warning("**** Execution running in WhatIf mode, shows changes that occur if command was executed ****");
            }
        }

        /// <summary>
        /// Applies configuration to IPackageCommandOptions if not values are specific. 
        /// </summary>
        /// <param name="options">IPackageCommandOptions</param>
        public static void ApplyConfiguration(IPackageCommandOptions options)
        {
            // Only a blank or whitespace value is replaced, so a repository path given explicitly
            // on the command line always wins over the configured one.
            if (String.IsNullOrWhiteSpace(options.RepositoryPath))
            {
                options.RepositoryPath = options.Configuration.RepositoryPath;
                Log.Info("....Repository: {0}", options.RepositoryPath);
            }
            // Sources are filled only when null or empty; if every configured source is disabled,
            // the list is still empty after this step.
            if (options.Sources == null || options.Sources.IsEmpty())
            {
                // It is a pity that NuGet doesnt actually include command default options resovler, 
                // this is a like a deja vu
                Log.Info("....Sources:");
                // Disabled sources are dropped, and each enabled one is logged as it is projected;
                // ToArray makes the lazy query run exactly once, here, so each source is logged
                // once rather than on every later enumeration.
                options.Sources = options.Configuration.SourceProvider
                    .LoadPackageSources().Where(source => source.IsEnabled)
                    .Select(source =>
                    {
                        Log.Info("........{0}: {1}", source.Name, source.Source);
                        return source.Source;
                    })
                    .ToArray();
            }
            // Runs whether or not anything was filled in, so the variable always holds the final
            // repository path; it must be set before GetRepositories or CreateFileSystem expand
            // paths that refer to %RepositoryPath%.
            Environment.SetEnvironmentVariable("RepositoryPath", options.RepositoryPath);
        }

        /// <summary>
        /// Converts IEnumerable string source, to IPackageRepository using the 
        /// PackageRepositoryFactory. Source paths can use environment variables
        /// </summary>
        /// <param name="sources">IEnumerable<ssring> sources</param>
        /// <returns>IPackageRepository</returns>
        public static IPackageRepository GetRepositories(string[] sources)
        {
            // Get any environment variables from source paths
            sources = (sources ?? new string[0]).Select(Environment.ExpandEnvironmentVariables).ToArray();

            // Build an IPackageRepository
            var aggregrateRepository = new AggregateRepository(new PackageRepositoryFactory(), sources, true)
            {
                Logger = NuGetLoggingAdaptor.Instance
            };
            // A null sources array becomes an empty one, giving an aggregate with no sources; the
            // final constructor argument makes the aggregate ignore a failing repository rather
            // than throw.
            return aggregrateRepository;
        }

        /// <summary>
        /// Convers path to NuGet IFileSystem
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static IFileSystem CreateFileSystem(string path)
        {
            // Variables are expanded before GetFullPath so that a path such as %RepositoryPath%
            // resolves against the value set in ApplyConfiguration; a relative result is anchored
            // at the process's current directory.
            path = Path.GetFullPath(Environment.ExpandEnvironmentVariables(path));
            return new PhysicalFileSystem(path);
        }

        /// <summary>
        /// Checks if file path exists, otherwise creates a blank NuGet xml file
        /// </summary>
        /// <param name="fileSystem">FileSystem</param>
        /// <param name="path">File Path</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static void EnsurePackageRepositoryFileExists(IFileSystem fileSystem, string path)
        {
            // The existence check, the parse and any rewrite all happen inside one callback handed
            // to SynchronisationContext.Execute with the path as its key.
            SynchronisationContext.Execute(path, () =>
            {
                try
                {
                    // An existing file is parsed only to prove it is well-formed XML; the parsed
                    // document is thrown away and the file is left unchanged.
                    if (fileSystem.FileExists(path))
                    {
                        using (Stream stream = fileSystem.OpenFile(path))
                        {
                            // Attempt to load the xml safely, i.e. don't let XmlExternal entity processing
                            XmlUtility.LoadSafe(stream);
                        }
                    }
                    else
                    {
                        // A missing file is written as a document holding a single empty packages
                        // root element.
                        fileSystem.AddFile(path, new XDocument(new XElement("packages")).Save);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, such as malformed XML or an unreadable file, is logged, and the
                    // file is replaced by a fresh empty packages document so later readers can
                    // open it; every entry in the old file is lost.
                    Log.Error(ex, String.Format(CultureInfo.CurrentCulture, NuGetResources.ErrorReadingFile, path));
                    if (fileSystem.FileExists(path))
                    {
                        fileSystem.DeleteFile(path);
                    }
                    fileSystem.AddFile(path, new XDocument(new XElement("packages")).Save);
                }
            });
        }

        /// <summary>
        /// Creates a NuGet PackageManger for for Core commands, which is split between the sourcePackageRepository. And the package deplyoment 
        /// packagesFolderFileSystem
        /// </summary>
        /// <param name="sourcePackageRepository"></param>
        /// <param name="packagesFolderFileSystem"></param>
        /// <param name="logger"></param>
        /// <param name="dependencyVersion"></param>
        /// <param name="useSideBySidePaths"></param>
        /// <param name="checkDowngrade"></param>
        /// <returns></returns>
        public static IPackageManager CreatePackageManager(IPackageRepository sourcePackageRepository, IFileSystem packagesFolderFileSystem, ILogger logger, DependencyVersion dependencyVersion, bool useSideBySidePaths, bool checkDowngrade = true)
        {
            // One file system backs the path resolver, the local repository and the manager, so
            // installed packages are looked up in the same folder they are extracted into;
            // side-by-side paths put each package's version in its folder name.
            var pathResolver = new DefaultPackagePathResolver(packagesFolderFileSystem, useSideBySidePaths);
            var packagesFolderRepository = new LocalPackageRepository(pathResolver, packagesFolderFileSystem);

            // Downgrade checking is on unless the caller passes false, and DependencyVersion
            // decides which version within a dependency's allowed range gets picked.
            return new PackageManager(sourcePackageRepository, pathResolver, packagesFolderFileSystem, packagesFolderRepository)
            {
                Logger = logger,
                CheckDowngrade = checkDowngrade,
                DependencyVersion = dependencyVersion
            };
        }

        /// <summary>
        /// Helper to combine string package name and semantic version into a string for display.
        /// </summary>
        /// <param name="packageId"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        public static string BuildPackageName(string packageId, SemanticVersion version)
        {
            // A null version gives the id alone, so the result is "Foo" rather than "Foo 1.2.0";
            // with version 1.2.0 it is "Foo 1.2.0".
            return version == null ? packageId : packageId + " " + version;
        }
    }
}
