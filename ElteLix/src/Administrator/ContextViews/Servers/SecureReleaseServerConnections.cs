/*
 * Keeps a process-wide cache of ISecureRelease proxies, keyed by endpoint text and guarded by a
 * lock, and runs calls through them. Execute takes the cached proxy for a host and port or creates
 * one, then runs the action through the proxy's call chain over a RedirectTransport. In finally it
 * stores the proxy back whether the call succeeded or threw. The static constructor registers the
 * interface version before any member is used.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.ServiceModel;
using ElteLix.Communications.Extensions;
using ElteLix.Communications.Contracts;
using ElteLix.SecureRelease.Contracts;

namespace ElteLix.Administrator.ContextViews.Servers
{
    public class SecureReleaseServerConnections
    {
        private static object lockObject = new object();
        private static Dictionary<string, ServiceProxy<ISecureRelease>> connections = new Dictionary<string, ServiceProxy<ISecureRelease>>();
        private static int lastPort = 9050;

        static SecureReleaseServerConnections()
        {
            ElteLix.Communications.Extensions.Constants.SetInterfaceVersion(ElteLix.Partner.Security.SecureConstants.SECURE_RELEASE_SERVICE, 8086 + 1000, ElteLix.SecureRelease.Contracts.Constants.InterfaceVersion20);
        }

        public static ServiceProxy<ISecureRelease> GetConnection(string server, int port)
        {
            lock (lockObject)
            {
                ServiceProxy<ISecureRelease> connection = null;
                // Lookups use "server:port" while AddConnection keys by connection.Endpoint, so a
                // proxy is reused only when its Endpoint has exactly that form.
                if (connections.TryGetValue(server + ":" + port, out connection))
                {
                    return connection;
                }
            }

            return null;
        }

        public static void AddConnection(ServiceProxy<ISecureRelease> connection)
        {
            lock (lockObject)
            {
                connections[connection.Endpoint] = connection;
            }
        }

        public static void Execute(string host, int port, Action<ISecureRelease> action)
        {
            // The lock is not held across lookup, creation and add, so concurrent calls may each
            // create a proxy, and the later AddConnection overwrites the earlier entry.
            ServiceProxy<ISecureRelease> connection = SecureReleaseServerConnections.GetConnection(host, port);
            if (connection == null)
            {
                connection = new ServiceProxy<ISecureRelease>(host, port, ElteLix.Partner.Security.SecureConstants.SECURE_RELEASE_SERVICE);
            }

            try
            {
                connection.Account.Matched.ProxyServiceProxy(null, null).EndpointProxy(null, null).Argument(connection.Argument).Endpoint("system").EndpointAccount(connection.Account.Matched).EndpointAccountChanged(delegate(string x) { })
                .WithTransport(new RedirectTransport())
                .Execute(action);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                // throw; rethrows with the original stack trace after the exception is written to
                // the console.
                throw;
            }
            finally
            {
                SecureReleaseServerConnections.AddConnection(connection);
            }
        }
    }
}
