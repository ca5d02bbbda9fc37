/*
 * Read-only answers a setup wizard gathers to configure printing: the environment type, selected
 * devices and queues, a new or existing print group and release station, and the release station's
 * server and terminal type.
 */
namespace ElteLix.Administrator.ConfigurationAssistant
{
    using ElteLix.Administrator.ContextViews.Devices;
    using ElteLix.Administrator.ContextViews.EvritroStations;
    using ElteLix.Administrator.ContextViews.PrintGroups;
    using ElteLix.Administrator.ContextViews.Servers;
    using System.Collections.Generic;

    public partial interface IConfigurationRequirement
    {
        /// <summary>
        /// Holds a terminal type for each device, separate from the single XmlTerminalType below.
        /// </summary>
        Dictionary<DeviceObject, XmlTerminalType> DeviceReleaseStations { get; }

        ElteLix.Administrator.ContextViews.PrintGroups.PrintGroup ExistingPrintGroup { get; }

        ReleaseStation ExistingReleaseStation { get; }

        ManagedDeviceFunctionType DeviceFunctionType { get; }

        string PrintGroupName { get; }

        PrintingEnvironment PrintingEnvironmentType { get; }

        string ReleaseStationName { get; }

        Server ReleaseStationServer { get; }

        List<DeviceObject> SelectedDevices { get; }

        IList<QueueObject> SelectedQueues { get; }

        XmlTerminalType XmlTerminalType { get; }
    }
}
