/*
 * Bit flags for the functions a managed device is tracked for, plus an extension method that tests
 * whether a value holds none of a given set of functions.
 */
using System;
using System.ComponentModel;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.Devices
{
    
    [Flags]
    public enum ManagedDeviceFunctionType
    {
        [Browsable(false), SRDescription("ManagedDeviceFunctionType.Unmanaged.Description")]
        Unmanaged = 0x0,

        [SRDescription("ManagedDeviceFunctionType.Printer.Description")]
        Printer = 0x1,

        [SRDescription("ManagedDeviceFunctionType.Copier.Description")]
        Copier = 0x2,
        /// <summary>
        /// Print, Copy, Both and PrintAndCopyAccounting are aliases with the same values as
        /// Printer, Copier and Printer|Copier, so converting one of these values to text may yield
        /// either name.
        /// </summary>
        Print = Printer,
        Copy = Copier,
        Both = Printer | Copier,
        PrintAndCopyAccounting = Printer | Copier,
        Embedded = 0x4,
        EmbeddedWithUPD = 0x8,
        PrintCopyScan = 0x10,
        Release = 0x20
    }

    public static class ManagedDeviceFunctionTypeExtensions
    {
        /// <summary>True when none of the given functions is set.</summary>
        public static bool HasNoFlags(this ManagedDeviceFunctionType value, ManagedDeviceFunctionType flags)
        {
            // Masks value with flags; for example, Printer|Embedded (5) tested against Copier (2)
            // gives 5&2 = 0, so the result is true, and passing Unmanaged (0) as flags makes it
            // true for any value.
            return (value & flags) == 0;
        }
    }
}
