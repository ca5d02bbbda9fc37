namespace ElteLix.Uniprint.BaseComClient
{
    using System;

    /// <summary>
    /// The PSCom services' names and where they run.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(true)]
    public static class PSCUtils
    {
        public const string PSLOCAL = "PSLOCAL";
        public const string PSLICENCE = "PSLICENCE";
        public const string PSCOM = "PSCOM";
        public const string PSRESERVE = "PSRESERVE";

        public static bool Pooling { get; private set; } = true;

        /// <summary>
        /// The server of a service: the one the registry names, else the computer itself.
        /// </summary>
        public static string GetServer(string computerName, string service)
        {
            string server = null;
            int port = 0, timeout = 0;
            PSComClient.ReadRegistry(ref server, ref port, ref timeout);
            return string.IsNullOrEmpty(server) ? computerName ?? Environment.MachineName : server;
        }

        public static void ConnectionPooling(bool enablePooling)
        {
            Pooling = enablePooling;
        }
    }
}
