namespace ElteLix.Updater.Core.Command.Options {
    using NuGet;
    using System.IO;
    using ElteLix.Updater.Core.Command;
    
    
    /// <summary>Defines different verbosity levels for console output</summary>
    public enum CommandVerbosity {
        
        /// <summary>
        /// Normal level verbosity
        /// </summary>
        Normal = 0x00000000,
        
        /// <summary>
        /// No output
        /// </summary>
        Quiet = 0x00000001,
        
        /// <summary>
        /// Detailed and diagnostic output
        /// </summary>
        Detailed = 0x00000002,
    }
    
    /// <summary>Defines the options available when querying the sources for packages
    /// of any kind.</summary>
    public interface ICommandOptions {
        
        /// <summary>Gets or sets the level of verbosity.</summary>
        /// <value>The verbosity.</value>
        CommandVerbosity Verbosity {
            get;
            set;
        }
        
        /// <summary>
        /// File name to load configuration data and database connection strings
        /// for use during this command's execution.
        /// </summary>
        string ConfigFile {
            get;
            set;
        }
        
        /// <summary>Gets the configuration based on the settings captured in the app.config</summary>
        /// <exception cref="T:System.Configuration.ConfigurationErrorsException">When the section is not an instance of <see cref="T:System.Configuration.IgnoreSectionHandler"/></exception>
        /// <returns>The configuration object if available, or null if not defined.</returns>
        ElteLix.Updater.Core.Configuration.Configuration Configuration {
            get;
        }
    }
    
    /// <summary>Defines the options available for commands that require an API key.</summary>
    public interface IApiKeyCommandOptions : ICommandOptions {
        
        /// <summary>Gets or sets the API key.</summary>
        string ApiKey {
            get;
            set;
        }
        
        /// <summary>Gets or sets the source the API key applies to.</summary>
        string Source {
            get;
            set;
        }
    }
    
    /// <summary>Defines the options available for commands read from a command file.</summary>
    public interface ICommandFileOptions : ICommandOptions {
        
        /// <summary>Gets or sets the location of the command file.</summary>
        string CommandFile {
            get;
            set;
        }
    }
    
    /// <summary>Defines the options available for the configuration command.</summary>
    public interface IConfigurationCommandOptions : ICommandOptions {
        
        /// <summary>Gets or sets the configuration property.</summary>
        string Property {
            get;
            set;
        }
        
        /// <summary>Gets or sets the configuration properties.</summary>
        string Properties {
            get;
            set;
        }
    }
    
    /// <summary>Defines the options available for dependency related commands.</summary>
    internal interface IDependencyCommandOptions : IPackageCommandOptions, ICommandOptions {
        
        /// <summary>Gets or sets the package id.</summary>
        string PackageId {
            get;
            set;
        }
    }
    
    /// <summary>Defines the options available for the simple downloadpackage command</summary>
    public interface IDownloadPackageCommandOptions : IPackageCommandOptions, ICommandOptions, ITaskFileCommandOptions, IJournalFileCommandOptions {
        /// <summary>
        /// Package ID for download.
        /// </summary>
        string PackageId {
            get;
            set;
        }
        
        /// <summary>Disables parallel processing of package downloads</summary>
        /// <remarks>
        /// <para>
        /// By defining this switch certain packages will be downloaded in sequence rather
        /// than the default build which downloads multiple packages at a time.
        /// </para>
        /// You may want to use this if you encounter problems with the nuget repository that
        /// reports exceeding connection limits, or if packages are pulled from an UNC which
        /// has a file I/O bottleneck that could cause other parallel work to fail depending
        /// on timeouts, etc.
        /// </remarks>
        bool DisableParallelProcessing {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Defines the options available for the package install command
    /// </summary>
    public interface IInstallPackageCommandOptions : IPackageCommandOptions, ICommandOptions, ITaskFileCommandOptions, IJournalFileCommandOptions {
        /// <summary>
        /// The package ID to install
        /// </summary>
        string PackageId {
            get;
            set;
        }
        
        /// <summary>
        /// Disables parallel processing of package downloads and installs
        /// </summary>
        /// <remarks>
        /// <para>
        /// By defining this switch certain packages will be downloaded/installed in sequence rather
        /// than the default build which downloads/installs multiple packages at a time.
        /// </para>
        /// You may want to use this if you encounter problems with the nuget repository that
        /// reports exceeding connection limits, or if packages are pulled from an UNC which
        /// has a file I/O bottleneck that could cause other parallel work to fail depending
        /// on timeouts, etc.
        /// </remarks>
        bool DisableParallelProcessing {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Defines commanding options for any command requiring journal file
    /// information to be extruded or imploded to the package journal
    /// database.
    /// </summary>
    public interface IJournalFileCommandOptions {
        
        /// <summary>
        /// Gets or sets the location of the journal file on disk.
        /// </summary>
        /// <value>The journal file.</value>
        string JournalFile {
            get;
            set;
        }
    }
    
    /// <summary>Defines the options available when querying the sources for packages
    /// of any kind.</summary>
    public interface IListCommandOptions : ICommandOptions {
        
        /// <summary>Gets or sets the source servers for NuGet packages.</summary>
        string[] Sources {
            get;
            set;
        }
        
        /// <summary>Gets or sets the search term to filter package items.</summary>
        string SearchTerm {
            get;
            set;
        }
        
        /// <summary>Gets or sets a value indicating whether to include pre-release items.</summary>
        bool PreRelease {
            get;
            set;
        }
        
        /// <summary>Gets or sets a value indicating whether all versions should be shown.</summary>
        bool AllVersions {
            get;
            set;
        }
    }
    
    /// <summary>Interface to define mirror package command options.</summary>
    public interface IMirrorPackageCommandOptions : IPackageCommandOptions, ICommandOptions {
        
        /// <summary>Gets or sets the id of the package to mirror.</summary>
        string PackageId {
            get;
            set;
        }
        
        /// <summary>Gets or sets the source.</summary>
        string Source {
            get;
            set;
        }
        
        /// <summary>Gets or sets the destination repository.</summary>
        string Destination {
            get;
            set;
        }
        
        /// <summary>Gets or sets the API key.</summary>
        string ApiKey {
            get;
            set;
        }
        
        /// <summary>Gets or sets the timeout in seconds used when calling API.</summary>
        /// <remarks>
        /// Set to zero to use default.
        /// </remarks>
        int Timeout {
            get;
            set;
        }
        
        /// <summary>Gets or sets the dependencies mode.</summary>
        ElteLix.Updater.Core.Command.MirrorPackage.MirrorDependenciesMode DependenciesMode {
            get;
            set;
        }
    }
}
