/*
 * Supplies a fixed, in-memory list of three sample packages so the package list view can be shown
 * without a live repository. The class passes null as the repository to PackageViewModel, sets the
 * display texts in its constructor and then calls Refresh. Its GetPackages override returns only
 * the hard-coded samples. Between them the samples cover three task states, Markdown release
 * notes, a version-range dependency and a serialized install result, so each of those display
 * paths has data to show.
 */
using System;
using System.Collections.Generic;
using NuGet;
using ElteLix.Updater.Core.DataServices;
using ElteLix.Updater.Core.Packages;
using ElteLix.Updater.Core.Repositories;
using ElteLix.Updater.UI.ViewModel;
using DataServicePackage = ElteLix.Updater.Core.Packages.DataServicePackage;

namespace ElteLix.Updater.UI
{
    public class InstalledPackageViewModelExample : PackageViewModel
    {
        /// <summary>
        /// Null is passed to the base because the GetPackages override below never reads the
        /// repository.
        /// </summary>
        public InstalledPackageViewModelExample()
            : base(null)
        {
            Title = "Design time packages";
            EmptyPackageListText = "No design time packages available";
            AllRepositories = true;

            // Refresh is called from the constructor, after the title, empty-list text and
            // AllRepositories flag have been assigned.
            Refresh();
        }

        /// <summary>
        /// A new array and new package objects are built on each call, so successive calls never
        /// hand out the same instances.
        /// </summary>
        public override IEnumerable<IPackage> GetPackages()
        {
            // Each State is stored as the enum's name string produced by ToString, for example
            // "Pending", rather than as the enum value itself.
            return new[]
            {
                new DataServicePackage
                {
                    // The first sample is Pending and carries an Installed date instead of
                    // Published. Its dependency range [9.0, 9.1) admits 9.0 and anything above it
                    // but below 9.1. The second sample is Completed, and the third is InProgress
                    // with an InstallResult JSON holding Result 1 and an ExtraInfo message.
                    Id = "Uniprint.Administrator", 
                    Version = "9.0.8959.51", 
                    Copyright = "Copyright ? 2003-2015 ElteLix International", 
                    Installed = DateTimeOffset.Parse("2015-08-10T01:05:09.827Z"), 
                    Dependencies = "ElteLix.Updater.Service:[9.0, 9.1)", 
                    Description = "Application to provide administrative control and configuration of the installed Uniprint system.", 
                    Summary = "Provides Administration Features", 
                    Title = "Administrator", 
                    State = PackageTaskState.Pending.ToString()
                },
                new DataServicePackage
                {
                    Id = "ElteLix.Updater.Service", 
                    Version = "9.0.8959.51", 
                    Copyright = "Copyright ? 2003-2015 ElteLix International", 
                    Published = DateTimeOffset.Parse("2015-08-10T01:05:09.827Z"), 
                    Description =
                        "Provides the ability to download and separately install the latest available component updates relevant to the machine where the Updater Service is installed.", 
                    Summary = "Service to support the download and installation of component updates.", 
                    Title = "ElteLix Updater Service", 
                    ReleaseNotes =
                        "It's very easy to make some words **bold** and other words *italic* with Markdown. You can even [link to Google!](http://google.com)", 
                    State = PackageTaskState.Completed.ToString()
                },
                new DataServicePackage
                {
                    Id = "Uniprint.Print.Service", 
                    Version = "9.0.8959.51", 
                    Copyright = "Copyright ? 2003-2015 ElteLix International", 
                    Published = DateTimeOffset.Parse("2015-08-10T01:05:09.827Z"), 
                    Description = "Service to provide management of installed printing features including costing, charging, and user authentication.", 
                    Summary = "Provides Printing and User Management Features", 
                    Title = "Print Server", 
                    ReleaseNotes =
                        "Sometimes you want numbered lists:\n\n1. One\n2. Two\n3. Three\n\nSometimes you want bullet points:\n\n* Start a line with a star\n* Profit!\n\nAlternatively:\n-   Dashes work just as well\n-   And if you have sub points, put two spaces before the dash or star:\n    -   Like this\n        -   And this\n\n", 
                    State = PackageTaskState.InProgress.ToString(), 
                    InstallResult =
                        "{\"UtcTime\":\"2015-08-17T02:45:28.0727083+00:00\",\"PackageName\":\"\",\"Result\":1,\"ExtraInfo\":\"Installation of package 'Uniprint.Core.Printing.Services 9.0.8959.49' failed with error 'An error occured during execution of the installer: 1'.\"}"
                }
            };
        }
    }
}
