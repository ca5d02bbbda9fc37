/*
 * The properties a grid of data objects binds its columns to.
 */
namespace ElteLix.Administrator.ContextViews
{
    public interface IDataObjectCollection
    {
    }
}
