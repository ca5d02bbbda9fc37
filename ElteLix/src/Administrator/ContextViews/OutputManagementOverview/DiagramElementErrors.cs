using System;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    /// <summary>
    /// Error Bit fields 
    /// </summary>
    /// <remarks>
    /// They should be based upon level in the context view tree.
    /// 
    /// 15 14 13 12 11 10  9  8  7  6  5  4  3  2  1  0
    /// 32768               1024
    /// </remarks>
    [Flags]
    public enum DiagramElementErrors
    {
        None = 0x00000000,
        NotInReadyState = 0x00000001,
        NotInPausedState = 0x00000002,
        BadTcpPrinter = 0x00000400,
        ServerInoperable = 0x00000800
    }
}
