/*
 * The four database operations, one per database action interface.
 */
namespace ElteLix.Administrator.ContextViews
{
    using ElteLix.Administrator;
    using ElteLix.Uniprint.BaseComClient;

    public enum DatabaseAction
    {
        Create,
        Delete,
        Refresh,
        Update,
        Add,
        Remove
    }
}
