/*
 * A package type that holds only NuGet metadata plus install tracking (download and install times,
 * task state, install result), with no files, assembly references or readable stream. Instances
 * are made either by copying metadata field by field through the constructors and Create<T>, or by
 * a JSON round trip in CreateFromNuGetPackage. That round trip uses the shared serializer
 * settings, which write dependencies and version specs through the nested converters and let the
 * nested contract resolver drop listing statistics and empty collections.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using NuGet;
using ElteLix.Updater.Core.Install;
using ElteLix.Updater.Core.Repositories;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ElteLix.Updater.Core.Packages
{
    public class LocalPackage : NuGet.LocalPackage
    {
        protected override IEnumerable<IPackageAssemblyReference> GetAssemblyReferencesCore()
        {
            // Reports no assembly references, because this type carries metadata only and has no
            // content.
            return Enumerable.Empty<IPackageAssemblyReference>();
        }

        protected override IEnumerable<IPackageFile> GetFilesBase()
        {
            return Enumerable.Empty<IPackageFile>();
        }

        public override Stream GetStream()
        {
            // Any caller that needs the package's contents fails here, so instances must only be
            // used where metadata is enough.
            throw new NotImplementedException();
        }
        /// <summary>
        /// JSON deserialization into this type or a subclass relies on a parameterless constructor.
        /// </summary>
        public LocalPackage()
        {

        }

        /// <summary>
        /// Unlike the metadata overload, this path also copies the Published date.
        /// </summary>
        public LocalPackage(IPackage package)
        {
            Clone(package);
        }


        public LocalPackage(IPackageMetadata package)
        {
            Clone(package);
        }

        /// <summary>
        /// Each value is assigned directly, so collection properties such as Authors and
        /// DependencySets refer to the source's instances and no new collections are made here.
        /// </summary>
        void Clone(IPackageMetadata package)
        {
            Id = package.Id;
            Version = package.Version;
            Title = package.Title;
            Authors = package.Authors;
            Owners = package.Owners;
            IconUrl = package.IconUrl;
            LicenseUrl = package.LicenseUrl;
            ProjectUrl = package.ProjectUrl;
            RequireLicenseAcceptance = package.RequireLicenseAcceptance;
            DevelopmentDependency = package.DevelopmentDependency;
            Description = package.Description;
            Summary = package.Summary;
            ReleaseNotes = package.ReleaseNotes;
            Language = package.Language;
            Tags = package.Tags;
            Copyright = package.Copyright;
            DependencySets = package.DependencySets;
        }

        void Clone(IPackage package)
        {
            // The cast selects the metadata overload; without it the call would bind to this same
            // method and recurse.
            Clone((IPackageMetadata)package);
            Published = package.Published;
        }
        public static T Create<T>(IPackage package) where T : LocalPackage
        {
            // Activator binds the constructor by the runtime type of package, so a subclass T
            // needs a public constructor taking IPackage or IPackageMetadata, otherwise a
            // MissingMethodException is thrown.
            return Activator.CreateInstance(typeof(T), package) as T;
        }
        public static T Create<T>(IPackageMetadata package) where T : LocalPackage
        {
            return Activator.CreateInstance(typeof(T), package) as T;
        }


        public DateTimeOffset? Installed { get; set; }
        public DateTimeOffset? Downloaded { get; set; }
        public PackageTaskState State { get; set; }

        public PackageInstallResult InstallResult { get; set; }

        public static JsonSerializerSettings JsonSerializerSettings
        {
            // A new settings object is built on every access, so one caller changing it does not
            // affect another.
            get
            {
                // Null and default values are left out, unknown JSON members are ignored on read,
                // and enums are written by name.
                return new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    DefaultValueHandling = DefaultValueHandling.Ignore,
                    ContractResolver = new ContractResolver(),
                    Formatting = Formatting.Indented,
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                    Converters = new JsonConverter[] { new PackageDependencyConverter(), new StringEnumConverter() }
                };
            }
        }
        public static T CreateFromNuGetPackage<T>(IPackageMetadata package) where T : LocalPackage
        {
            // The source is written to JSON and read back as T, so only members that T can set
            // survive; values left at their defaults are not written and keep T's own defaults.
            var json = JsonConvert.SerializeObject(package, JsonSerializerSettings);
            return JsonConvert.DeserializeObject<T>(json, JsonSerializerSettings);
        }


        internal class InternalPackageDependency
        {
            public InternalPackageDependency()
            {

            }
            public InternalPackageDependency(PackageDependency packageDependency)
            {
                Id = packageDependency.Id;
                VersionSpec = packageDependency.VersionSpec;

            }
            public string Id { get; set; }
            /// <summary>
            /// The version spec is stored as a single string instead of an object.
            /// </summary>
            [JsonConverter(typeof(VersionSpecConverter))]
            public IVersionSpec VersionSpec { get; set; }
        }
        internal class VersionSpecConverter : JsonConverter
        {

            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(IVersionSpec);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {

                // A string token is parsed back into a version spec; any other token, such as JSON
                // null, yields null.
                if (reader.TokenType == JsonToken.String)
                {
                    return VersionUtility.ParseVersionSpec(reader.Value as string);
                }
                return null;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {

                // The spec is written as its ToString form, which ReadJson parses again on read.
                serializer.Serialize(writer, value.ToString());

            }
        }
        public class PackageDependencyConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(PackageDependency);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // Reads the intermediate shape first and then builds the dependency from its Id
                // and VersionSpec.
                var dependency = serializer.Deserialize<InternalPackageDependency>(reader);
                return new PackageDependency(dependency.Id, dependency.VersionSpec);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                serializer.Serialize(writer, new InternalPackageDependency((PackageDependency)value));
            }

        }
        internal class ContractResolver : DefaultContractResolver
        {
            /// <summary>
            /// These member names are never written, whatever their values.
            /// </summary>
            private readonly IList<string> _ignoreProperties = new List<string> { 
            "DownloadCount", "IsAbsoluteLatestVersion", "IsLatestVersion", "Listed"
            };

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {

                var property = base.CreateProperty(member, memberSerialization);
                // A property with no DefaultValueHandling of its own is treated as Ignore.
                var serializationDefauls = property.DefaultValueHandling ?? DefaultValueHandling.Ignore;
                // The Ignore bit is tested, so IgnoreAndPopulate (3 & 1 = 1) counts as ignoring
                // defaults, while Include (0) does not.
                var useDefaultValues = (serializationDefauls & DefaultValueHandling.Ignore) != 0;

                if (_ignoreProperties.Contains<string>(property.PropertyName))
                {
                    property.ShouldSerialize = obj => { return false; };
                    return property;
                }

                var oldShouldSerialize = property.ShouldSerialize;
                Predicate<object> newShouldSerialize = obj => true;


                // string is excluded because it also implements IEnumerable; other enumerable
                // properties go through the collection check below.
                if (useDefaultValues && !typeof(string).IsAssignableFrom(property.PropertyType)
                    && typeof(System.Collections.IEnumerable).IsAssignableFrom(property.PropertyType))
                {

                    newShouldSerialize =
                        obj =>
                        {
                            // Only a non-empty ICollection is written, so an empty list or an
                            // enumerable that is not an ICollection is left out.
                            var value = property.ValueProvider.GetValue(obj) as System.Collections.ICollection;
                            return value != null && value.Count > 0;
                        };
                }

                // An existing predicate is kept and combined with AND, so both must allow the
                // property to be written.
                property.ShouldSerialize = oldShouldSerialize != null ? obj => oldShouldSerialize(obj) && newShouldSerialize(obj)
                    : newShouldSerialize;
                return property;
            }
        }

    }
}
