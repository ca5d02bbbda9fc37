/*
 * Describes a package entry at the given folder plus the _._ placeholder name, whose GetStream
 * returns an empty stream, so the entry has no content.
 */
using System;
using System.IO;
using System.Reflection;
using NuGet;

namespace ElteLix.Updater.Core.Authoring
{
    internal sealed class EmptyFrameworkFolderFile : PhysicalPackageFile, IPackageFile
    {
        public EmptyFrameworkFolderFile(string directoryPathInPackage)
        {
            if (directoryPathInPackage == null)
            {
                throw new ArgumentNullException("directoryPathInPackage");
            }

            // For example, "lib\net40" gives the target "lib\net40\_._", and a null folder throws.
            TargetPath = System.IO.Path.Combine(directoryPathInPackage, PackageFiles.PackageEmptyFileName);

            // NuGet 2.8.3 keeps the constructor that takes a stream factory internal; the factory is set so that the
            // base type's GetStream returns the empty stream too, instead of opening the unset SourcePath.
            typeof(PhysicalPackageFile).GetField("_streamFactory", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, new Func<Stream>(() => Stream.Null));
        }

        public Stream GetStream()
        {
            return Stream.Null;
        }
    }
}
