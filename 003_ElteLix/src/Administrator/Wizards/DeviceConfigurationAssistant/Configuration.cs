namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    using System;
    using System.Windows.Forms;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.Devices;
    using ElteLix.Administrator.ContextViews.EvritroStations;
    using ElteLix.Administrator.ContextViews.PrintGroups;
    using ElteLix.Uniprint.BaseComClient;

    /// <summary>
    /// Carries out what the device configuration assistant gathered: creates the device, then the new
    /// print group (unless the device prints directly or an existing group is used), then the new
    /// release station (unless an existing one is used), each through the console's own create
    /// objects, and refreshes the console's lists of them.
    /// </summary>
    internal class Configuration
    {
        private readonly DataObjectDCA dataObject;

        public Configuration(DataObjectDCA dataObject)
        {
            this.dataObject = dataObject;
        }

        public void Configure()
        {
            PSComDBClient dbClient = AdminGlobal.DBClient;

            ControlledDeviceCreate device = new ControlledDeviceCreate();
            device.Name = this.dataObject.DeviceName;
            device.NetworkAddress = this.dataObject.NetworkAddress;
            device.ManagedDeviceFunctions = this.dataObject.DeviceFunctionType;
            device.Create(dbClient);
            BindingListCache.Cache.Populate<ControlledDevice>(true);

            if (!this.dataObject.isDirectPrint && this.dataObject.useNewPrintGroup)
            {
                PrintGroupCreate printGroup = new PrintGroupCreate();
                printGroup.Name = string.IsNullOrEmpty(this.dataObject.PrintGroupNameNew) ? this.dataObject.PrintGroupName : this.dataObject.PrintGroupNameNew;
                printGroup.Create(dbClient);
                BindingListCache.Cache.Populate<PrintGroup>(true);
            }

            if (!this.dataObject.useExistingReleaseStation)
            {
                EDIEvritroStationCreate station = new EDIEvritroStationCreate();
                station.Name = string.IsNullOrEmpty(this.dataObject.ReleaseStationNameNew) ? this.dataObject.ReleaseStationName : this.dataObject.ReleaseStationNameNew;
                station.Create(dbClient);
                BindingListCache.Cache.Populate<ReleaseStation>(true);
            }
        }
    }

    /// <summary>
    /// Tells the user why the configuration could not be carried out.
    /// </summary>
    internal static class Validation
    {
        public static void ValidateException(Exception exception)
        {
            ErrorLogging.Log(exception.ToString(), true);
            MessageBoxHelper.ShowMessageBox(null, exception.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
