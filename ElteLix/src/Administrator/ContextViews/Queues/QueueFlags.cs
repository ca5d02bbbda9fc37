/*
 * Bit flags for a print queue, one bit each, that combine with OR.
 */
using System;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.Queues
{
    [Flags]
    enum QueueFlags
    {
        CopyPrinterSettings = 0x1,
        AuthenticateOnJobArrival = 0x2,
        RemovePasswordOnJobArrival = 0x4
    }
}
