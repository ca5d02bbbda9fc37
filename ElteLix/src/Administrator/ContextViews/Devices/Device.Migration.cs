using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using ElteLix.Administrator.ContextViews.OutputManagementOverview;

namespace ElteLix.Administrator.ContextViews.Devices
{
    /// <summary>Something to be done to a device: pending while the device has changes not yet saved.</summary>
    public class DeviceAction
    {
        public bool IsPending { get; set; }
    }

    /// <summary>A device as an element of the overview diagram.</summary>
    public partial class Device : IDiagramObjectInterface
    {
        [Browsable(false)]
        public Image Image
        {
            get { return ElteLix.Administrator.Resources.DiagramImages.Device; }
        }

        public void OnDrawForeground(Graphics graphics, DiagramElement diagramElement)
        {
        }

        public Size CalculateSize(DiagramElement diagramElement)
        {
            return new Size(90, 75);
        }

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

        /// <summary>
        /// The device of a controlled device, made as the device list makes it (Populate) and named as it names it
        /// (SyncDevices): the print migration assistant's devices.
        /// </summary>
        public static Device Of(ControlledDevice controlledDevice)
        {
            Device device = DeviceMgr.GetInstance().GetNullDevice();
            device.ControlledDevice = controlledDevice;
            device.DataRow[Queues.Queue.ColumnName.id] = controlledDevice.Id;
            device.DataRow[Queues.Queue.ColumnName.name] = controlledDevice.Name;
            return device;
        }
    }
}
