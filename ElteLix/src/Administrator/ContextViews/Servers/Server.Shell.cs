using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Net;
using ElteLix.Administrator.ContextViews.Banks;
using ElteLix.Administrator.Security;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Servers
{
    /// <summary>The server's operation mode, its load, its banks, its log-on user and the server list of the servers view.</summary>
    public partial class Server
    {
        /// <summary>A server known by its name only (the console's own server at start).</summary>
        public Server(string serverName) : this((DataRow)null) { ServerName = serverName; }

        /// <summary>The operation modes of a server (column OperationMode of the Server table).</summary>
        public enum OperationModeEnum : short { PS_LIVE_ONE_WAY = 0, PS_OFFLINE = 1, PS_UPDATER = 2 }

        /// <summary>The same modes as the server's procedures give them.</summary>
        public enum ProcOperationMode : short { PS_LIVE_ONE_WAY = 0, PS_OFFLINE = 1, PS_UPDATER = 2 }

        /// <summary>A row of the Server table as the server list filters it.</summary>
        public class ServerSummaryData
        {
            public ServerSummaryData(DataRow row)
            {
                OperationMode = Convert.ToInt16(row["OperationMode"]);
                RemoteUpdateDisabled = Convert.ToBoolean(row["RemoteUpdateDisabled"]);
                Available = Convert.ToInt32(row["Status"]) != (int)ServerStatusEnum.Offline;
            }

            public short OperationMode { get; private set; }
            public bool RemoteUpdateDisabled { get; private set; }
            public bool Available { get; private set; }
        }

        public event EventHandler OnServicesLoaded;
        public event EventHandler OnEdiServicesStatusChanged;
        public event EventHandler ScanForDevicesEvent;
        public event EventHandler ListDevicesEvent;

        [Browsable(false)] public OperationModeEnum OperationMode { get; set; }
        [Browsable(false)] public string AdministratorPassword { get; set; }
        [Browsable(false)] public string AdministratorSalt { get; set; }

        /// <summary>The banks a service of the server may be set to.</summary>
        [Browsable(false)]
        public BindingList<Bank> Banks { get { return DataObjectCache.Singleton.DataRecords<Bank>(); } }

        /// <summary>True when the server's address is neither this machine's nor in a private network.</summary>
        [Browsable(false)]
        public bool IsWANConnection
        {
            get
            {
                try {
                    return Dns.GetHostAddresses(Name).All(a => !IPAddress.IsLoopback(a) && !IsPrivate(a.GetAddressBytes()));
                } catch (System.Net.Sockets.SocketException) {
                    return false;
                }
            }
        }

        private static bool IsPrivate(byte[] b)
        {
            return b.Length != 4 || b[0] == 10 || (b[0] == 172 && (b[1] & 0xF0) == 16) || (b[0] == 192 && b[1] == 168);
        }

        /// <summary>Loads the console's server (AdminGlobal.ServerName) and tells the panels its services are loaded.</summary>
        public void LoadDirect()
        {
            AdminGlobal.dbConnectionManager.RunAction(dbClient =>
            {
                DataRow row = ((DataTable)dbClient.GetAllServers()).Rows.Cast<DataRow>()
                    .FirstOrDefault(r => string.Equals(Convert.ToString(r["Name"]), AdminGlobal.ServerName, StringComparison.OrdinalIgnoreCase));
                if (row != null)
                    Populate(row);
            });
            if (OnServicesLoaded != null)
                OnServicesLoaded(this, EventArgs.Empty);
            if (OnEdiServicesStatusChanged != null)
                OnEdiServicesStatusChanged(this, EventArgs.Empty);
        }

        /// <summary>The servers whose row passes the filter.</summary>
        public static Server[] GetServerList(PSComDBClient dbClient, Func<ServerSummaryData, bool> filter)
        {
            return dbClient.GetDataTable("SELECT * FROM Server ORDER BY Name").Rows.Cast<DataRow>()
                .Where(row => filter(new ServerSummaryData(row)))
                .Select(row => new Server(row) { OperationMode = (OperationModeEnum)Convert.ToInt16(row["OperationMode"]) }).ToArray();
        }

        /// <summary>The user of the last log-on at this server.</summary>
        public ElteLix.Administrator.ContextViews.Users.User GetUserInfo()
        {
            ElteLix.Administrator.ContextViews.Users.User user = null;
            RunDBAction(dbClient => user = dbClient.GetUserInfo(ServerName, PSComDBClient.LogonUser, ResultsType.SUBSET), PSComScope.PSDC_SRV_ONLY, ServerName);
            return user;
        }

        /// <summary>Has the server look for its devices again: its status is checked anew.</summary>
        public void OnScanForDevices(object sender, EventArgs e)
        {
            StartStatusChecking();
        }

        /// <summary>Shows the devices again: the view of the console's current node is refreshed.</summary>
        public void menuListDevicesMenu_Click(object sender, EventArgs e)
        {
            AdminGlobal.adminSnapIn.OnDiscoverServicesSucceeded(ChildNodes);
        }
    }
}
