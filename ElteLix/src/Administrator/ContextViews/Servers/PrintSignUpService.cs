using System;
using System.ComponentModel;
using System.Data;

namespace ElteLix.Administrator.ContextViews.Servers
{
    /// <summary>
    /// A server's print sign-up service (or its EDI service), as its detail panel shows it: the friendly name, the
    /// plug-ins it loads and the ids the plug-in dialog edits them under.
    /// </summary>
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    class PrintSignUpService : Service
    {
        public const string EdiServiceType = "EDI";

        public PrintSignUpService(DataRow dataRow, Server hostingServer)
            : base(dataRow, hostingServer) { }

        protected override ServerStatusEnum CheckStatus()
        {
            return ServerStatusEnum.Unknown;
        }

        public string ServiceDisplayName
        {
            get { return FriendlyServiceName(this.Name); }
        }

        /// <summary>The plug-ins the service loads, as the panel lists them.</summary>
        public string Plugins { get; set; }

        [Browsable(false)]
        public string ServiceViewContext_GroupLabel
        {
            get { return this.ServiceType; }
        }

        [Browsable(false)]
        public bool IsEdiService
        {
            get { return string.Equals(this.ServiceType, EdiServiceType, StringComparison.OrdinalIgnoreCase); }
        }

        [Browsable(false)]
        public int EdiId
        {
            get { return this.ServiceTypeId; }
        }

        [Browsable(false)]
        public int ServerId
        {
            get { return this.Server.Id; }
        }
    }
}
