using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.EvritroStations;
using ElteLix.Administrator.ContextViews.PrinterDevices;

namespace ElteLix.Administrator.ConfigurationAssistant
{
    /// <summary>How a device takes part in printing: with the product's software built in, released at a station, or neither.</summary>
    public enum DeviceRole
    {
        None,
        IntegratedMultiFunctionPeripheral,
        ServerEnabledPeripheral
    }

    /// <summary>What the print migration assistant reads of a device: its choice, release stations and terminal types.</summary>
    public partial class DeviceObject
    {
        /// <summary>Whether the device is ticked: a tick changed tells the list, and so the devices chosen.</summary>
        public bool Selected
        {
            get { return Select; }
            set { if (Select == value) return; Select = value; CheckAndFirePropertyChanged(nameof(Selected)); }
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

        [Browsable(false)]
        public DeviceRole DeviceRole
        {
            get { return IsSecuReleaseDevice ? DeviceRole.IntegratedMultiFunctionPeripheral : ReleaseStations.Any() ? DeviceRole.ServerEnabledPeripheral : DeviceRole.None; }
        }

        /// <summary>A device whose jobs follow the user to a release station.</summary>
        [Browsable(false)]
        public bool IsFollowMe
        {
            get { return ReleaseStations.Any(); }
        }

        [Browsable(false)]
        public int Id
        {
            get { return Device == null ? DeviceId : Device.Id; }
        }

        /// <summary>The device the assistant configures this one under: the device itself (the server lists no master devices).</summary>
        [Browsable(false)]
        public DeviceObject Master
        {
            get { return this; }
        }

        [Browsable(false)]
        public int MasterId
        {
            get { return Id; }
        }

        /// <summary>The device's printer object; a console (controlled) device has none, so one stands for it under its id.</summary>
        [Browsable(false)]
        public PrinterDevice PrinterDevice
        {
            get { return Device == null ? null : UncontrolledDevice ?? new PrinterDevice { Id = Id }; }
        }
    }
}
