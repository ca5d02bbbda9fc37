/*
 * The console's system log as the device views write to it: each message goes to the trace at its level.
 */
namespace ElteLix.Administrator.ContextViews.Devices
{
    using System.Diagnostics;

    internal class SystemLoggerMgr
    {
        public static readonly SystemLoggerMgr Instance = new SystemLoggerMgr();

        public void Log(string message, TraceLevel level)
        {
            switch (level)
            {
                case TraceLevel.Error:
                    Trace.TraceError(message);
                    break;
                case TraceLevel.Warning:
                    Trace.TraceWarning(message);
                    break;
                case TraceLevel.Info:
                    Trace.TraceInformation(message);
                    break;
                default:
                    Trace.WriteLine(message);
                    break;
            }
        }
    }
}
