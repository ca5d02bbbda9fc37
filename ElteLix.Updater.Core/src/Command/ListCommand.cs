/*
 * Lists packages found in the given sources or, when none are given, in the configured repository
 * path. It logs each package as id, version, description and license URL in Detailed mode, or as a
 * full name in Normal mode. GetPackages searches the repository with the options' search term and
 * narrows the result to the latest versions unless all versions are requested.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using ElteLix.Updater.Core.Command.Options;
using ElteLix.Updater.Logging;

using NuGet;

namespace ElteLix.Updater.Core.Command
{
    public class ListCommand : CommandExecutor<IListCommandOptions>
    {
        protected override void ExecuteCommand(IListCommandOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            // At least one of Sources or Configuration is needed, because the configured
            // repository path is the only fallback.
            if (options.Sources == null && options.Configuration == null)
            {
                Log.Error("No package source specified.");
                return;
            }

            // Explicit sources take precedence; the configured repository path is used only when
            // Sources is null.
            var sources = options.Sources ?? new[] { options.Configuration.RepositoryPath };

            var packageRepository = PackageCommand.GetRepositories(sources);
            var packages = GetPackages(options, packageRepository);

            if (packages == null)
            {
                Log.Error("No packages listed!");
                return;
            }

            bool foundPackages = false;

            // Verbosities other than Detailed and Normal print nothing for a package, but the
            // package still counts as found.
            foreach (var package in packages)
            {
                switch (options.Verbosity)
                {
                    case CommandVerbosity.Detailed:
                        Log.Info("{0}", package.Id);
                        Log.Info(" {0}", package.Version);
                        Log.Info(" {0}", package.Description);

                        if (package.LicenseUrl != null &&
                            !String.IsNullOrEmpty(package.LicenseUrl.OriginalString))
                        {
                            Log.Info(
                                String.Format(
                                    CultureInfo.InvariantCulture,
                                    " License url: {0}",
                                    package.LicenseUrl.OriginalString));
                        }

                        break;
                    case CommandVerbosity.Normal:
                        Log.Info("{0}", package.GetFullName());
                        break;
                }

                foundPackages = true;
            }

            if (!foundPackages)
            {
                Log.Error("No packages found.");
            }
        }

        public IEnumerable<IPackage> GetPackages(IListCommandOptions options, IPackageRepository packageRepository)
        {
            // The search passes no target frameworks, and the PreRelease flag is forwarded to the
            // repository.
            var packages = packageRepository.Search(options.SearchTerm, Enumerable.Empty<string>(), options.PreRelease);

            // With AllVersions, every version is returned, ordered by id, without the
            // latest-version filtering.
            if (options.AllVersions)
            {
                return packages.OrderBy(p => p.Id);
            }

            // The absolute-latest flag is used only when pre-release is requested and the
            // repository supports it; otherwise the latest stable flag is used.
            packages = options.PreRelease && packageRepository.SupportsPrereleasePackages ?
                packages.Where(p => p.IsAbsoluteLatestVersion) :
                packages.Where(p => p.IsLatestVersion);

            // The final filter drops pre-release versions unless PreRelease is set.
            return packages
                .OrderBy(p => p.Id).AsEnumerable()
                .AsCollapsed()
                .Where(p => options.PreRelease || p.IsReleaseVersion());
        }
    }
}
