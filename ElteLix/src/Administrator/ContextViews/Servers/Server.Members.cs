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

        /// <summary>
        /// What the server is to the console: a print server (0) when it runs the print server service or holds queues
        /// (while the servers are being read, of the queues already read: reading the queues reads their servers).
        /// </summary>
        [Browsable(false)]
        public ServerKind Kind
        {
            get
            {
                var queues = BindingListCache.Cache.CachedDataObjectType(typeof(Server)) ? BindingListCache.Cache.FindObjects<Queues.Queue>()
                    : DataObjectCache.Singleton.EnumerableDataRecords<Queues.Queue>(queue => true);
                return HasService(PrintServerServiceName) || queues.Any(queue => queue.Server == this) ? ServerKind.PrintServer : ServerKind.Other;
            }
        }

        /// <summary>Whether stations may print through the server: it is a print server (Kind).</summary>
        [Browsable(false)] public bool IsPrintServer { get { return Kind == ServerKind.PrintServer; } }
        [Browsable(false)] public bool IsSignupServer { get { return HasPrintSignupService; } }

        /// <summary>The server as it is named to the user (its ServerName).</summary>
        [Browsable(false)]
        public Server NameAndPort { get { return this; } }

        /// <summary>The server's status as its last check found it.</summary>
        [Browsable(false)]
        public ServerStatusEnum ConnectionStatus { get { return Status; } }

        private bool HasServiceType(string serviceType)
        {
            return Services != null && Services.Any(s => string.Equals(s.ServiceType, serviceType, StringComparison.OrdinalIgnoreCase));
        }
    }

    public enum ServerKind { PrintServer = 0, Other = 1 }

    public static class ServerKindExtensions
    {
        /// <summary>The server's icon with a dot of its status: green running, gray unknown, red otherwise.</summary>
        public static System.Drawing.Image GetServerImage(this ServerKind kind, ServerStatusEnum status)
        {
            var image = new System.Drawing.Bitmap(Properties.Resources.ServerIcon, 16, 16);
            using (var graphics = System.Drawing.Graphics.FromImage(image))
            using (var brush = new System.Drawing.SolidBrush(status == ServerStatusEnum.Running ? System.Drawing.Color.Green
                       : status == ServerStatusEnum.Unknown ? System.Drawing.Color.Gray : System.Drawing.Color.Red))
                graphics.FillEllipse(brush, 8, 8, 7, 7);
            return image;
        }
    }
}
