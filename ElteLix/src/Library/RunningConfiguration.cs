using System;
using System.Diagnostics;
using System.IO;

namespace ElteLix.Library.Memorized
{
    /// <summary>
    /// Where an application keeps its remembered (memorized) settings in the registry.
    /// </summary>
    public static class RunningConfiguration
    {
        /// <summary>
        /// The registry path under HKEY_CURRENT_USER of the application the file belongs to:
        /// Software\company\product, from the file's version information (the file's name when it has none).
        /// </summary>
        public static string BuildRegistryPath(FileInfo file)
        {
            FileVersionInfo info = file.Exists ? FileVersionInfo.GetVersionInfo(file.FullName) : null;
            string company = info == null || string.IsNullOrEmpty(info.CompanyName) ? "ElteLix" : info.CompanyName;
            string product = info == null || string.IsNullOrEmpty(info.ProductName) ? Path.GetFileNameWithoutExtension(file.Name) : info.ProductName;
            return @"Software\" + company + @"\" + product;
        }
    }
}
