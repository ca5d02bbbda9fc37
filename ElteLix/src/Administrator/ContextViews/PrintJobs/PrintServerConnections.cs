/*
 * Caches one print server client per domain and host pair for the whole process, guarded by a
 * single lock. GetConnection builds a lowercase "domain:server" key from the Server and returns
 * the cached client. Otherwise it creates one through the Server and stores it via AddConnection,
 * which rebuilds the key from the client's own domain and host names.
 */
using System.Collections.Generic;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Com;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    internal class PrintServerConnections
    {
        private static object lockObject = new object();
        /// <summary>
        /// Keys are lowercase "domain:host" strings, so "CORP:PS1" and "corp:ps1" share one entry;
        /// nothing in this class ever removes an entry.
        /// </summary>
        private static Dictionary<string, PSComPClient> connections = new Dictionary<string, PSComPClient>();

        /// <summary>
        /// Gets the print server connection on an existing context.
        /// </summary>
        /// <param name="printServer">print server</param>
        /// <returns>Client</returns>
        public static PSComPClient GetConnection(Server printServer)
        {
            // Any connection created through this overload uses the fixed application name
            // "Administrator".
            return GetConnection("Administrator", printServer);
        }

        /// <summary>
        /// Gets the print server connection on an existing context.
        /// </summary>
        /// <param name="applicationName">application name</param>
        /// <param name="printServer">print server</param>
        /// <returns>Client</returns>
        public static PSComPClient GetConnection(string applicationName, Server printServer)
        {
            string printServerKey = string.Format("{0}:{1}", printServer.DomainName.ToLower(), printServer.Name.ToLower());
            // AddConnection takes the same lock again on the same thread, which the monitor
            // allows, so the lookup and the insert happen as one step.
            lock (lockObject)
            {
                if (connections.ContainsKey(printServerKey))
                {
                    return connections[printServerKey];
                }
                else
                {
                    PSComPClient connection = printServer.CreateServerConnection(applicationName);
                    AddConnection(connection);
                    return connection;
                }
            }
        }

        public static void AddConnection(PSComPClient connection)
        {
            string printServerKey = string.Format("{0}:{1}", connection.DomainName.ToLower(), connection.HostName.ToLower());
            lock (lockObject)
            {
                // Indexer assignment replaces a client already stored under the same key instead
                // of throwing.
                connections[printServerKey] = connection;
            }
        }
    }
}
