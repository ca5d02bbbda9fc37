/*
 * Names the files a package directory holds, collects files for a package by search pattern minus
 * semicolon-separated exclusion patterns, and tells whether an assembly carries the same public
 * key token as this library. AddFiles resolves the pattern and then calls ExcludeFiles, which
 * filters the list in place.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using NuGet;
using ElteLix.Updater.Core.Command;

namespace ElteLix.Updater.Core.Authoring
{
    public static class PackageFiles
    {
        public const string InstallLogFileName = "install.log";
        public const string InstallerFileName = @"tools\install.exe";
        public const string BackupDirectoryName = "backup";
        public const string InstallResultFileName = "InstallResult.txt";
        public const string ChecksumManifestFileName = "checksum.manifest";
        internal const string PackageEmptyFileName = "_._";
        internal const string NupkgPackageFiles = @"[Content_Types].xml;*.nuspec;_rels\**\*;package\**\*";
        /// <summary>
        /// Expands to
        /// "backup\**\*;install.log;InstallResult.txt;checksum.manifest;*.nupkg;[Content_Types].xml;*.nuspec;_rels\**\*;package\**\*;".
        /// The trailing semicolon yields an empty entry that ExcludeFiles drops.
        /// </summary>
        public static readonly string DefaultFileExclusion = string.Format(@"{0}\**\*;{1};{2};{3};*.nupkg;{4};",
            BackupDirectoryName,
            InstallLogFileName,
            InstallResultFileName,
            ChecksumManifestFileName,
            NupkgPackageFiles
        );

        /// <summary>
        /// Mutates the list in place, and a null or empty pattern string leaves it unchanged. Each
        /// pattern is first normalized against basePath, then removes the files whose SourcePath
        /// matches it.
        /// </summary>
        public static void ExcludeFiles(IList<PhysicalPackageFile> searchFiles, string basePath, string exclude)
        {
            if (String.IsNullOrEmpty(exclude))
            {
                return;
            }

            foreach (var wildCard in exclude.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string normalizedWildCard = PathResolver.NormalizeWildcardForExcludedFiles(basePath, wildCard);
                PathResolver.FilterPackageFiles(searchFiles, p => p.SourcePath, new[] { normalizedWildCard });
            }
        }

        public static IList<PhysicalPackageFile> AddFiles(string basePath, string source, string destination, string exclude = null, bool includeEmptyDirectories = false)
        {
            var searchFiles = PathResolver.ResolveSearchPattern(basePath, source, destination, includeEmptyDirectories).ToList();

            if (includeEmptyDirectories)
            {
                // Even when empty directories are requested, entries whose target is the _._
                // placeholder are removed from the result.
                searchFiles.RemoveAll(file => Path.GetFileName(file.TargetPath) == PackageEmptyFileName);
            }
            ExcludeFiles(searchFiles, basePath, exclude);

            // Only a plain file source must match something: a wildcard or directory source may
            // yield an empty list, but "readme.txt" excluded by "*.txt" throws
            // FileNotFoundException.
            if (!PathResolver.IsWildcardSearch(source) &&
               !PathResolver.IsDirectoryPath(source) &&
               !searchFiles.Any())
            {
                throw new FileNotFoundException(String.Format(CultureInfo.CurrentCulture, "File not found '{0}'", source));
            }

            return searchFiles;
        }

        /// <summary>
        /// True only when the file's public key token has the same bytes as the executing
        /// assembly's token; a missing file, or one that is not an assembly, returns false through
        /// the catch.
        /// </summary>
        internal static bool IsAssemblyTrusted(string path)
        {
            var publicKeyTokens = new List<byte[]>
                                      {
                                          Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken()
                                      };
            AssemblyName name;
            try
            {
                name = AssemblyName.GetAssemblyName(path);
                byte[] publicKeyToken = name.GetPublicKeyToken();
                return publicKeyTokens.Any(t => t.SequenceEqual(publicKeyToken));
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
