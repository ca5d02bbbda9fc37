/*
 * Writes a stub package for a package definition into a local repository folder and records its id
 * and version in the repository's package reference file. The three Deploy overloads chain
 * together. A nuspec string is parsed into metadata, metadata plus a configuration yields a file
 * system rooted at the expanded repository path, and the last overload decides whether to write
 * and then writes the package. Each overload returns true only when a new stub package file was
 * written.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using NuGet;
using ElteLix.Updater.Core.Command;
using ElteLix.Updater.Core.Configuration;
using ElteLix.Updater.Core.Extensions;

namespace ElteLix.Updater.Core.Authoring
{
    public class DeployFakeLocalPackage
    {
        /// <summary>
        /// The property provider passed to Manifest.ReadFrom is whatever GetAssemblyProperties
        /// returns for this assembly and the given provider, which may be null.
        /// </summary>
        public static bool Deploy(string nuspecDefinition, Assembly assembly, Packages.DictionaryPropertyProvider propertyProvider = null)
        {
            propertyProvider = assembly.GetAssemblyProperties(propertyProvider);

            // Only the metadata is used later, so the files list is cut out of the definition
            // before it is parsed.
            nuspecDefinition = Regex.Replace(nuspecDefinition, "<files>.*</files>", "", RegexOptions.IgnoreCase);
            using (var memoryStream = new MemoryStream())
            using (var stream = new StreamWriter(memoryStream))
            {
                stream.Write(nuspecDefinition);
                // Flush pushes the buffered text into the memory stream and the position reset
                // makes ReadFrom start at the first byte; without either the reader would see no
                // content.
                stream.Flush();
                memoryStream.Position = 0;
                // The false argument turns off schema validation, so the definition is read
                // without checking it against the nuspec schema.
                var manifest = Manifest.ReadFrom(memoryStream, propertyProvider, false);
                           
                return Deploy(manifest.Metadata);
            }
        }

        public static bool Deploy(ManifestMetadata package)
        {
            return Deploy(package, ElteLix.Updater.Core.Configuration.Configuration.Default);
        }

        public static bool Deploy(ManifestMetadata package, Core.Configuration.Configuration configuration)
        {
            if (package == null)
                throw new ArgumentNullException("package");
            // A null configuration falls back to the default one, and environment variables
            // written in the repository path are expanded before use.
            var repositoryPath = Environment.ExpandEnvironmentVariables((configuration ?? ElteLix.Updater.Core.Configuration.Configuration.Default).RepositoryPath);
            // The expanded path is also stored in this process's RepositoryPath environment
            // variable, where later variable expansion in the same process can read it.
            System.Environment.SetEnvironmentVariable("RepositoryPath", repositoryPath);

            var localRepositoryFileSystem = PackageCommand.CreateFileSystem(repositoryPath);
            // Side-by-side paths give each package version its own Id.Version folder.
            var localRepositoryPackagePathResolver = new DefaultPackagePathResolver(localRepositoryFileSystem, useSideBySidePaths: true);
            var localRepository = new LocalPackageRepository(localRepositoryPackagePathResolver, localRepositoryFileSystem);


            return Deploy(package, localRepository, localRepositoryFileSystem);
        }

        /// <summary>
        /// Returns false without writing when a newer version is already recorded or the repository
        /// already holds the package; after true, the reference file holds exactly one entry for
        /// this id, at this version.
        /// </summary>
        public static bool Deploy(ManifestMetadata package, IPackageRepository repository, IFileSystem fileSystem)
        {
            if (package == null)
                throw new ArgumentNullException("package");
            if (repository == null)
                throw new ArgumentNullException("repository");
            if (fileSystem == null)
                throw new ArgumentNullException("fileSystem");
            PackageCommand.EnsurePackageRepositoryFileExists(fileSystem, Path.Combine(fileSystem.Root, NuGet.Constants.PackageReferenceFile));
            var packageReferenceFile = new NuGet.PackageReferenceFile(fileSystem, Path.Combine(fileSystem.Root, NuGet.Constants.PackageReferenceFile));
            // A version string SemanticVersion cannot parse throws here, before any reference
            // entry is changed.
            var packageVerion = new SemanticVersion(package.Version);
            // Ids match regardless of case, so "Foo" and "foo" count as the same package.
            var existingPackageEntries = packageReferenceFile.GetPackageReferences().Where(referencedPackage => String.Compare(referencedPackage.Id, package.Id, StringComparison.OrdinalIgnoreCase) == 0).ToArray();
            // Example: with 2.0.0 recorded, deploying 1.5.0 returns false and leaves the file
            // untouched, while deploying 2.0.0 or 3.0.0 continues.
            if (existingPackageEntries.Any(referencedPackage => referencedPackage.Version > packageVerion))
                return false;
            // Every recorded entry for the id, whether equal or older, is removed so that only the
            // version being deployed remains afterwards.
            foreach (var existingEntry in existingPackageEntries)
            {
                packageReferenceFile.DeleteEntry(existingEntry.Id, existingEntry.Version);
            }

            // When the repository already holds this package, only its reference entry is restored
            // and no stub is written.
            if (repository.Exists(package))
            {
                packageReferenceFile.AddEntry(package.Id, new SemanticVersion(package.Version));
                return false;
            }
            
            // For id Foo and version 1.2.0 the target is <root>\Foo.1.2.0\Foo.1.2.0 followed by
            // Constants.PackageExtension, matching the side-by-side layout.
            string packageId = String.Format("{0}.{1}", package.Id, package.Version);
            string targetFileName = Path.Combine(fileSystem.Root, packageId, packageId + NuGet.Constants.PackageExtension);
            var parentDirectory = fileSystem.Root;

            

            Guid temporaryFileId;
            // A new GUID as the name keeps the temporary text file from colliding with existing
            // files in the root.
            string tempFile = Path.Combine(parentDirectory, (temporaryFileId = Guid.NewGuid()).ToString());
            using (var textFile = fileSystem.CreateFile(tempFile))
            using (var stream = new StreamWriter(textFile))
            {
                // The text is formatted with the package id and version, so the stub carries one
                // readable file.
                stream.Write("Stub deployment package: {0}", packageId);
            }

            
            var builder = new PackageBuilder();
            // Manifest.Create rebuilds a manifest from the metadata, and its Metadata fills the
            // builder's id, version and other fields.
            builder.Populate(Manifest.Create(package).Metadata);

            // The temporary file is packed under the name package.txt.
            builder.PopulateFiles(fileSystem.Root, new[] { new ManifestFile { Source = tempFile, Target = "package.txt" } });

            using (Stream stream = fileSystem.CreateFile(targetFileName))
            {
                builder.Save(stream);
            }
            // The entry is added only after the package is saved, and the temporary file is
            // deleted last.
            packageReferenceFile.AddEntry(package.Id, packageVerion);
            fileSystem.DeleteFile(tempFile);
            return true;
        }
    }
}
