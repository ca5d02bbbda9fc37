/*
 * One options class per verb of updater.exe: each implements its I*CommandOptions and names its
 * executor with [CommandExecutor]; CommandLineParser fills the switches.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CommandLine;
using ElteLix.Updater.Core.Command;
using ElteLix.Updater.Core.Command.Options;
using NuGet;

namespace ElteLix.Updater
{
    public abstract class CommandOptions : ICommandOptions
    {
        private Core.Configuration.Configuration _configuration;

        [Option("verbosity", HelpText = "Normal, Quiet or Detailed.")]
        public CommandVerbosity Verbosity { get; set; }

        [Option("configfile", HelpText = "The updater.config to use (default: updater.config in the current folder).")]
        public string ConfigFile { get; set; }

        public Core.Configuration.Configuration Configuration
        {
            get
            {
                return _configuration ?? (_configuration = string.IsNullOrWhiteSpace(ConfigFile)
                    ? Core.Configuration.Configuration.Default
                    : new Core.Configuration.Configuration(Path.GetFullPath(ConfigFile)));
            }
        }
    }

    public abstract class PackageCommandOptions : CommandOptions, IPackageCommandOptions, ITaskFileCommandOptions, IJournalFileCommandOptions
    {
        [Value(0, MetaName = "package", HelpText = "Package id, or the path of a packages.config or packages.tasks file.")]
        public string PackageId { get; set; }

        [Option("source", HelpText = "Package source (repeatable); default: the configured sources.")]
        public IEnumerable<string> SourceList { get; set; }

        public string[] Sources
        {
            get { return SourceList == null ? null : SourceList.ToArray(); }
            set { SourceList = value; }
        }

        [Option("repositorypath", HelpText = "Folder the packages are downloaded to.")]
        public string RepositoryPath { get; set; }

        [Option("version")]
        public string Version { get; set; }

        [Option("ignoredependencies")]
        public bool IgnoreDependenices { get; set; }

        [Option("prerelease")]
        public bool PreRelease { get; set; }

        [Option("dependencyversion", HelpText = "Lowest, HighestPatch, HighestMinor or Highest.")]
        public DependencyVersion DependencyVersion { get; set; }

        [Option("ignoredependencyupdates")]
        public bool IgnoreDependencyUpdates { get; set; }

        public string ReferencedPackages { get; set; }

        [Option("whatif")]
        public bool WhatIf { get; set; }

        [Option("allowmultipleversions", HelpText = "Keeps each version in its own id.version folder, as the updater service reads them (its commands set it).")]
        public bool AllowMultipleVersions { get; set; }

        [Option("checkdowngrade")]
        public bool CheckDowngrade { get; set; }

        [Option("task", HelpText = "The task file.")]
        public string TaskFile { get; set; }

        [Option("journal")]
        public string JournalFile { get; set; }
    }

    [Verb("download", HelpText = "Downloads a package and its dependencies, or the DownloadPending entries of a task file.")]
    [CommandExecutor(typeof(DownloadPackageCommand))]
    public class DownloadOptions : PackageCommandOptions, IDownloadPackageCommandOptions
    {
        [Option("disableparallel")]
        public bool DisableParallelProcessing { get; set; }
    }

    [Verb("install", HelpText = "Installs a package, or the InstallPending entries of a task file.")]
    [CommandExecutor(typeof(InstallPackageCommand))]
    public class InstallOptions : PackageCommandOptions, IInstallPackageCommandOptions
    {
        [Option("disableparallel")]
        public bool DisableParallelProcessing { get; set; }
    }

    [Verb("task", HelpText = "Writes DownloadPending or InstallPending entries to the task file.")]
    [CommandExecutor(typeof(TaskPackageCommand))]
    public class TaskOptions : PackageCommandOptions, ITaskPackageCommandOptions
    {
        [Option("download")]
        public bool Download { get; set; }

        [Option("install")]
        public bool Install { get; set; }

        [Option("force")]
        public bool Force { get; set; }
    }

    [Verb("list", HelpText = "Lists the packages of the sources (default: the local repository).")]
    [CommandExecutor(typeof(ListCommand))]
    public class ListOptions : CommandOptions, IListCommandOptions
    {
        [Value(0, MetaName = "search")]
        public string SearchTerm { get; set; }

        [Option("source")]
        public IEnumerable<string> SourceList { get; set; }

        public string[] Sources
        {
            get { return SourceList == null || !SourceList.Any() ? null : SourceList.ToArray(); }
            set { SourceList = value; }
        }

        [Option("prerelease")]
        public bool PreRelease { get; set; }

        [Option("allversions")]
        public bool AllVersions { get; set; }
    }

    [Verb("sources", HelpText = "List, Add, Remove, Enable, Disable or Update package sources.")]
    [CommandExecutor(typeof(SourcesCommand))]
    public class SourcesOptions : CommandOptions, ISourcesCommandOptions
    {
        [Value(0, MetaName = "action")]
        public SourcesAction Action { get; set; }

        [Option("name")]
        public string Name { get; set; }

        [Option("source")]
        public string Source { get; set; }

        [Option("username")]
        public string UserName { get; set; }

        [Option("password")]
        public string Password { get; set; }
    }

    [Verb("config", HelpText = "Prints a configuration value, or sets key=value;... with --set.")]
    [CommandExecutor(typeof(ConfigurationCommand))]
    public class ConfigOptions : CommandOptions, IConfigurationCommandOptions
    {
        [Value(0, MetaName = "property")]
        public string Property { get; set; }

        [Option("set")]
        public string Properties { get; set; }
    }

    [Verb("apikey", HelpText = "Stores the API key of a source.")]
    [CommandExecutor(typeof(ApiKeyCommand))]
    public class ApiKeyOptions : CommandOptions, IApiKeyCommandOptions
    {
        [Value(0, MetaName = "key")]
        public string ApiKey { get; set; }

        [Option("source")]
        public string Source { get; set; }
    }

    [Verb("commandfile", HelpText = "Runs the updater once for each line of a file.")]
    [CommandExecutor(typeof(CommandFileCommand))]
    public class CommandFileOptions : CommandOptions, ICommandFileOptions
    {
        [Value(0, MetaName = "file")]
        public string CommandFile { get; set; }
    }
}
