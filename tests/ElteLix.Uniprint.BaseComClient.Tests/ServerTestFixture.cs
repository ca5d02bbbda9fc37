using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElteLix.Uniprint.BaseComClient.Tests
{
    /// <summary>
    /// The server stand-in, in-process on a free loopback port, and the registry values that point the clients at it.
    /// </summary>
    public static class ServerTestFixture
    {
        private static PSComServer.Server server;

        public static PSComServer.Server Server
        {
            get
            {
                if (server == null)
                {
                    server = new PSComServer.Server();
                    new PSComServer.DatabaseService(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "pscom-tests-" + Guid.NewGuid().ToString("N") + ".db")).Register(server);
                    server.Start(0);
                }
                PointRegistryAt(server.Port);
                return server;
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
