/*
 * Loads installer assemblies named on the command line and runs every Installer subclass in them
 * against one shared InstallContext. Execute parses the arguments, fills in defaults for package
 * id and base path, times the run and maps the results to an exit code. ExecuteInstallers logs the
 * package, validates the backup folder and loads the assembly. ExecuteAssemblyInstallers then
 * accepts the assembly only when its public key equals that of the executing assembly. Each
 * installer gets its own state dictionary, and the first exception ends the run with a Failed
 * result.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Install;
using System.IO;
using System.Reflection;
using System.Linq;
using System.ComponentModel;
using Newtonsoft.Json;


namespace ElteLix.Updater.Core.Install
{
	public static class InstallUtil
	{
		/// <summary>
		/// Parameter names looked up in InstallContext.Parameters; Execute fills in package id and
		/// base path when they are absent.
		/// </summary>
		public const string PackageId = "package-id";
		public const string PackageVersion = "package-version";
		public const string BasePath= "base-path";
	
		#region nested types

		/// <summary>
		/// Pairs an instantiated installer with the state dictionary passed to its Install or
		/// Uninstall call.
		/// </summary>
		private class InstallerObject
		{
			public Installer Installer { get; set; }
			public System.Collections.IDictionary State { get; set; }
		}

		#endregion

		/// <summary>
		/// Computed once, on first use; the executing assembly's public key is the value every
		/// loaded installer assembly is compared against.
		/// </summary>
		private static readonly Lazy<byte[]> PublicKey = new Lazy<byte[]>(() => Assembly.GetExecutingAssembly().GetName().GetPublicKey());

		#region execution context

		public static PackageInstallResult Install(string assembly, InstallContext installContext)
		{
			return ExecuteInstallers(true, assembly, installContext);
		}

		public static PackageInstallResult Uninstall(string assembly, InstallContext installContext)
		{
			return ExecuteInstallers(false, assembly, installContext);
		}

		private static PackageInstallResult ExecuteAssemblyInstallers(
			bool installing,
			Assembly assembly,
			InstallContext installContext)
		{
			// A null context is replaced by a fresh one that logs to install.log and has no
			// parameters.
			installContext = installContext ?? new InstallContext("install.log", null);
			if (!IsTrustedAssembly(assembly))
			{
				var msg = $"Assembly '{assembly.FullName}' is not allowed in current context.";
				installContext.LogFormattedMessage(msg);
				return PackageInstallResult.Failed(msg);
			}
			// Only subclasses of Installer qualify. A type without RunInstaller attributes passes,
			// because All on an empty sequence is true, while any attribute set to false excludes
			// it.
			var types = assembly.GetTypes()
				.Where(type => type.IsSubclassOf(typeof(Installer)))
				.Where(type =>
				{
					//if the type is marked with RunInstaller, all attributes of type runinstaller must have RunInstaller equal to true to run.
					var attributes = type.GetCustomAttributes(typeof(RunInstallerAttribute), false)
						.Cast<RunInstallerAttribute>();
					return attributes
						.All(runInstallerAttribute => runInstallerAttribute.RunInstaller);
				}).ToArray();

			if (!types.Any())
			{
				var msg = $"No public or runable installers found in Assembly '{assembly.FullName}";
				installContext.LogFormattedMessage(msg);
				return PackageInstallResult.Failed(msg);
			}
			var objects = new List<InstallerObject>();
			// Installers run in the order GetTypes returns them; at the first exception the method
			// returns Failed, and installers that already ran are left as they are.
			foreach (var type in types)
			{
				try
				{
					var inst = (Installer)Activator.CreateInstance(type);
					var state = new System.Collections.Hashtable();
					var obj = new InstallerObject {Installer = inst, State = state};
					objects.Add(obj);
					// Context is set before Install or Uninstall so that each installer sees the
					// shared parameters and log.
					inst.Context = installContext;
					if (installing)
					{
						inst.Install(obj.State);
					}
					else
					{
						inst.Uninstall(obj.State);
					}
				}
				catch (Exception x)
				{
					var msg = $"Installer failed with following error: '{x.Message}'";
					installContext.LogFormattedMessage("{0}", msg);
					return PackageInstallResult.Failed(msg);
				}
			}
			return PackageInstallResult.Succeeded("");
		}

		private static bool IsTrustedAssembly(Assembly assembly)
		{
			var fileKey = assembly.GetName().GetPublicKey();
			// A missing or empty key on either side rejects the assembly, so two unsigned
			// assemblies never match each other.
			if (PublicKey.Value == null || PublicKey.Value.Length == 0)
			{
				return false;
			}
			if (fileKey == null || fileKey.Length == 0)
			{
				return false;
			}			
			return fileKey.SequenceEqual(PublicKey.Value);
		}

		private static PackageInstallResult ExecuteInstallers(
			bool installing,
			string executable,
			InstallContext installContext)
		{
			installContext.LogFormattedMessage("Installer running package '{0}'", installContext.GetParameter(PackageId));
			installContext.LogFormattedMessage("Installer package directory '{0}'", installContext.GetParameter(BasePath));
			// Runs before the assembly is loaded, so a non-empty backup folder throws here for
			// uninstall as well as install.
			installContext.ValidateBackupFolder();
			if (!File.Exists(executable))
			{
				// A missing file throws instead of returning Failed; in Execute the catch turns it
				// into exit code 1.
				throw new FileNotFoundException($"Installer '{executable}' assembly not found");
			}
			return ExecuteAssemblyInstallers(installing,
				Assembly.LoadFrom(executable),
				installContext);
		}

		public static int Execute(string[] args,
			Func<string, InstallContext, PackageInstallResult> action)
		{
			// Arguments starting with "/" or "-" are options for InstallContext; every other
			// argument is an installer assembly path.
			var validArgs = args
				.Where(arg => !arg.StartsWith("/", StringComparison.Ordinal) && !arg.StartsWith("-", StringComparison.Ordinal))
				.ToArray();
			if (!validArgs.Any())
			{
				//if there are no valid args passed to execute then add a default installer path by convention
				validArgs = new[] { "installers\\installer.dll" };
			}
			var installContext = new InstallContext("install.log", args);
			//if no package id use the directory name the installer is executing from
			if (installContext.GetParameter(PackageId) == null)
			{
				// Example: running from C:\packages\MyPkg gives the package id MyPkg.
				var dirs = Directory.GetCurrentDirectory().Split(Path.DirectorySeparatorChar);
				installContext.Parameters[PackageId] = dirs.Last();
			}
			// Both returns sit inside this using block, so the timer is disposed on every path out
			// of Execute.
			using (var timer = new DisposableStopwatch(
				() => { installContext.LogFormattedMessage("Installer execution started @ {0}", DateTime.Now); },
				elapsed =>
				{
					installContext.LogFormattedMessage("Installer execution Completed @ {0}", DateTime.Now);
					installContext.LogFormattedMessage("Installer execution took @ {0}", elapsed);
				}))
			{
				//if no base path given set current directory for execution
				if (installContext.GetParameter(InstallUtil.BasePath) == null)
				{
					installContext.Parameters[InstallUtil.BasePath] = Directory.GetCurrentDirectory();
				}

				try
				{
					// Each path is handed to action in turn with the same context, and null
					// results are dropped. If action throws, the remaining paths are not run.
					var results = validArgs
						.Select(assembly => action(assembly, installContext))
						.Where(result => result != null).ToArray();

					// Exit code 0 when no result failed, including when there are no results; the
					// results file is written only on failure.
					if (results.All(result => result.Result != PackageInstallResultState.Failed))
					{
						return 0;
					}
					installContext.WriteInstallerResult(results);
				}
				catch (Exception x)
				{
					installContext.LogFormattedMessage("Installer failed with the following error: {0}", x.Message);
				}

				// Reached after a failed result or a caught exception.
				return 1;
			}
		}

		#endregion
	}
}
