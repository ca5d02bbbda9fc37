namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using ElteLix.Administrator.ConfigurationAssistant;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.Devices;
    using ElteLix.Administrator.ContextViews.EvritroStations;
    using ElteLix.Administrator.ContextViews.JobCostMethods;
    using ElteLix.Administrator.ContextViews.Queues;
    using ElteLix.Administrator.ContextViews.PrintGroups;
    using ElteLix.Administrator.ContextViews.PrinterDevices;
    using ElteLix.Administrator.ContextViews.PrinterDrivers;
    using ElteLix.Administrator.ContextViews.Servers;
    using ElteLix.Administrator.ContextViews.UITypeEditors;
    using ElteLix.Uniprint.BaseComClient;

    /// <summary>
    /// Carries out what the device configuration assistant gathered: creates the queues, the new
    /// print group (unless the device prints directly or an existing group is used) through the
    /// console's own create object, then the new release station (unless an existing one is used),
    /// then the device joined to them, and refreshes the console's lists of them.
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

            // The queues of the queue page go into the existing print group, or into the new one below.
            // A device that prints directly has the one queue of the direct print page: its name, server and driver.
            IEnumerable<QueueObject> queueObjects = !this.dataObject.isDirectPrint ? this.dataObject.SelectedQueues : new[] { new QueueObject { Name = this.dataObject.QueueName,
                Server = BindingListCache.Cache.Populate<Server>(false).FirstOrDefault(s => s.Name == this.dataObject.ServerName),
                Driver = BindingListCache.Cache.Populate<PrinterDriver>(false).FirstOrDefault(d => d.ModelName == this.dataObject.DriverName || d.Server2008ModelName == this.dataObject.DriverName) } };
            List<IListBoxItem> queues = new List<IListBoxItem>();
            foreach (QueueObject queueObject in queueObjects)
            {
                Queue queue = new Queue { Name = queueObject.Name, QueueDescription = queueObject.Description, PrintGroup = this.dataObject.ExistingPrintGroup, RelatedPrinters = new List<IListBoxItem>(), PrintServer = queueObject.Server, PrintDevice = new WindowsQueueDevice(), Driver = queueObject.Driver };
                dbClient.ExecuteNonQuery("INSERT INTO Queue (name, description, server_id, print_group_id) VALUES (@p0, @p1, @p2, @p3)",
                    queue.Name, queue.QueueDescription ?? string.Empty, queue.PrintServer.Id, queue.PrintGroup == null ? 0 : queue.PrintGroup.Id);
                queue.Id = Convert.ToInt32(dbClient.ExecuteScalar("SELECT MAX(id) FROM Queue WHERE name = @p0", queue.Name));
                // The queue keeps its driver on its Windows printer (a queue device) on its print server, which its row names.
                ContextViews.PrintJobs.Utilities.GetPrintServerConnection(queue.PrintServer).CreatePrinter(PrinterDevice.Queue, queue.Name,
                    queue.Driver == null ? null : queue.Driver.Name, "LPT7", string.Empty, queue.QueueDescription);
                dbClient.ExecuteNonQuery("UPDATE Queue SET printer_device_id = (SELECT Id FROM PrinterDevice WHERE Name = @p0) WHERE id = @p1", queue.Name, queue.Id);
                queues.Add(queue);
            }
            BindingListCache.Cache.Populate<PrinterDevice>(true);
            BindingListCache.Cache.Populate<Queue>(true); // the servers' queues, which make them print servers

            if (!this.dataObject.isDirectPrint && this.dataObject.useNewPrintGroup)
            {
                PrintGroupCreate printGroup = new PrintGroupCreate();
                printGroup.Name = string.IsNullOrEmpty(this.dataObject.PrintGroupNameNew) ? this.dataObject.PrintGroupName : this.dataObject.PrintGroupNameNew;
                printGroup.JobCostMethod = JobCostMethodCollection.GetJobCostMethods(null).Find(jcm => jcm.EditedType);
                printGroup.RelatedQueues = queues;
                printGroup.BannerTemplate = new PrintGroup.TemplateText(string.Empty);
                printGroup.Create(dbClient);
                BindingListCache.Cache.Populate<PrintGroup>(true);
            }

            // A new release station is made as the print migration assistant makes one: its name, the print server and
            // the terminal type the details page chose (an EDI station's own create needs the EDI plug-in's document).
            if (!this.dataObject.useExistingReleaseStation)
            {
                ReleaseStation station = new ReleaseStation(dbClient, null);
                station.Name = string.IsNullOrEmpty(this.dataObject.ReleaseStationNameNew) ? this.dataObject.ReleaseStationName : this.dataObject.ReleaseStationNameNew;
                station.Server = BindingListCache.Cache.Populate<Server>(false).FirstOrDefault(s => s.Name == this.dataObject.StationServerName);
                station.Options.XmlTerminalType = this.dataObject.XmlTerminalType;
                station.Save();
                BindingListCache.Cache.Populate<ReleaseStation>(true);
            }

            // The device joins the print group and the release station, new or chosen.
            PrintGroup group = this.dataObject.isDirectPrint ? null : BindingListCache.Cache.Populate<PrintGroup>(false).FirstOrDefault(pg => pg.Name == this.dataObject.PrintGroupName);
            ReleaseStation releaseStation = BindingListCache.Cache.Populate<ReleaseStation>(false).FirstOrDefault(rs => rs.Name == this.dataObject.ReleaseStationName);
            ControlledDeviceCreate device = new ControlledDeviceCreate();
            device.ResetValues(); // the values a new device starts with, as the devices view's Insert gives them
            device.Name = this.dataObject.DeviceName;
            device.NetworkAddress = this.dataObject.NetworkAddress;
            device.ManagedDeviceFunctions = this.dataObject.DeviceFunctionType;
            device.JobAttributes = new List<IListBoxItem>();
            device.PrintGroups = new List<IListBoxItem>(new IListBoxItem[] { group }.Where(item => item != null));
            device.ReleaseStations = new List<IListBoxItem>(new IListBoxItem[] { releaseStation }.Where(item => item != null));
            device.Create(dbClient);
            BindingListCache.Cache.Populate<ControlledDevice>(true);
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
            MessageBox.Show(exception.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
