/*
 * Downloads every download-ready package held by the view model rather than a single group. It
 * keeps the base CanExecute, which checks only the state derived from parameter element 0, then
 * marks the matching packages Downloading, notifies the view model and passes them with all
 * repositories to the repository's batch download.
 */
using System;
using System.Linq;
using System.Windows.Input;
using NuGet;
using ElteLix.Updater.Core.DataServices;
using ElteLix.Updater.Core.Repositories;
using ElteLix.Updater.UI.ViewModel;
using ElteLix.Updater.UI.Converters;

namespace ElteLix.Updater.UI.Commands
{
    class DownloadAllPackagesCommand : DownloadPackageCommand
    {
        public override void Execute(object parameter)
        {
            if (!CanExecute(parameter))
                return;

            var vm = ((object[])parameter)[1] as PackageViewModel;

            if (vm == null)
                throw new NotSupportedException("Downloading packages is not supported.");

            // Throws NotSupportedException when RawPackages is null or empty; packages in any
            // other state are left untouched.
            var downloadablePackages = GetPackagesInRequiredState(vm.RawPackages, state => state == RequiredPackageState);
            PackageViewModel.PackageIdAndVersionComparer();

            SetPackagesToRequiredState(downloadablePackages, package => package.State = PackageTaskState.Downloading );

            vm.ChangeNotification();

            // The saved cursor is restored in finally, so a failing download cannot leave the wait
            // cursor showing.
            var previousCursor = Mouse.OverrideCursor;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                vm.Repository.DownloadPackagesFor(downloadablePackages, vm.Repository.Repositories.ToList());
            }
            finally
            {
                Mouse.OverrideCursor = previousCursor;
            }
        }
    }
}
