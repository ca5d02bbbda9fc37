/*
 * Download command for one package group. The parameter is an object array: element 0 is the
 * group, which PackageStateConverter also turns into a state, and element 1 is the
 * PackageViewModel. CanExecute enables it only when that state is DownloadIsReady. Execute marks
 * the group's packages Downloading, raises the view model's change notification, then downloads
 * the group's key from the repositories matching the packages' URLs. The static helpers are shared
 * with the install commands.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Input;
using NuGet;
using ElteLix.Updater.Core.DataServices;
using ElteLix.Updater.Core.Repositories;
using ElteLix.Updater.UI.Converters;
using ElteLix.Updater.UI.ViewModel;

namespace ElteLix.Updater.UI.Commands
{
    class DownloadPackageCommand : ICommand
    {
        protected const PackageTaskState RequiredPackageState = PackageTaskState.DownloadIsReady;

        public bool CanExecute(object parameter)
        {
            // The exact type is compared, so a string[] or any other array type also disables the
            // command.
            if (parameter == null || parameter.GetType() != typeof(object[]))
                return false;

            var state = (PackageTaskState)new PackageStateConverter().Convert(((object[])parameter)[0], typeof(PackageTaskState), null, CultureInfo.CurrentUICulture);
            return state == RequiredPackageState;
        }

        /// <summary>
        /// No event is raised here; WPF requeries CanExecute whenever CommandManager suggests it.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Throws NotSupportedException on null or empty input; with no predicate every state is
        /// accepted. Items that are not IReferencedDataServicePackage are dropped, and ToList fixes
        /// the selection so that later state changes do not alter the returned set.
        /// </summary>
        internal static IEnumerable<IReferencedDataServicePackage> GetPackagesInRequiredState( IEnumerable<IPackage> packages, Func<PackageTaskState, bool> isRequiredPackageState = null )
        {
            if (packages == null || packages.IsEmpty())
                throw new NotSupportedException("Package processing is not supported.");

            isRequiredPackageState = isRequiredPackageState ?? (state => true);

            return packages.OfType<IReferencedDataServicePackage>().Where(p => isRequiredPackageState(p.State)).ToList();
        }

        internal static IEnumerable<IReferencedDataServicePackage> SetPackagesToRequiredState( IEnumerable<IReferencedDataServicePackage> packages, Action<IReferencedDataServicePackage> setPackageState ) {
	        foreach (var package in packages)
            {
                setPackageState(package);
            }
            return packages;
        }

        public virtual void Execute(object parameter)
        {
            if (!CanExecute(parameter))
                return;

            // If element 0 is not a grouping, group is null and GetPackagesInRequiredState throws.
            var group = ((object[])parameter)[0] as IGrouping<IPackage, IPackage>;
            var vm = ((object[])parameter)[1] as PackageViewModel;

            if (vm == null)
                throw new NotSupportedException("Downloading packages is not supported.");

            // No predicate is passed, so every referenced package of the group is taken, whatever
            // its state.
            var downloadablePackages = GetPackagesInRequiredState(group);

            SetPackagesToRequiredState(downloadablePackages, package => package.State = PackageTaskState.Downloading );

            vm.ChangeNotification();

            // Keeps only updater service repositories whose URI text is a case-insensitive prefix
            // of at least one selected package's DownloadUrl.
            var repositoryUrls = vm.Repository.Repositories.OfType<IUpdaterServiceRepository>().Where( repository => downloadablePackages.Any(package => package.DownloadUrl.OriginalString.StartsWith(repository.Uri.OriginalString, StringComparison.OrdinalIgnoreCase))).Cast<IPackageRepository>().ToList();
            vm.Repository.DownloadFor(group.Key, repositoryUrls);
        }
    }
}
