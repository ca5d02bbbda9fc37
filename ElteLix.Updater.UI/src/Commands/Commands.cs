/*
 * Holds one shared instance of each download and install command, so every user of these fields
 * gets the same command object.
 */
using System.Windows.Input;

namespace ElteLix.Updater.UI.Commands
{
    public static class Commands
    {
        public static readonly ICommand DownloadPackage = new DownloadPackageCommand();
        public static readonly ICommand DownloadAllPackages = new DownloadAllPackagesCommand();
        public static readonly ICommand InstallPackage = new InstallPackageCommand();
        public static readonly ICommand InstallAllPackages = new InstallAllPackagesCommand();
    }
}
