/*
 * Presents the packages listed in the reference file at the repository root as the installed set
 * and works out which newer versions are available from the enabled feeds, the local package
 * folder and the task file. Download and install requests are first written to the task file as
 * pending entries. They are then turned into command lines for the highest-versioned updater
 * executable found beside the assembly, and run one after another on a background task. Package
 * sources are reloaded from configuration on every call, so feed changes take effect without
 * rebuilding the repository.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Versioning;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using NuGet;

using ElteLix.Updater.Core.Command;
using ElteLix.Updater.Core.Configuration;
using ElteLix.Updater.Core.DataServices;
using ElteLix.Updater.Core.Extensions;
using ElteLix.Updater.Core.Packages;
using ElteLix.Updater.Logging;

namespace ElteLix.Updater.Core.Repositories
{
	/// <summary>
	/// Three views share one path resolver and file system: the reference file (what counts as
	/// installed), the local package folder (what is already on disk), and the task file (what is
	/// pending).
	/// </summary>
	public class InstalledPackageRepository : PackageRepositoryBase, IInstalledPackageRepository
	{
		private readonly IFileSystem _fileSystem;
		private readonly IPackagePathResolver _pathResolver;
		/// <summary>
		/// Lists package files present under the root, which may include downloaded but not yet
		/// installed versions, unlike the reference file.
		/// </summary>
		private readonly IPackageRepository _localPackageRepository;
		private readonly IPackageReferenceRepository _referencePackageRepository;
		/// <summary>
		/// Written by DownloadPackages and InstallPackages and read back by GetUpdates, so a
		/// pending job shows up as a candidate update.
		/// </summary>
		private readonly PackageTaskRepository _taskPackageRepository;
		private readonly Configuration.Configuration _configuration;

		/// <summary>
		/// The commands this repository starts are service-level commands: they set
		/// IPackageCommandOptions.AllowMultipleVersions, so the updater stores each version in its
		/// own id.version folder, where the side-by-side path resolver of this repository reads it.
		/// </summary>
		public const string AllowMultipleVersionsSwitch = "--allowmultipleversions";

		/// <summary>
		/// The same root path feeds both the resolver and the physical file system; a null
		/// configuration becomes the default one in the main constructor.
		/// </summary>
		public InstalledPackageRepository(string path, Configuration.Configuration configuration = null)
			: this(new DefaultPackagePathResolver(path), new PhysicalFileSystem(path), configuration)
		{
		}

		public InstalledPackageRepository(IPackagePathResolver pathResolver, IFileSystem fileSystem)
			: this(pathResolver, fileSystem, Configuration.Configuration.Default)
		{
		}

		public InstalledPackageRepository(IPackagePathResolver pathResolver, IFileSystem fileSystem, Configuration.Configuration configuration)
		{
			if (pathResolver == null)
			{
				throw new ArgumentNullException("pathResolver");
			}
			if (fileSystem == null)
			{
				throw new ArgumentNullException("fileSystem");
			}

			// After this line _configuration is never null, which the source loading in
			// GetUpdates, DownloadPackages and InstallPackages relies on.
			_configuration = configuration ?? Configuration.Configuration.Default;

			_fileSystem = fileSystem;
			_pathResolver = pathResolver;

			_localPackageRepository = new LocalPackageRepository(pathResolver, fileSystem);

			// Both the reference and the task repository resolve their entries through this shared
			// repository on the local folder.
			ISharedPackageRepository nugetSharedPackageRepository = new SharedPackageRepository(_localPackageRepository.Source);

			// The reference file and the task file both sit directly in the file-system root.
			_referencePackageRepository = new PackageReferenceRepository(Path.Combine(fileSystem.Root, NuGet.Constants.PackageReferenceFile), nugetSharedPackageRepository);
			_taskPackageRepository = new PackageTaskRepository(Path.Combine(fileSystem.Root, Updater.Core.Constants.PackageTaskFile), nugetSharedPackageRepository);
		}

		public IHashProvider HashProvider { get; set; }

		/// <summary>
		/// Rebuilds the installed list from the reference file on every call; ToList materialises
		/// it so the Where filters in the callers run in memory.
		/// </summary>
		public override IQueryable<IPackage> GetPackages()
		{
			return _referencePackageRepository.GetPackages()
				.CollapseById()
				.Select(package => package.AsInstalled(_pathResolver.GetInstallPath(package)).WithInstallResult(_pathResolver))
				.ToList()
				.AsQueryable();
		}


		public bool Exists(string packageId, SemanticVersion version)
		{
			return FindPackage(packageId, version) != null;
		}

		/// <summary>
		/// Matches the version exactly with Equals after a case-insensitive id match in
		/// FindPackagesById.
		/// </summary>
		public IPackage FindPackage(string packageId, SemanticVersion version)
		{
			return FindPackagesById(packageId).FirstOrDefault(p => p.Version.Equals(version));
		}

		public IEnumerable<IPackage> FindPackagesById(string packageId)
		{
			return GetPackages().Where(p => StringComparer.OrdinalIgnoreCase.Compare(p.Id, packageId) == 0);
		}

		/// <summary>
		/// Timestamps come from the package file on disk when it exists, otherwise from the
		/// published date, otherwise from the current time; both latest-version flags are always
		/// false.
		/// </summary>
		public Package GetMetadataPackage(IPackage package)
		{
			string packageFilePath = Path.Combine(_pathResolver.GetInstallPath(package), _pathResolver.GetPackageFileName(package));

			var derived = new DerivedPackageData
				{
					LastUpdated = _fileSystem.FileExists(packageFilePath) ? _fileSystem.GetLastModified(packageFilePath) : package.Published.HasValue ? package.Published.Value : DateTimeOffset.Now,
					Created = _fileSystem.FileExists(packageFilePath) ? _fileSystem.GetCreated(packageFilePath) : package.Published.HasValue ? package.Published.Value : DateTimeOffset.Now,
					Path = packageFilePath,
					FullPath = _fileSystem.GetFullPath(packageFilePath),
					IsAbsoluteLatestVersion = false,
					IsLatestVersion = false
				};
			return new Package(package, derived);
		}


		/// <summary>
		/// Keeps only listed packages that match the search term and prerelease setting; an empty
		/// targetFrameworks list applies no framework filter at all.
		/// </summary>
		public IQueryable<IPackage> Search(string searchTerm, IEnumerable<string> targetFrameworks, bool allowPrereleaseVersions)
		{
			var packages = GetPackages().Find(searchTerm)
			                            .FilterByPrerelease(allowPrereleaseVersions)
			                            .Where(p => p.Listed)
			                            .AsQueryable();

			if (!targetFrameworks.IsEmpty())
			{
				var frameworkNames = targetFrameworks.Select(VersionUtility.ParseFrameworkName);
				// A package survives when it is compatible with any one of the requested
				// frameworks, e.g. targets net40 and net45 keep a package that supports only
				// net40.
				packages = packages.Where(package => frameworkNames.Any(frameworkName => VersionUtility.IsCompatible(frameworkName, package.GetSupportedFrameworks())));
			}

			return packages;
		}

		/// <summary>
		/// Gathers candidates from three places (remote feeds, the local folder, pending task
		/// entries) and keeps only versions strictly newer than what is installed now. An empty
		/// packages argument means every installed package is checked.
		/// </summary>
		public IEnumerable<IPackage> GetUpdates(IEnumerable<IPackageName> packages, bool includePrerelease, bool includeAllVersions, IEnumerable<FrameworkName> targetFrameworks, IEnumerable<IVersionSpec> versionConstraints)
		{
			if (packages.IsEmpty())
			{
				// on self-updates make sure we don't limit the updates to just the ones in the reference repository.
				// NOTE: we don't use all the local packages for reference because some packages were installed with dependencies that we don't care to update or uninstall prematurely.
				// on scenarios where we don't want NuGet to know all about the local packages then we use the updater package reference file.
				packages = GetPackages().ToList();
				// a partial update (one controlled by an update server instance) has null versionCostraints
				targetFrameworks = null;
				versionConstraints = null;
			}

			// Disabled sources are dropped and environment variables in each source are expanded,
			// so a source written as %ProgramData%\feed resolves per machine.
			var sources = _configuration.SourceProvider.LoadPackageSources()
				.Where(source => source.IsEnabled)
				.Select(source => Environment.ExpandEnvironmentVariables(source.Source))
				.ToArray();

			// An unreachable feed is skipped rather than failing the call. Null constraints become
			// one null entry per requested package, keeping positions aligned with the packages
			// argument. A version already in the local folder is marked as downloaded, using the
			// local copy when FindPackage finds it; other versions are marked as updates. Both
			// carry the task state from the task file.
			var foundPackages = new AggregateRepository(new PackageRepositoryFactory(), sources, ignoreFailingRepositories: true) { Logger = Logging.NuGetLoggingAdaptor.Instance }
				.GetUpdates(packages, includePrerelease: includePrerelease, includeAllVersions: includeAllVersions, targetFrameworks: targetFrameworks ?? Enumerable.Empty<FrameworkName>(), versionConstraints: versionConstraints ?? new IVersionSpec[packages.Count()])
				.CollapseById()
				.Select(
					package => (_localPackageRepository.Exists(package.Id, package.Version)
					           	? (_localPackageRepository.FindPackage(package.Id, package.Version) ?? package).AsDownloaded(_pathResolver.GetInstallPath(package)).WithInstallResult(_pathResolver)
					           	: package.AsUpdate()).WithTaskState(_taskPackageRepository.PackageTaskFile, _fileSystem, _pathResolver)
				).ToArray();

			// The local folder can offer updates on its own, e.g. a package downloaded earlier
			// while the feeds are now offline.
			var localPackages = _localPackageRepository.GetUpdates(packages, includePrerelease, includeAllVersions, targetFrameworks ?? Enumerable.Empty<FrameworkName>(), versionConstraints ?? new IVersionSpec[packages.Count()])
				.CollapseById()
				.Select(package => package.AsDownloaded(_pathResolver.GetInstallPath(package)).WithInstallResult(_pathResolver).WithTaskState(_taskPackageRepository.PackageTaskFile, _fileSystem, _pathResolver)).ToArray();

			// After merging, OfType keeps only Packages.LocalPackage instances; anything else from
			// either list is dropped.
			foundPackages = foundPackages.Union(localPackages).CollapseById().OfType<Packages.LocalPackage>().ToArray();

			// Pending task entries are limited to the ids that were requested.
			var taskPackages = _taskPackageRepository
				.GetPackages()
				.Intersect(packages, PackageEqualityComparer.Id)
				.OfType<IPackage>()
				.CollapseById()
				.Select(package => package.AsDownloaded(_pathResolver.GetInstallPath(package)).WithInstallResult(_pathResolver).WithTaskState(_taskPackageRepository.PackageTaskFile, _fileSystem, _pathResolver))
				.ToArray();

			// remove found packages we have on the system that are the version we have, but forgot we have
			packages = GetPackages().ToArray();

			// Task entries take precedence: found packages with the same id and version as a task
			// entry are removed before the union. A candidate is kept only if an installed package
			// has its id and a lower version. Example: installed 1.0, task 1.1, feed 1.2 keeps 1.1
			// and 1.2 before CollapseById; a feed offering 1.0 is dropped.
			var updates =
				(from upgradePackage in taskPackages.Union<IPackageName>(foundPackages.Except<IPackageName>(taskPackages, PackageEqualityComparer.IdAndVersion)).Where(package => packages.Any(p => PackageEqualityComparer.Id.Equals(package, p) && package.Version.CompareTo(p.Version) > 0))
				 select upgradePackage).OfType<IPackage>().CollapseById().ToArray();

			// everything we have to upgrade that is newer than what we have installed

			return updates;
		}

		public override string Source { get { return _fileSystem.Root; } }

		public override bool SupportsPrereleasePackages { get { return true; } }


		/// <summary>
		/// Records each package as DownloadPending before anything runs, so the task file already
		/// holds the entries the updater is pointed at with --task.
		/// </summary>
		public void DownloadPackages(IEnumerable<IPackageName> packages)
		{
			var sources = _configuration.SourceProvider.LoadPackageSources()
				.Where(source => source.IsEnabled)
				.Select(source => Environment.ExpandEnvironmentVariables(source.Source))
				.ToArray();

			// The updater is looked for in the folder of the assembly that defines
			// LocalPackageRepository, falling back to the current directory when that folder is
			// empty.
			string directory = Path.GetDirectoryName(Assembly.GetAssembly(typeof(LocalPackageRepository)).Location);
			if (String.IsNullOrWhiteSpace(directory))
			{
				directory = Environment.CurrentDirectory;
			}
			foreach (var package in packages)
			{
				_taskPackageRepository.PackageTaskFile.AddEntry(package.Id, package.Version, PackageTaskState.DownloadPending);
			}
			var updaterExecutable = UpdaterExecutable(directory) ?? "updater.exe";
			// True for zero or several packages. One package gives a single direct download
			// command. Three packages give three task commands plus a final download command that
			// reads the task file.
			var multiplePackages = packages.Count() != 1;
			var commands = packages.Select(package => DownloadPackage(package, directory, updaterExecutable, sources, multiplePackages)).ToList();

			if (multiplePackages)
			{
				commands.Add(new CommandLineBuilder(Path.Combine(directory, updaterExecutable)).WithArgument("download")
				                                       .WithArgument(Path.Combine(_fileSystem.Root, Updater.Core.Constants.PackageTaskFile))
				                                       .WithSwitch(AllowMultipleVersionsSwitch)
				                                       .WithParameters("--source", sources)
				                                       .WithParameter("--repositorypath", _fileSystem.Root)
				                                       .WithParameter("--task", Path.Combine(_fileSystem.Root, Updater.Core.Constants.PackageTaskFile)));
			}

			// With more than one command, each command's arguments are joined by spaces and
			// written as one line of a temp file. A single commandfile invocation of the updater
			// then replaces the list.
			if (commands.Count > 1)
			{
				var lines = string.Join(Environment.NewLine, commands.Select(command => string.Join(" ", command.Arguments)).ToArray());

				// GetTempFileName creates a uniquely named empty file, which is not removed here.
				var fileName = Path.GetTempFileName();
				File.WriteAllText(fileName, lines);

				commands = new List<CommandLineBuilder> {
					new CommandLineBuilder(Path.Combine(directory, updaterExecutable)).WithArgument("commandfile").WithArgument(fileName)
				};
			}

			// Returns as soon as the background task starts; the updater may still be running when
			// this method ends.
			ExecuteCommandSequence("Download", commands);
		}

		/// <summary>
		/// As a task, the command registers the package in the task file with --download; otherwise
		/// it downloads directly. The switch is passed as null in the direct case.
		/// </summary>
		private CommandLineBuilder DownloadPackage(IPackageName package, string directory, string updaterExecutable, string[] sources, bool asTask)
		{
			Log.Debug("(InstalledPackageRepository.DownloadPackage) package {0} as {1}", package.GetFullName(), (asTask) ? "task" : "download");
			return new CommandLineBuilder(Path.Combine(directory, updaterExecutable))
				.WithArgument((asTask) ? "task" : "download")
				.WithArgument(package.Id)
				.WithSwitch((asTask) ? "--download" : null)
				.WithSwitch(AllowMultipleVersionsSwitch)
				.WithParameter("--version", package.Version.ToString())
				.WithParameters("--source", sources)
				.WithParameter("--repositorypath", _fileSystem.Root)
				.WithParameter("--task", Path.Combine(_fileSystem.Root, Updater.Core.Constants.PackageTaskFile));
		}

		/// <summary>
		/// Same flow as DownloadPackages, but entries are marked InstallPending and the commands
		/// use install instead of download.
		/// </summary>
		public void InstallPackages(IEnumerable<IPackageName> packages)
		{
			var sources = _configuration.SourceProvider.LoadPackageSources()
				.Where(source => source.IsEnabled)
				.Select(source => Environment.ExpandEnvironmentVariables(source.Source))
				.ToArray();

			string directory = Path.GetDirectoryName(Assembly.GetAssembly(typeof(LocalPackageRepository)).Location);
			if (String.IsNullOrWhiteSpace(directory))
			{
				directory = Environment.CurrentDirectory;
			}
			foreach (var package in packages)
			{
				_taskPackageRepository.PackageTaskFile.AddEntry(package.Id, package.Version, PackageTaskState.InstallPending);
			}
			var updaterExecutable = UpdaterExecutable(directory) ?? "updater.exe";
			// Two packages give two task commands with --install plus a final install command over
			// the task file, which are then bundled into a command file.
			var multiplePackages = packages.Count() != 1;
			var commands = packages.Select(package => InstallPackage(package, directory, updaterExecutable, sources, multiplePackages)).ToList();
			if (multiplePackages)
			{
				commands.Add(new CommandLineBuilder(Path.Combine(directory, updaterExecutable)).WithArgument("install")
				                                                                               .WithArgument(Path.Combine(_fileSystem.Root, Updater.Core.Constants.PackageTaskFile))
				                                                                               .WithSwitch(AllowMultipleVersionsSwitch)
				                                                                               .WithParameters("--source", sources)
				                                                                               .WithParameter("--repositorypath", _fileSystem.Root)
				                                                                               .WithParameter("--task", Path.Combine(_fileSystem.Root, Updater.Core.Constants.PackageTaskFile)));
			}

			if (commands.Count > 1)
			{
				var lines = string.Join(Environment.NewLine, commands.Select(command => string.Join(" ", command.Arguments)).ToArray());

				var fileName = Path.GetTempFileName();
				File.WriteAllText(fileName, lines);

				commands = new List<CommandLineBuilder> {
					new CommandLineBuilder(Path.Combine(directory, updaterExecutable)).WithArgument("commandfile").WithArgument(fileName)
				};
			}

			ExecuteCommandSequence("Install", commands);
		}

		/// <summary>
		/// Builds either a task command with --install or a direct install command, with the same
		/// version, source, repository and task arguments as DownloadPackage.
		/// </summary>
		private CommandLineBuilder InstallPackage(IPackageName package, string directory, string updaterExecutable, string[] sources, bool asTask)
		{
			Log.Debug("(InstalledPackageRepository.InstallPackage) package {0} as {1}", package.GetFullName(), (asTask) ? "task" : "install");
			return new CommandLineBuilder(Path.Combine(directory, updaterExecutable))
				.WithArgument((asTask) ? "task" : "install")
				.WithArgument(package.Id)
				.WithSwitch((asTask) ? "--install" : null)
				.WithSwitch(AllowMultipleVersionsSwitch)
				.WithParameter("--version", package.Version.ToString())
				.WithParameters("--source", sources)
				.WithParameter("--repositorypath", _fileSystem.Root)
				.WithParameter("--task", Path.Combine(_fileSystem.Root, Updater.Core.Constants.PackageTaskFile));
		}

		/// <summary>
		/// Returns only a file name, which callers combine with the directory. Files matching
		/// updater*.exe whose name carries no four-part version rank as 0.0.0.0.
		/// </summary>
		private static string UpdaterExecutable(string path)
		{
			var matchingFiles = Directory.EnumerateFiles(path, "updater*.exe", SearchOption.TopDirectoryOnly);

			var pattern = @"updater\.(\d*\.\d*\.\d*\.\d*)\.exe";
			var regEx = new Regex(pattern, RegexOptions.IgnoreCase);

			// Versions compare numerically, so updater.1.10.0.0.exe beats updater.1.2.0.0.exe even
			// though it sorts lower as text.
			var high = matchingFiles
				.Select(file => {
					                var match = regEx.Match(file);
					                if (match.Success)
					                {
					                	var versionString = match.Groups[1].Value;
					                	return new { File = file, Version = new Version(versionString) };
					                }
					                else
					                {
					                	return new { File = file, Version = new Version("0.0.0.0") };
					                }
				                }
				).OrderByDescending(file => file.Version).FirstOrDefault();

			if (high != null)
			{
				Log.Debug("Highest versioned updater executable is '{0}'", Path.GetFileName(high.File));
			}
			else
			{
				Log.Error("No versioned updater executable found using '{0}'", "updater.exe");
			}

			// With no matching file at all, the plain name updater.exe is used.
			return high == null ? "updater.exe" : Path.GetFileName(high.File);
		}

		/// <summary>
		/// Runs the commands strictly in order on one long-running background task; the task is not
		/// returned, so callers cannot wait on it.
		/// </summary>
		private static void ExecuteCommandSequence(string commandType, IEnumerable<CommandLineBuilder> commands)
		{
			Task.Factory.StartNew(() =>
				{
					Log.Debug("Executing command sequence for '{0}'", commandType);
					// Logs the whole numbered sequence first, so the log shows the full plan even
					// if a later command hangs.
					foreach (var command in commands.Select((x, i) => new { Command = x.ToString(), Index = i }).ToArray())
					{
						Log.Debug("   {0}: {1}", command.Index, command.Command);
					}
					foreach (var command in commands)
					{
						// Copies the loop variable so the logging lambda captures this iteration's
						// command; in C# 4 a foreach variable is shared across iterations.
						var current = command;
						// The two callbacks log the start before the command runs and the finish
						// time and duration once it has completed.
						using (new DisposableStopwatch(() =>
							{
								Log.Info("{0} command execution started @ {1}", commandType, DateTime.Now);
								Log.Info("{0} command => {1}", commandType, current);
							}, elapsed =>
							{
								Log.Info("{0} command execution Completed @ {1}", commandType, DateTime.Now);
								Log.Info("{0} command execution took @ {1}", commandType, elapsed);
							}))
						{
							command.Execute(false, true);
							// all commands in a sequence need to complete, since if any of them fail its troublesome.
						}
					}
				}, TaskCreationOptions.LongRunning);
		}
	}
}
