/*
 * Localization setting ids: DateFormat is 0 and TimeFormat is 1.
 */
namespace ElteLix.Administrator.ContextViews.SystemSettings
{
    public enum L10NSettings
    {
        DateFormat = 0,
        TimeFormat = 1
    }
}
