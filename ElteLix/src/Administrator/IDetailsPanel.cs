/*
 * Editable panel extended with item creation and refresh, which report success, cancellation or
 * failure through events rather than return values, so callers subscribe before calling.
 */
namespace ElteLix.Administrator
{
    using System;

    public interface IDetailsPanel : IEditablePanel
    {
        event EventHandler CreateCancelled;

        event EventHandler<CreateCompletedEventArgs> CreateCompleted;

        event EventHandler RefreshItemsCompleted;

        event EventHandler RefreshItemsFailed;

        void CreateNewItem(object itemData);
        void CreateNewItem(string itemName);
        object[] GetKeys();
        void RefreshItems(bool contextChanging, object[] ids);
    }
}
