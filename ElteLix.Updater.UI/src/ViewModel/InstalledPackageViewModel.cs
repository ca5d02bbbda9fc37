/*
 * Lists the repository's packages, newest first.
 */
using System.Collections.Generic;
using System.Linq;
using NuGet;
using ElteLix.Updater.Core.DataServices;
using ElteLix.Updater.Core.Repositories;

namespace ElteLix.Updater.UI.ViewModel
{
    public class InstalledPackageViewModel : PackageViewModel
    {
        public InstalledPackageViewModel(IUpdaterServiceAggregateRepository repository)
            : base(repository)
        {
            Title = "Installed Packages";
            EmptyPackageListText = "No Installed Package Information Available";
        }

        /// <summary>
        /// The sort key is Installed for referenced data-service packages and Published for any
        /// other package.
        /// </summary>
        private System.DateTimeOffset? GetSortDateTimeOffset(IPackage package)
        {
            var referencedDataServicePackage = package as IReferencedDataServicePackage;
            if (referencedDataServicePackage == null)
            {
                return package.Published;
            }

            return referencedDataServicePackage.Installed;
        }

        public override IEnumerable<IPackage> GetPackages()
        {
            // Descending order of a nullable date puts packages with no date last, since null
            // compares below every value.
            return this.Repository.GetPackages().OrderByDescending(GetSortDateTimeOffset).ToList();
        }
    }
}
