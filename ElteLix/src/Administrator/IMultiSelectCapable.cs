/*
 * Multi-select input contract that populates, refreshes from data, signals changes, and builds
 * save data from an original value.
 */
namespace ElteLix.Administrator
{
    using System;

    public interface IMultiSelectCapable
    {
        event EventHandler Change;

        event EventHandler InputEnabledChange;
        void Clear();
        object GetSaveData(object originalValue);
        void Populate();
        void Refresh(object[] data);

        bool InputEnabled { get; set; }
    }
}
