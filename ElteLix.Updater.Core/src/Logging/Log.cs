/*
 * The updater's logging library: Log writes formatted messages at a level to every adapter that
 * LogManager holds; each adapter keeps the messages at or above the manager's level of detail.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ElteLix.Updater.Logging
{
    /// <summary>Levels of detail, least first: a logger at Info keeps Error, Warning and Info.</summary>
    public enum LogLevel
    {
        None,
        Error,
        Warning,
        Info,
        Debug
    }

    public sealed class LogManager
    {
        private static readonly LogManager instance = new LogManager();
        private readonly Dictionary<string, Adapters.BaseLogAdapter> _loggers = new Dictionary<string, Adapters.BaseLogAdapter>(StringComparer.OrdinalIgnoreCase);

        private LogManager()
        {
            LogLevel = LogLevel.Info;
        }

        public static LogManager Instance
        {
            get { return instance; }
        }

        /// <summary>The component name the adapters put in front of each message.</summary>
        public static string SourceName { get; set; }

        public LogLevel LogLevel { get; set; }

        /// <summary>Adds the adapter under its name, replacing one registered before under the same name.</summary>
        public void RegisterLogger(string name, Adapters.BaseLogAdapter adapter)
        {
            lock (_loggers)
            {
                _loggers[name] = adapter;
            }
        }

        internal void Write(LogLevel logLevel, string messageFormat, object[] args)
        {
            Adapters.BaseLogAdapter[] loggers;
            lock (_loggers)
            {
                loggers = _loggers.Values.ToArray();
            }
            foreach (var logger in loggers)
            {
                logger.Write(logLevel, messageFormat, args);
            }
        }
    }

    public static class Log
    {
        public static void Debug(string messageFormat, params object[] args)
        {
            AtLevel(LogLevel.Debug, messageFormat, args);
        }

        public static void Info(string messageFormat, params object[] args)
        {
            AtLevel(LogLevel.Info, messageFormat, args);
        }

        public static void Warning(string messageFormat, params object[] args)
        {
            AtLevel(LogLevel.Warning, messageFormat, args);
        }

        public static void Error(string messageFormat, params object[] args)
        {
            AtLevel(LogLevel.Error, messageFormat, args);
        }

        public static void Error(Exception exception, string messageFormat, params object[] args)
        {
            AtLevel(LogLevel.Error, messageFormat, args);
            AtLevel(LogLevel.Debug, "{0}", exception);
        }

        public static void AtLevel(LogLevel logLevel, string messageFormat, params object[] args)
        {
            LogManager.Instance.Write(logLevel, messageFormat, args);
        }
    }

    /// <summary>Trace output of the package repositories, written to the log at Debug level.</summary>
    public static class Trace
    {
        public static void WriteLine(string messageFormat, params object[] args)
        {
            Log.Debug(messageFormat, args);
        }

        public static void WriteLine(Exception exception, string messageFormat, params object[] args)
        {
            Log.Error(exception, messageFormat, args);
        }
    }
}

namespace ElteLix.Updater.Logging.Adapters
{
    public abstract class BaseLogAdapter
    {
        protected BaseLogAdapter(string sourceName)
        {
            SourceName = sourceName;
        }

        public string SourceName { get; private set; }

        /// <summary>The manager whose level decides which messages are kept.</summary>
        protected LogManager ServiceLogger
        {
            get { return LogManager.Instance; }
        }

        protected abstract void Log(LogLevel logLevel, string messageFormat, params object[] args);

        internal void Write(LogLevel logLevel, string messageFormat, object[] args)
        {
            Log(logLevel, messageFormat, args);
        }

        /// <summary>One line: time, source, level and the message (the format alone when it has no arguments).</summary>
        protected string FormatLine(LogLevel logLevel, string messageFormat, object[] args)
        {
            string message;
            try
            {
                message = args == null || args.Length == 0 ? messageFormat : string.Format(CultureInfo.CurrentCulture, messageFormat, args);
            }
            catch (FormatException)
            {
                message = messageFormat;
            }
            return string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}: {3}", DateTime.Now, SourceName, logLevel, message);
        }
    }
}
