/*
 * Reports a connector service's status by pinging the hosting server's name: Running on a
 * successful ICMP reply, Unknown for any other reply status. ConnectorPort is a shared, writable
 * port number.
 */
using System.Data;
using System.Net.NetworkInformation;

namespace ElteLix.Administrator.ContextViews.Servers
{
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    class ConnectorService : Service
    {
        public ConnectorService(DataRow dataRow, Server hostingServer)
            : base(dataRow, hostingServer) { }

        public static int ConnectorPort = 52220;

        protected override ServerStatusEnum CheckStatus()
        {
            PingReply reply;
            using (var ping = new Ping())
            {
                // Exceptions from Send, such as one for a name that cannot be resolved, are not
                // caught here.
                reply = ping.Send(this.Server.Name);
            }

            if (reply.Status != IPStatus.Success)
            {
                return ServerStatusEnum.Unknown;
            }

            return ServerStatusEnum.Running;
        }
    }
}
