namespace ElteLix.Updater.Core.Command.Options {
    using NuGet;
    
    
    /// <summary>Defines commanding options for any command requiring tasks file information.</summary>
    public interface ITaskFileCommandOptions {
        
        /// <summary>Gets or sets the location of the tasks file on disk.</summary>
        string TaskFile {
            get;
            set;
        }
    }
    
    /// <summary>Defines the common command options for taks related commands</summary>
    public interface ITaskPackageCommandOptions : IPackageCommandOptions, ICommandOptions, ITaskFileCommandOptions {
        
        /// <summary>Gets or sets the download package id.</summary>
        string PackageId {
            get;
            set;
        }
        
        /// <summary>Gets or sets a value indicating whether to download packages specified in dependencies.</summary>
        bool Download {
            get;
            set;
        }
        
        /// <summary>Gets or sets a value indicating whether to install the package.</summary>
        bool Install {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether to force a request to the server, even
        /// if the process is currently running (Install).
        /// </summary>
        bool Force {
            get;
            set;
        }
    }
}
