using System;

namespace ElteLix.Updater.Core.DataServices
{
    /// <summary>The facts about a package that come from its file on disk rather than its manifest.</summary>
    public class DerivedPackageData
    {
        public string PackageHash { get; set; }
        public long PackageSize { get; set; }
        public DateTimeOffset LastUpdated { get; set; }
        public DateTimeOffset Created { get; set; }
        public string Path { get; set; }
        public string FullPath { get; set; }
        public bool IsLatestVersion { get; set; }
        public bool IsAbsoluteLatestVersion { get; set; }
    }
}
