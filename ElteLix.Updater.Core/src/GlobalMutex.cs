/*
 * Serialises work across processes on one machine with named system mutexes. GlobalMutex hashes a
 * caller-supplied key into a Global\ mutex name and opens that mutex with an access rule granting
 * everyone full control. Its constructor blocks until it takes ownership or the timeout expires,
 * and Dispose releases the mutex. SinglelApplicationMutexInstance keys the mutex on the executing
 * assembly's GuidAttribute. SynchronisationContext runs a delegate inside a using block around a
 * SingleMutexInstance, so the delegate runs while that object is alive.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Diagnostics;
using System.Threading;
using System.Reflection;
using NuGet;

namespace ElteLix.Updater.Core
{
    public abstract class GlobalMutex : IDisposable
    {
        protected string Token { get; set; }
        private readonly Mutex _mutex;
        /// <summary>
        /// Only the constructor sets this, and Dispose reads it to decide whether to call
        /// ReleaseMutex, because releasing a mutex this thread does not own throws.
        /// </summary>
        public bool HasHandle = false;

       
        protected Mutex CreateMutex(string mutexId)
        {
            // The Global\ prefix puts the name in the machine-wide namespace, so sessions other
            // than the caller's share one mutex.
            Token = @"Global\" + GenerateUniqueToken(mutexId);
            // initiallyOwned is false, so ownership is taken only by the WaitOne in the
            // constructor.
            var mutex = new Mutex(false, Token);
            // Grants the world SID full control so that processes running under other accounts can
            // open and wait on the same named mutex.
            var allowEveryoneRule =
                new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                    MutexRights.FullControl, AccessControlType.Allow);
            var securitySettings = new MutexSecurity();
            securitySettings.AddAccessRule(allowEveryoneRule);
            try
            {
                mutex.SetAccessControl(securitySettings);
            }
            catch (PlatformNotSupportedException)
            {
                // Mono keeps no access control on mutexes; the mutex still locks within this machine's runtime.
            }
            return mutex;
        }

        protected GlobalMutex(int timeOut, Func<string> mutexName)
        {
            var watch = new Stopwatch();
            watch.Start();

            _mutex = CreateMutex(mutexName());
            try
            {
                // A negative timeout, such as -5, becomes Timeout.Infinite and waits forever,
                // while 0 tests the mutex once and returns.
                HasHandle = _mutex.WaitOne(timeOut < 0 ? Timeout.Infinite : timeOut, false);
                if (!HasHandle)
                {
                    // The general handler below catches this throw and disposes the mutex handle
                    // before rethrowing.
                    throw new TimeoutException("Timeout waiting for exclusive access on SingleInstance");
                }
            }
            catch (AbandonedMutexException)
            {
                // The previous owner exited without releasing the mutex, but the wait still grants
                // ownership, so the lock counts as held.
                HasHandle = true;
            }
            catch (Exception)
            {
                _mutex.Dispose();
                throw;
            }
        }


        public void Dispose()
        {
            if (_mutex == null)
                return;
            // ReleaseMutex has to run on the same thread that acquired the mutex in the
            // constructor.
            if (HasHandle)
                _mutex.ReleaseMutex();
            _mutex.Dispose();
        }

        public static string GenerateUniqueToken(string caseInsensitiveKey)
        {
            // Uppercasing first makes keys that differ only in case, such as "app" and "APP", map
            // to the same token.
            var dataToHash = Encoding.UTF8.GetBytes(caseInsensitiveKey.ToUpperInvariant());
            var hashProvider = new CryptoHashProvider("SHA256");
            // The 32-byte SHA-256 digest becomes a 44-character Base64 string, so the mutex name
            // has a fixed length whatever the key length.
            return Convert.ToBase64String(hashProvider.CalculateHash(dataToHash)).ToUpperInvariant();
        }
    }

    public class SinglelApplicationMutexInstance : GlobalMutex
    {
        protected static string CreateMutex()
        {
            // Reads the GuidAttribute on the assembly that contains this code, and GetValue(0)
            // throws when that assembly carries no such attribute.
            var assembly = Assembly.GetExecutingAssembly();
            var attributes = assembly.GetCustomAttributes(typeof(GuidAttribute), false);
            var guidAttribute = (GuidAttribute)attributes.GetValue(0);
            return guidAttribute.Value;
        }
        /// <summary>
        /// The TimeSpan is cut to whole milliseconds, so 2.5 seconds becomes 2500, and a negative
        /// span waits without limit.
        /// </summary>
        public SinglelApplicationMutexInstance(TimeSpan timeOut) 
            : base((int)timeOut.TotalMilliseconds, SinglelApplicationMutexInstance.CreateMutex)
        {
        }

        public SinglelApplicationMutexInstance()
            : base(Timeout.Infinite, SinglelApplicationMutexInstance.CreateMutex)
        {
        }
    }
    public static class SynchronisationContext
    {
        /// <summary>
        /// The result is stored inside the using block and returned only after the lock object is
        /// disposed, and the using block disposes it even when expression throws.
        /// </summary>
        public static TResult Execute<TResult>(string synchronisationKey, Func<TResult> expression)
        {
            TResult result;
            using (var lock1 = new SingleMutexInstance(synchronisationKey))
            {
                result = expression();
            }
            return result;
        }
        public static TResult Execute<TResult>(string synchronisationKey, TimeSpan timeOut, Func<TResult> expression)
        {
            TResult result;
            using (var lock1 = new SingleMutexInstance(synchronisationKey, timeOut))
            {
                result = expression();
            }
            return result;
        }
        /// <summary>
        /// These overloads build SingleMutexInstance from the key alone, while the TimeSpan
        /// overloads also pass timeOut.
        /// </summary>
        public static void Execute(string synchronisationKey, Action expression)
        {
            using (var lock1 = new SingleMutexInstance(synchronisationKey))
            {
                expression();
            }
        }
        public static void Execute(string synchronisationKey, TimeSpan timeOut, Action expression)
        {
            using (var lock1 = new SingleMutexInstance(synchronisationKey, timeOut))
            {
                expression();
            }
        }
    }
}
