using System.Resources;

namespace ElteLix.Updater.Core.Repositories
{
    /// <summary>Messages of the service repositories, looked up in the Updater resources; an absent resource gives the key.</summary>
    internal static class Messages
    {
        public static string PackageManager_Updater_DownloadOldService_Operation_Failed { get { return Get("PackageManager_Updater_DownloadOldService_Operation_Failed"); } }
        public static string PackageManager_Updater_DownloadOldService_Url_Not_Supporting_Library_Installation { get { return Get("PackageManager_Updater_DownloadOldService_Url_Not_Supporting_Library_Installation"); } }
        public static string PackageManager_Updater_InstallOldService_Operation_Failed { get { return Get("PackageManager_Updater_InstallOldService_Operation_Failed"); } }
        public static string PackageManager_Updater_InstallOldService_Url_Not_Supporting_Library_Installation { get { return Get("PackageManager_Updater_InstallOldService_Url_Not_Supporting_Library_Installation"); } }

        private static string Get(string name)
        {
            try
            {
                return Resources.Updater.ResourceManager.GetString(name, Resources.Updater.Culture) ?? name;
            }
            catch (MissingManifestResourceException)
            {
                return name;
            }
        }
    }
}
