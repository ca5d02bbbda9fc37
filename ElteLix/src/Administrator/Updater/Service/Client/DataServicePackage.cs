/*
 * Holds one package's feed metadata as plain settable properties and presents it to NuGet through
 * its package interfaces. Strings are converted to typed values on each read: the version, minimum
 * client version, task state and install result. Two nested Json.NET converters shape incoming
 * JSON. Dependencies are accepted either as an array of objects or as a pipe-separated string, and
 * install results are normalised through their enum. The object carries metadata only: the file,
 * framework and stream members return null or empty.
 */
namespace ElteLix.Administrator.Updater.Service.Client
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Versioning;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using NuGet;
    using ElteLix.Updater.Core.DataServices;
    using ElteLix.Updater.Core.Install;
    using ElteLix.Updater.Core.Repositories;

    public partial class DataServicePackage : IReferencedDataServicePackage, IPackage, IPackageMetadata, IPackageName, IServerPackageMetadata
    {
        private string _id;
        private string _version;
        private string _title;
        private IEnumerable<string> _authors;
        private IEnumerable<string> _owners;
        private Uri _iconUrl;
        private Uri _licenseUrl;
        private Uri _projectUrl;
        private Uri _reportAbuseUrl;
        private Uri _galleryDetailsUrl;
        private string _licenseNames;
        private Uri _licenseReportUrl;
        private Uri _downloadUrl;
        private bool _listed;
        private Nullable<DateTimeOffset> _published;
        private DateTimeOffset _lastUpdated;
        private int _downloadCount;
        private bool _requireLicenseAcceptance;
        private bool _developmentDependency;
        private string _description;
        private string _summary;
        private string _releaseNotes;
        private string _language;
        private string _tags;
        private string _packageHash;
        private string _packageHashAlgorithm;
        private bool _isLatestVersion;
        private bool _isAbsoluteLatestVersion;
        private string _copyright;
        private IEnumerable<PackageDependencySet> _dependencySets;
        private string _minClientVersionString;
        private Nullable<DateTimeOffset> _downloaded;
        private Nullable<DateTimeOffset> _installed;
        private string _state;
        private string _installResult;

        /// <summary>
        /// Leaves every field at its default (null, false, 0 or default DateTimeOffset), so a new
        /// instance has no id, version or dependency sets until they are assigned.
        /// </summary>
        public DataServicePackage()
        {
        }

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        /// <summary>
        /// Builds a new SemanticVersion from the string on every access, so a null or malformed
        /// Version fails here rather than when it is assigned. Each call returns a distinct
        /// instance, so compare results by value.
        /// </summary>
        SemanticVersion IPackageName.Version
        {
            get { return new SemanticVersion(Version); }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public IEnumerable<string> Authors
        {
            get { return _authors; }
            set { _authors = value; }
        }

        public IEnumerable<string> Owners
        {
            get { return _owners; }
            set { _owners = value; }
        }

        public Uri IconUrl
        {
            get { return _iconUrl; }
            set { _iconUrl = value; }
        }

        public Uri LicenseUrl
        {
            get { return _licenseUrl; }
            set { _licenseUrl = value; }
        }

        public Uri ProjectUrl
        {
            get { return _projectUrl; }
            set { _projectUrl = value; }
        }

        public Uri ReportAbuseUrl
        {
            get { return _reportAbuseUrl; }
            set { _reportAbuseUrl = value; }
        }

        public Uri GalleryDetailsUrl
        {
            get { return _galleryDetailsUrl; }
            set { _galleryDetailsUrl = value; }
        }

        public string LicenseNames
        {
            get { return _licenseNames; }
            set { _licenseNames = value; }
        }

        public Uri LicenseReportUrl
        {
            get { return _licenseReportUrl; }
            set { _licenseReportUrl = value; }
        }

        public Uri DownloadUrl
        {
            get { return _downloadUrl; }
            set { _downloadUrl = value; }
        }

        public bool Listed
        {
            get { return _listed; }
            set { _listed = value; }
        }

        public Nullable<DateTimeOffset> Published
        {
            get { return _published; }
            set { _published = value; }
        }

        /// <summary>
        /// Returns an empty sequence rather than null, so callers that enumerate assembly
        /// references simply see zero items.
        /// </summary>
        IEnumerable<IPackageAssemblyReference> IPackage.AssemblyReferences
        {
            get { return Enumerable.Empty<IPackageAssemblyReference>(); }
        }

        public DateTimeOffset LastUpdated
        {
            get { return _lastUpdated; }
            set { _lastUpdated = value; }
        }

        public int DownloadCount
        {
            get { return _downloadCount; }
            set { _downloadCount = value; }
        }

        public bool RequireLicenseAcceptance
        {
            get { return _requireLicenseAcceptance; }
            set { _requireLicenseAcceptance = value; }
        }

        public bool DevelopmentDependency
        {
            get { return _developmentDependency; }
            set { _developmentDependency = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string Summary
        {
            get { return _summary; }
            set { _summary = value; }
        }

        public string ReleaseNotes
        {
            get { return _releaseNotes; }
            set { _releaseNotes = value; }
        }

        public string Language
        {
            get { return _language; }
            set { _language = value; }
        }

        public string Tags
        {
            get { return _tags; }
            set { _tags = value; }
        }

        public string PackageHash
        {
            get { return _packageHash; }
            set { _packageHash = value; }
        }

        public string PackageHashAlgorithm
        {
            get { return _packageHashAlgorithm; }
            set { _packageHashAlgorithm = value; }
        }

        public bool IsLatestVersion
        {
            get { return _isLatestVersion; }
            set { _isLatestVersion = value; }
        }

        /// <summary>
        /// Returns null, not an empty sequence, so a caller must check for null before enumerating.
        /// </summary>
        IEnumerable<IPackageFile> IPackage.GetFiles()
        {
            return null;
        }

        IEnumerable<FrameworkName> IPackage.GetSupportedFrameworks()
        {
            return null;
        }

        Stream IPackage.GetStream()
        {
            return null;
        }

        public bool IsAbsoluteLatestVersion
        {
            get { return _isAbsoluteLatestVersion; }
            set { _isAbsoluteLatestVersion = value; }
        }

        public string Copyright
        {
            get { return _copyright; }
            set { _copyright = value; }
        }

        /// <summary>
        /// Returns an empty sequence, in contrast to PackageAssemblyReferences just below, which
        /// returns null.
        /// </summary>
        IEnumerable<FrameworkAssemblyReference> IPackageMetadata.FrameworkAssemblies
        {
            get { return Enumerable.Empty<FrameworkAssemblyReference>(); }
        }

        ICollection<PackageReferenceSet> IPackageMetadata.PackageAssemblyReferences
        {
            get { return null; }
        }

        /// <summary>
        /// The attribute makes Json.NET read this property through PackageDependencySetConverter,
        /// so either dependency wire format fills it.
        /// </summary>
        [JsonConverter(typeof(PackageDependencySetConverter))]
        public IEnumerable<PackageDependencySet> DependencySets
        {
            get { return _dependencySets; }
            set { _dependencySets = value; }
        }

        /// <summary>
        /// Returns the same sequence reference as the public property, so both views always agree.
        /// </summary>
        IEnumerable<PackageDependencySet> IPackageMetadata.DependencySets
        {
            get { return DependencySets; }
        }

        public string MinClientVersion
        {
            get { return _minClientVersionString; }
            set { _minClientVersionString = value; }
        }

        /// <summary>
        /// A null or empty string maps to null, meaning no minimum. Otherwise it is parsed by
        /// System.Version on every read: "2.8" gives 2.8, while a value such as "2.8.0-beta" throws
        /// FormatException here.
        /// </summary>
        Version IPackageMetadata.MinClientVersion
        {
            get { return string.IsNullOrEmpty(MinClientVersion) ? null : new Version(MinClientVersion); }
        }

        public Nullable<DateTimeOffset> Downloaded
        {
            get { return _downloaded; }
            set { _downloaded = value; }
        }

        public Nullable<DateTimeOffset> Installed
        {
            get { return _installed; }
            set { _installed = value; }
        }

        public string State
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// Converts on each access, with the get going through AsEnum and the set storing AsString.
        /// The public string State stays the only stored value, so both views remain in step.
        /// </summary>
        PackageTaskState IReferencedDataServicePackage.State
        {
            get { return State.AsEnum<PackageTaskState>(); }
            set { State = value.AsString(); }
        }

        /// <summary>
        /// On deserialisation the converter rewrites any non-empty value into the canonical text of
        /// its PackageInstallResult.
        /// </summary>
        [JsonConverter(typeof(InstallResultConverter))]
        public string InstallResult
        {
            get { return _installResult; }
            set { _installResult = value; }
        }

        PackageInstallResult IReferencedDataServicePackage.InstallResult
        {
            get { return InstallResult.AsEnum<PackageInstallResult>(); }
            set { InstallResult = value.AsString(); }
        }

        internal class PackageDependencySetConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                // Matches only the exact declared interface type. This check matters only when the
                // converter is registered in serializer settings, because the property attribute
                // applies it directly.
                return objectType == typeof(IEnumerable<PackageDependencySet>);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
                JsonSerializer serializer)
            {
                // Loads the whole value into a token first, so its shape can be inspected before
                // choosing a parsing path.
                var root = JToken.Load(reader);
                if (root.Type == JTokenType.Array)
                {
                    // Array form: elements that are not JSON objects are skipped without error.
                    // Every dependency lands in one set whose target framework is null, so any
                    // per-framework grouping is lost.
                    var dependencies = ((JArray)root)
                        .Where(token => token.Type == JTokenType.Object)
                        .Select(TokenToPackageDependency)
                        .Where(dependency => dependency != null);

                    return new[] { new PackageDependencySet(null, dependencies) };
                }
                else if (root.Type == JTokenType.String)
                {
                    // String form: for example "A:1.0|B:[2.0,3.0)" splits on '|' into "A:1.0" and
                    // "B:[2.0,3.0)". Each piece goes to ParseDependency, and pieces for which it
                    // returns null are dropped.
                    var dependencyStrings = root.Value<string>().Split('|');
                    var dependencies = dependencyStrings.Select(DataServicePackage.ParseDependency)
                        .Where(dependency => dependency != null);

                    // As with the array form, the result is a single-element array holding one
                    // framework-neutral set.
                    return new[] { new PackageDependencySet(null, dependencies) };
                }

                // Any other token type, including a JSON null, a number or a bare object, ends up
                // here.
                throw new FormatException(
                    "Dependencies should be serialized into either a JArray of JObject or a JString.");
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // Writes the value with the serializer's ordinary handling, so output is not
                // turned back into the pipe-separated string form.
                serializer.Serialize(writer, value);
            }

            private static PackageDependency TokenToPackageDependency(JToken dependency)
            {
                // Expects each object to have an Id and a VersionSpec object with MinVersion and
                // MaxVersion. If VersionSpec is absent, the indexer yields null and reading its
                // bounds throws.
                var id = dependency.Value<string>("Id");
                var minimumVersion = dependency["VersionSpec"].Value<string>("MinVersion");
                var maximumVersion = dependency["VersionSpec"].Value<string>("MaxVersion");
                // assume that the maximum version is always exclusive, if it's present.
                var versionString = (!string.IsNullOrEmpty(maximumVersion) ? "[" : null) + minimumVersion + (!string.IsNullOrEmpty(maximumVersion)
                    ? ", " + maximumVersion + ")"
                    : null);
                // Examples of the built range: min "1.0" and max "2.0" give "[1.0, 2.0)", meaning
                // 1.0 ≤ v < 2.0. Min "1.0" alone gives "1.0", which NuGet reads as "at least 1.0".
                // Max "2.0" alone gives "[, 2.0)", with no lower bound.
                return new PackageDependency(id, VersionUtility.ParseVersionSpec(versionString));
            }
        }

        public class InstallResultConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                // Accepts any string type. This only matters if the converter is registered
                // globally, because the attribute on InstallResult applies it directly.
                return objectType == typeof(string);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
                JsonSerializer serializer)
            {
                var root = JToken.Load(reader);
                var result = root.Value<string>();
                // A JSON null or an empty string is passed through unchanged, so "no result yet"
                // is not forced into an enum value.
                if (string.IsNullOrEmpty(result))
                    return result;

                // Round-trips through PackageInstallResult, so the stored text is whatever
                // AsString produces for the parsed value, not the raw spelling from the feed.
                var installResult = result.AsEnum<PackageInstallResult>();
                return installResult.AsString();
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // Emits the string unchanged; normalisation happens only when reading.
                serializer.Serialize(writer, value);
            }
        }
    }
}
