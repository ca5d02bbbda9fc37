/*
 * Asks whether a data object may be inserted into a given binding list.
 */
namespace ElteLix.Administrator.ContextViews
{
    using System.ComponentModel;

    public interface IBindingListInsertionCheck
    {
        bool CanInsertDataObject(IBindingList bindingList, DataObject dataObject);
    }
}
