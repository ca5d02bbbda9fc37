using System;
using System.Resources;

namespace ElteLix.Administrator.ContextViews.Servers
{
    /// <summary>
    /// The texts of the server checks: typed accessors over a ResourceManager; a name the resources
    /// do not hold stands for itself.
    /// </summary>
    public static class WindowsServer2008R2Strings
    {
        private static readonly ResourceManager resourceManager =
            new ResourceManager("ElteLix.Administrator.ContextViews.Servers.WindowsServer2008R2Strings", typeof(WindowsServer2008R2Strings).Assembly);

        public static string Server_InformationMessage_AllRunning { get { return ResourceLookup.Get(resourceManager, "Server_InformationMessage_AllRunning"); } }
        public static string Server_InformationMessage_Attribute_NewServerNote { get { return ResourceLookup.Get(resourceManager, "Server_InformationMessage_Attribute_NewServerNote"); } }
        public static string Server_InformationMessage_ServerNotRunning { get { return ResourceLookup.Get(resourceManager, "Server_InformationMessage_ServerNotRunning"); } }
        public static string Server_Validation_MachineNotFound { get { return ResourceLookup.Get(resourceManager, "Server_Validation_MachineNotFound"); } }
        public static string Server_Validation_MultipleServers { get { return ResourceLookup.Get(resourceManager, "Server_Validation_MultipleServers"); } }
    }

    /// <summary>A check of a server's settings that failed; the property grid shows it as a warning.</summary>
    public class ValidationWarning : Exception
    {
        public ValidationWarning(string message)
            : base(message)
        {
        }
    }
}
