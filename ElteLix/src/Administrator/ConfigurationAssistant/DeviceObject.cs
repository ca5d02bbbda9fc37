/*
 * Wraps a Device for the configuration assistant. It copies the device's name, driver, server and
 * network address into editable fields for display and editing. A device with a Server takes its
 * address from that server, and its server is looked up by name in DataObject's Server set. A
 * device with only a Printer takes the printer's address and no server. Equality and hashing use
 * these copied fields rather than the wrapped Device, so wrappers of two different Device
 * instances can compare equal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.PrinterDevices;
using ElteLix.Administrator.ContextViews.Servers;

namespace ElteLix.Administrator.ConfigurationAssistant
{
    [DebuggerDisplay("Device={Name}")]
    public partial class DeviceObject : WrapperObject
    {
        private bool select;
        private string networkAddress;

        private static ControlledDevice DeviceValidator =
            (ControlledDevice)AdminGlobal.CreateDataObject(typeof(ControlledDevice)); // Temporary container odject

        private Device device;

        public DeviceObject()
        {
        }

        public DeviceObject(Device device)
        {
            // SetBaseObject runs before the null check, so a null device is still stored as the
            // base object. In that case name, driver, server and address all stay unset.
            SetBaseObject(device);
            this.device = device;

            if (device != null)
            {
                name = device.Name;
                driver = device.Driver;
                if (device.Server != null)
                {
                    // The name is read into a local for the delegate below. The stored server is
                    // the first Server from DataObject.First whose ServerName matches it, not the
                    // device.Server instance itself.
                    string serverName = device.Server.ServerName;
                    server =
                        DataObject.First(
                            delegate(Server s)
                            {
                                return Strings.NullSafeEquals(serverName, s.ServerName);
                            }
                        );
                    networkAddress = device.Server.NetworkAddress;
                }
                else if (device.Printer != null)
                {
                    server = null;
                    networkAddress = device.Printer.NetworkAddress;
                }
            }
        }

        public DeviceObject(DeviceObject deviceObject)
        {
            select = deviceObject.select;
            server = deviceObject.server;
            name = deviceObject.name;
            driver = deviceObject.driver;
            networkAddress = deviceObject.networkAddress;
            SetBaseObject(deviceObject.BaseObject);
            device = deviceObject.device;
            // The error and warning dictionaries are copied into new instances, so edits on the
            // copy leave the source untouched. The Device reference is shared, and the
            // auto-properties such as DeviceId and ReleaseStation start at their defaults.
            CriticalErrors = new Dictionary<string, string>(deviceObject.CriticalErrors);
            Warnings = new Dictionary<string, string>(deviceObject.Warnings);
        }

        public bool Select
        {
            get { return select; }
            set { select = value; }
        }

        public string NetworkAddress
        {
            get { return networkAddress; }
            set { networkAddress = value; }
        }

        [Browsable(false)]
        public int DeviceId { get; set; }

        [Browsable(false)]
        public string DeviceType { get; set; }

        [Browsable(false)]
        public ManagedDeviceFunctionType DeviceFunctionType { get; set; }

        [Browsable(false)]
        public DeviceKernelType DeviceKernelType { get; set; }

        /// <summary>The release station the device is released from, when it has one.</summary>
        [Browsable(false)]
        public ElteLix.Administrator.ContextViews.EvritroStations.ReleaseStation ReleaseStation { get; set; }

        [Browsable(false)]
        public Device Device
        {
            get { return device; }
            // Assigning a device always overwrites DeviceType. It fills name and networkAddress
            // only while they are still null, so values set earlier win. The address falls back to
            // the ControlledDevice's, or stays null when there is none.
            set { device = value; if (value != null) { name = name ?? value.Name; DeviceType = value.DeviceType; networkAddress = networkAddress ?? (value.ControlledDevice == null ? null : value.ControlledDevice.NetworkAddress); } }
        }

        [Browsable(false)]
        public PrinterDevice UncontrolledDevice
        {
            // This and ControlledDevice both read through the wrapped device, so Device must be
            // non-null before either is read.
            get { return device.Printer; }
        }

        [Browsable(false)]
        public ControlledDevice ControlledDevice
        {
            get { return device.ControlledDevice; }
        }

        public override void ValidateProperty(string propertyName)
        {
        }

        public override bool IsPropertyReadOnly(string propertyName)
        {
            // Always a new printer, so everything editable
            return false;
        }

        protected override void NotifyNameChange(string oldName, string newName)
        {
        }

        public override string ToString()
        {
            return name;
        }

        public override bool Equals(object obj)
        {
            // This is an exact type check, so an instance of a subclass skips the field comparison
            // and falls back to reference equality.
            if (obj != null && obj.GetType() == typeof(DeviceObject))
            {
                return IsSameDevice((DeviceObject)obj);
            }
            else
            {
                return ReferenceEquals(this, obj);
            }
        }

        /// <summary>
        /// Only the name, lower-cased, and the driver feed the hash. For example, "Lab1" and "LAB1"
        /// with the same driver hash alike even when their servers or addresses differ.
        /// </summary>
        public override int GetHashCode()
        {
            // Trying to come up with a good hash for devices
            return (name == null ? 0 : name.ToLower().GetHashCode()) + (driver == null ? 0 : driver.GetHashCode());
        }

        private bool IsSameDevice(DeviceObject d)
        {
            // A match needs the same server under ==, names equal ignoring case, drivers equal by
            // Object.Equals, and network addresses equal under NullSafeEquals.
            return server == d.server &&
                   Strings.EqualIgnoreCase(name, d.name) &&
                   Equals(driver, d.driver) &&
                   Strings.NullSafeEquals(NetworkAddress, d.NetworkAddress);
        }
    }
}
