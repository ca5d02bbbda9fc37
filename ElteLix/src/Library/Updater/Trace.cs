using System;
using System.IO;

namespace ElteLix.Updater.Logging
{
    /// <summary>
    /// Installer trace of BaseInstaller: each line goes to the trace listeners and, once an output file is set,
    /// to that file. Internal, so it does not meet the updater core's public ElteLix.Updater.Logging.Trace.
    /// </summary>
    internal static class Trace
    {
        public const string LogPrefixParameter = "LogPrefix";

        static Trace()
        {
            IsFileEnabled = true;
        }

        public static bool IsFileEnabled { get; set; }

        public static string OutputFile { get; private set; }

        public static void SetOutputFile(string fileName)
        {
            OutputFile = fileName;
        }

        public static void TraceLine(string message)
        {
            System.Diagnostics.Trace.WriteLine(message);
            if (IsFileEnabled && !string.IsNullOrEmpty(OutputFile))
                File.AppendAllText(OutputFile, DateTime.Now.ToString("s") + " " + message + Environment.NewLine);
        }
    }
}

namespace ElteLix.Library
{
    /// <summary>
    /// Names of the parameters that the Windows Installer passes to an installer's context.
    /// </summary>
    internal static class MsiContext
    {
        public const string ProductCodeContextParameter = "ProductCode";
        public const string ProductNameContextParameter = "ProductName";
        public const string ProductVersionContextParameter = "ProductVersion";
        public const string LogFileContextParameter = "logfile";
    }
}
