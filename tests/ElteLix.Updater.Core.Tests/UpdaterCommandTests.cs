using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using ElteLix.Updater.Core.Authoring;
using NuGet;
using Xunit;

namespace ElteLix.Updater.Core.Tests
{
    /// <summary>Each verb of updater.exe, parsed and run as the program does, against a folder feed.</summary>
    public class UpdaterCommandTests : IDisposable
    {
        private readonly UpdaterTestFolder _folder = new UpdaterTestFolder();

        public UpdaterCommandTests()
        {
            _folder.AddPackage("Demo.Lib", "1.0.0");
            _folder.AddPackage("Demo.App", "1.0.0", "Demo.Lib");
            _folder.AddPackage("Demo.App", "1.1.0", "Demo.Lib");
        }

        public void Dispose()
        {
            _folder.Dispose();
        }

        [Fact]
        public void ListShowsTheLatestVersionOfEachPackageInTheFeed()
        {
            _folder.Run("list", "--source", _folder.Feed);

            Assert.Contains("Info: Demo.App 1.1.0", _folder.Log);
            Assert.Contains("Info: Demo.Lib 1.0.0", _folder.Log);
            Assert.DoesNotContain("Demo.App 1.0.0", _folder.Log);
        }

        [Fact]
        public void ListWithoutSourcesSearchesTheLocalRepository()
        {
            Directory.CreateDirectory(_folder.Repository);
            _folder.Run("list");

            Assert.Contains("No packages found.", _folder.Log);
        }

        [Fact]
        public void DownloadFetchesThePackageAndItsDependencyIntoTheRepository()
        {
            _folder.Run("download", "Demo.App", "--version", "1.0.0");

            Assert.True(File.Exists(Path.Combine(_folder.Repository, "Demo.App", "Demo.App.nupkg")));
            Assert.True(File.Exists(Path.Combine(_folder.Repository, "Demo.Lib", "Demo.Lib.nupkg")));
            Assert.Equal(new[] { "Demo.App 1.0.0 Downloaded", "Demo.Lib 1.0.0 Downloaded" }, _folder.Tasks());
        }

        [Fact]
        public void DownloadOfATaskFileTakesOnlyTheNewestPendingVersionOfEachId()
        {
            Directory.CreateDirectory(_folder.Repository);
            File.WriteAllText(_folder.TaskFile,
                "<packages><package id=\"Demo.App\" version=\"1.0.0\" state=\"DownloadPending\" />" +
                "<package id=\"Demo.App\" version=\"1.1.0\" state=\"DownloadPending\" />" +
                "<package id=\"Demo.Lib\" version=\"1.0.0\" state=\"InstallFailed\" /></packages>");

            _folder.Run("download", _folder.TaskFile);

            Assert.Equal(new[] { "Demo.App 1.1.0 Downloaded", "Demo.Lib 1.0.0 Downloaded" }, _folder.Tasks());
            Assert.Equal(new SemanticVersion("1.1.0"), new ZipPackage(Path.Combine(_folder.Repository, "Demo.App", "Demo.App.nupkg")).Version);
        }

        [Fact]
        public void TaskDownloadWritesPendingEntriesWithoutDownloading()
        {
            _folder.Run("task", "Demo.App", "--version", "1.0.0", "--download");

            Assert.Equal(new[] { "Demo.App 1.0.0 DownloadPending", "Demo.Lib 1.0.0 DownloadPending" }, _folder.Tasks());
            Assert.False(Directory.Exists(Path.Combine(_folder.Repository, "Demo.App")));
        }

        [Fact]
        public void TaskInstallOfAPackageThatIsNotDownloadedIsScheduledAsDownload()
        {
            _folder.Run("task", "Demo.App", "--version", "1.1.0", "--install");

            Assert.Equal(new[] { "Demo.App 1.1.0 DownloadPending", "Demo.Lib 1.0.0 DownloadPending" }, _folder.Tasks());
            Assert.Contains("has missing dependenices, running as --download instead", _folder.Log);
        }

        [Fact]
        public void TaskInstallOfATaskFileSchedulesEachEntryAsItsOwnRunDoes()
        {
            _folder.Run("download", "Demo.App", "--version", "1.0.0");
            var tasks = "<packages><package id=\"Demo.Lib\" version=\"1.0.0\" state=\"Downloaded\" />" +
                "<package id=\"Demo.App\" version=\"1.1.0\" state=\"DownloadPending\" /></packages>";
            File.WriteAllText(_folder.TaskFile, tasks);
            _folder.Run("task", _folder.TaskFile, "--install");
            var batch = _folder.Tasks();

            File.WriteAllText(_folder.TaskFile, tasks);
            _folder.Run("task", "Demo.Lib", "--version", "1.0.0", "--install");
            _folder.Run("task", "Demo.App", "--version", "1.1.0", "--install");

            Assert.Equal(_folder.Tasks(), batch);
        }

        [Fact]
        public void TaskForAnUnknownPackageWritesNoEntry()
        {
            _folder.Run("task", "No.Such.Package", "--version", "1.0.0", "--download");

            Assert.Empty(_folder.Tasks());
            Assert.Contains("Requested package No.Such.Package 1.0.0 could not be found.", _folder.Log);
        }

