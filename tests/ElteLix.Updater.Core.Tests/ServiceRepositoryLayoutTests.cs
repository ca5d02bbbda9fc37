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

        [Fact]
        public void ABatchTheServiceRepositoryDownloadsReadsTheUpdaterConfigBesideUpdaterExe()
        {
            using (var folder = new UpdaterTestFolder())
            {
                folder.AddPackage("Demo.App", "1.1.0");
                folder.AddPackage("Demo.Lib", "1.0.0");
                // as installed (and as the service stand-in starts): one updater.config beside updater.exe, which runs there
                var updaterFolder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
                var configFile = Path.Combine(updaterFolder, "updater.config");
                File.Copy(folder.ConfigFile, configFile, true);
                var directory = Environment.CurrentDirectory;
                Environment.CurrentDirectory = updaterFolder;
                try
                {
                    var repository = new InstalledPackageRepository(folder.Repository, new Configuration.Configuration(configFile));
                    repository.DownloadPackages(new[] { new PackageName("Demo.App", new SemanticVersion("1.1.0")), new PackageName("Demo.Lib", new SemanticVersion("1.0.0")) });
                    for (int i = 0; i < 600 && !(HasTask(folder, "Demo.App 1.1.0 Downloaded") && HasTask(folder, "Demo.Lib 1.0.0 Downloaded")); i++)
                    {
                        Thread.Sleep(100);
                    }
                }
                finally
                {
                    Environment.CurrentDirectory = directory;
                    File.Delete(configFile);
                }

                Assert.True(File.Exists(Path.Combine(folder.Repository, "Demo.App.1.1.0", "Demo.App.1.1.0.nupkg")));
                Assert.True(File.Exists(Path.Combine(folder.Repository, "Demo.Lib.1.0.0", "Demo.Lib.1.0.0.nupkg")));
                Assert.Equal(new[] { "Demo.App.1.1.0.nupkg", "Demo.Lib.1.0.0.nupkg" }, Directory.GetFiles(Path.Combine(folder.Root, "cache")).Select(Path.GetFileName).OrderBy(f => f));
                Assert.Empty(Directory.GetDirectories(updaterFolder, "%*").Concat(Directory.GetDirectories(folder.Repository, "%*")));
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
