namespace ElteLix.Uniprint.BaseComClient
{
    using System;
    using ElteLix.Com;
    using ElteLix.Shared.Library.Service;

    public partial class PSComDBClient
    {
        /// <summary>
        /// Sends one command to the server (on the port the registry names) and hands its answer on.
        /// </summary>
        public static void GetConnection(IConnectionDetails connectionDetails, string server, string application, string command, Action<string> responseAction)
        {
            string registryServer = server;
            int port = regDefaultPort, timeout = opDefaultTimeout;
            ReadRegistry(ref registryServer, ref port, ref timeout);
            using (PSComDBClient client = connectionDetails != null
                ? new PSComDBClient(connectionDetails)
                : new PSComDBClient(application, server, port, timeout))
            {
                responseAction(client.Conversation(command));
            }
        }

        /// <summary>
        /// Where a service runs: a table of server, port and timeout.
        /// </summary>
        public PSComTable GetServiceConnection(string serviceType)
        {
            PSComTable result = new PSComTable();
            result.Add(Conversation("@GET_SERVICE_CONNECTION&service=" + serviceType), 0);
            return result;
        }

        public void GetConnectionSettings(ref string server, ref uint port, ref uint timeout)
        {
            server = serverAddress;
            port = (uint)portNumber;
            timeout = (uint)comTimeout;
        }
    }
}
