using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElteLix.Administrator.Tests
{
    /// <summary>
    /// The server stand-in, in-process on a free loopback port, the registry values that point the console's database
    /// client at it, and what the snap-in's start makes: the connection manager, the system properties and the server.
    /// </summary>
    public static class ConsoleTestFixture
    {
        private static PSComServer.Server server;

        public static void Start()
        {
            if (server == null)
            {
                server = new PSComServer.Server();
                new PSComServer.DatabaseService(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "console-tests-" + Guid.NewGuid().ToString("N") + ".db")).Register(server);
                server.Start(0);
            }
            PointRegistryAt(server.Port);
            if (AdminGlobal.dbConnectionManager == null)
            {
                AdminGlobal.dbConnectionManager = new ElteLix.Administrator.ConnectionPool.DBConnectionManager(string.Empty);
                var server = new ElteLix.Administrator.ContextViews.Servers.Server(AdminGlobal.ServerName);
                ElteLix.Administrator.ContextViews.SystemSettings.SystemSettings.SetSystemProperties(server, null);
                AdminGlobal.PServer = server;
            }
        }

        public static void PointRegistryAt(int port)
        {
            using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Surveyor.Common.Global.compRegKey))
            {
                key.SetValue(Surveyor.Common.Global.svrRegValue, "127.0.0.1");
                key.SetValue(Surveyor.Common.Global.svrPortValue, port.ToString());
                key.SetValue(Surveyor.Common.Global.svrTimeoutValue, 10, Microsoft.Win32.RegistryValueKind.DWord);
            }
        }

        public static int FreePort()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
