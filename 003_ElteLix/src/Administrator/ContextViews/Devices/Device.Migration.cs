using System.Collections.Generic;
using System.ComponentModel;

namespace ElteLix.Administrator.ContextViews.Devices
{
    /// <summary>Something to be done to a device: pending while the device has changes not yet saved.</summary>
    public class DeviceAction
    {
        public bool IsPending { get; set; }
    }

    public partial class Device
    {
        /// <summary>The device's control type as a code: "1" controlled, "2" Windows printer object.</summary>
        [Browsable(false)]
        public string DeviceType
        {
            get { return ((int)DeviceControl).ToString(); }
        }

        [Browsable(false)]
        public IEnumerable<DeviceAction> Actions
        {
            get { return IsDirty ? new[] { new DeviceAction { IsPending = true } } : new DeviceAction[0]; }
        }
    }
}
