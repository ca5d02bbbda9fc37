/*
 * Lists available updates by asking the aggregate repository for every update version across its
 * sources.
 */
using System.Collections.Generic;
using System.Linq;
using NuGet;
using ElteLix.Updater.Core.Repositories;

namespace ElteLix.Updater.UI.ViewModel
{
    public class AvailableUpdatesPackageViewModel : PackageViewModel
    {
        public AvailableUpdatesPackageViewModel(IUpdaterServiceAggregateRepository repository)
            : base(repository)
        {
            Title = "Available Package Updates";
            EmptyPackageListText = "No Package Updates Available";
        }

        public override IEnumerable<IPackage> GetPackages()
        {
            // No installed packages are passed for comparison; prereleases are excluded and all
            // versions included, with no framework or version constraints.
            return Repository.GetUpdates(Enumerable.Empty<IPackage>(), false, true, null, null).ToList();
        }
    }
}
