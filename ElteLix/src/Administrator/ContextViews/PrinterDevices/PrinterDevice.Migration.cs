using System.ComponentModel;
using ElteLix.Administrator.ContextViews.Devices;

namespace ElteLix.Administrator.ContextViews.PrinterDevices
{
    /// <summary>A printer's make and model as the print migration assistant reports them.</summary>
    public class DeviceModel
    {
        public string Make { get; set; }
        public string Model { get; set; }
    }

    /// <summary>How the console reaches a printer: its host, port and log-on.</summary>
    public class ConnectionProvider
    {
        public string HostName { get; set; }
        public int PortNumber { get; set; }
        public string Login { get; set; }
    }

    public partial class PrinterDevice
    {
        private DeviceOptions options;

        [Browsable(false)]
        public DeviceOptions Options
        {
            get { return options ?? (options = new DeviceOptions()); }
        }

        /// <summary>The printer's id as the overview diagram names its element.</summary>
        public string GetUniqueId()
        {
            return Id.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        [Browsable(false)]
        public DeviceModel DeviceModel
        {
            get { return new DeviceModel(); }
        }

        [Browsable(false)]
        public ConnectionProvider ConnectionProvider
        {
            get { return new ConnectionProvider { HostName = NetworkAddress, PortNumber = PortNumber }; }
        }
    }
}
