/*
 * Extends the NuGet data service package with download, install and state tracking. State and
 * install result are stored as plain strings, while explicit IReferencedDataServicePackage members
 * expose typed views: the state is parsed case-insensitively into an enum, and the install result
 * round-trips through JSON.
 */
using Newtonsoft.Json;
using NuGet;
using ElteLix.Updater.Core.DataServices;
using ElteLix.Updater.Core.Install;
using ElteLix.Updater.Core.Repositories;
using System;
using System.Diagnostics.Contracts;

namespace ElteLix.Updater.Core.Packages
{
    public class DataServicePackage : NuGet.DataServicePackage, IReferencedDataServicePackage
    {

        #region IReferencedDataServicePackage

        public DateTimeOffset? Downloaded { get; set; }
        public DateTimeOffset? Installed { get; set; }

        public string State { get; set; }
        public string InstallResult { get; set; }
        PackageTaskState IReferencedDataServicePackage.State
        {
            get
            {
                // A null or unrecognized State string makes Enum.Parse throw rather than return a
                // default.
                return (PackageTaskState)Enum.Parse(typeof(PackageTaskState), State, true);
            }
            set
            {
                State = value.ToString();
            }
        }
        PackageInstallResult IReferencedDataServicePackage.InstallResult
        {
            get
            {
                if (string.IsNullOrWhiteSpace(InstallResult))
                {
                    return null;
                }
                try
                {
                    return JsonConvert.DeserializeObject<PackageInstallResult>(InstallResult);
                }
                catch (Exception)
                {
                    // Malformed JSON is swallowed so callers see the same null as for a missing
                    // result.
                    return null;
                }
            }
            set
            {
                // Assigning null clears the stored text, which the getter then reads back as null.
                InstallResult = value != null ? JsonConvert.SerializeObject(value) : null;
            }
        }

        public DataServicePackage()
            : base()
        {

        }

        /// <summary>Set by the service repository from the package's address on the service.</summary>
        public new Uri DownloadUrl { get; set; }

        /// <summary>
        /// Reads the hiding DownloadUrl declared above, not the base class's property.
        /// </summary>
        Uri IReferencedDataServicePackage.DownloadUrl { get { return DownloadUrl; } }


        #endregion
    }
}
