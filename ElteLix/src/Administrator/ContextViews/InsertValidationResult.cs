/*
 * Outcome of insertion validation: keep editing, reject the object or accept it.
 */
namespace ElteLix.Administrator.ContextViews
{
    public enum InsertValidationResult
    {
        Edit = 0,
        Reject = 1,
        Accept = 2
    }
}
