/*
 * The error trace of the computer and computer-type views: entries go to the trace listeners; an
 * alert or an exception message is also shown to the administrator.
 */
namespace ElteLix.Administrator.ContextViews
{
    using System;
    using System.Diagnostics;
    using System.Windows.Forms;

    internal static class Tracer
    {
        public static void Exception(Exception exception)
        {
            Trace.TraceError(exception.ToString());
        }

        public static void Error(string message, Exception exception)
        {
            Trace.TraceError(message + ": " + exception);
        }

        public static void Error(string format, params object[] args)
        {
            Trace.TraceError(format, args);
        }

        public static void AlertError(string message)
        {
            Trace.TraceError(message);
            MessageBox.Show(message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowExceptionMessage(string title, string message, Exception exception)
        {
            Trace.TraceError(message + ": " + exception);
            MessageBox.Show(message + System.Environment.NewLine + exception.Message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
