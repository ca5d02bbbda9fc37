using System;
using System.ComponentModel;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.CustomModules
{
    /// <summary> 
    /// This class has been deprecated and is but a shell of its former self. 
    /// It has been kept in the file as a tombstone so you do not reuse the values! 
    /// Architectures has been introduced instead.
    /// </summary>
    [Flags]
    public enum ModuleOs
    {
        [SRDescription("ModuleOs.X64.Description")]
        X64 = 0x2,
        
        [SRDescription("ModuleOs.X86.Description")]
        X86 = 0x8
    }
}
