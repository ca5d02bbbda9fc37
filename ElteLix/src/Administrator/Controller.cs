namespace ElteLix.Administrator
{
    /// <summary>The kinds of system the console administers.</summary>
    public enum SystemType
    {
        SecureServer
    }

    /// <summary>What the console's views run under: the host program and the system it administers.</summary>
    public static class Controller
    {
        private static readonly ControllerHost host = new ControllerHost();

        public static ControllerHost Host
        {
            get { return host; }
        }
    }

    public sealed class ControllerHost
    {
        /// <summary>This console administers a secure (print) server through the snap-in.</summary>
        public SystemType SystemType
        {
            get { return SystemType.SecureServer; }
        }
    }
}
