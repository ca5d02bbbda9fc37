/*
 * Event data that carries the old and new value of a selection change.
 */
namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    using System;

    public class SelectedObjectChanged<T> : EventArgs
    {
        public SelectedObjectChanged(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        /// <summary>
        /// Single-value form; OldValue is default(T), which is null for reference types.
        /// </summary>
        public SelectedObjectChanged(T newValue)
        {
            OldValue = default(T);
            NewValue = newValue;
        }

        public T OldValue { get; set; }
        public T NewValue { get; set; }
    }
}
