using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Microsoft.ManagementConsole.Advanced;
using ElteLix.Administrator.ConfigurationAssistant;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.EvritroStations;
using ElteLix.Administrator.ContextViews.PrinterDevices;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.PrinterDrivers;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Library.ToString;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.PrintMigrationAssistant
{
    public partial class MigrationAssistant : Form
    {
        #region Private Fields

        private const int helpTopicId = 23000;

        #region Buttons


        #endregion

        #region Pages and Postings

        private IContainer components;
        private ConfigurationSetup configurationSetup;

        private Button cancelButton;
        private Button okButton;

        #endregion

        #endregion


        #region Constructors

        public MigrationAssistant()
        {
            InitializeComponent();
            okButton.BackColor = cancelButton.BackColor = ExtraColors.ControlBackground;
            ((ConfigurationAssistantDataObject)configurationSetup.DataObject).PropertyChanged += new PropertyChangedEventHandler(ConfigurationAssistantDataObject_PropertyChanged);
            configurationSetup.OnAssistantPopupOpened += new PropertySheet.OpenedEventHandler(configurationSetup_OnAssistantPopupOpended);
            configurationSetup.OnAssistantPopupClosed += new PropertySheet.OpenedEventHandler(configurationSetup_OnAssistantPopupClosed);
        }

        #endregion


        #region Private Methods

        private static void AddToCache(Object obj)
        {
            cacheByPrintGroup.Set(printGroupsFound.Count.ToString(), obj);
            printGroupsFound.Add(obj);
        }


        private static PrintGroup CreatePrintGroup(PSComDBClient dbClient, string printGroupName, PrintOptionType printOption, params ControlledDevice[] devices)
        {
            // Windows 2000 users do not like follow-me (they have things they want to print to a print queue that is protected with "release by login" from other servers) so when we create a secure release local station
            // we do not want its print group to have any other queues attached to it, even if there is an equivalent queue on another server.
            PrintGroup pg = PrintGroup.CreateByName(dbClient, MakeUniquePrintGroupName(printGroupName), "");
            pg.PrintOption = printOption;
            pg.Save();

            foreach (ControlledDevice cd in devices)
            {
                cd.Options.PrintGroup = pg;
                cd.Save();
            }
            return pg;
        }


        private static ControlledDevice CreateDeviceRecord(System.IO.StringWriter executionLog, PSComDBClient dbClient, string deviceName, PrinterDevice template)
        {
            // Create a Controlled Device. This will always have the ManagedDeviceFunctionType = ManagedDeviceFunctionType.Print
            executionLog.WriteLine("Creating device \"{0}\" network address \"{1}\"", deviceName, template.NetworkAddress);

            ControlledDevice cd = new ControlledDevice(dbClient);
            cd.Options.Location = template.Options.Location;
            cd.Options.Model = template.Options.Model;
            cd.Options.NetworkType = template.Options.NetworkType;
            cd.Options.OSType = template.Options.OSType;
            cd.Options.PerPage = template.Options.PerPage;
            cd.Options.WindowsVersion = template.Options.WindowsVersion;
            cd.Options.ContactName = template.Options.ContactName;
            cd.Options.ContactPhone = template.Options.ContactPhone;
            cd.Options.ContactEmail = template.Options.ContactEmail;

            cd.Name = MakeUniqueDeviceName(deviceName, cd);
            cd.ManagedDeviceFunction = ManagedDeviceFunctionType.Print;
            cd.NetworkAddress = template.NetworkAddress;
            cd.Save();         
            return cd;
        }

        private static ControlledDevice CreateDevice(PSComDBClient dbClient, string name, string networkAddress, ManagedDeviceFunctionType deviceFunction)
        {
            // Create a Controlled Device
            ControlledDevice controlledDevice = new ControlledDevice(dbClient);


            controlledDevice.Name = name;
            controlledDevice.ManagedDeviceFunction = deviceFunction;
            controlledDevice.NetworkAddress = networkAddress;
            controlledDevice.Save();

            return controlledDevice;

        }

        private static Queue CreateQueue(PSComDBClient dbClient, Server printServer, PrintGroup printGroup, PrinterDriver driver, string queueName, string queueDescription, bool createWindowsPrinter)
        {

            // Create a queue     
            Queue queue = printServer.CreateQueue(MakeUniqueQueueName(queueName, printServer.Name, null), queueDescription, printGroup, driver);

            queue.MakeWindowsPrinter = createWindowsPrinter;

            queue.Save();

            // populate the cache. We need to do this because the queue may not be populated in the queue view

            cacheByQueueName.Set(queue.Name, queue);


            return queue;
        }


        private static ReleaseStation CreateReleaseStation(System.IO.StringWriter executionLog, PSComDBClient dbClient, ControlledDevice controlledDevice, Server server, XmlTerminalType xmlTerminalType, string stationName, EvritroStationOperationTypes opTypes)
        {
            //Create device record release station

            executionLog.WriteLine("Creating {0} Station for device \"{1}\"", xmlTerminalType, controlledDevice.Name);
            ReleaseStation releaseStation = new ReleaseStation(dbClient, controlledDevice);
            releaseStation.Name = MakeUniqueReleaseStationName(stationName);
            releaseStation.Server = server;
            releaseStation.Options.XmlTerminalType = xmlTerminalType;
            releaseStation.SetOperationTypes(opTypes);
            releaseStation.Save();

            return releaseStation;
        }

        private static string MakeNameUnique(string baseName, string nameExtension, int count)
        {
            // if a name has an extension it can only be changed by adding a number before the extension
            String ret;
            if (string.IsNullOrEmpty(nameExtension))
                ret = string.Format("{0} {1:000}", baseName, count);
            else
                ret = string.Format("{0} {1:000}.{2}", baseName, count, nameExtension);

            return ret;
        }

        private static bool MatchingPrinterDevice(string Name, string printServer, PrinterDevice exclude)
        {
            bool foundDupe = false;
            foreach (ControlledDevice cd in cacheControlledDeviceByName.Values)
            {
                if (null != exclude && (cd.Name == exclude.Name))
                    continue;
                if (cd.Name.ToLower() == Name)
                {
                    foundDupe = true;
                    break;
                }
            }
            foreach (Queue q in cacheByQueueName.Values)
            {
                if (null != exclude && (q.Name == exclude.Name))
                    continue;
                if (q.Name.ToLower() == Name && string.Equals(q.Server.Name, printServer, StringComparison.OrdinalIgnoreCase))
                {
                    foundDupe = true;
                    break;
                }
            }
            return foundDupe;
        }


        #endregion
        #region Public Methods
        public static string MakeUniqueDeviceName(string proposed, ControlledDevice self)
        {
            string result = proposed;
            object existing;
            if (cacheControlledDeviceByName.TryGetValue(proposed.ToLower(), out existing))
            {
                int count = 1;
                while (cacheControlledDeviceByName.TryGetValue(string.Format("{0} {1:000}", proposed, count).ToLower(), out existing))
                    count++;
                result = string.Format("{0} {1:000}", proposed, count);
            }
            return result;
        }

        public static string MakeUniquePrintGroupName(string proposed)
        {
            string result = proposed;
            object existing;
            if (cacheByPrintGroup.TryGetValue(proposed.ToLower(), out existing))
            {
                int count = 1;
                while (cacheByPrintGroup.TryGetValue(string.Format("{0} {1:000}", proposed, count).ToLower(), out existing))
                    count++;
                result = string.Format("{0} {1:000}", proposed, count);
            }
            return result;
        }

        public static string MakeUniqueQueueName(string proposed, string printServer, PrinterDevice deviceToBePromoted)
        {
            string ext = "";
            string baseName = proposed;

            int dot = proposed.IndexOf('.');
            if (-1 != dot)
            {
                ext = proposed.Substring(dot + 1);
                baseName = proposed.Substring(0, dot);
            }
            if (MatchingPrinterDevice(proposed.ToLower(), printServer, deviceToBePromoted))
            {
                int count = 2;
                for (; ; )
                {
                    proposed = MakeNameUnique(baseName, ext, count);
                    // search for dupes in our pasted lists
                    bool foundDupe = MatchingPrinterDevice(proposed.ToLower(), printServer, deviceToBePromoted);

                    if (!foundDupe)
                        break;
                    count++;
                }
            }
            return proposed;
        }

        public static string MakeUniqueReleaseStationName(string deviceName)
        {
            string result = deviceName;

            foreach (ReleaseStation rs in cacheReleaseStationByName.Values)
            {
                string checkName = rs.Name;

                if (checkName.Length < result.Length)
                    continue;

                if (String.Compare(checkName, 0, result, 0, result.Length) == 0)
                {
                    result = string.Format("{0}_{1}", result, (checkName.Substring(result.Length)));
                }
            }
            return result;
        }

        #endregion

        #region Events


        private void ConfigurationAssistant_Click(object sender, EventArgs e)
        {
            BuildConfiguration();
        }

        private bool CanExecuteConfiguration(ConfigurationAssistantDataObject configuration)
        {
            bool enable = false;
            switch (configuration.PrintOption)
            {
                case PrintOptionType.SECURERELEASEHERE:
                    break;

                case PrintOptionType.SECURERELEASERELAY:
                    try
                    {
                        PrintPage printPage = configuration.Pages[1] as PrintPage;

                        // The Wincpd migration page needs to have a valid location and a list count that is non-zero
                        if (string.IsNullOrEmpty(printPage.ServerName.Text))
                            break;// location is null or empty     

                        if (string.IsNullOrEmpty(configuration.LocationName))
                            break; // no location name

                        bool foundOne = false;
                        foreach (DeviceObject d in configuration.SelectedDevices)
                        {
                            foundOne = true;
                            break;
                        }
                        if (!foundOne)
                            break;

                        enable = true;
                    }
                    finally
                    {
                    }
                    break;

                case PrintOptionType.NONE:
                    break;

                case PrintOptionType.DIRECT:
                    break;

                case PrintOptionType.ASSOCIATEDRELEASE:
                    break;

                default:
                    break;
            }
            return enable;
        }


        private void ConfigurationAssistantDataObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void configurationSetup_OnAssistantPopupOpended(object sender, EventArgs e)
        {
            // the popup's own OK and Cancel stand where the assistant's are
            okButton.Visible = cancelButton.Visible = false;
        }


        private void configurationSetup_OnAssistantPopupClosed(object sender, EventArgs e)
        {
            Close();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }


        /// <summary>
        /// Create a release station
        /// </summary>
        private static ReleaseStation CreateReleaseStation(
            IConfigurationRequirement configuration,
            DeviceObject deviceObject,
            ControlledDevice controlledDevice,
            PSComDBClient dbClient,
            System.IO.StringWriter executionLog)
        {
            if (null == configuration)
                return null;

            switch (configuration.PrintOption)
            {
                case PrintOptionType.SECURERELEASEHERE:
                case PrintOptionType.ASSOCIATEDRELEASE:
                // The object was in the view so it must have a release station
                // direct printing already has a release station on the local server
                // associated release already has a release station on the nominated server

                case PrintOptionType.NONE:
                // just create a release station so that it has a name

                case PrintOptionType.DIRECT:
                default:
                    XmlTerminalType terminalType = XmlTerminalType.WINCPD_ENV_TASKMON;
                    EvritroStationOperationTypes opTypes = EvritroStationOperationTypes.ALT | EvritroStationOperationTypes.PRINTRELEASE;
                    if (deviceObject.IsFollowMe)// any follow-me queue has the option of switching via the AppPanel
                        opTypes = EvritroStationOperationTypes.DEVELOPMENT | EvritroStationOperationTypes.ALT | EvritroStationOperationTypes.SWITCHPRINTING | EvritroStationOperationTypes.PRINTRELEASE;
                    return CreateReleaseStation(executionLog, dbClient, controlledDevice, configuration.ResourceServer, terminalType, deviceObject.Name, opTypes);

                case PrintOptionType.SECURERELEASERELAY:
                    executionLog.WriteLine("Print Group created by import for device \"{0}\". No release station was required.", deviceObject.Name);
                    // do not create a release station on the local server

                    // Though we create Print Groups for secure release relay and it will appear in the import log we do not create a print release station on the local server
                    return null;
            }
        }

        private static void UpdateReleaseStation(
            ReleaseStation releaseStation,
            IConfigurationRequirement configuration,
            DeviceObject deviceObject,
            ControlledDevice controlledDevice,
            PSComDBClient dbClient,
            System.IO.StringWriter executionLog)
        {
            if (null == releaseStation)
                return;

            switch (configuration.PrintOption)
            {
                case PrintOptionType.SECURERELEASEHERE:
                // The object was in the view so it must have a release station
                    return; // do not change the release options

                case PrintOptionType.ASSOCIATEDRELEASE:
                    // Associated release is the compatible version of secure release relay which relays jobs to a 4.6.0x server
                    // 4.6.0x servers expect secure release servers to be set to LOCK_DOC which will hold the job until the release query asks for it.
                    // LOCK_DOC does not support follow-me so we set the release station to LOCK_DOC
                    // By the end of 2008 (with secure release timeouts) 4.6.xx systems should have upgraded the SECURERELEASE named release station to a PHMON9 station
                    releaseStation.Options.XmlTerminalType = XmlTerminalType.LOCK_DOC;
                    releaseStation.SetOperationTypes(EvritroStationOperationTypes.AUDIT);
                    // We will also need to set secure release timeouts on the queue
                    releaseStation.Server.Options.JobTimeout = 60;
                    break;


                case PrintOptionType.SECURERELEASERELAY:
                    return; // secure release relays don't have release stations

                case PrintOptionType.NONE:
                case PrintOptionType.DIRECT:
                default:
                    return; // Direct queues do not have release stations
            }
        }


        // Create a print group, controlled device and release station
        private static void BuildSecureReleaseHereConfig(IConfigurationRequirement configuration, WaitDialog waitDialog, System.IO.StringWriter executionLog, List<Exception> failures)
        {
            // We call save for each object created so we need to have a database connection for each thread.
            waitDialog.Begin(delegate(object stateObject)
            {
                PSComDBClient dbClient = new PSComDBClient(instance.DatabaseName, instance.EdmDb.DatabaseConnection.SqlConnection as System.Data.SqlClient.SqlConnection);

                string printOption = null;
                try
                {
                    printOption = Enum.GetName(typeof(PrintOptionType), configuration.PrintOption);

                    PrintGroup printGroup = null;


                    // for each device that has been selected
                    foreach (DeviceObject deviceObject in configuration.SelectedDevices)
                    {
                        ControlledDevice controlledDevice = new ControlledDevice(dbClient);

                        // update controlled device from printer device options
                        printGroup = CreatePrintGroup(dbClient, deviceObject.ControlledDevice.Name + "_" + printOption, PrintOptionType.SECURERELEASEHERE);

                        controlledDevice.Options.CopyFrom(deviceObject.ControlledDevice.Options);
                        controlledDevice.Options.PrintGroup = printGroup;
                        controlledDevice.Name = MakeUniqueDeviceName(deviceObject.ControlledDevice.Name, controlledDevice);

                        controlledDevice.ManagedDeviceFunction = ManagedDeviceFunctionType.Print;
                        controlledDevice.NetworkAddress = deviceObject.NetworkAddress;

                        // save the controlled device and then link to management data
                        controlledDevice.Save();

                        // set the print group for the controlled device
                        controlledDevice.Options.PrintGroup = printGroup;
                        controlledDevice.Save();


                        executionLog.WriteLine("Created {0} Print Group \"{1}\"", printOption, printGroup.Name);
                        executionLog.WriteLine("Associated device \"{0}\" with Print Group \"{1}\"", controlledDevice.Name, printGroup.Name);

                        // first check to see if a release station already exists
                        ReleaseStation releaseStation = ReleaseStation.GetFromDeviceView(deviceObject.ControlledDevice.Id);

                        if (null != releaseStation)
                        {
                            // create this in the view if it doesn't already exist
                            ContextViews.ContextView.Evritro.SelectDeviceInView(deviceObject.ControlledDevice.Id, null);
                        }


                        releaseStation = CreateReleaseStation(configuration, deviceObject, controlledDevice, dbClient, executionLog);

                        // if we made a release station we need to configure it
                        UpdateReleaseStation(releaseStation, configuration, deviceObject, controlledDevice, dbClient, executionLog);


                        // add the release station to the evritro station pages
                        if (null != releaseStation)
                        {
                            lock (cacheReleaseStationByName) { cacheReleaseStationByName.Set(releaseStation.Name, releaseStation); }
                        }

                        // create the device in the view if it doesn't already exist
                        controlledDevice.Save();
                        ContextViews.ContextView.Evritro.SelectDeviceInView(controlledDevice.Id, null);
                        lock (cacheControlledDeviceByName) { cacheControlledDeviceByName.Set(controlledDevice.Name, controlledDevice); }
                    }
                }
                catch (Exception ee)
                {
                    failures.Add(ee);
                }
            });
        }


        private static void BuildDirectPrintingConfig(IConfigurationRequirement configuration, WaitDialog waitDialog, System.IO.StringWriter executionLog, List<Exception> failures)
        {
            // We call save for each object created so we need to have a database connection for each thread.
            waitDialog.Begin(delegate(object stateObject)
            {
                PSComDBClient dbClient = new PSComDBClient(instance.DatabaseName, instance.EdmDb.DatabaseConnection.SqlConnection as System.Data.SqlClient.SqlConnection);

                string printOption = null;
                try
                {
                    printOption = Enum.GetName(typeof(PrintOptionType), configuration.PrintOption);


                    // for each device that has been selected
                    foreach (DeviceObject deviceObject in configuration.SelectedDevices)
                    {
                        // Set up direct printing
                        ControlledDevice controlledDevice = new ControlledDevice(dbClient);

                        controlledDevice.Options.CopyFrom(deviceObject.ControlledDevice.Options);
                        controlledDevice.Name = MakeUniqueDeviceName(deviceObject.ControlledDevice.Name, controlledDevice);
                        controlledDevice.ManagedDeviceFunction = ManagedDeviceFunctionType.Print;
                        controlledDevice.NetworkAddress = deviceObject.NetworkAddress;

                        // save the controlled device and then link to management data
                        controlledDevice.Save();

                        // Make a direct printing queue
                        Queue directQueue = CreateQueue(dbClient, configuration.ResourceServer, null, configuration.QueueDriver, deviceObject.Name, "", configuration.CreateWindowsPrinters);
                        directQueue.Options.QueueUsageType = QueueUsageType.DIRECT;
                        directQueue.Save();
                        lock (cacheByQueueName) { cacheByQueueName.Set(directQueue.Name, directQueue); }
                        executionLog.WriteLine("Created Direct Printing Queue %printer%\\{0}", directQueue.LongName);
                        ContextViews.ContextView.Evritro.SelectDeviceInView(controlledDevice.Id, null); // create these in the view
                    }
                }
                catch (Exception ee)
                {
                    failures.Add(ee);
                }
            });
        }

        private static void BuildNonePrintingConfig(IConfigurationRequirement configuration, WaitDialog waitDialog, System.IO.StringWriter executionLog, List<Exception> failures)
        {

            // We call save for each object created so we need to have a database connection for each thread.
            waitDialog.Begin(delegate(object stateObject)
            {
                PSComDBClient dbClient = new PSComDBClient(instance.DatabaseName, instance.EdmDb.DatabaseConnection.SqlConnection as System.Data.SqlClient.SqlConnection);

                string printOption = null;
                try
                {
                    printOption = Enum.GetName(typeof(PrintOptionType), configuration.PrintOption);

                    //Device name, Queue Name, Printgroup name

                    PrintGroup printGroup = null;

                    // for each device that has been selected
                    foreach (DeviceObject deviceObject in configuration.SelectedDevices)
                    {
                        // first check to see if a release station already exists
                        ReleaseStation releaseStation = ReleaseStation.GetFromDeviceView(deviceObject.ControlledDevice.Id);

                        ControlledDevice controlledDevice;

                        // create this in the view if it doesn't already exist
                        if (null != releaseStation)
                        {
                            controlledDevice = (ControlledDevice)ContextViews.ContextView.Evritro.SelectDeviceInView(deviceObject.ControlledDevice.Id, null);
                        }
                        else
                        {
                            // else create a new controlled device

                            // update controlled device from printer device options
                            controlledDevice = CreateDevice(dbClient, deviceObject.ControlledDevice.Name, deviceObject.NetworkAddress, ManagedDeviceFunctionType.Print);
                            controlledDevice.Options.CopyFrom(deviceObject.ControlledDevice.Options);
                            controlledDevice.Options.Location = deviceObject.ControlledDevice.Options.Location;
                            controlledDevice.Options.Model = deviceObject.ControlledDevice.Options.Model;
                            controlledDevice.Save();

                            ContextViews.ContextView.Evritro.SelectDeviceInView(controlledDevice.Id, null);
                        }

                        // Set up printing
                        switch (configuration.PrintOption)
                        {
                            case PrintOptionType.NONE:
                                // attach they controlled device to the printgroup of a release station we have just created
                                printGroup = CreatePrintGroup(dbClient, deviceObject.ControlledDevice.Name + " NONE", PrintOptionType.NONE, controlledDevice);
                                executionLog.WriteLine("Created {0} Print Group \"{1}\"", printOption, printGroup.Name);
                                executionLog.WriteLine("Associated device \"{0}\" with Print Group \"{1}\"", controlledDevice.Name, printGroup.Name);

                                // set the print group for the controlled device
                                controlledDevice.Options.PrintGroup = printGroup;
                                controlledDevice.Save();
                                break;
                        }


                        // add the release station to the evritro station pages
                        if (null != releaseStation)
                        {
                            lock (cacheReleaseStationByName) { cacheReleaseStationByName.Set(releaseStation.Name, releaseStation); }
                        }


                        // create the	device in the view if it doesn't already exist
                        lock (cacheControlledDeviceByName) { cacheControlledDeviceByName.Set(controlledDevice.Name, controlledDevice); }
                    }
                }
                catch (Exception ee)
                {
                    failures.Add(ee);
                }
            });
        }

        /// <summary>Makes the print group page's queues in its print group, each on its server (else the one configured) with its driver.</summary>
        private static void BuildPrintGroupQueues(IConfigurationRequirement configuration, WaitDialog waitDialog, System.IO.StringWriter executionLog, List<Exception> failures)
        {
            waitDialog.Begin(delegate(object stateObject)
            {
                PSComDBClient dbClient = new PSComDBClient(instance.DatabaseName, instance.EdmDb.DatabaseConnection.SqlConnection as System.Data.SqlClient.SqlConnection);
                try
                {
                    foreach (QueueObject queueObject in configuration.SelectedQueues ?? new QueueObject[0])
                    {
                        // a queue keeps its driver on its Windows printer
                        Queue queue = CreateQueue(dbClient, queueObject.Server ?? configuration.ResourceServer, configuration.ExistingPrintGroup, queueObject.Driver,
                            queueObject.Name, queueObject.Description, configuration.CreateWindowsPrinters || queueObject.Driver != null);
                        executionLog.WriteLine("Created Queue {0} in Print Group \"{1}\"", queue.LongName, configuration.ExistingPrintGroup.Name);
                    }
                    BindingListCache.Cache.Populate<PrinterDevice>(true); // the queues' printers, which the queues list reads their drivers from
                }
                catch (Exception ee)
                {
                    failures.Add(ee);
                }
            });
        }

        public void BuildConfiguration()
        {
            // get the configuration
            ConfigurationAssistantDataObject configuration = configurationSetup.DataObject as ConfigurationAssistantDataObject;

            // Set the Cursor to a WaitCursor
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                if (null != configuration)
                {
                    using (WaitDialog waitDialog = new WaitDialog(Text, "Building Configuration..."))
                    {
                        waitDialog.Begin(delegate(object stateObject)
                        {
                            using (System.IO.StringWriter executionLog = new System.IO.StringWriter())
                            {
                                List<Exception> failures = new List<Exception>(); // Child thread exceptions. We execute complex operations in child threads to prevent form freeze and then report errors in the completion cache

                                // Clear the cache
                                cacheByPrinterDevice.Clear("Config Assistant");
                                cacheByQueueName.Clear("Config Assistant");
                                cacheByPrintGroup.Clear("Config Assistant");
                                cacheControlledDeviceByName.Clear("Config Assistant");
                                cacheReleaseStationByName.Clear("Config Assistant");

                                // Clear the navigation
                                object nav = ((MMCMainView)MainView).SelectedListViewItem.ListView.Tag;
                                ((MMCMainView)MainView).ClearTreeNavigator();

                                switch (configuration.PrintOption)
                                {
                                    case PrintOptionType.SECURERELEASEHERE:
                                        // Create a print group, controlled device and release station
                                        BuildSecureReleaseHereConfig(configuration, waitDialog, executionLog, failures);
                                        break;
                                    case PrintOptionType.DIRECT:
                                        // Setup direct printing. This will create a queue, controlled device and release station
                                        BuildDirectPrintingConfig(configuration, waitDialog, executionLog, failures);
                                        break;
                                    case PrintOptionType.NONE:
                                        // Create a controlled device, print group and a release station if necessary.
                                        BuildNonePrintingConfig(configuration, waitDialog, executionLog, failures);
                                        break;
                                    default:
                                        break;
                                }
                                BuildPrintGroupQueues(configuration, waitDialog, executionLog, failures); // the print group page's queues

                                // Restore the captions
                                ((MMCMainView)MainView).SelectedListViewItemChanged(nav);

                                {
                                    // Create the log message
                                    StringBuilder logMessage = new StringBuilder();
                                    logMessage.Append(executionLog.ToString());


                                    if (logMessage.Length > 0)
                                    {
                                        logMessage.Append("The Print Migration Assistant has completed.");
                                        if (failures.Count == 0)
                                            MessageBox.Show("The Print Migration Assistant has completed.", Constant.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        else
                                        {
                                            logMessage.Append("\r\nErrors Found:");
                                            MessageBox.Show("There were errors migrating configuration", Constant.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }

                                        // report errors
                                        foreach (Exception ee in failures)
                                        {
                                            logMessage.Append("\r\n");
                                            logMessage.Append(ee.ToString());
                                        }
                                        // Log the message

                                        instance.ErrorLog.Append(
                                                    0,
                                                    DateTime.Now,
                                                    "Print Migration Assistant",
                                                    "\r\n" + logMessage.ToString()
                                                    );

                                        // Forms the log information

                                        BuildConfigurationPreviewControl uiniprintMigrationAssistantLog = new BuildConfigurationPreviewControl();
                                        {
                                            foreach (Exception ee in failures)
                                            {
                                                uiniprintMigrationAssistantLog.AddLogMessage(ee.ToString());
                                            }
                                            uiniprintMigrationAssistantLog.AddLogMessage(""); // leave 1 line for readability

                                            uiniprintMigrationAssistantLog.AddLogMessage(
                                                "The Print Migration Assistant completed at {0}.", DateTime.Now);

                                            uiniprintMigrationAssistantLog.AddLogMessage("");

                                            uiniprintMigrationAssistantLog.AddLogMessage("Operation Log:");
                                            uiniprintMigrationAssistantLog.AddLogMessage(logMessage.ToString());

                                            if (0 == failures.Count)
                                            {
                                                uiniprintMigrationAssistantLog.AddLogMessage("The remote systems were updated with the new information.");
                                            }

                                            DialogResult result = uiniprintMigrationAssistantLog.ShowDialogWindow(Instance.MainWindow);
                                        }
                                    }
                                }
                            }
                        }
                                           );
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("There were errors migrating configuration", Constant.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                instance.ErrorLog.Append(
                                                    0,
                                                    DateTime.Now,
                                                    "Print Migration Assistant",
                                                    ex.ToString());
            }
            finally
            {
                // Always restore the Cursor
                Cursor.Current = Cursors.Default;
            }
        }

        public static ContextViewMenuItem BuildContextViewMenuItem(IWin32Window parent, Action refreshAction, Func<bool> detectErrorAction)
        {
            return new ContextViewMenuItem(
                "Print Migration Assistant",
                "Migrate Print Configuration from 4.66 systems",
                "",
                "Generic",
                delegate(object sender, EventArgs e)
                {
                    Cursor.Current = Cursors.WaitCursor;

                    try
                    {
                        using (MigrationAssistant migrationAssistant = new MigrationAssistant())
                        {
                            File.Service service = (File.Service)EvritroRoot.SelectView(Constant.FILES_VIEW_NAME);
                            bool isServerRole = false;
                            if (null != service)
                            {
                                isServerRole = File.Service.Version.DetectVersion(service, null).GetFlag(File.Service.Version.Flags.Server);
                            }
                            migrationAssistant.configurationSetup.SetConfiguration((isServerRole ? Constant.CONFIGURATION_PAGES_SERVER_PRINT : Constant.CONFIGURATION_PAGES_PRINT),
                                                                                                instance.EdmDb.GetServers(QueueServerObject.COMPATIBLE_SERVER_SOFTWARE_CODE, ServerType.IDLE).FindAll(delegate(Server s)
                                                                                                {
                                                                                                    return (EvritroServices.Contains(s.Name));
                                                                                                })
                                                                                                );

                            DialogResult result = migrationAssistant.ShowDialogWindow(Instance.MainWindow);

                            if (result == DialogResult.OK)
                            {
                                refreshAction();
                            }
                        }
                        if (null != detectErrorAction && detectErrorAction())
                        {
                            File.Service service = (File.Service)EvritroRoot.SelectView(Constant.FILES_VIEW_NAME);
                            bool isServerRole = false;
                            if (null != service)
                            {
                                isServerRole = File.Service.Version.DetectVersion(service, null).GetFlag(File.Service.Version.Flags.Server);
                            }
                            // redisplay the window
                            MigrationAssistant tryAgain = new MigrationAssistant();
                            tryAgain.configurationSetup.SetConfiguration((isServerRole ? Constant.CONFIGURATION_PAGES_SERVER_PRINT : Constant.CONFIGURATION_PAGES_PRINT),
                                                                                                instance.EdmDb.GetServers(QueueServerObject.COMPATIBLE_SERVER_SOFTWARE_CODE, ServerType.IDLE).FindAll(delegate(Server s) { return (EvritroServices.Contains(s.Name)); })
                                                                                                );
                            tryAgain.ShowDialog();
                        }
                    }
                    finally
                    {
                        // Always restore the Cursor
                        Cursor.Current = Cursors.Default;
                    }
                }
                , false, ExtraColors.FormBackground, 40);
        }

        public static void BuildConfiguration(IConfigurationRequirement configuration, IWin32Window ownerWaitDlg)
        {
            // Set the Cursor to a WaitCursor
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                if (null != configuration)
                {
                    using (WaitDialog waitDialog = new WaitDialog(ownerWaitDlg as Form, AssetManagementUtils.Constants.MSG_BOX_CAPTION_MIGRATION_ASSISTANT, "Building Configuration..."))
                    {
                        waitDialog.Begin(delegate(object stateObject)
                        {
                            using (System.IO.StringWriter executionLog = new System.IO.StringWriter())
                            {
                                List<Exception> failures = new List<Exception>(); // Child thread exceptions. We execute complex operations in child threads to prevent form freeze and then report errors in the completion cache

                                // Clear the cache
                                cacheByPrinterDevice.Clear("Config Assistant");
                                cacheByQueueName.Clear("Config Assistant");
                                cacheByPrintGroup.Clear("Config Assistant");
                                cacheControlledDeviceByName.Clear("Config Assistant");
                                cacheReleaseStationByName.Clear("Config Assistant");

                                // Clear the navigation
                                object nav = ((MMCMainView)EvritroRoot.MainView).SelectedListViewItem.ListView.Tag;
                                ((MMCMainView)EvritroRoot.MainView).ClearTreeNavigator();

                                switch (configuration.PrintOption)
                                {
                                    case PrintOptionType.SECURERELEASEHERE:
                                        // Create a print group, controlled device and release station
                                        BuildSecureReleaseHereConfig(configuration, waitDialog, executionLog, failures);
                                        break;
                                    case PrintOptionType.DIRECT:
                                        // Setup direct printing. This will create a queue, controlled device and release station
                                        BuildDirectPrintingConfig(configuration, waitDialog, executionLog, failures);
                                        break;
                                    case PrintOptionType.NONE:
                                        // Create a controlled device, print group and a release station if necessary.
                                        BuildNonePrintingConfig(configuration, waitDialog, executionLog, failures);
                                        break;
                                    default:
                                        break;
                                }
                                BuildPrintGroupQueues(configuration, waitDialog, executionLog, failures); // the print group page's queues

                                // Restore the captions
                                ((MMCMainView)EvritroRoot.MainView).SelectedListViewItemChanged(nav);
                                {
                                    // Create the log message
                                    StringBuilder logMessage = new StringBuilder();
                                    logMessage.Append(executionLog.ToString());

                                    if (logMessage.Length > 0 || failures.Count > 0)
                                    {
                                        logMessage.Append("The Print Migration Assistant has completed.");
                                        if (failures.Count == 0)
                                            MessageBox.Show("The Print Migration Assistant has completed.", Constant.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        else
                                        {
                                            logMessage.Append("\r\nErrors Found:");
                                            MessageBox.Show("There were errors migrating configuration", Constant.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }

                                        // report errors
                                        foreach (Exception ee in failures)
                                        {
                                            logMessage.Append("\r\n");
                                            logMessage.Append(ee.ToString());
                                        }
                                        // Log the message

                                        instance.ErrorLog.Append(
                                                    0,
                                                    DateTime.Now,
                                                    "Print Migration Assistant",
                                                    "\r\n" + logMessage.ToString()
                                                    );

                                        // Forms the log information

                                        BuildConfigurationPreviewControl uiniprintMigrationAssistantLog = new BuildConfigurationPreviewControl();
                                        {
                                            foreach (Exception ee in failures)
                                            {
                                                uiniprintMigrationAssistantLog.AddLogMessage(ee.ToString());
                                            }
                                            uiniprintMigrationAssistantLog.AddLogMessage(""); // leave 1 line for readability

                                            uiniprintMigrationAssistantLog.AddLogMessage(
                                                "The Print Migration Assistant completed at {0}.", DateTime.Now);

                                            uiniprintMigrationAssistantLog.AddLogMessage("");

                                            uiniprintMigrationAssistantLog.AddLogMessage("Operation Log:");
                                            uiniprintMigrationAssistantLog.AddLogMessage(logMessage.ToString());

                                            if (0 == failures.Count)
                                            {
                                                uiniprintMigrationAssistantLog.AddLogMessage("The remote systems were updated with the new information.");
                                            }

                                            DialogResult result = uiniprintMigrationAssistantLog.ShowDialogWindow(Instance.MainWindow);
                                        }
                                    }
                                }
                            }
                        }
                                           );
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("There were errors migrating configuration", Constant.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                instance.ErrorLog.Append(
                                                    0,
                                                    DateTime.Now,
                                                    "Print Migration Assistant",
                                                    ex.ToString());
            }
            finally
            {
                // Always restore the Cursor
                Cursor.Current = Cursors.Default;
            }
        }

        private void MigrationAssistant_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelpObject(helpTopicId);
        }


        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.configurationSetup = new ConfigurationSetup(this.components);
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.configurationSetup.SuspendLayout();
            this.SuspendLayout();
            // 
            // configurationSetup
            // 
            this.configurationSetup.DataObject = null;
            this.configurationSetup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.configurationSetup.Location = new System.Drawing.Point(0, 0);
            this.configurationSetup.Size = new System.Drawing.Size(470, 400);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(384, 360);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(74, 26);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(296, 360);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(80, 26);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // MigrationAssistant
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(470, 400);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.configurationSetup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MigrationAssistant";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Migration Assistant";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.MigrationAssistant_HelpRequested);
            this.configurationSetup.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        
        #endregion
        #endregion

    }
}
