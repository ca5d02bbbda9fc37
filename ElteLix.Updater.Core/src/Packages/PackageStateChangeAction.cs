namespace ElteLix.Updater.Core.Packages {
    using ElteLix.Updater.Core.DataServices;
    using ElteLix.Updater.Core.Repositories;
    
    
    /// <summary>The available actions that can occur to a package.</summary>
    public enum PackageStateChangeAction {
        
        /// <summary>Package download.</summary>
        Download = 0x00000000,
        
        /// <summary>Package install.</summary>
        Install = 0x00000001,
        
        /// <summary>The package restored from backup.</summary>
        Restore = 0x00000002,
    }
}
