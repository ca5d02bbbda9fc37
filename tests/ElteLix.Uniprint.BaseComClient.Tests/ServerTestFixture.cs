using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElteLix.Uniprint.BaseComClient.Tests
{
    /// <summary>
    /// The server stand-in, in-process on a free loopback port, and the registry values that point the clients at it.
    /// The registry is Mono's in the folder MONO_REGISTRY_PATH names (.ci/test gives each run a temporary one); without
    /// it the process takes a temporary folder of its own, so a console or another run on the machine cannot re-point it.
    /// </summary>
    public static class ServerTestFixture
    {
        private static PSComServer.Server server;

        static ServerTestFixture()
        {
            if (!string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH")))
                return;
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "monoreg-tests-" + Guid.NewGuid().ToString("N"));
            System.Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", folder);
            AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
            {
                if (System.IO.Directory.Exists(folder))
                    System.IO.Directory.Delete(folder, true);
            };
        }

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
