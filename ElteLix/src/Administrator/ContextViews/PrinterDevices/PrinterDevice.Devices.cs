using System;
using System.ComponentModel;
using System.Linq;
using ElteLix.Administrator.ContextViews.PrinterTypes;

namespace ElteLix.Administrator.ContextViews.PrinterDevices
{
    /// <summary>The printer device as the devices view (Device) joins it to the controlled devices.</summary>
    public partial class PrinterDevice
    {
        private static IBindingList devicesList;

        /// <summary>The console's list of printer devices (the cached one unless another is set).</summary>
        public static IBindingList DevicesList
        {
            get { return devicesList ?? BindingListCache.Cache.Populate(typeof(PrinterDevice)); }
            set { devicesList = value; }
        }

        /// <summary>The id of the listed print server named by Server; 0 when none has the name.</summary>
        [Browsable(false)]
        public int ServerId
        {
            get { return BindingListCache.Cache.Populate<Servers.Server>().Where(s => string.Equals(s.Name, Server, StringComparison.OrdinalIgnoreCase)).Select(s => s.Id).FirstOrDefault(); }
        }

        /// <summary>The printer type of the device's type name (DeviceType); null when no printer type has that name.</summary>
        [Browsable(false)]
        public PrinterType PrinterType
        {
            get { return BindingListCache.Cache.Populate<PrinterType>().FirstOrDefault(t => string.Equals(t.Name, DeviceType, StringComparison.OrdinalIgnoreCase)); }
        }
    }
}
