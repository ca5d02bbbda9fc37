using System;

namespace ElteLix.Administrator.ContextViews
{
    internal static class DataObjectExtensions
    {
        /// <summary>
        /// Turns off PropertyChangeEvents and applies the actions in applyBulkChanges
        /// </summary>
        /// <param name="applyBulkChanges">The function to user for populating the object</param>
        public static void ApplyBulkChanges<TObject>(this TObject obj, Action<TObject> applyBulkChanges) where TObject: DataObject
        {
            try
            {
                obj.SuspendPropertyEvents();
                applyBulkChanges(obj);
            }
            finally
            {
                obj.ResumePropertyEvents();
            }
        }
    }
}
