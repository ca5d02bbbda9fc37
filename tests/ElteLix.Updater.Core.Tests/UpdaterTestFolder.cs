using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ElteLix.Updater.Core.Command;
using NuGet;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElteLix.Updater.Core.Tests
{
    /// <summary>A temp folder with a package feed, an empty repository, a log folder and an updater.config.</summary>
    public sealed class UpdaterTestFolder : IDisposable
    {
        public UpdaterTestFolder()
        {
            Root = Path.Combine(Path.GetTempPath(), "updater-test-" + Guid.NewGuid().ToString("N"));
            Feed = Path.Combine(Root, "feed");
            Repository = Path.Combine(Root, "repo");
            Logs = Path.Combine(Root, "logs");
            ConfigFile = Path.Combine(Root, "updater.config");
            Directory.CreateDirectory(Feed);
            new XDocument(new XElement("configuration", new XElement("config",
                Add("repositoryPath", Repository), Add("logPath", Logs), Add("repositoryCachePath", Path.Combine(Root, "cache")), Add("logLevel", "Debug")),
                new XElement("packageSources", Add("feed", Feed)))).Save(ConfigFile);
        }

        public string Root { get; private set; }
        public string Feed { get; private set; }
        public string Repository { get; private set; }
        public string Logs { get; private set; }
        public string ConfigFile { get; private set; }

        public string TaskFile
        {
            get { return Path.Combine(Repository, "packages.tasks"); }
        }

        public string Log
        {
            get { var file = Path.Combine(Logs, "PackageUpdater.log"); return File.Exists(file) ? File.ReadAllText(file) : ""; }
        }

        private static XElement Add(string key, string value)
        {
            return new XElement("add", new XAttribute("key", key), new XAttribute("value", value));
        }

        /// <summary>Puts id.version.nupkg in the feed, with one content file and the given dependency.</summary>
        public void AddPackage(string id, string version, string dependency = null)
        {
            var builder = new PackageBuilder { Id = id, Version = new SemanticVersion(version), Description = id + " test package" };
            builder.Authors.Add("tests");
            var files = new Dictionary<string, string> { { "content/" + id + ".txt", id + " " + version } };
            foreach (var file in files)
            {
                var source = Path.Combine(Root, Guid.NewGuid().ToString("N"));
                File.WriteAllText(source, file.Value);
                builder.Files.Add(new PhysicalPackageFile { SourcePath = source, TargetPath = file.Key });
            }
            if (dependency != null)
            {
                builder.DependencySets.Add(new PackageDependencySet(null, new[] { new PackageDependency(dependency) }));
            }
            using (var stream = File.Create(Path.Combine(Feed, id + "." + version + ".nupkg")))
            {
                builder.Save(stream);
            }
        }

        /// <summary>Parses the command line as updater.exe does, with this folder's config, and runs it.</summary>
        public void Run(params string[] args)
        {
            Program.Parse(args.Concat(new[] { "--configfile", ConfigFile }).ToArray()).Execute();
        }

        /// <summary>Runs the command and returns what it wrote to the console.</summary>
        /// <remarks>The settings' file watcher thread may still write to the console: the writer is synchronized and read under its lock.</remarks>
        public string RunAndCapture(params string[] args)
        {
            var output = new StringWriter();
            var writer = TextWriter.Synchronized(output);
            var console = Console.Out;
            Console.SetOut(writer);
            try
            {
                Run(args);
            }
            finally
            {
                Console.SetOut(console);
            }
            lock (writer)
            {
                return output.ToString();
            }
        }

        /// <summary>The states of the task file's entries, as "id version state".</summary>
        public string[] Tasks()
        {
            return XDocument.Load(TaskFile).Root.Elements("package")
                .Select(e => string.Format("{0} {1} {2}", (string)e.Attribute("id"), (string)e.Attribute("version"), (string)e.Attribute("state")))
                .OrderBy(s => s).ToArray();
        }

        /// <summary>Runs updater.exe in its own process, in this folder; gives the exit code.</summary>
        public int RunProcess(params string[] args)
        {
            var exe = typeof(Program).Assembly.Location;
            var start = new ProcessStartInfo(exe, string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                WorkingDirectory = Root,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (var process = System.Diagnostics.Process.Start(start))
            {
                process.StandardOutput.ReadToEnd();
                process.StandardError.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        public void Dispose()
        {
            // The file log of the last command points into this folder: hand its name to the console before the folder goes.
            ElteLix.Updater.Logging.LogManager.Instance.RegisterLogger("FileLog", new Core.Logging.Adapters.ConsoleLogAdapter("tests"));
            try
            {
                Directory.Delete(Root, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
