// Stand-in for the PSCom print server, which is not part of this project: a console program that listens on loopback
// and answers the PSCom clients (ElteLix/src/Uniprint/BaseComClient) from its own store. Its licence service refuses.
//   mono PSComServer.exe [--port N] [--database FILE] [--register] [--printer NAME ...]
//   --register writes 127.0.0.1, the port and a timeout into that key (Mono's registry) for the clients to find it.
//   port: default the Port value of HKLM\SOFTWARE\Evritro\Uniprint\Comms, else 5010; database: an SQLite file,
//   created with Database/schema.sql when missing (default PSComServer.db in the current folder); --printer (one for
//   each) names a printer the print server holds, as a print server has its Windows printers.
namespace PSComServer
{
    using System;
    using System.Threading;

    public static class Program
    {
        public static int Main(string[] args)
        {
            const string Key = @"SOFTWARE\Evritro\Uniprint\Comms";
            int port = 5010;
            string database = "PSComServer.db";
            var printers = new System.Collections.Generic.List<string>();
            using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Key))
                if (key != null && key.GetValue("Port") != null)
                    port = Convert.ToInt32(key.GetValue("Port"));
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--port")
                    port = int.Parse(args[i + 1]);
                else if (args[i] == "--database")
                    database = args[i + 1];
                else if (args[i] == "--printer")
                    printers.Add(args[i + 1]);

            Server server = new Server();
            new DatabaseService(database).Register(server);
            printers.ForEach(server.Print.AddPrinter);
            port = server.Start(port);
            if (Array.IndexOf(args, "--register") >= 0)
                using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Key))
                {
                    key.SetValue("Server", "127.0.0.1");
                    key.SetValue("Port", port.ToString());
                    key.SetValue("Timeout", ElteLix.Com.Constants.ReceiveTimeoutDefault, Microsoft.Win32.RegistryValueKind.DWord);
                }
            Console.WriteLine("PSCom server stand-in listening on 127.0.0.1:{0}", port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
