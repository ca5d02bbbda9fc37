using System;
using System.ComponentModel;
using System.Linq;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Servers
{
    /// <summary>The names the shell, selection lists and panels use for a server and its services.</summary>
    public partial class Server
    {
        /// <summary>Service names as the Services rows store them, beside PrintServerServiceName.</summary>
        public static readonly string SignUpServiceName = "Print Signup";
        public static readonly string DatabasePluginService = "Database Plugin";
        public static readonly string ConfigurationService = "Configuration";

        [Browsable(false)]
        public string ServerName { get { return Name; } set { Name = value; } }

        [Browsable(false)]
        public int ServerId { get { return Id; } }

        /// <summary>The address the server is reached at: its host name.</summary>
        [Browsable(false)]
        public string NetworkAddress { get { return Name; } }

        /// <summary>The server's children in the console: its services.</summary>
        [Browsable(false)]
        public System.Collections.IEnumerable ChildNodes { get { return Services; } }

        [Browsable(false)] public bool HasMasterService { get { return HasServiceType("Master"); } }
        [Browsable(false)] public bool HasPrintSignupService { get { return HasService(SignUpServiceName); } }
        [Browsable(false)] public bool HasPrintManagerService { get { return HasService(PrintServerServiceName); } }
        [Browsable(false)] public bool HasMonitorService { get { return HasServiceType("Monitor"); } }
        [Browsable(false)] public bool HasCaptureService { get { return HasServiceType("Capture"); } }
        [Browsable(false)] public bool HasEdiService { get { return HasServiceType(PrintSignUpService.EdiServiceType); } }
        [Browsable(false)] public bool HasCoporateAdminService { get { return HasServiceType("CorporateAdmin"); } }

        /// <summary>Runs a database action for the server: the console's database client serves every server.</summary>
        public void RunDBAction(Action<PSComDBClient> action, PSComScope scope, string serverName)
        {
            AdminGlobal.dbConnectionManager.RunAction(action);
        }

        private bool HasServiceType(string serviceType)
        {
            return Services != null && Services.Any(s => string.Equals(s.ServiceType, serviceType, StringComparison.OrdinalIgnoreCase));
        }
    }
}
