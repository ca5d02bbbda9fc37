using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using ElteLix.Updater.Service;
using NuGet;
using Configuration = ElteLix.Updater.Core.Configuration.Configuration;

namespace ElteLix.Updater.UI.Tests
{
    /// <summary>
    /// A machine for the tests: a temp folder with a package feed, a repository where Demo.Alpha 1.0.0 and
    /// Demo.Gamma 1.0.0 are installed, and an updater.config whose host address is a free loopback port; the
    /// updater service stand-in serves it. The settings are the default configuration of this test process.
    /// </summary>
    public sealed class UpdaterServiceTestMachine : IDisposable
    {
        private readonly UpdaterService _service;

        public UpdaterServiceTestMachine()
        {
            Root = Path.Combine(Path.GetTempPath(), "ui-tests-" + Guid.NewGuid().ToString("N"));
            Feed = Path.Combine(Root, "feed");
            Repository = Path.Combine(Root, "repo");
            Directory.CreateDirectory(Feed);
            Directory.CreateDirectory(Repository);

            foreach (var package in new[] { "Demo.Alpha 1.0.0", "Demo.Alpha 1.1.0", "Demo.Beta 2.0.0", "Demo.Gamma 1.0.0", "Demo.Gamma 1.2.0" })
            {
                AddPackage(Feed, package.Split(' ')[0], package.Split(' ')[1]);
            }
            foreach (var package in new[] { "Demo.Alpha 1.0.0", "Demo.Gamma 1.0.0" })
            {
                var id = package.Split(' ')[0];
                var version = package.Split(' ')[1];
                File.Copy(Path.Combine(Feed, id + "." + version + ".nupkg"), Path.Combine(AddFolder(Repository, id + "." + version), id + "." + version + ".nupkg"));
            }
            new XDocument(new XElement("packages",
                new XElement("package", new XAttribute("id", "Demo.Alpha"), new XAttribute("version", "1.0.0")),
                new XElement("package", new XAttribute("id", "Demo.Gamma"), new XAttribute("version", "1.0.0")))).Save(Path.Combine(Repository, "packages.config"));

            Port = FreePort();
            var configFile = Path.Combine(Root, "updater.config");
            new XDocument(new XElement("configuration",
                new XElement("config",
                    Add("hostAddress", string.Format("http://localhost:{0}/ElteLix/Updater/", Port)),
                    Add("repositoryPath", Repository),
                    Add("repositoryCachePath", Path.Combine(Root, "cache")),
                    Add("logPath", Path.Combine(Root, "logs"))),
                new XElement("packageSources", Add("feed", Feed)),
                new XElement("disabledPackageSources", Add("Stable", "true")))).Save(configFile);

            Configuration.DefaultConfigurationFilename = configFile;
            _service = new UpdaterService(Configuration.Default);
            _service.Start();
        }

        public string Root { get; private set; }

        public string Feed { get; private set; }

        public string Repository { get; private set; }

        public int Port { get; private set; }

        /// <summary>The task file entries of the repository, as "id version state".</summary>
        public string[] Tasks()
        {
            var file = Path.Combine(Repository, "packages.tasks");
            return File.Exists(file)
                ? XDocument.Load(file).Root.Elements("package").Select(e => string.Format("{0} {1} {2}", (string)e.Attribute("id"), (string)e.Attribute("version"), (string)e.Attribute("state"))).ToArray()
                : new string[0];
        }

        public void Dispose()
        {
            _service.Dispose();
            try
            {
                Directory.Delete(Root, true);
            }
            catch (IOException)
            {
            }
        }

        private static XElement Add(string key, string value)
        {
            return new XElement("add", new XAttribute("key", key), new XAttribute("value", value));
        }

        private static string AddFolder(string parent, string name)
        {
            var folder = Path.Combine(parent, name);
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static void AddPackage(string folder, string id, string version)
        {
            var builder = new PackageBuilder { Id = id, Version = new SemanticVersion(version), Description = id + " for the tests", Title = id, Summary = id };
            builder.Authors.Add("ElteLix");
            var content = Path.Combine(folder, id + "." + version + ".txt");
            File.WriteAllText(content, id + " " + version);
            builder.Files.Add(new PhysicalPackageFile { SourcePath = content, TargetPath = "content/" + id + ".txt" });
            using (var stream = File.Create(Path.Combine(folder, id + "." + version + ".nupkg")))
            {
                builder.Save(stream);
            }
            File.Delete(content);
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
