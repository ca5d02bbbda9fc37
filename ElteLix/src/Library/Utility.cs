using System;
using System.IO;

namespace ElteLix.Library.Utility
{
    /// <summary>
    /// Version, registry and exception helpers of the installed application.
    /// </summary>
    public static class Utility
    {
        /// <summary>The major part of a dotted version ("7.2.1" gives "7").</summary>
        public static string Update_GetMajorVersionNumber(string version)
        {
            return GetVersionPart(version, 0);
        }

        /// <summary>The minor part of a dotted version ("7.2.1" gives "2").</summary>
        public static string Update_GetMinorVersionNumber(string version)
        {
            return GetVersionPart(version, 1);
        }

        /// <summary>The registry path (under the current user) of the application installed with the file.</summary>
        public static string Update_GetRegInstalledAppRoot(FileInfo file)
        {
            return Memorized.RunningConfiguration.BuildRegistryPath(file);
        }

        /// <summary>The exception with its inner exceptions and stack traces, for a log.</summary>
        public static string ExceptionToString(Exception exception)
        {
            return exception == null ? string.Empty : exception.ToString();
        }

        private static string GetVersionPart(string version, int index)
        {
            string[] parts = (version ?? string.Empty).Trim().Split('.');
            return index < parts.Length && parts[index].Length > 0 ? parts[index] : "0";
        }
    }
}
