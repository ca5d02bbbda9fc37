/*
 * Plain data types naming a package by id and string version, one package's state change, and a
 * batch change carrying a package list.
 */
using System.Collections.Generic;

namespace ElteLix.Updater.Core.Packages
{
    public class PackageIdVersion
    {
        public string Id { get; set; }
        public string Version { get; set; }
    }

    public class PackageStateChange : PackageIdVersion
    {
        public PackageStateChangeAction State { get; set; }
    }
    public class BatchPackageStateChange : PackageStateChange
    {
        public List<PackageIdVersion> Packages { get; set; }
    }
}
