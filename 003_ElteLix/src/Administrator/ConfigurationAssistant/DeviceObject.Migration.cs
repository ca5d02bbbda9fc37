using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.EvritroStations;

namespace ElteLix.Administrator.ConfigurationAssistant
{
    /// <summary>What the print migration assistant reads of a device: its choice, release stations and terminal types.</summary>
    public partial class DeviceObject
    {
        public bool Selected
        {
            get { return Select; }
            set { Select = value; }
        }

        [Browsable(false)]
        public IEnumerable<ReleaseStation> ReleaseStations
        {
            get
            {
                return Device == null || Device.ControlledDevice == null || Device.ControlledDevice.ReleaseStations == null
                    ? Enumerable.Empty<ReleaseStation>() : Device.ControlledDevice.ReleaseStations.OfType<ReleaseStation>();
            }
        }

        [Browsable(false)]
        public List<XmlTerminalType> TerminalTypes
        {
            get { return ReleaseStations.Select(r => (XmlTerminalType)r.TerminalType).Distinct().ToList(); }
        }

        /// <summary>A device that releases its own jobs: one with the product's software embedded.</summary>
        [Browsable(false)]
        public bool IsSecuReleaseDevice
        {
            get { return Device != null && Device.ControlledDevice != null && Device.ControlledDevice.KernelType.GetValueOrDefault() != DeviceKernelType.Standard; }
        }
    }
}
