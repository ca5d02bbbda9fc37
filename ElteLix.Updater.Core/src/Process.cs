using System;
using System.Linq;

namespace ElteLix.Updater.Core
{
    public static class Process
    {
        /// <summary>
        /// Waits up to the given time for the process with the specified name to exit
        /// </summary>
        /// <param name="processName">Name of the process to wait for</param>
        /// <param name="timeoutInMilliseconds">Maximum time to wait, in milliseconds</param>
        /// <returns>
        /// True if process did not exist or exited; false if timeout or an error happened
        /// </returns>
        public static bool WaitForProcessToExit(string processName, int timeoutInMilliseconds = 30000)
        {
            if (String.IsNullOrWhiteSpace(processName))
            {
                return true;
            }
            try
            {
                var processes = System.Diagnostics.Process.GetProcessesByName(processName);
                try
                {
                    var stopwatch = System.Diagnostics.Stopwatch.StartNew();
                    foreach (var process in processes)
                    {
                        var remaining = timeoutInMilliseconds < 0 ? timeoutInMilliseconds : Math.Max(0, timeoutInMilliseconds - (int)stopwatch.ElapsedMilliseconds);
                        if (!process.WaitForExit(remaining))
                        {
                            return false;
                        }
                    }
                    return true;
                }
                finally
                {
                    foreach (var process in processes)
                    {
                        process.Dispose();
                    }
                }
            }
            catch
            {

            }
            return false;
        }
    }
}
