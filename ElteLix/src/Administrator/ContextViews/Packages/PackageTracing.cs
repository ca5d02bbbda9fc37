using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ElteLix.Administrator.ContextViews.Packages
{
    /// <summary>The kinds of trace line a package writes.</summary>
    public enum TraceTypes
    {
        Sql,
        Debug
    }

    public partial class Package
    {
        /// <summary>Doubles the single quotes of a value that the package's SQL puts in quotes; the quotes found are handed back.</summary>
        protected static string AddQuotesToSqlStatements(out Dictionary<string, string> quotes, string value)
        {
            quotes = new Dictionary<string, string>();
            if (value == null)
            {
                return string.Empty;
            }
            if (value.Contains("'"))
            {
                quotes["'"] = "''";
            }
            return value.Replace("'", "''");
        }

        protected void RaiseTraceMessage(TraceTypes traceType, string message)
        {
            Trace.WriteLine(message, traceType.ToString());
        }

        protected void RaiseDebugMessage(string source, string method, Exception exception)
        {
            Trace.WriteLine(source + "." + method + ": " + exception, TraceTypes.Debug.ToString());
        }
    }
}
