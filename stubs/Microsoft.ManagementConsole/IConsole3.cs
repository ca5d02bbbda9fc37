// Stand-in for MMC 3.0's library (Microsoft.ManagementConsole): the console interface snap-ins cast to; nothing implements it here.
namespace Microsoft.ManagementConsole
{
    public interface IConsole3
    {
    }
}
