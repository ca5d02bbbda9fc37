namespace ElteLix.Updater.Core.Extensions
{
    /// <summary>
    /// Names of the updater's programs that the console starts from its own folder.
    /// </summary>
    public static class Updater
    {
        /// <summary>The package installer the console's "Build Packages" action starts (with "auto") when it is present.</summary>
        public const string PackageInstallerFilename = "PackageInstaller.exe";
    }
}
