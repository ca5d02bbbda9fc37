/*
 * Presents a COM-visible static entry point whose members all work through one shared
 * PSComServiceClient instance. Callers set the application name, choose pooled or non-pooled proxy
 * execution, and then run actions or functions against a service of type T. A connection comes
 * from explicit details, a server name, or the shared client's own default. Because the instance
 * is static, settings changed through this class affect every later caller in the process.
 */
using System;

using ElteLix.Shared.Library.Service;
using ElteLix.Com;

namespace ElteLix.Uniprint.BaseComClient
{
    [global::System.Runtime.InteropServices.ComVisible(true)]
    public sealed class PSServiceClient
    {
        /// <summary>
        /// The private constructor means the class is used only through its static members and is
        /// never instantiated.
        /// </summary>
        private PSServiceClient()
        {
        }

        /// <summary>
        /// Created once during type initialization; every member reads or changes this same
        /// instance.
        /// </summary>
        private static readonly PSComServiceClient serviceClient = new PSComServiceClient();

        /// <summary>
        /// Setting this changes the name on the shared client, so all later callers see it.
        /// </summary>
        public static string ApplicationName 
        { 
            get
            {
                return serviceClient.ApplicationName;
            }

            set
            {
                serviceClient.ApplicationName = value;
            }
        }

        public static PSComClientConnectionDetails GetConnection<T>()
        {
			return serviceClient.GetConnection<T>();
        }

        public static void Clear<T>(IConnectionDetails connectionDetails) where T : class
        {
            serviceClient.Clear<T>(connectionDetails);
        }

        /// <summary>
        /// Each branch swaps the shared client's execution strategy and passes the same flag to
        /// PSCUtils, so both stay set to the same mode.
        /// </summary>
        public static void ConnectionPooling(bool enablePooling)
        {
            if (enablePooling)
            {
                serviceClient.ProxyExecutePool = new PSComProxyExecutePool();

                PSCUtils.ConnectionPooling(true);
            }
            else
            {
                serviceClient.ProxyExecutePool = new PSComProxyExecuteNonPooling();

                PSCUtils.ConnectionPooling(false);
            }
        }

        public static void Execute<T>(IConnectionDetails connectionDetails, Action<T> action) where T : class
        {
			serviceClient.Execute<T>(connectionDetails, action);
        }

        public static void Execute<T>(Action<T> action) where T : class
        {
			serviceClient.Execute<T>(action);
        }

        /// <summary>
        /// Resolves connection details for the server name first, then runs the action exactly as
        /// the connection-details overload does.
        /// </summary>
        public static void Execute<T>(string server, Action<T> action) where T : class
        {
            PSComClientConnectionDetails connection = serviceClient.GetConnection<T>(server);
            serviceClient.Execute<T>(connection, action);
        }

        public static TResult Execute<T, TResult>(IConnectionDetails connectionDetails, Func<T, TResult> action) where T : class
        {
			return serviceClient.Execute<T, TResult>(connectionDetails, action);
        }

        public static TResult Execute<T, TResult>(Func<T, TResult> action) where T : class
        {
			return serviceClient.Execute<T, TResult>(action);
        }

        /// <summary>
        /// Same server lookup as the void overload, returning whatever the function returns.
        /// </summary>
        public static TResult Execute<T, TResult>(string server, Func<T, TResult> action) where T : class
        {
            PSComClientConnectionDetails connection = serviceClient.GetConnection<T>(server);
            return serviceClient.Execute<T, TResult>(connection, action);
        }
    }
}
