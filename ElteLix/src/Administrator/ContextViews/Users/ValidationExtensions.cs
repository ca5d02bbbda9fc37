using System;
using ElteLix.Shared.Library;

namespace ElteLix.Administrator.ContextViews.Users
{
    /// <summary>
    /// Runs the changing-notification of a user's property before it is set: the property is set when the work
    /// lets it (and does not cancel it) and, for a check named by a key, when the user is not read-only.
    /// </summary>
    internal static class ValidationExtensions
    {
        public static bool Execute(DataObject dataObject, CancelPropertyNotificationEventArgs args, Func<Type, bool> work)
        {
            return work(dataObject.GetType()) && !args.Cancel;
        }

        public static bool Execute(DataObject dataObject, CancelPropertyNotificationEventArgs args, Func<Type, bool> work, string checkKey)
        {
            return !dataObject.IsReadOnly && Execute(dataObject, args, work);
        }
    }

    /// <summary>Reads a check of the value; a failure the check throws is shown to the administrator and reads as false.
    /// No value (a cleared amount) has nothing to check.</summary>
    internal static class WithMessageBox
    {
        public static bool DoRead<TIn, TOut>(TIn value, Func<TIn, TOut> read, Func<TOut, bool> result)
        {
            if (value == null)
                return true;
            try
            {
                return result(read(value));
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, string.Empty, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }
        }
    }

    /// <summary>Runs the changing-notification and answers whether the change may go on (the notification answers
    /// true when a handler cancelled it).</summary>
    internal static class WithWork
    {
        public static bool Do(Func<bool> work)
        {
            return !work();
        }
    }
}
