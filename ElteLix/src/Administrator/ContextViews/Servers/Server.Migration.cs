using System;
using System.ComponentModel;
using System.Linq;
using ElteLix.Administrator.ContextViews.PrinterDrivers;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.Security;

namespace ElteLix.Administrator.ContextViews.Servers
{
    /// <summary>The server settings the print migration assistant changes.</summary>
    public class ServerOptions
    {
        /// <summary>Seconds a held job waits for release.</summary>
        public int JobTimeout { get; set; }
    }

    public partial class Server
    {
        private readonly ServerOptions options = new ServerOptions();

        [Browsable(false)]
        public ServerOptions Options
        {
            get { return options; }
        }

        /// <summary>The console's servers are print servers that hold queues.</summary>
        [Browsable(false)]
        public ElteLix.Administrator.ServerType TypeAttribute
        {
            get { return ElteLix.Administrator.ServerType.Queue; }
        }

        /// <summary>The server's type as its code.</summary>
        [Browsable(false)]
        public string DeviceType
        {
            get { return ((int)TypeAttribute).ToString(); }
        }

        /// <summary>The release of the server software: the one this console is built with.</summary>
        [Browsable(false)]
        public ConfigurationAssistant.Version Version
        {
            get { return ConfigurationAssistant.Version.WindowsRelease; }
        }

        [Browsable(false)]
        public bool Support64BitDrivers
        {
            get { return Version >= ConfigurationAssistant.Version.WindowsRelease; }
        }

        public bool SupportsCorba(ConfigurationAssistant.Version version)
        {
            return Version >= version;
        }

        /// <summary>Whether the logged-on administrator may create objects of the type (its create permission is demanded).</summary>
        public bool HasCreatePermission(Type createType)
        {
            try
            {
                foreach (CreateResourcePermissionAttribute attribute in DeclarativeSecurity.GetCustomAttributes(createType, typeof(CreateResourcePermissionAttribute), true))
                    attribute.CreatePermission().Demand();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        [Browsable(false)]
        public PrinterDriver[] ClientPrinterDrivers
        {
            get { return BindingListCache.Cache.Populate<PrinterDriver>(false).ToArray(); }
        }

        [Browsable(false)]
        public PrinterDriver[] HostPrinterDrivers
        {
            get { return ClientPrinterDrivers; }
        }

        /// <summary>A new queue on this server in the print group, printing through the driver (which its queue device keeps); Save adds it.</summary>
        public Queue CreateQueue(string name, string description, PrintGroup printGroup, PrinterDriver driver)
        {
            Queue queue = new Queue { Name = name, QueueDescription = description, PrintGroup = printGroup, RelatedPrinters = new System.Collections.Generic.List<UITypeEditors.IListBoxItem>(), PrintServer = this,
                PrintDevice = new PrinterDevices.WindowsQueueDevice() };
            if (driver != null)
                queue.Driver = driver;
            return queue;
        }
    }
}
