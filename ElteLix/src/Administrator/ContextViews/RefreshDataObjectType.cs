/*
 * How a data object is refreshed, numbered by position from Automatic at 0.
 */
namespace ElteLix.Administrator.ContextViews
{
    public enum RefreshDataObjectType
    {
        Automatic,
        Static,
        Volatile,
        Default,
    }
}
