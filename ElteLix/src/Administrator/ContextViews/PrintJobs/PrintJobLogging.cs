/*
 * The print-job views' event log, error log and echo of failures: each writes a line to the trace
 * listeners of the console.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    public enum EventLogFileCategory
    {
        ADMINISTRATOR
    }

    public enum EventLogLevel
    {
        NORMAL
    }

    public static class EventLogService
    {
        public static void Write(EventLogFileCategory category, EventLogLevel level, string message)
        {
            Trace.WriteLine(message, category + "/" + level);
        }
    }

    public static class ErrorLogger
    {
        public static string GetExceptionType(Exception exception)
        {
            return exception.GetType().Name;
        }

        public static void LogException(string message, Exception exception)
        {
            Trace.TraceError("{0}{1}{2}", message, Environment.NewLine, exception);
        }

        public static void LogError(IEnumerable<string> messages)
        {
            foreach (string message in messages)
            {
                Trace.TraceError(message);
            }
        }

        public static void LogError(IEnumerable<Exception> exceptions)
        {
            foreach (Exception exception in exceptions)
            {
                Trace.TraceError(exception.ToString());
            }
        }

        public static void LogInformation(string message)
        {
            Trace.TraceInformation(message);
        }
    }

    public static class EchoHandler
    {
        public static void Echo(object message)
        {
            Trace.WriteLine(message, "Echo");
        }
    }

    /// <summary>The columns of the save-spool-file report table, in the table's order.</summary>
    public enum SaveSpoolFileReportTableColumnIndexes
    {
        DateSent,
        SendStatus,
        Status,
        BillUNC,
        CardTypeLabel,
        DatespoolName,
        LocalSiteName,
        ManagerSubject,
        ManagerMessage
    }

    /// <summary>
    /// How the report shows its columns: a non-zero value shows the column; for SendStatus and
    /// DateSent the value is the sort position.
    /// </summary>
    public enum ScreenElementOptions
    {
        SendStatus = 0,
        DateSent = 1,
        Status = 1,
        CardTypeLabel = 1,
        DatespoolName = 1,
        LocalSiteName = 1,
        ManagerSubject = 1,
        ManagerMessage = 1
    }

    /// <summary>The state a print server reports.</summary>
    public enum ServerState
    {
        Offline,
        Starting,
        Online,
        ShuttingDown
    }

    public enum PrintServerType
    {
        LocalServer,
        RemoteServer
    }
}
