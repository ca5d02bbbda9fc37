/*
 * Install command for one package group, using the same two-element object array parameter as the
 * download command: element 0 is the group whose converted state is checked, element 1 is the
 * PackageViewModel. It reuses the download command's static helpers to select the group's packages
 * and mark them Installing, then installs the group's key from the repositories matching the
 * packages' download URLs.
 */
using System;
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
    class InstallPackageCommand : ICommand
    {
        protected const PackageTaskState RequiredPackageState = PackageTaskState.InstallIsReady;

        public bool CanExecute(object parameter)
        {
            if (parameter == null || parameter.GetType() != typeof(object[]))
                return false;

            var state = (PackageTaskState)new PackageStateConverter().Convert(((object[])parameter)[0], typeof(PackageTaskState), null, CultureInfo.CurrentUICulture);
            if (state != RequiredPackageState)
                return false;

            // A missing view model disables the command instead of throwing, unlike Execute.
            var vm = ((object[])parameter)[1] as PackageViewModel;
            if (vm == null)
                return false;

            var packages = vm.RawPackages.OfType<IReferencedDataServicePackage>().ToArray();
            // Once any package in the view model is Installing or Installed, this stays false for
            // every group of that view model.
            return !packages.Any(package => package.State == PackageTaskState.Installing || package.State == PackageTaskState.Installed );
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public virtual void Execute(object parameter)
        {
            if (!CanExecute(parameter))
                return;

            var group = ((object[])parameter)[0] as IGrouping<IPackage, IPackage>;
            var vm = ((object[])parameter)[1] as PackageViewModel;

            if (vm == null)
                throw new NotSupportedException("Installing packages is not supported.");
            // Every referenced package in the group is taken regardless of state; a null group
            // throws NotSupportedException.
            var downloadablePackages = DownloadPackageCommand.GetPackagesInRequiredState(group);

            DownloadPackageCommand.SetPackagesToRequiredState(downloadablePackages, package => package.State = PackageTaskState.Installing );

            vm.ChangeNotification();

            // Same selection as the download command: repositories whose URI is a case-insensitive
            // prefix of a package's DownloadUrl.
            var repositoryUrls = vm.Repository.Repositories.OfType<IUpdaterServiceRepository>().Where( repository => downloadablePackages.Any(package => package.DownloadUrl.OriginalString.StartsWith(repository.Uri.OriginalString, StringComparison.OrdinalIgnoreCase))).Cast<IPackageRepository>().ToList();
            vm.Repository.InstallFor( group.Key, repositoryUrls );
        }
    }
}
