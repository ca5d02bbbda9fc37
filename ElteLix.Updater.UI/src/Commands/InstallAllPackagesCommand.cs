/*
 * Installs every install-ready package held by the view model rather than a single group. It
 * inherits InstallPackageCommand.CanExecute, so it is also disabled while any package is
 * Installing or Installed. Matching packages are marked Installing and the view model is notified;
 * they are then handed with all repositories to the repository's batch install under a wait
 * cursor.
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
    class InstallAllPackagesCommand : InstallPackageCommand
    {
        public override void Execute(object parameter)
        {
            if (!CanExecute(parameter))
                return;

            var vm = ((object[])parameter)[1] as PackageViewModel;

            if (vm == null)
                throw new NotSupportedException("Installing packages is not supported.");

            // RequiredPackageState here is InstallIsReady; throws NotSupportedException when
            // RawPackages is null or empty.
            var downloadablePackages = DownloadPackageCommand.GetPackagesInRequiredState(vm.RawPackages, state => state == RequiredPackageState);
            PackageViewModel.PackageIdAndVersionComparer();

            DownloadPackageCommand.SetPackagesToRequiredState(downloadablePackages, package => package.State = PackageTaskState.Installing );

            vm.ChangeNotification();

            var previousCursor = Mouse.OverrideCursor;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                vm.Repository.InstallPackagesFor(downloadablePackages, vm.Repository.Repositories.ToList());
            }
            finally
            {
                // Restored in finally, so a failing install still puts the previous cursor back.
                Mouse.OverrideCursor = previousCursor;
            }
        }
    }
}
