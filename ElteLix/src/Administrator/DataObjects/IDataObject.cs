/*
 * Minimal data object contract that exposes a name and an integer id.
 */
namespace ElteLix.Administrator.DataObjects
{
    public interface IDataObject
    {
        string GetName();
        int GetId();
    }
}
