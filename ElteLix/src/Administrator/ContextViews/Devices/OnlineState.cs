/*
 * Whether a device answered the last online check.
 */
namespace ElteLix.Administrator.ContextViews.Devices
{
    public enum OnlineState
    {
        Unknown,
        Online,
        Offline
    }
}
