/*
 * Server status codes from Unknown at 0 to BadRoute at 6, with Unknown as the default value.
 */
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.Servers
{
    public enum ServerStatusEnum
    {
        Unknown = 0,
        Stopped = 1,
        Running = 2,
        Error = 3,
        Paused = 4,
        Offline = 5,
        BadRoute = 6
    }
}
