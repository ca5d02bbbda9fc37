/*
 * Extension methods for NuGet packages covering the steps after a download. They verify installed
 * files against a stored checksum manifest, run a bundled install executable, record task state in
 * a PackageTaskFile, persist install results as JSON, and project packages into LocalPackage views
 * with a state and timestamp. On-disk locations come from the IPackagePathResolver passed in, so
 * the same resolver must be used to write and later read, as with WriteResult and ReadResult. The
 * As* helpers build a new LocalPackage, while WithTaskState and WithInstallResult modify and
 * return the instance given, so calls can be chained.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ElteLix.Updater.Core.Authoring;
using ElteLix.Updater.Core.DataServices;
using ElteLix.Updater.Core.Install;
using ElteLix.Updater.Core.Packages;
using ElteLix.Updater.Core.Repositories;
using ElteLix.Updater.Logging;
using NuGet;
using LocalPackage = ElteLix.Updater.Core.Packages.LocalPackage;

namespace ElteLix.Updater.Core.Extensions
{
    public static class PackageExtensions
    {
        /// <summary>
        /// Recomputes hashes for every file under the install path, skipping
        /// PackageFiles.DefaultFileExclusion, and requires them to match the manifest saved there;
        /// any failure is logged and rethrown to the caller.
        /// </summary>
        public static void CheckPackageIntegrity(this IPackage package, IPackagePathResolver packagePathResolver)
        {
            Log.Info("Validating package {0} integrity", package.GetFullName());

            try
            {
                var installPath = packagePathResolver.GetInstallPath(package);

                var installedHashes = PackageFileHashManifest.LoadManifest(PackageFileHashManifest.ChecksumManifestFileName(installPath));

                // Files are sorted by path so the computed hash list has a deterministic order
                // regardless of how the file system enumerates them.
                var filesToHash = PackageFiles.AddFiles(installPath, "**", null, PackageFiles.DefaultFileExclusion)
                                              .OrderBy(packageFile => packageFile.Path)
                                              .ToArray();

                var packageFileHashes = PackageFileHashManifest.ComputeFilesHashes(filesToHash);

                if (packageFileHashes.Length == 0)
                    throw new InvalidOperationException("Package invalid; no contents listed");

                if (installedHashes.Length == 0)
                    throw new InvalidOperationException("Package invalid; manifest not loaded");

                // Both the counts and the matched entries must agree: with 10 files on disk
                // against a 10-entry manifest where one checksum differs, only 9 entries
                // intersect, so validation fails; an extra or missing file fails on the count
                // alone.
                if (packageFileHashes.Length != installedHashes.Length || packageFileHashes.Intersect(installedHashes, new PackageFileHashComparer()).ToArray().Length != installedHashes.Length)
                    throw new InvalidOperationException("Package invalid; file validation failure (incorrect file count or checksum mismatch)");
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Package integrity failed with error: {0}", exception.Message);
                // A bare throw rethrows the original exception with its stack trace once it has
                // been logged.
                throw;
            }
        }

        /// <summary>
        /// The whole installer run executes inside SynchronisationContext.Execute under the fixed
        /// key "Installer.Synchronisation.Lock".
        /// </summary>
        public static void RunInstaller(this IPackage package, IPackagePathResolver packagePathResolver)
        {
            SynchronisationContext.Execute("Installer.Synchronisation.Lock", () =>
            {
                Log.Info("Running package {0} installer", package.GetFullName());

                // Only a file at exactly tools\install.exe, compared case-insensitively, counts as
                // the installer; SingleOrDefault throws if the package lists that path more than
                // once, and a package without it is a no-op.
                var installer = package.GetFiles().SingleOrDefault(packageFile => string.Compare(packageFile.Path, @"tools\install.exe", StringComparison.OrdinalIgnoreCase) == 0);
                if (installer == null)
                {
                    // no installer file so just return gracefully
                    return;
                }

                var installPath = packagePathResolver.GetInstallPath(package);
                var installerFullPath = Path.Combine(installPath, installer.Path);
                // The trust check runs on the extracted file before any process starts; an
                // untrusted installer raises InvalidOperationException and nothing is launched.
                if (!PackageFiles.IsAssemblyTrusted(installerFullPath))
                {
                    throw new InvalidOperationException(string.Format("installer '{0}' is not a trusted assmebly", installer.Path));
                }

                // Stream redirection needs UseShellExecute false; the working directory is the
                // install path, so relative paths used by the installer resolve inside the
                // package.
                ProcessStartInfo processStartInfo = new ProcessStartInfo(installerFullPath)
                {
                    Arguments = "/LogToConsole=true",
                    WorkingDirectory = installPath,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    ErrorDialog = false
                };

                // The two delegates log the start time, then the completion time and elapsed
                // duration around the process run.
                using (new DisposableStopwatch(
                    () => Log.Info("Package {0} installer execution started @ {1}", package.GetFullName(), DateTime.Now),
                    elapsed =>
                    {
                        Log.Info("Package {0} installer execution Completed @ {1}", package.GetFullName(), DateTime.Now);
                        Log.Info("Package {0} installer execution took @ {1}", package.GetFullName(), elapsed);
                    }))
                {
                    Log.Info("Execute installer '{0}' in '{1}'", processStartInfo.FileName, processStartInfo.WorkingDirectory);
                    using (var process = System.Diagnostics.Process.Start(processStartInfo))
                    {
                        // Handlers are attached before BeginOutputReadLine and BeginErrorReadLine
                        // below; blank lines are dropped, stdout goes to the info log and stderr
                        // to the error log.
                        process.OutputDataReceived += (sender, args) =>
                        {
                            if (!string.IsNullOrWhiteSpace(args.Data))
                            {
                                Log.Info(">>  {0}", args.Data);
                            }
                        };

                        process.ErrorDataReceived += (sender, args) =>
                        {
                            if (!string.IsNullOrWhiteSpace(args.Data))
                            {
                                Log.Error(">>  {0}", args.Data);
                            }
                        };

                        process.BeginErrorReadLine();
                        process.BeginOutputReadLine();

                        var waitTime = TimeSpan.FromMinutes(60);
                        // The 60-minute limit is 3,600,000 milliseconds, which fits in the int
                        // that WaitForExit takes.
                        if (process.WaitForExit((int)waitTime.TotalMilliseconds))
                        {
                            // The parameterless WaitForExit after a successful timed wait lets the
                            // asynchronous output and error handlers finish draining redirected
                            // streams before the exit code is checked.
                            process.WaitForExit();
                            // Any non-zero exit code is an installation failure and propagates out
                            // of Execute to the caller.
                            if (process.ExitCode != 0)
                            {
                                throw new InvalidOperationException(string.Format("An error occured during execution of the installer: {0}", process.ExitCode));
                            }
                        }
                        else
                        {
                            // On timeout the process is killed and an exception is thrown; the
                            // using block still disposes the process handle.
                            process.Kill();
                            throw new InvalidOperationException(string.Format("Installation did not complete within specified time '{0}'", waitTime));
                        }

                    }
                }
            });
        }

        /// <summary>
        /// Convenience overload that logs at Info level.
        /// </summary>
        public static void PackageTaskAddEntry(this IPackage package, PackageTaskFile packageTaskFile, PackageTaskState packageTaskState, bool whatIf)
        {
            package.PackageTaskAddEntry(packageTaskFile, packageTaskState, whatIf, LogLevel.Info);
        }

        /// <summary>
        /// With whatIf set only the log entry is written; the task file is left unchanged.
        /// </summary>
        public static void PackageTaskAddEntry(this IPackage package, PackageTaskFile packageTaskFile, PackageTaskState packageTaskState, bool whatIf, LogLevel logLevel)
        {
            Log.AtLevel(logLevel, "Mark task for package {0} as {1}", package.GetFullName(), packageTaskState);
            if (!whatIf)
            {
                packageTaskFile.AddEntry(package.Id, package.Version, packageTaskState);
            }
        }

        public static void PackageTaskDeleteEntry(this IPackage package, PackageTaskFile packageTaskFile, bool whatIf)
        {
            package.PackageTaskDeleteEntry(packageTaskFile, whatIf, LogLevel.Info);
        }

        /// <summary>
        /// As with adding, whatIf suppresses the removal and only logs the intent.
        /// </summary>
        public static void PackageTaskDeleteEntry(this IPackage package, PackageTaskFile packageTaskFile, bool whatIf, LogLevel logLevel)
        {
            Log.AtLevel(logLevel, "Delete task for package {0}", package.GetFullName());
            if (!whatIf)
            {
                packageTaskFile.DeleteEntry(package.Id, package.Version);
            }
        }

        /// <summary>
        /// Ids are grouped case-insensitively and the highest version per id is kept, e.g. "Foo"
        /// 1.0 and "foo" 2.0 yield only the 2.0 package; groups keep the order in which each id
        /// first appears.
        /// </summary>
        public static IEnumerable<IPackage> CollapseById(this IEnumerable<IPackage> source)
        {
            return source.GroupBy(p => p.Id, StringComparer.OrdinalIgnoreCase)
                         .Select(g => g.OrderByDescending(c => c.Version).First());
        }

        /// <summary>
        /// A null package is silently ignored; otherwise InstallResult.txt in the install path is
        /// created or truncated and replaced by the JSON of the new result.
        /// </summary>
        public static void WriteResult(this IPackage package, IPackagePathResolver pathResolver, PackageInstallResultState state, string format, params object[] args)
        {
            if (package == null)
            {
                return;
            }

            var result = PackageInstallResult.CreateResult(package, state, format, args);
            var resultFile = Path.Combine(pathResolver.GetInstallPath(package), "InstallResult.txt");

            using (var stream = File.Open(resultFile, FileMode.Create))
            using (var writer = new StreamWriter(stream))
            {
                var content = Newtonsoft.Json.JsonConvert.SerializeObject(result);
                writer.Write(content);
            }
        }

        /// <summary>
        /// Returns null for a null package or when no result file has been written yet; otherwise
        /// deserializes what WriteResult stored.
        /// </summary>
        public static PackageInstallResult ReadResult(this IPackage package, IPackagePathResolver pathResolver)
        {
            if (package == null)
            {
                return null;
            }

            var resultFile = Path.Combine(pathResolver.GetInstallPath(package), "InstallResult.txt");

            if (!File.Exists(resultFile))
            {
                return null;
            }

            using (var stream = File.OpenRead(resultFile))
            using (var reader = new StreamReader(stream))
            {
                var content = reader.ReadToEnd();
                return Newtonsoft.Json.JsonConvert.DeserializeObject<PackageInstallResult>(content);
            }
        }

        /// <summary>
        /// The install time comes from the creation time of install.log when present, otherwise
        /// from the source published date, otherwise from the package directory's creation time.
        /// </summary>
        public static LocalPackage AsInstalled(this IPackage package, string packageDirectory)
        {
            var result = new LocalPackage(package) { State = PackageTaskState.Installed };
            var installLogFile = Path.Combine(packageDirectory, "install.log");
            if (File.Exists(installLogFile))
            {
                result.Installed = Directory.GetCreationTimeUtc(installLogFile);
            }
            else
            {
                // Published is read here before it is cleared below, so the fallback still uses
                // the date supplied by the source.
                result.Installed = result.Published ?? Directory.GetCreationTimeUtc(packageDirectory);
            }

            // do not return published date which is provided by nuget as it is represents package published date at source ...
            result.Published = null; 
            return result;
        }

        public static LocalPackage AsDownloaded(this IPackage package, string packageDirectory)
        {
            var result = new LocalPackage(package) { State = PackageTaskState.Downloaded };
            // The download time uses the source published date when available, falling back to the
            // package directory's creation time.
            result.Downloaded = result.Published ?? Directory.GetCreationTimeUtc(packageDirectory);

            // do not return published date which is provided by nuget as it is represents package published date at source ...
            result.Published = null;

            return result;
        }

        /// <summary>
        /// Null in, null out; otherwise the package is wrapped with state Available.
        /// </summary>
        public static LocalPackage AsUpdate(this IPackage package)
        {
            if (package == null)
            {
                return null;
            }

            return new LocalPackage(package) { State = PackageTaskState.Available };
        }

        /// <summary>
        /// Overlays the state recorded in the task file onto the given package; with no task file,
        /// no matching entry, or a Downloaded-or-later entry whose package file is missing, the
        /// package is returned unchanged.
        /// </summary>
        public static LocalPackage WithTaskState(this LocalPackage package, PackageTaskFile packageTaskFile, IFileSystem fileSystem, IPackagePathResolver pathResolver)
        {
            if (package == null)
            {
                return null;
            }

            if (packageTaskFile == null)
            {
                return package;
            }

            var task = packageTaskFile.FindEntry(package.Id, package.Version);
            if (task == null)
            {
                return package;
            }

            // Relies on the enum ordering where Downloaded and later states imply a package file
            // on disk.
            if (task.PackageTaskState >= PackageTaskState.Downloaded)
            {
                var packageFile = Path.Combine(pathResolver.GetInstallPath(package), pathResolver.GetPackageFileName(package));
                if (!fileSystem.FileExists(packageFile))
                {
                    // if we have a downloaded or installed entry but the package file is missing return the orginal local package
                    return package;
                }
            }

            package.State = task.PackageTaskState;
            return package;
        }

        /// <summary>
        /// Only results other than Succeeded are kept: a succeeded result is cleared to null, so a
        /// non-null InstallResult marks an unsuccessful or other outcome.
        /// </summary>
        public static LocalPackage WithInstallResult(this LocalPackage package, IPackagePathResolver pathResolver)
        {
            if (package == null)
            {
                return null;
            }

            package.InstallResult = ReadResult(package, pathResolver);
            if ((package.InstallResult != null) && (package.InstallResult.Result == PackageInstallResultState.Succeeded))
            {
                package.InstallResult = null;
            }

            return package;
        }

        /// <summary>
        /// Yields the download URL's host only for packages implementing
        /// IReferencedDataServicePackage with a DownloadUrl; any other package, or an exception
        /// while reading them, gives null.
        /// </summary>
        public static string GetPackageSourceHost(this IPackage package)
        {
            try
            {
                var repref = package as IReferencedDataServicePackage;
                return repref == null ? null : repref.DownloadUrl == null ? null : repref.DownloadUrl.Host;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
