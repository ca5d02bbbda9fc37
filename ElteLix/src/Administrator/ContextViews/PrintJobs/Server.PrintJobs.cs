/*
 * The members of a server that the print-job views read: its DNS domain, whether it is this
 * console's own print server (the one the local print client reaches), a print client for it, and
 * the restrictions on whose jobs may be handled there.
 */
using System;
using System.ComponentModel;
using System.Linq;
using ElteLix.Administrator.ContextViews.PrintJobs;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Servers
{
    public partial class Server
    {
        /// <summary>The DNS domain of the server's name; empty for a plain name.</summary>
        [Browsable(false)]
        public string DomainName
        {
            get
            {
                int dot = (Name ?? string.Empty).IndexOf('.');
                return dot < 0 ? string.Empty : Name.Substring(dot + 1);
            }
        }

        /// <summary>Local when the server is the one the console's own print client reaches.</summary>
        [Browsable(false)]
        public PrintServerType ServerType
        {
            get { return Id == PSLocator.LocalHost.ApplicationFactory.HostId ? PrintServerType.LocalServer : PrintServerType.RemoteServer; }
        }

        /// <summary>2 when only the job's own user may handle jobs on this server (column user_restriction).</summary>
        [Browsable(false)]
        public int UserRestriction
        {
            get { return DataRowUtility.GetValue(DataRow, "user_restriction", 0); }
        }

        /// <summary>2 when only the job's group may handle jobs on this server (column group_restriction).</summary>
        [Browsable(false)]
        public int GroupRestriction
        {
            get { return DataRowUtility.GetValue(DataRow, "group_restriction", 0); }
        }

        /// <summary>A print client for the server's print service.</summary>
        public PSComPClient CreateServerConnection(string applicationName)
        {
            Service service = Services.First(s => string.Equals(s.Name, PrintServerServiceName, StringComparison.OrdinalIgnoreCase));
            return new PSComPClient(applicationName, Name, service.Port, service.Timeout);
        }
    }
}