        [Fact]
        public void InstallIsRefusedForAPackageWithoutAChecksumManifest()
        {
            _folder.Run("install", "Demo.Lib", "--version", "1.0.0");

            Assert.Contains("Checksum manifest file missing", _folder.Log);
            Assert.DoesNotContain("Demo.Lib", File.ReadAllText(Path.Combine(_folder.Repository, "packages.config")));
        }

        /// <summary>
        /// The manifest is checked against the key of the updater's strong name; the build here carries none, so the test
        /// puts a trusted key in that place, as a signed build has it, and signs with another.
        /// </summary>
        [Fact]
        public void InstallIsRefusedForAManifestSignedWithAnUntrustedKey()
        {
            _folder.Run("download", "Demo.Lib", "--version", "1.0.0");
            var installPath = Path.Combine(_folder.Repository, "Demo.Lib");
            var manifest = PackageFiles.AddFiles(installPath, "**", null, PackageFiles.DefaultFileExclusion).CreateManifest().SignManifest(new RSACryptoServiceProvider(1024));
            manifest.Save(PackageFileHashManifest.ChecksumManifestFileName(installPath));
            var trusted = typeof(PackageFileHashManifest).GetField("PublicKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            object strongNameKey = trusted.GetValue(null);
            trusted.SetValue(null, new Lazy<AsymmetricAlgorithm>(() => new RSACryptoServiceProvider(1024)));
            try
            {
                _folder.Run("install", "Demo.Lib", "--version", "1.0.0");
            }
            finally
            {
                trusted.SetValue(null, strongNameKey);
            }

            Assert.Contains("is invalid or corrupt signature", _folder.Log);
            Assert.DoesNotContain("Demo.Lib", File.ReadAllText(Path.Combine(_folder.Repository, "packages.config")));
        }

        [Fact]
        public void SourcesAddListAndRemove()
        {
            Assert.Contains("has been successfully added", _folder.RunAndCapture("sources", "add", "--name", "second", "--source", Path.Combine(_folder.Root, "feed2")));
            Assert.Contains("Name 'second' is not unique", _folder.RunAndCapture("sources", "add", "--name", "second", "--source", Path.Combine(_folder.Root, "feed3")));

            var list = _folder.RunAndCapture("sources", "list");
            Assert.Contains(_folder.Feed, list);
            Assert.Contains(Path.Combine(_folder.Root, "feed2"), list);
            Assert.DoesNotContain("feed3", list);

            _folder.RunAndCapture("sources", "remove", "--name", "second");
            Assert.DoesNotContain("feed2", _folder.RunAndCapture("sources", "list"));
        }

        [Fact]
        public void ConfigSetThenGet()
        {
            _folder.Run("config", "--set", "hostAddress=https://updates.test/;cachePackages=false");

            Assert.Contains("'hostAddress' = 'https://updates.test/'", _folder.RunAndCapture("config", "hostAddress"));
            Assert.False(new Configuration.Configuration(_folder.ConfigFile).CachePackages);
            Assert.Contains("Configuration property 'nosuchkey' not found.", _folder.RunAndCapture("config", "nosuchkey"));
        }

        [Fact]
        public void ConfigProxyPasswordIsStoredEncrypted()
        {
            _folder.Run("config", "--set", "http_proxy.password=secret");

            Assert.DoesNotContain("secret", File.ReadAllText(_folder.ConfigFile));
            Assert.Contains("'http_proxy.password' = 'secret'", _folder.RunAndCapture("config", "http_proxy.password"));
        }

        [Fact]
        public void ApiKeyIsStoredEncryptedForTheResolvedSource()
        {
            _folder.Run("apikey", "KEY-123", "--source", "feed");

            Assert.DoesNotContain("KEY-123", File.ReadAllText(_folder.ConfigFile));
            var settings = new Configuration.Configuration(_folder.ConfigFile).Settings;
            Assert.Equal("KEY-123", settings.GetDecryptedValue("apiKeys", _folder.Feed));
        }

        [Fact]
        public void CommandFileRunsEachLineAndStopsAtAFailingOne()
        {
            var commands = Path.Combine(_folder.Root, "commands.txt");
            File.WriteAllLines(commands, new[]
            {
                "config --configfile " + _folder.ConfigFile + " --set first=1",
                "apikey KEY --configfile " + _folder.ConfigFile,
                "config --configfile " + _folder.ConfigFile + " --set third=3"
            });

            Assert.Equal(1, _folder.RunProcess("commandfile", commands, "--configfile", _folder.ConfigFile));

            var config = File.ReadAllText(_folder.ConfigFile);
            Assert.Contains("key=\"first\" value=\"1\"", config);
            Assert.DoesNotContain("third", config);
        }

        /// <summary>The _._ entry of an empty package folder has no content, also when read as NuGet's physical file.</summary>
        [Fact]
        public void AnEmptyFolderEntryGivesAnEmptyStream()
        {
            var file = (PhysicalPackageFile)Activator.CreateInstance(typeof(PackageFiles).Assembly.GetType("ElteLix.Updater.Core.Authoring.EmptyFrameworkFolderFile"), "lib");

            using (var stream = file.GetStream())
            {
                Assert.Equal(0, stream.Length);
            }
        }
    }
}
