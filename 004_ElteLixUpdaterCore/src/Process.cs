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
                using (var process = System.Diagnostics.Process.GetProcessesByName(processName).FirstOrDefault())
                {
                    return process == null || process.WaitForExit(timeoutInMilliseconds);
                }
            }
            catch
            {

            }
            return false;
        }
    }
}
