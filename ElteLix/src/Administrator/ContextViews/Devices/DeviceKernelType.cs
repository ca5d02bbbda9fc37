namespace ElteLix.Administrator.ContextViews.Devices
{
    /// <summary>How a device is connected: over the network, or to a station (USB).</summary>
    public enum DeviceType
    {
        StandardNetwork,
        StandardUSB
    }

    /// <summary>What the device runs the console's software on: nothing (standard), or its embedded platform.</summary>
    public enum DeviceKernelType
    {
        Standard,
        Embedded,
        EmbeddedWithUPD
    }

    /// <summary>A controlled device attached to a station (USB) instead of the network.</summary>
    public class ControlledExternalDevice : ControlledDevice
    {
        public override DeviceType DeviceType
        {
            get { return DeviceType.StandardUSB; }
        }
    }
}
