/*
 * Contract for a panel of selectable items identified by key objects: callers initialize it,
 * refresh or update its data, select or read keys and manage a pending new item, with completion
 * and failure reported through events.
 */
namespace ElteLix.Administrator
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    public interface ISelectionPanel
    {
        /// <summary>
        /// Handlers set Cancel on the CancelEventArgs to stop the caller from continuing.
        /// </summary>
        event CancelEventHandler CheckCanContinue;

        event EventHandler RefreshDataCompleted;

        event EventHandler RefreshDataFailed;

        event EventHandler SelectionChanged;

        event EventHandler<SelectionPanelUpdateCompletedEventArgs> UpdateCompleted;

        event EventHandler<SelectionPanelUpdateFailedEventArgs> UpdateFailed;

        void Clear();
        void CreateNewItem(object itemData);
        void CreateNewItem(string itemName);
        object[] GetSelectedKeys();
        void Initialize();
        void RefreshData(bool contextChanging);
        void RemoveNewItem();
        void SelectKeys(object[] keys);
        void UpdateData(bool contextChanging);
        void UpdateData(bool contextChanging, object[] keys);
        void UpdateNewItem(bool contextChanging, object key);

        ContextMenu PanelContextMenu { get; set; }

        bool MultiSelect { get; set; }
    }
}
