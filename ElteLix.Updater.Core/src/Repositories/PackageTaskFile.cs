/*
 * The task file (packages.tasks): like NuGet's packages.config, one package element per id and
 * version, with the state of the download or install asked for it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NuGet;

namespace ElteLix.Updater.Core.Repositories
{
    public class PackageTaskFile
    {
        private static readonly object SyncRoot = new object();
        private readonly IFileSystem _fileSystem;
        private readonly string _path;

        public PackageTaskFile(IFileSystem fileSystem, string path)
        {
            if (fileSystem == null)
            {
                throw new ArgumentNullException("fileSystem");
            }
            _fileSystem = fileSystem;
            _path = path;
        }

        public string FullPath
        {
            get { return _fileSystem.GetFullPath(_path); }
        }

        /// <summary>packages.tasks, or packages.&lt;name&gt;.tasks.</summary>
        public static bool IsValidConfigFileName(string fileName)
        {
            return fileName != null
                && fileName.StartsWith("packages.", StringComparison.OrdinalIgnoreCase)
                && fileName.EndsWith(".tasks", StringComparison.OrdinalIgnoreCase);
        }

        public IEnumerable<PackageTask> GetPackageReferences()
        {
            lock (SyncRoot)
            {
                return Load().Root.Elements("package").Select(ToTask).Where(task => task != null).ToList();
            }
        }

        /// <summary>Sets the state of the entry for this id and version, adding the entry when there is none.</summary>
        public void AddEntry(string id, SemanticVersion version, PackageTaskState state)
        {
            lock (SyncRoot)
            {
                var document = Load();
                var element = Find(document, id, version);
                if (element == null)
                {
                    element = new XElement("package", new XAttribute("id", id), new XAttribute("version", version));
                    document.Root.Add(element);
                }
                element.SetAttributeValue("state", state.ToString());
                Save(document);
            }
        }

        public bool DeleteEntry(string id, SemanticVersion version)
        {
            lock (SyncRoot)
            {
                var document = Load();
                var element = Find(document, id, version);
                if (element == null)
                {
                    return false;
                }
                element.Remove();
                Save(document);
                return true;
            }
        }

        /// <summary>The entry for this id and version; without a version, the entry with the highest version.</summary>
        public PackageTask FindEntry(string id, SemanticVersion version)
        {
            return GetPackageReferences()
                .Where(task => task.Id.Equals(id, StringComparison.OrdinalIgnoreCase) && (version == null || version.Equals(task.Version)))
                .OrderByDescending(task => task.Version)
                .FirstOrDefault();
        }

        private XDocument Load()
        {
            if (!_fileSystem.FileExists(_path))
            {
                return new XDocument(new XElement("packages"));
            }
            using (var stream = _fileSystem.OpenFile(_path))
            {
                return XmlUtility.LoadSafe(stream, true);
            }
        }

        private void Save(XDocument document)
        {
            _fileSystem.AddFile(_path, document.Save);
        }

        private static XElement Find(XDocument document, string id, SemanticVersion version)
        {
            return document.Root.Elements("package").FirstOrDefault(element =>
            {
                var task = ToTask(element);
                return task != null && task.Id.Equals(id, StringComparison.OrdinalIgnoreCase) && Equals(task.Version, version);
            });
        }

        private static PackageTask ToTask(XElement element)
        {
            var id = (string)element.Attribute("id");
            if (string.IsNullOrWhiteSpace(id))
            {
                return null;
            }
            SemanticVersion version;
            SemanticVersion.TryParse((string)element.Attribute("version"), out version);
            IVersionSpec constraint = null;
            var allowedVersions = (string)element.Attribute("allowedVersions");
            if (!string.IsNullOrEmpty(allowedVersions))
            {
                VersionUtility.TryParseVersionSpec(allowedVersions, out constraint);
            }
            PackageTaskState state;
            Enum.TryParse((string)element.Attribute("state"), true, out state);
            return new PackageTask(id, version, constraint, state);
        }
    }

    /// <summary>The packages that the task file names, as found in the shared package folder.</summary>
    public class PackageTaskRepository : PackageRepositoryBase
    {
        private readonly ISharedPackageRepository _sourceRepository;

        public PackageTaskRepository(string path, ISharedPackageRepository sourceRepository)
        {
            _sourceRepository = sourceRepository;
            PackageTaskFile = new PackageTaskFile(new PhysicalFileSystem(Path.GetDirectoryName(path)), Path.GetFileName(path));
        }

        public PackageTaskFile PackageTaskFile { get; private set; }

        public override string Source
        {
            get { return PackageTaskFile.FullPath; }
        }

        public override bool SupportsPrereleasePackages
        {
            get { return true; }
        }

        public override IQueryable<IPackage> GetPackages()
        {
            return PackageTaskFile.GetPackageReferences()
                .Where(task => task.Version != null)
                .Select(task => _sourceRepository.FindPackage(task.Id, task.Version))
                .Where(package => package != null)
                .ToList()
                .AsQueryable();
        }
    }
}
