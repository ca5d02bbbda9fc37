/*
 * Bit flags for the processor architectures a package targets, with the same X64 and X86 values as
 * ModuleOs.
 */
using System.ComponentModel;
using ElteLix.Administrator.StringResources;
using System;

namespace ElteLix.Administrator.ContextViews.Packages
{
    [Flags]
    public enum Architectures
    {
        /// <summary>
        /// MustRebuild is zero, so a value equals it only when no bit is set, and
        /// HasFlag(MustRebuild) is true for any value.
        /// </summary>
        [Browsable(false), SRDescription("Architectures.MustRebuild.Description")]
        MustRebuild = 0x0,                                 
        [SRDescription("Architectures.X64.Description")]
        X64 = 0x00000002,

        [SRDescription("Architectures.X86.Description")]
        X86 = 0x00000008,

        [SRDescription("Architectures.Unsupported.Description"), Browsable(false)]
        Unsupported = 0x00000100
    }
}
