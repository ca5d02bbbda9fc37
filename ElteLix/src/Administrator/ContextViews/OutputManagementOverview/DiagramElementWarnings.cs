using System;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    /// <summary>
    /// Warning Bit fields
    /// </summary>
    /// <remarks>
    /// They should be based upon level in the context view tree.
    /// 
    /// 15 14 13 12 11 10  9  8  7  6  5  4  3  2  1  0
    /// 32768               1024                    128
    /// </remarks>
    [Flags]
    public enum DiagramElementWarnings
    {
        None = 0, // "No Warnings",
        PrintServerNotRunning = 1, // "Print Server is not running.",
        BadPrinterDriver = 2, // "Printer driver is not available.",
        QueueCannotGetJobs = 4, // "Queue Cannot Get Jobs",
        NoRelatedDevices = 8, // "This printer is not connected to any related devices.",
        MissingCopyStation = 16, //  "This printer has no related Copy Station which could result in jobs not being sent to any printer.",
        NoSpoolQueues = 32, //"This print server has no spool queues attached in order to receive jobs",
        MissingCopier = 64, //"No Copiers attached to this output management",
        MultipleServers = 128, //"Print queue has more than one attached print server",
        MissingReleaseStation = 256, //"This printer has no related Release Station which could result in jobs not being released by this station type.",
        NotAttachedToReleasablePrinter = 512, // "This queue has no printers that can release jobs",
        ByPassedInDirectPrinting = 1024, // "This queue has no printer to release jobs on",
        BadTcpPrinter = 2048, //"This printer device is configured incorrectly. See Help for more details.",
        NoPrintGroups = 4096,
        ConfigurationRequired = 8192,
        NoUnreleasedOutput = 16384
    }
}
