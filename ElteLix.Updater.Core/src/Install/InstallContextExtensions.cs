/*
 * Extension methods that give an installer context the filesystem, logging and service chores of a
 * package install. Path helpers resolve everything under the "base-path" parameter, falling back
 * to ".\" when that parameter or the context is absent. BackupFolder stores a generated folder
 * back into the parameters, so every later call sees the same one. The copy helpers all go through
 * CopyFiles, which logs each step and returns the files it actually copied. The service helpers
 * wrap Service.RobustStart and RobustStop with retry counts and timeouts, and on failure either
 * rethrow or only log.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Install;
using System.Linq;
using System.ServiceProcess;
using System.Diagnostics;
using System.IO;
using NuGet;
using ElteLix.Updater.Logging;
using Newtonsoft.Json;

namespace ElteLix.Updater.Core.Install
{
	public static class InstallContextExtensions
	{
		/// <summary>
		/// Returns null for a null context instead of throwing, which is what lets BasePath and
		/// WriteInstallerResult fall back to their defaults.
		/// </summary>
		public static string GetParameter(
			this InstallContext installContext,
			string parameter)
		{
			if (!ReferenceEquals(null, installContext))
			{
				return installContext.Parameters[parameter];
			}
			return null;
		}

		public static void LogFormattedMessage(
			this InstallContext installContext,
			string format,
			params object[] args)
		{
			// An empty or blank format is dropped silently; otherwise the message always goes to
			// the debug log, and to the context log only when a context exists.
			if (string.IsNullOrWhiteSpace(format))
			{
				return;
			}
			string message = string.Format(format, args);
			Log.Debug(message);
			if (installContext != null)
			{
				installContext.LogMessage(message);
			}
		}

		public static string BasePath(this InstallContext installContext)
		{
			// Example: with no "base-path" parameter the result is ".\", so GetPackageFolder("x")
			// yields ".\x".
			return (installContext?.GetParameter("base-path") ?? ".\\");
		}

		public static string BackupFolder(this InstallContext installContext)
		{
			var backupFolder = installContext.GetParameter("backupfolder");
			if (!string.IsNullOrWhiteSpace(backupFolder))
			{
				return backupFolder;
			}
			// The first call builds base-path\backup\<new guid> and stores it under
			// "backupfolder". Later calls return that stored value, so backup, validation and
			// restore all target one folder.
			backupFolder = installContext.GetPackageFolder("backup", Guid.NewGuid().ToString());
			installContext.Parameters.Add("backupfolder", backupFolder);
			return backupFolder;
		}

		public static string GetPackageFolder(
			this InstallContext installContext,
			string packageFolder)
		{
			return Path.Combine(installContext.BasePath(), packageFolder);
		}

		public static string GetPackageFolder(
			this InstallContext installContext,
			params string[] paths)
		{
			// The inner Path.Combine joins the segments first, e.g. ("backup", "abc") with base
			// C:\pkg gives C:\pkg\backup\abc.
			return Path.Combine(installContext.BasePath(), Path.Combine(paths));
		}

		public static void ValidateBackupFolder(this InstallContext installContext)
		{
			// Must run before any BackupFiles call: a non-empty folder aborts the install so
			// earlier backup content is never overwritten, while an existing empty folder is
			// reused.
			var backupfolder = installContext.BackupFolder();
			//if backup path exists and is not empty, bail out!
			if (Directory.Exists(backupfolder) &&
				Directory.EnumerateFiles(backupfolder, "*", SearchOption.AllDirectories).Any())
			{
				installContext.LogFormattedMessage("Backup directory exists and is not empty, installation stopped.");
				throw new Exception("Install stopped, backup directory is not empty");
			}
			var info = Directory.CreateDirectory(backupfolder);
			installContext.LogFormattedMessage("Backup directory created: '{0}'", info.FullName);
		}

		public static void WriteInstallerResult(
			this InstallContext installContext,
			PackageInstallResult[] results)
		{
			// A null or empty array writes nothing.
			if (results == null || results.IsEmpty())
			{
				return;
			}
			// A single result is written as a JSON object, several as a JSON array.
			var result = results.Length == 1 ?
				JsonConvert.SerializeObject(results.First()) :
				JsonConvert.SerializeObject(results);
			// An explicit "resultfile" parameter wins; otherwise InstallResult.txt under the base
			// path is used, and it is overwritten each time.
			var resultsFile = installContext?.GetParameter("resultfile") ?? Path.Combine(installContext.BasePath(), "InstallResult.txt");
			File.WriteAllText(resultsFile, result);
		}


		public static IList<PhysicalPackageFile> RemoveFiles(
			this InstallContext installContext,
			IList<PhysicalPackageFile> files)
		{
			// Only files that existed at their target path and were deleted are returned; missing
			// targets are skipped without logging.
			var removed = new List<PhysicalPackageFile>();
			foreach (var physicalPackageFile in files)
			{
				if (!File.Exists(physicalPackageFile.TargetPath))
					continue;
				installContext.LogFormattedMessage("Remove file Source: '{0}'",
					physicalPackageFile.TargetPath);
				File.Delete(physicalPackageFile.TargetPath);
				removed.Add(physicalPackageFile);
			}
			return removed;
		}

		public static IList<PhysicalPackageFile> BackupFiles(
			this InstallContext installContext,
			IList<PhysicalPackageFile> files)
		{
			return installContext.CopyFiles("Backup",
					files,
					exception =>
					{
						// Missing source files are skipped and left out of the returned list; any
						// other error aborts the whole backup.
						if (exception is FileNotFoundException)
							//we dont care if the file could not be backed up
							return true;
						return false;
					});
		}

		public static IList<PhysicalPackageFile> InstallFiles(
			this InstallContext installContext,
			IList<PhysicalPackageFile> files)
		{
			return installContext.CopyFiles("Install", files);
		}

		public static IList<PhysicalPackageFile> RestoreFiles(
			this InstallContext installContext,
			IList<PhysicalPackageFile> files)
		{
			return installContext.CopyFiles("Restore", files);
		}

		public static IList<PhysicalPackageFile> CopyFiles(
			this InstallContext installContext,
			string operation,
			IList<PhysicalPackageFile> files,
			Func<Exception, bool> retryOnException = null)
		{
			// The default predicate treats every exception as fatal, so install and restore stop
			// at the first failing file.
			retryOnException = retryOnException ?? (exception => false);
			installContext.LogFormattedMessage("File copy: '{0}'", operation);
			// When an exception is rethrown, files already copied stay on disk and this list never
			// reaches the caller.
			IList<PhysicalPackageFile> copied = new List<PhysicalPackageFile>();

			foreach (var physicalPackageFile in files)
			{
				try
				{
					// Creates the target's directory tree first; a target with no directory part
					// gets an empty result here and is copied as given.
					var targetDir = Path.GetDirectoryName(physicalPackageFile.TargetPath);
					if (!string.IsNullOrWhiteSpace(targetDir) && !Directory.Exists(targetDir))
					{
						installContext.LogFormattedMessage("  Create directory: '{0}'", targetDir);
						Directory.CreateDirectory(targetDir);
					}
					installContext.LogFormattedMessage("  Copy file:{0}    Source:'{1}'{0}    Target:'{2}'",
									Environment.NewLine,
									physicalPackageFile.SourcePath,
									physicalPackageFile.TargetPath);
					var file = new FileInfo(physicalPackageFile.SourcePath);
					// Overwrite is true, so an existing file at the target is replaced without
					// error.
					file.CopyTo(physicalPackageFile.TargetPath, true);
					copied.Add(physicalPackageFile);
				}
				catch (Exception x)
				{
					//if the exception is not flagged as retryable, bail out by rethrowing the exception
					if (!retryOnException(x))
					{
						throw;
					}
				}
			}
			return copied;
		}


		public static bool RobustStart(
			this InstallContext installContext,
			string serviceName,
			int retries,
			TimeSpan timeout,
			List<string> dependentServicesStopped)
		{
			// Lets callers choose the retries and timeout, and returns Service.RobustStart's bool
			// unchanged.
			return Service.RobustStart(serviceName,
				retries,
				timeout,
				dependentServicesStopped,
				installContext);
		}

		public static void RobustStart(
			this InstallContext installContext,
			string serviceName,
			IList<string> dependentServices,
			bool throwOnError)
		{
			installContext.LogFormattedMessage("Installer Starting service: '{0}'", serviceName);
			try
			{
				// Fixed policy of 3 attempts with a 15 second timeout. The bool result is
				// discarded, so only an exception counts as failure here.
				Service.RobustStart(serviceName,
					3,
					TimeSpan.FromSeconds(15),
					dependentServices,
					installContext);
			}
			catch (Exception x)
			{
				// With throwOnError false a failure is only logged and the install continues.
				if (throwOnError)
				{
					throw;
				}
				installContext.LogFormattedMessage("Installer failed to start service '{0}', with error '{1}'",
								serviceName,
								x.Message);
			}
		}

		public static IList<string> RobustStop(
			this InstallContext installContext,
			string serviceName,
			bool throwOnError)
		{
			installContext.LogFormattedMessage("Installer Stopping service: '{0}'", serviceName);
			try
			{
				// This list is handed to Service.RobustStop and then returned, so the caller can
				// pass it to RobustStart to bring the same dependent services back.
				var dependentServices = new List<string>();
				Service.RobustStop(serviceName,
					3,
					TimeSpan.FromSeconds(15),
					dependentServices,
					installContext);
				// After the stop, the service's image path is resolved so the wait can target its
				// process by name, e.g. C:\svc\Agent.exe becomes Agent.
				var processPath = Service.GetProcessNameOfService(serviceName);
				if (string.IsNullOrWhiteSpace(processPath))
				{
					throw new InvalidOperationException(
						$"Service image path not found for '{serviceName}'");
				}
				var processName = Path.GetFileNameWithoutExtension(processPath);
				installContext.LogFormattedMessage("Installer waiting for process to exit: '{0}'", processName);
				// 30000 is passed as the wait limit for the process to exit.
				Process.WaitForProcessToExit(processName, 30000);
				return dependentServices;
			}
			catch (Exception x)
			{
				if (throwOnError)
				{
					throw;
				}
				installContext.LogFormattedMessage("Installer failed to stop service '{0}', with error '{1}'",
								serviceName,
								x.Message);
			}
			// Null rather than an empty list signals a swallowed failure, so callers must check
			// for it before using the result.
			return null;
		}
	}
}
