/*
 * The command line's log adapters: a rolling log file in the configured log folder, and the console.
 */
using System;
using System.IO;
using ElteLix.Updater.Logging;
using ElteLix.Updater.Logging.Adapters;

namespace ElteLix.Updater.Core.Logging.Adapters
{
    /// <summary>Appends to &lt;folder&gt;\&lt;source&gt;.log; past the size limit the file moves to .log.old.</summary>
    public sealed class FileLogAdapater : BaseLogAdapter
    {
        private static readonly object SyncRoot = new object();
        private readonly string _fileName;
        private readonly long _maximumSize;

        public FileLogAdapater(string sourceName, string logFolder, long maximumSize)
            : base(sourceName)
        {
            _fileName = Path.Combine(logFolder, sourceName + ".log");
            _maximumSize = maximumSize;
        }

        protected override void Log(LogLevel logLevel, string messageFormat, params object[] args)
        {
            if (ServiceLogger.LogLevel < logLevel)
            {
                return;
            }
            try
            {
                lock (SyncRoot)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(_fileName));
                    if (File.Exists(_fileName) && new FileInfo(_fileName).Length > _maximumSize)
                    {
                        File.Copy(_fileName, _fileName + ".old", true);
                        File.Delete(_fileName);
                    }
                    File.AppendAllText(_fileName, FormatLine(logLevel, messageFormat, args) + Environment.NewLine);
                }
            }
            catch (IOException)
            {
                // A log file that cannot be written does not stop the command.
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }

    /// <summary>Errors go to standard error, everything else to standard output.</summary>
    public sealed class ConsoleLogAdapter : BaseLogAdapter
    {
        public ConsoleLogAdapter(string sourceName)
            : base(sourceName)
        {
        }

        protected override void Log(LogLevel logLevel, string messageFormat, params object[] args)
        {
            if (ServiceLogger.LogLevel < logLevel)
            {
                return;
            }
            var line = FormatLine(logLevel, messageFormat, args);
            if (logLevel == LogLevel.Error)
            {
                Console.Error.WriteLine(line);
            }
            else
            {
                Console.WriteLine(line);
            }
        }
    }
}

namespace ElteLix.Updater.Core.Logging
{
    /// <summary>Hands NuGet's messages on to the updater log.</summary>
    public sealed class NuGetLoggingAdaptor : NuGet.ILogger
    {
        public static readonly NuGetLoggingAdaptor Instance = new NuGetLoggingAdaptor();

        private NuGetLoggingAdaptor()
        {
        }

        public void Log(NuGet.MessageLevel level, string message, params object[] args)
        {
            switch (level)
            {
                case NuGet.MessageLevel.Error:
                    ElteLix.Updater.Logging.Log.Error(message, args);
                    break;
                case NuGet.MessageLevel.Warning:
                    ElteLix.Updater.Logging.Log.Warning(message, args);
                    break;
                case NuGet.MessageLevel.Info:
                    ElteLix.Updater.Logging.Log.Info(message, args);
                    break;
                default:
                    ElteLix.Updater.Logging.Log.Debug(message, args);
                    break;
            }
        }

        /// <summary>The updater runs unattended, so a file that is already there is kept.</summary>
        public NuGet.FileConflictResolution ResolveFileConflict(string message)
        {
            return NuGet.FileConflictResolution.Ignore;
        }
    }
}
