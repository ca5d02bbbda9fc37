/*
 * Printer attribute bit flags. Each value is a distinct power of two, so several can be combined
 * in one value. For example, Shared | Network is 0x18, and a bitwise AND tests any single bit.
 */
namespace ElteLix.Library {
    using System;

    [Flags]
    public enum PrinterAttributes {
        Queued             = 0x00000001,
        Direct             = 0x00000002,
        Default            = 0x00000004,
        Shared             = 0x00000008,
        Network            = 0x00000010,
        Hidden             = 0x00000020,
        Local              = 0x00000040,
        EnableDevQuery     = 0x00000080,
        KeepPrintedJobs    = 0x00000100,
        DoCompleteFirst    = 0x00000200,
        WorkOffline        = 0x00000400,
        EnableBidirectional = 0x00000800,
        RawOnly            = 0x00001000,
        Published          = 0x00002000,
        Fax                = 0x00004000,
        TS                 = 0x00008000,
    }
}
