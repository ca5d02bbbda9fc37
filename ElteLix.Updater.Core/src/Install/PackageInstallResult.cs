/*
 * Records the outcome of one package install as a serialisable object holding the package name,
 * state, UTC time and a formatted message. The static factories build results from either an
 * IPackage or a plain name. All of them go through the string overload of CreateResult, which
 * turns a blank name into null. WriteInstallerResult serialises these objects to JSON.
 */
using System;
using NuGet;

namespace ElteLix.Updater.Core.Install
{
	public class PackageInstallResult
	{
		public DateTimeOffset? UtcTime { get; set; }
		public string PackageName { get; set; }
		public PackageInstallResultState Result { get; set; }
		/// <summary>
		/// Server is not set by any factory here.
		/// </summary>
		public string Server { get; set; }
		public string ExtraInfo { get; set; }

		public static PackageInstallResult CreateResult(IPackage package, PackageInstallResultState result, string format,
			params object[] args)
		{
			// A null package becomes an empty name, which the string overload then turns into
			// null.
			return CreateResult((package != null ? package.GetFullName() : ""), result, format, args);
		}

		public static PackageInstallResult CreateResult(string packageName, PackageInstallResultState result, string format,
			params object[] args)
		{
			// ExtraInfo comes from string.Format, so placeholders in format must match args; the
			// default empty format gives an empty string. UtcTime converts DateTime.UtcNow to an
			// offset of zero.
			return new PackageInstallResult
			{
				PackageName = string.IsNullOrWhiteSpace(packageName) ? null : packageName,
				Result = result,
				UtcTime = DateTime.UtcNow,
				ExtraInfo = string.Format(format, args)
			};
		}

		[Obsolete]
		public static PackageInstallResult Succeeded(IPackage package, string format = "", params object[] args)
		{
			return CreateResult(package, PackageInstallResultState.Succeeded, format, args);
		}

		[Obsolete]
		public static PackageInstallResult Succeeded(string format = "", params object[] args)
		{
			return CreateResult("", PackageInstallResultState.Succeeded, format, args);
		}

		public static PackageInstallResult Failed(IPackage package, string format = "", params object[] args)
		{
			return CreateResult(package, PackageInstallResultState.Failed, format, args);
		}

		/// <summary>
		/// InstallUtil uses this overload on its failure paths, passing the message as the format
		/// argument.
		/// </summary>
		public static PackageInstallResult Failed(string format = "", params object[] args)
		{
			return CreateResult("", PackageInstallResultState.Failed, format, args);
		}
	}
}
