namespace ElteLix.Uniprint.BaseComClient.Utility
{
    using System;
    using System.IO;

    /// <summary>
    /// The files the program ships beside itself.
    /// </summary>
    public static class File
    {
        public const string ResourcesPrefix = "@Resources:";

        /// <summary>
        /// The full path of "@Resources:folder/name": the file in the Resources folder beside the program's assemblies (a
        /// snap-in's folder, not its host's). Other paths are returned as they are.
        /// </summary>
        public static string MapPath(string path)
        {
            if (path == null || !path.StartsWith(ResourcesPrefix, StringComparison.OrdinalIgnoreCase))
                return path;
            string relative = path.Substring(ResourcesPrefix.Length).Replace('/', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar);
            return Path.Combine(Path.GetDirectoryName(typeof(File).Assembly.Location), "Resources", relative);
        }
    }
}
