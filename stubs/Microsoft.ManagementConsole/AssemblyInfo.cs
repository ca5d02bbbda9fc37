// Stand-in for MMC 3.0's library (Microsoft.ManagementConsole): the host program MmcHost drives it.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("MmcHost")]
