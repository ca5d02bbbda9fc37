/*
 * The names through which EDI stations read the server's TCP/IP station configurations (GetETSTcpipConfigs:
 * the TcpipConfig rows of a station type and state).
 */
using System;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    /// <summary>The kind of station a TCP/IP configuration is for.</summary>
    public enum EvritroStationType
    {
        ServerOnlyMiDs = 0
    }

    /// <summary>Whether a TCP/IP configuration is in use or a temporary copy.</summary>
    public enum EvritroStationTemp
    {
        Real = 0,
        Temporary = 1
    }

    /// <summary>The terminal-type bits of a TCP/IP configuration.</summary>
    [Flags]
    public enum TerminalType80
    {
        None = 0,
        UsingEDI = 0x80
    }

    public partial class EDIEvritroStation
    {
        protected const string r_TcpipConfigID = "TcpipConfigID";
        protected const string r_TcpipConfigName = "TcpipConfigName";
        protected const string r_TerminalType80 = "TerminalType80";
    }
}
