/*
 * Writes the details of a failed data call to the trace; the list editors report through it.
 */
namespace ElteLix.Library.Utility
{
    using System;
    using System.Diagnostics;

    public static class SqlClientDebugging
    {
        public static void LogExceptionDetails(Exception exception)
        {
            Trace.TraceError(exception.ToString());
        }
    }
}
