/*
 * NuGet's PathResolver with the three members PackageFiles needs that NuGet 2.8.3 keeps internal;
 * they are handed on to NuGet's own implementation.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using NuGet;

namespace ElteLix.Updater.Core.Authoring
{
    internal static class PathResolver
    {
        private static object Call(string name, params object[] args)
        {
            return typeof(NuGet.PathResolver).GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args);
        }

        public static IEnumerable<PhysicalPackageFile> ResolveSearchPattern(string basePath, string searchPath, string targetPath, bool includeEmptyDirectories)
        {
            return (IEnumerable<PhysicalPackageFile>)Call("ResolveSearchPattern", basePath, searchPath, targetPath, includeEmptyDirectories);
        }

        public static bool IsWildcardSearch(string filter)
        {
            return (bool)Call("IsWildcardSearch", filter);
        }

        public static bool IsDirectoryPath(string path)
        {
            return (bool)Call("IsDirectoryPath", path);
        }

        public static string NormalizeWildcardForExcludedFiles(string basePath, string wildcard)
        {
            return NuGet.PathResolver.NormalizeWildcardForExcludedFiles(basePath, wildcard);
        }

        public static void FilterPackageFiles<T>(ICollection<T> source, Func<T, string> getPath, IEnumerable<string> wildcards)
        {
            NuGet.PathResolver.FilterPackageFiles(source, getPath, wildcards);
        }
    }
}
