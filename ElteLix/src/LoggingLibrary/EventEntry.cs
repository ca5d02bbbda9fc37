/*
 * Defines the bit-flag keywords and the severity levels used to classify log entries. Keywords
 * combine with bitwise OR. Verbose, Debug and Verbose1 all equal 5, so they cannot be told apart
 * at runtime.
 */
using System;

namespace ElteLix.LoggingLibrary
{
    [Flags]
    public enum EventEntryKeywords : int
    {
        None = 0,
        General = 1,
        System = 2,
        ActivityScope = 4,
        Metric = 8,
        Communication = 16,
        AllKeyWords = 2147483647,
    }

    public enum EventEntryLevel : int
    {
        None = -1,
        LogAlways = 0,
        Critical = 1,
        Error = 2,
        Warning = 3,
        Information = 4,
        Verbose = 5,
        Debug = 5,
        Verbose1 = 5,
        Verbose2 = 6,
        Verbose3 = 7,
        Verbose4 = 8,
        Verbose5 = 9,
    }
}
