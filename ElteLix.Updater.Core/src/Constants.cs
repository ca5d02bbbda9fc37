namespace ElteLix.Updater.Core {
    using NuGet;
    using System;
    using System.Configuration;
    using System.Threading;
    
    
    /// <summary>Configuration and data constants.</summary>
    public static class Constants {
        
        /// <summary>The installer synchronisation key.</summary>
        public const string InstallerSynchronisationKey = "Installer.Synchronisation.Lock";
        
        /// <summary>
        /// The file name for storing tasks information. This includes the packages we are
        /// attempting to download or install.
        /// </summary>
        public static readonly string PackageTaskFile = "packages.tasks";
        
        /// <summary>The default local repository path.</summary>
        public static readonly string DefaultLocalRepositoryPath = @"%AllUsersProfile%\ElteLix\UpdaterService\packages";
        
        /// <summary>The default local repository cache path.</summary>
        public static readonly string DefaultLocalRepositoryCachePath = @"%AllUsersProfile%\ElteLix\UpdaterService\cache";
        
        /// <summary>The default log path.</summary>
        public static readonly string DefaultLogPath = @"%AllUsersProfile%\ElteLix\UpdaterService\Logs";
        
        /// <summary>The default package task file.</summary>
        public static readonly string DefaultPackageTaskFile = @"%RepositoryPath%\packages.tasks";
        
        /// <summary>The default host address</summary>
        public static readonly string DefaultHostAddress = "https://localhost:2350/ElteLix/Updater/";
        
        /// <summary>The default package repository URLs.</summary>
        public static readonly PackageSource[] DefaultSourceRepositories = new PackageSource[] {
                new PackageSource("https://packages.example/nuget/stable", "Stable")};
    }
    
    /// <summary>
    /// Instance mutex that only allows one instance of the given
    /// mutex to execute at any one time.
    /// </summary>
    public class SingleMutexInstance : GlobalMutex {
        
        /// <summary>Waits for the mutex of the key as long as it takes.</summary>
        public SingleMutexInstance(string key) : this(key, Timeout.InfiniteTimeSpan) {
        }
        
        /// <summary>Waits for the mutex of the key; a TimeoutException when it is not free in time.</summary>
        public SingleMutexInstance(string key, TimeSpan timeOut) : base((int)timeOut.TotalMilliseconds, () => key) {
        }
    }
}
