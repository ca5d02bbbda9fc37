namespace ElteLix.Updater.Core.Command.MirrorPackage {
    
    
    /// <summary>
    /// How to handle dependencies listed in the package spec when executing the mirror command.
    /// </summary>
    public enum MirrorDependenciesMode {
        
        /// <summary>Mirror all dependencies to the mirror repository</summary>
        Mirror = 0x00000000,
        
        /// <summary>
        /// Ignore dependencies completely as this is a minimal package.
        /// </summary>
        Ignore = 0x00000001,
        
        /// <summary>
        /// Fail to mirror package if any depedency is not present. This ensures all packages are self contained
        /// prior to mirroring.
        /// </summary>
        Fail = 0x00000002,
    }
}
