/*
 * Flattens a NuGet package into a plain data object of strings, booleans and UTC dates. Optional
 * derived data adds the hash, size, paths and latest-version flags, and a `LocalPackage` also adds
 * its download and install state. The constructor sets every value. The two private helpers encode
 * the dependency sets into a single pipe-separated string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Versioning;

using Newtonsoft.Json;
using NuGet;
using ElteLix.Updater.Core.Packages;

using NuGetPackage = NuGet.IPackage;
using LocalPackage = ElteLix.Updater.Core.Packages.LocalPackage;

namespace ElteLix.Updater.Core.DataServices
{
	public class Package
	{
		#region Constructors and Destructors

		/// <summary>
		/// When `derivedData` is null, `LastUpdated` comes from the package's `Published` date or
		/// the current time, and `Published` keeps its default value.
		/// </summary>
		public Package(NuGetPackage package, DerivedPackageData derivedData = null)
		{
			Id = package.Id;
			Version = package.Version.ToString();
			// For example, version "1.0.0-beta" has the special version "beta", so it is a
			// prerelease; "1.0.0" is not.
			IsPrerelease = !string.IsNullOrEmpty(package.Version.SpecialVersion);
			Title = package.Title;
			Authors = string.Join(",", package.Authors);
			Owners = string.Join(",", package.Owners);
			Copyright = package.Copyright;

			// A null or blank URI leaves the property null. `HttpRequestUrl` keeps the scheme,
			// host, port, path and query, unescaped.
			if (package.IconUrl != null && !string.IsNullOrWhiteSpace(package.IconUrl.OriginalString))
			{
				IconUrl = package.IconUrl.GetComponents(UriComponents.HttpRequestUrl, UriFormat.Unescaped);
			}

			if (package.LicenseUrl != null && !string.IsNullOrWhiteSpace(package.LicenseUrl.OriginalString))
			{
				LicenseUrl = package.LicenseUrl.GetComponents(UriComponents.HttpRequestUrl, UriFormat.Unescaped);
			}

			if (package.ProjectUrl != null && !string.IsNullOrWhiteSpace(package.ProjectUrl.OriginalString))
			{
				ProjectUrl = package.ProjectUrl.GetComponents(UriComponents.HttpRequestUrl, UriFormat.Unescaped);
			}
			RequireLicenseAcceptance = package.RequireLicenseAcceptance;
			DevelopmentDependency = package.DevelopmentDependency;
			Description = package.Description;
			Summary = package.Summary;
			ReleaseNotes = package.ReleaseNotes;
			Tags = package.Tags;
			// Example: a net40 set holding A, and a set with no framework holding B without a
			// version spec, give "A:{spec}:net40|B".
			Dependencies = string.Join("|", package.DependencySets.SelectMany(ConvertDependencySetToStrings));

			if (derivedData != null)
			{
				PackageHash = derivedData.PackageHash;
				PackageHashAlgorithm = "SHA512";
				PackageSize = derivedData.PackageSize;
				// Both dates are converted from `DateTimeOffset` values to UTC `DateTime` values.
				LastUpdated = derivedData.LastUpdated.UtcDateTime;
				Published = derivedData.Created.UtcDateTime;
				Path = derivedData.Path;
				FullPath = derivedData.FullPath;
				IsAbsoluteLatestVersion = derivedData.IsAbsoluteLatestVersion;
				IsLatestVersion = derivedData.IsLatestVersion;
			}
			else
			{
				// Falling back to the current UTC time means `LastUpdated` is never left at its
				// default here.
				LastUpdated = package.Published.HasValue ? package.Published.Value.UtcDateTime : DateTime.UtcNow;
			}

			// A missing minimum client version stays null instead of becoming an empty string.
			MinClientVersion = (package.MinClientVersion == null) ? null : package.MinClientVersion.ToString();
			Listed = package.Listed;
			Language = package.Language;

			// Only `LocalPackage` instances fill the install fields; for any other package,
			// `Downloaded`, `Installed`, `State` and `InstallResult` stay null.
			var localPackage = package as LocalPackage;

			if (localPackage == null) { return; }

			Downloaded = localPackage.Downloaded.HasValue ? localPackage.Downloaded.Value.UtcDateTime : (DateTime?)null;
			Installed = localPackage.Installed.HasValue ? localPackage.Installed.Value.UtcDateTime : (DateTime?)null;
			State = localPackage.State.ToString();
			// The install result is stored as a JSON string produced by Newtonsoft.
			InstallResult = (localPackage.InstallResult == null) ? null : JsonConvert.SerializeObject(localPackage.InstallResult);
		}

		#endregion

		#region Public Properties

		/// <summary>Gets or sets the full path.</summary>
		/// <value>The full path.</value>
		internal string FullPath { get; set; }

		/// <summary>Gets or sets the path.</summary>
		/// <value>The path.</value>
		internal string Path { get; set; }

		public string Id { get; set; }

		public string Version { get; set; }

		public bool IsPrerelease { get; private set; }

		public string Title { get; set; }

		public string Authors { get; set; }

		public string Owners { get; set; }

		public string IconUrl { get; set; }

		public string LicenseUrl { get; set; }

		public string ProjectUrl { get; set; }

		/// <summary>
		/// The constructor never sets `DownloadCount` or `VersionDownloadCount`, so they stay 0
		/// unless set later.
		/// </summary>
		public int DownloadCount { get; set; }

		public bool RequireLicenseAcceptance { get; set; }

		public bool DevelopmentDependency { get; set; }

		public string Description { get; set; }

		public string Summary { get; set; }

		public string ReleaseNotes { get; set; }

		public DateTime Published { get; set; }

		public DateTime LastUpdated { get; set; }

		public string Dependencies { get; set; }

		public string PackageHash { get; set; }

		public string PackageHashAlgorithm { get; set; }

		public long PackageSize { get; set; }

		public string Copyright { get; set; }

		public string Tags { get; set; }

		public bool IsAbsoluteLatestVersion { get; set; }

		public bool IsLatestVersion { get; set; }

		public bool Listed { get; set; }

		public int VersionDownloadCount { get; set; }

		public string MinClientVersion { get; set; }

		public string Language { get; set; }

		public DateTime? Installed { get; set; }

		public DateTime? Downloaded { get; set; }

		public string State { get; set; }

		public string InstallResult { get; set; }

		#endregion

		#region Others

		/// <summary>
		/// A set with no dependencies but with a framework still yields a "::net40"-style marker,
		/// so that framework is recorded. An empty set with no framework adds nothing.
		/// </summary>
		private IEnumerable<string> ConvertDependencySetToStrings(PackageDependencySet dependencySet)
		{
			if (dependencySet.Dependencies.Count == 0)
			{
				return dependencySet.TargetFramework == null ?
					new string[0] :
					new[] { String.Format("::{0}", VersionUtility.GetShortFrameworkName(dependencySet.TargetFramework)) };
			}

			return dependencySet.Dependencies
				.Select(dependency => ConvertDependency(dependency, dependencySet.TargetFramework));
		}

		/// <summary>
		/// Without a framework, the result is "Id" or "Id:spec". With a framework, it is always
		/// "Id:spec:fw", so a null spec gives "Id::net40", because `String.Format` renders null as
		/// an empty string.
		/// </summary>
		private string ConvertDependency(PackageDependency packageDependency, FrameworkName targetFramework)
		{
			if (targetFramework == null)
			{
				return packageDependency.VersionSpec == null ?
					packageDependency.Id :
					String.Format("{0}:{1}", packageDependency.Id, packageDependency.VersionSpec);
			}

			return String.Format("{0}:{1}:{2}",
				packageDependency.Id,
				packageDependency.VersionSpec,
				VersionUtility.GetShortFrameworkName(targetFramework));
		}

		#endregion
	}
}
