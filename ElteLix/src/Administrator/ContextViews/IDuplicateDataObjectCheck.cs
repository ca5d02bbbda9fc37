/*
 * Duplicate check taking no arguments and returning nothing.
 */
namespace ElteLix.Administrator.ContextViews
{
    public interface IDuplicateDataObjectCheck
    {
        void IsDuplicateDataObject();
    }
}
