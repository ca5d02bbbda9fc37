using System;
using System.IO;
using System.Linq;
using System.Threading;
using ElteLix.Updater.Core.DataServices;
using ElteLix.Updater.Core.Repositories;
using NuGet;
using Xunit;

namespace ElteLix.Updater.Core.Tests
{
    /// <summary>What updater.exe downloads for the updater service lands where the service's repository reads it.</summary>
    public class ServiceRepositoryLayoutTests
    {
        [Fact]
        public void AnUpdateTheServiceRepositoryDownloadsThroughUpdaterExeStandsBesideTheInstalledVersion()
        {
            using (var folder = new UpdaterTestFolder())
            {
                folder.AddPackage("Demo.App", "1.0.0");
                folder.AddPackage("Demo.App", "1.1.0");
                folder.Run("download", "Demo.App", "--version", "1.0.0", "--allowmultipleversions");
                File.WriteAllText(Path.Combine(folder.Repository, "packages.config"), "<packages><package id=\"Demo.App\" version=\"1.0.0\" /></packages>");
                var repository = new InstalledPackageRepository(folder.Repository, new Configuration.Configuration(folder.ConfigFile));
                Assert.Equal("Demo.App 1.0.0", repository.GetPackages().Select(p => p.GetFullName()).Single());

                // updater.exe (beside NuGet.Core.dll) runs in its own process and reads updater.config from the current folder
                var directory = Environment.CurrentDirectory;
                Environment.CurrentDirectory = folder.Root;
                try
                {
                    repository.DownloadPackages(new[] { new PackageName("Demo.App", new SemanticVersion("1.1.0")) });
                    for (int i = 0; i < 600 && !HasTask(folder, "Demo.App 1.1.0 Downloaded"); i++)
                    {
                        Thread.Sleep(100);
                    }
                }
                finally
                {
                    Environment.CurrentDirectory = directory;
                }

                var update = repository.GetUpdates(Enumerable.Empty<IPackageName>(), false, false, null, null).Cast<Packages.LocalPackage>().Single();
                Assert.Equal("Demo.App 1.1.0", update.GetFullName());
                Assert.Equal(PackageTaskState.Downloaded, update.State);
                Assert.Equal("Demo.App 1.0.0", repository.GetPackages().Select(p => p.GetFullName()).Single());
            }
        }

        /// <summary>Whether the task file holds the entry; false while the updater is writing it.</summary>
        private static bool HasTask(UpdaterTestFolder folder, string task)
        {
            try
            {
                return folder.Tasks().Contains(task);
            }
            catch (System.Xml.XmlException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
