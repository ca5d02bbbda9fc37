namespace ElteLix.Updater.Core.Command.Options {
    using NuGet;
    using System;
    
    
    /// <summary>
    /// Defines options available to package related commands, also includes
    /// options available to the sources commandline option.
    /// </summary>
    public interface IPackageCommandOptions : ICommandOptions {
        
        /// <summary>Gets or sets the source servers for NuGet packages.</summary>
        string[] Sources {
            get;
            set;
        }
        
        /// <summary>Gets or sets a source to store packages to after downloading.</summary>
        string RepositoryPath {
            get;
            set;
        }
        
        /// <summary>Gets or sets the version of the package.</summary>
        string Version {
            get;
            set;
        }
        
        /// <summary>Gets or sets a value indicating whether to ignore dependencies.</summary>
        bool IgnoreDependenices {
            get;
            set;
        }
        
        /// <summary>Gets or sets a value indicating whether to allow prerelease versions.</summary>
        bool PreRelease {
            get;
            set;
        }
        
        /// <summary>Gets or sets the dependency behaviour while searching for a compatible match.</summary>
        NuGet.DependencyVersion DependencyVersion {
            get;
            set;
        }
        
        /// <summary>
        /// Do not install or update packages to higher versions if another package depends on them.
        /// </summary>
        bool IgnoreDependencyUpdates {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the list of packages that should be consider as already available, this overrides repositories
        /// so packages are not downloaded if matched in this list.
        /// </summary>
        string ReferencedPackages {
            get;
            set;
        }
        
        /// <summary>Gets or sets a value indicating whether to only check what will occur.</summary>
        bool WhatIf {
            get;
            set;
        }
        
        /// <summary>
        /// Support multiple versions of the same package id is false by default (this is for legacy support).
        /// This should only ever be set to true by service level commands otherwise it will defect from
        /// the command behaviour exected of the cli (for example, install spring for all installed app services
        /// only install latest spring.) 
        /// </summary>
        bool AllowMultipleVersions {
            get;
            set;
        }
        
        /// <summary>Check downgrade occurs compared to packages already installed.</summary>
        bool CheckDowngrade {
            get;
            set;
        }
    }
    
    /// <summary>Defines options for the sources command</summary>
    public interface ISourcesCommandOptions : ICommandOptions {
        
        /// <summary>Gets or sets the action to take.</summary>
        SourcesAction Action {
            get;
            set;
        }

        /// <summary>Gets or sets the name of the source to add or remove.</summary>
        string Name {
            get;
            set;
        }
        
        /// <summary>The available sources to add or remove</summary>
        string Source {
            get;
            set;
        }
        
        /// <summary>Gets or sets the username for the source.</summary>
        string UserName {
            get;
            set;
        }
        
        /// <summary>Gets or sets the password for the source.</summary>
        string Password {
            get;
            set;
        }
    }

    #region Source Actions

    /// <summary>
    /// List of available actions for the sources command
    /// </summary>
    public enum SourcesAction {
        /// <summary>Lists the available sources</summary>
        List,

        /// <summary>Adds a source to list of available sources</summary>
        Add,

        /// <summary>Removes a source from the list of available sources</summary>
        Remove,

        /// <summary>Enables a disabled source</summary>
        Enable,

        /// <summary>Disables a source from the list of available sources</summary>
        Disable,

        /// <summary>Modifies a source</summary>
        Update
    }

    #endregion
}
