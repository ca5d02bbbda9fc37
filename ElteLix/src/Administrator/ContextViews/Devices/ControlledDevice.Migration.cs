using System.Collections.Generic;
using System.ComponentModel;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Devices
{
    /// <summary>The settings the print migration assistant copies from one device to the device it creates.</summary>
    public class DeviceOptions
    {
        public string Location { get; set; }
        private string model;
        private PrintGroup printGroup;

        /// <summary>The device the options are of, if any: its model and print groups follow them.</summary>
        internal ControlledDevice Owner { get; set; }

        public string Model
        {
            get { return model; }
            set { model = value; if (Owner != null && value != null) Owner.Model = value; }
        }

        public string NetworkType { get; set; }
        public string OSType { get; set; }
        public decimal PerPage { get; set; }
        public string WindowsVersion { get; set; }
        public string ContactName { get; set; }
        public string ContactPhone { get; set; }
        public string ContactEmail { get; set; }
        public PrintGroup PrintGroup
        {
            get { return printGroup; }
            set
            {
                printGroup = value;
                if (Owner == null || value == null)
                    return;
                if (Owner.PrintGroups == null)
                    Owner.PrintGroups = new List<IListBoxItem>();
                if (!Owner.PrintGroups.Contains(value))
                    Owner.PrintGroups.Add(value);
            }
        }

        public void CopyFrom(DeviceOptions other)
        {
            Location = other.Location; Model = other.Model; NetworkType = other.NetworkType; OSType = other.OSType;
            PerPage = other.PerPage; WindowsVersion = other.WindowsVersion; ContactName = other.ContactName;
            ContactPhone = other.ContactPhone; ContactEmail = other.ContactEmail; PrintGroup = other.PrintGroup;
        }
    }

    public partial class ControlledDevice
    {
        private DeviceOptions options;

        /// <summary>A new device for the print migration assistant, with no print groups or job attributes yet (as Populate starts one); Save adds it.</summary>
        public ControlledDevice(PSComDBClient dbClient)
            : this()
        {
            ResetValues(); // the values a new device starts with, as the devices view's Insert gives them
            Active = true;
            CopyLines = new CopyLineConfiguration(string.Empty);
            PrintGroups = new List<IListBoxItem>();
            ReleaseStations = new List<IListBoxItem>();
            JobAttributes = new List<IListBoxItem>();
        }

        [Browsable(false)]
        public DeviceOptions Options
        {
            get { return options ?? (options = new DeviceOptions { Model = Model, Owner = this }); }
        }

        [Browsable(false)]
        public ManagedDeviceFunctionType ManagedDeviceFunction
        {
            get { return ManagedDeviceFunctions; }
            set { ManagedDeviceFunctions = value; }
        }
    }
}
