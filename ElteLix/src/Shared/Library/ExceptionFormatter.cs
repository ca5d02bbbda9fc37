using System;
using System.Diagnostics;

namespace ElteLix.Shared.Library
{
    /// <summary>
    /// Writes exceptions, with their inner exceptions, to the trace listeners.
    /// </summary>
    public class ExceptionFormatter
    {
        public void LogException(string context, Exception exception)
        {
            Trace.TraceError("{0}{1}: {2}", string.IsNullOrEmpty(context) ? "" : context + ": ", exception.GetType().FullName, exception);
        }
    }

    internal sealed class Logger
    {
        public static readonly Logger Instance = new Logger();

        public void Error(Exception exception)
        {
            Trace.TraceError(exception.ToString());
        }
    }

    internal static class ExceptionExtensions
    {
        /// <summary>
        /// Handles an exception by logging it, with nothing shown to the user.
        /// </summary>
        public static void HandleWithoutShowing(this Exception exception)
        {
            new ExceptionFormatter().LogException("Handled", exception);
        }
    }
}
