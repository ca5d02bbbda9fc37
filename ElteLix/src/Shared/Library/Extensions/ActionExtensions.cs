/*
 * Runs an action again after it throws one of the listed exception types, up to a set number of
 * attempts, and optionally sleeps between attempts. Success ends the loop at once. Any other
 * exception type, or running out of attempts, ends it with a general Exception that reports how
 * many failed attempts were counted.
 */
namespace ElteLix.Shared.Library.Extensions
{
    using System;
    using System.Linq;
    using System.Threading;
    
    /// <summary>
    /// Contains extension methods for working with <see cref="Action"/> objects.
    /// </summary>
    public static class ActionExtensions
    {
        /// <summary>
        /// Executes an Action with a resiliency policy.
        /// </summary>
        /// <param name="action">The action to call.</param>
        /// <param name="retryCount">The number of times to retry the call.</param>
        /// <param name="retryOnExceptions">The types of exceptions to retry the call on.</param>
        public static void Retry(this Action action, int retryCount, params Type[] retryOnExceptions)
        {
            // retryCount is the total number of attempts, not extra attempts after the first; with
            // retryCount 0 the loop never runs and the method throws without calling the action.
            int retries = 0;
            Boolean retrySuccessful = false;

            while(retries < retryCount)
            {
                try
                {
                    action();
                    // Setting retries to retryCount ends the loop after the first success.
                    retries = retryCount;
                    retrySuccessful = true;
                }
                catch (Exception ex)
                {
                    retrySuccessful = false;
                    // Types are compared exactly, so a subclass of a listed type does not qualify.
                    // A null list retries on every exception, and an empty params list stops at
                    // the first failure.
                    if (retryOnExceptions != null && !retryOnExceptions.Contains(ex.GetType()))
                    {
                        break;
                    }

                    // For example, with retryCount 3, two failures of a listed type followed by a
                    // success raise retries to 2, and the third call succeeds with no exception
                    // thrown.
                    retries++;
                }
            }

            if (!retrySuccessful)
            {
                // The thrown exception carries only the count, which is the number of listed-type
                // failures before the loop stopped.
                throw new Exception(String.Format("Failed to execute action successfully after {0} retries.", retries));
            }
        }
        
        /// <summary>
        /// Executes an Action with a resiliency policy with the specified duration between retries.
        /// </summary>
        /// <param name="action">The action to call.</param>
        /// <param name="retryDuration">The time to wait between retries.</param>
        /// <param name="retryCount">The number of times to retry the call.</param>
        /// <param name="retryOnExceptions">The types of exceptions to retry the call on.</param>
        public static void WaitAndRetry(this Action action, TimeSpan retryDuration, int retryCount, params Type[] retryOnExceptions)
        {
            int retries = 0;
            Boolean retrySuccessful = false;

            // Same loop as Retry, with a pause after each counted failure.
            while (retries < retryCount)
            {
                try
                {
                    action();
                    retries = retryCount;
                    retrySuccessful = true;
                }
                catch (Exception ex)
                {
                    retrySuccessful = false;
                    if (retryOnExceptions != null && !retryOnExceptions.Contains(ex.GetType()))
                    {
                        break;
                    }

                    retries++;
                    // The sleep also follows the last allowed failure, so with retryCount 3 and
                    // every call failing, the thread sleeps three times before the exception is
                    // thrown.
                    Thread.Sleep(retryDuration);
                }
            }

            if (!retrySuccessful)
            {
                // The count in the message is the number of listed-type failures, the same as in
                // Retry.
                throw new Exception(String.Format("Failed to execute action successfully after {0} retries.", retries));
            }
        }
    }
}
