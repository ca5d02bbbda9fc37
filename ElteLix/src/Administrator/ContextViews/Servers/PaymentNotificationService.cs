/*
 * Represents a payment notification service under a server; its status check makes no contact and
 * always reports Unknown, whatever the data row or host.
 */
using System.Management;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Data;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace ElteLix.Administrator.ContextViews.Servers
{
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    class PaymentNotificationService : Service
    {
        public PaymentNotificationService(DataRow dataRow, Server hostingServer)
            : base(dataRow, hostingServer) { }
        protected override ServerStatusEnum CheckStatus()
        {
            return ServerStatusEnum.Unknown;
        }
    }
}
