namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    using ElteLix.Administrator.ConfigurationAssistant;
    using ElteLix.Administrator.Controls.Wizard;
    using ElteLix.Administrator.Contexts;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.Devices;
    using ElteLix.Administrator.ContextViews.EvritroStations;
    using System.ComponentModel;
    using ElteLix.Administrator.ContextViews.PrintGroups;
    using ElteLix.Administrator.ContextViews.Servers;
    using ElteLix.Administrator.ContextViews.PrinterDrivers;
    using ElteLix.Administrator.ContextViews.Queues;

    /// <summary>
    /// Data object for holding the revelent details for configurating print devices on a print server.
    /// </summary>
    public partial class DataObjectDCA : WizardDataObject, IConfigurationRequirement
    {
        #region Public Fields

        public EventHandler ExistingReleaseStationUpdateHandler;
        #endregion

        #region Private Fields

        private string deviceName;

        private bool printChecked;

        private bool copyChecked;

        private string networkAddress;

        private int printEnvironment;

        private int printGroupOption;

        internal string printGroupName;

        internal string queueName;

        private string serverName;

        private string driverName;

        private string stationServerName;

        private string stationTypeName;

        private int stationOption;

        internal string releaseStationName;

        private string releaseStationNameNew;

        private string stationServerNameNew;

        private string printGroupNameNew;

        private BindingList<QueueObject> selectedQueues;

        private readonly Dictionary<string, object> options = new Dictionary<string, object>();

        /// <summary>
        /// The kind of queue the direct print page describes.
        /// </summary>
        internal string queueType;

        /// <summary>
        /// Whether the device is attached by USB rather than reached over the network.
        /// </summary>
        internal bool usbAttachedDevice;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DataObjectDCA"/> class.
        /// </summary>
        public DataObjectDCA()
        {
            this.printGroupNameNew = string.Empty;
            this.stationServerNameNew = string.Empty;
            this.releaseStationNameNew = string.Empty;
            this.releaseStationName = string.Empty;
            this.stationTypeName = string.Empty;
            this.stationServerName = string.Empty;
            this.driverName = string.Empty;
            this.serverName = string.Empty;
            this.queueName = string.Empty;
            this.networkAddress = string.Empty;
            this.deviceName = string.Empty;
            this.stationOption = 0;
            this.printGroupOption = 0;
            this.copyChecked = false;
            this.printChecked = true;
            this.ExistingReleaseStationUpdateHandler = null;

            BindingList<QueueObject> list = new BindingList<QueueObject>();
            this.selectedQueues = list;
            list.ListChanged += new ListChangedEventHandler(this.list_ListChanged);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a value kept for a new or an existing device under the given key.
        /// </summary>
        public object this[DataObjectOptions option, string key]
        {
            get
            {
                object value;
                return this.options.TryGetValue(option + key, out value) ? value : null;
            }

            set { this.options[option + key] = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the queue prints directly to the device.
        /// </summary>
        public bool isDirectPrint
        {
            get { return this.printEnvironment == 1; }
            set { this.printEnvironment = value ? 1 : 2; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a new print group is made.
        /// </summary>
        public bool useNewPrintGroup
        {
            get { return this.printGroupOption == 1; }
            set { this.printGroupOption = value ? 1 : 2; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether an existing print group is used.
        /// </summary>
        public bool useExistingPrintGroup
        {
            get { return this.printGroupOption == 2; }
            set { this.printGroupOption = value ? 2 : 1; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether an existing release station is used.
        /// </summary>
        public bool useExistingReleaseStation
        {
            get { return this.stationOption == 2; }
            set { this.stationOption = value ? 2 : 1; }
        }

        /// <summary>
        /// Gets or sets the device name.
        /// </summary>
        public string DeviceName
        {
            get { return this.deviceName; }
            set { this.deviceName = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether print is checked.
        /// </summary>
        public bool PrintChecked
        {
            get { return this.printChecked; }
            set { this.printChecked = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether copy is checked.
        /// </summary>
        public bool CopyChecked
        {
            get { return this.copyChecked; }
            set { this.copyChecked = value; }
        }

        /// <summary>
        /// Gets or sets the network address.
        /// </summary>
        public string NetworkAddress
        {
            get { return this.networkAddress; }
            set { this.networkAddress = value; }
        }

        /// <summary>
        /// Gets the printing environment enum.
        /// </summary>
        public PrintingEnvironment PrintingEnvironmentType
        {
            get { return this.printEnvironment == 1 ? PrintingEnvironment.DirectPrinting : PrintingEnvironment.SecureReleaseHere; }
        }

        /// <summary>
        /// Gets the existing print group.
        /// </summary>
        public PrintGroup ExistingPrintGroup
        {
            get
            {
                if (this.printGroupOption == 1)
                {
                    return null;
                }

                return BindingListCache.Cache.Populate<PrintGroup>(false)
                        .FirstOrDefault(pg => pg.Name == this.printGroupName);
            }
        }

        /// <summary>
        /// Gets the selected devices.
        /// </summary>
        public List<DeviceObject> SelectedDevices
        {
            get
            {
                List<DeviceObject> devices = new List<DeviceObject>();

                foreach (object o in this[DataObjectDCA.DataObjectOptions.Existing, "_devices"] as List<object>)
                {
                    DeviceObject data = new DeviceObject();

                    if (o is ControlledDevice)
                    {
                        var device = o as ControlledDevice;
                        data.DeviceId = device.Id;
                        data.Name = device.Name;
                        data.DeviceType= device.DeviceType.ToString();
                        data.DeviceFunctionType = device.FunctionType.Value;
                        data.NetworkAddress = device.NetworkAddress.ToString();
                        data.DeviceKernelType = device.KernelType.Value;

                        devices.Add(data);
                    }
                    else if (o is ControlledExternalDevice)
                    {
                        var device = o as ControlledExternalDevice;
                        data.DeviceId = device.Id;
                        data.Name = device.Name;
                        data.DeviceType = DeviceType.StandardUSB.ToString();
                        data.DeviceFunctionType = ManagedDeviceFunctionType.PrintCopyScan;
                        data.NetworkAddress = device.NetworkAddress.ToString();
                        data.DeviceKernelType = device.KernelType.Value;

                        devices.Add(data);
                    }
                }

                return devices;
            }
        }

        /// <summary>
        /// Gets or sets selected queue names.
        /// </summary>
        public IList<ElteLix.Administrator.ConfigurationAssistant.QueueObject> SelectedQueues
        {
            get { return this.selectedQueues; }
            set
            {
                this.selectedQueues = new BindingList<QueueObject>(value);
                this.selectedQueues.ListChanged += new ListChangedEventHandler(this.list_ListChanged);
            }
        }

        /// <summary>
        /// gets the XML terminal.
        /// </summary>
        public XmlTerminalType XmlTerminalType
        {
            get { return ReleaseStation.GetDefaultXmlTerminalType(this.StationTypeName); }
        }

        /// <summary>
        /// Gets the device XML Terminal dictionary
        /// </summary>
        public Dictionary<DeviceObject, XmlTerminalType> DeviceReleaseStations
        {
            get
            {
                Dictionary<DeviceObject, XmlTerminalType> releaseStations = new Dictionary<DeviceObject, XmlTerminalType>();

                foreach (object o in this[DataObjectDCA.DataObjectOptions.Existing, "_devices"] as List<object>)
                {
                    var device = o as ControlledDevice;
                    if (device == null)
                    {
                        continue;
                    }

                    var data = new DeviceObject();
                    data.Name = device.Name;
                    data.DeviceKernelType = device.KernelType.Value;

                    releaseStations.Add(data, (XmlTerminalType)this[DataObjectDCA.DataObjectOptions.Existing, "stationTypeName" + device.Name]);
                }

                return releaseStations;
            }
        }

        /// <summary>
        /// Gets the release station server.
        /// </summary>
        public Server ReleaseStationServer
        {
            get
            {
                if (this.stationOption == 1)
                {
                    return null;
                }

                return BindingListCache.Cache.Populate<Server>(false)
                        .FirstOrDefault(s => s.Name == this.stationServerName);
            }
        }

        /// <summary>
        /// Gets the existing release station.
        /// </summary>
        public ReleaseStation ExistingReleaseStation
        {
            get
            {
                return BindingListCache.Cache.Populate<ReleaseStation>(false)
                        .FirstOrDefault(rs => rs.Name == this.releaseStationName);
            }
        }

        /// <summary>
        /// Gets or sets the option for print environment.
        /// </summary>
        public int PrintEnvironment
        {
            get { return this.printEnvironment; }
            set { this.printEnvironment = value; }
        }

        /// <summary>
        /// Gets or sets the option for print group.
        /// </summary>
        public int PrintGroupOption
        {
            get { return this.printGroupOption; }
            set { this.printGroupOption = value; }
        }

        /// <summary>
        /// Gets or sets the print group name.
        /// </summary>
        public string PrintGroupName
        {
            get { return this.printGroupName; }
            set { this.printGroupName = value; }
        }

        /// <summary>
        /// Gets or sets print group name new.
        /// </summary>
        public string PrintGroupNameNew
        {
            get { return this.printGroupNameNew; }
            set { this.printGroupNameNew = value; }
        }

        /// <summary>
        /// Gets or sets the queue name.
        /// </summary>
        public string QueueName
        {
            get { return this.queueName; }
            set { this.queueName = value; }
        }

        /// <summary>
        /// Gets or sets the server name name.
        /// </summary>
        public string ServerName
        {
            get { return this.serverName; }
            set { this.serverName = value; }
        }

        /// <summary>
        /// Gets or sets the driver name.
        /// </summary>
        public string DriverName
        {
            get { return this.driverName; }
            set { this.driverName = value; }
        }

        /// <summary>
        /// Gets or sets the station server name.
        /// </summary>
        public string StationServerName
        {
            get { return this.stationServerName; }
            set { this.stationServerName = value; }
        }

        /// <summary>
        /// Gets or sets the new station server name.
        /// </summary>
        public string StationServerNameNew
        {
            get { return this.stationServerNameNew; }
            set { this.stationServerNameNew = value; }
        }

        /// <summary>
        /// Gets or sets the station XML terminal type name.
        /// </summary>
        public string StationTypeName
        {
            get { return this.stationTypeName; }
            set { this.stationTypeName = value; }
        }

        /// <summary>
        /// Gets or sets the release station option.
        /// </summary>
        public int StationOption
        {
            get { return this.stationOption; }
            set { this.stationOption = value; }
        }

        /// <summary>
        /// Gets or sets the name of the releast station
        /// </summary>
        public string ReleaseStationName
        {
            get { return this.releaseStationName; }
            set { this.releaseStationName = value; }
        }

        /// <summary>
        /// Gets or sets the releast station name.
        /// </summary>
        public string ReleaseStationNameNew
        {
            get { return this.releaseStationNameNew; }
            set { this.releaseStationNameNew = value; }
        }

        /// <summary>
        /// Gets the function type.
        /// </summary>
        public ManagedDeviceFunctionType DeviceFunctionType
        {
            get
            {
                if (this.PrintChecked && this.CopyChecked)
                {
                    return ManagedDeviceFunctionType.Both;
                }

                return this.PrintChecked ? ManagedDeviceFunctionType.Print : this.CopyChecked ? ManagedDeviceFunctionType.Copy : ManagedDeviceFunctionType.PrintCopyScan;
            }
        }

        /// <summary>
        /// Gets the print option
        /// </summary>
        public PrintOptionType PrintOption
        {
            get { return this.PrintChecked && this.CopyChecked ? PrintOptionType.PrintCopyScan : this.PrintChecked ? PrintOptionType.Print : this.CopyChecked ? PrintOptionType.Copy : PrintOptionType.None; }
        }
        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Handles the ListChanged event of the list control and updates the selected queues.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void list_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType != ListChangedType.ItemChanged)
            {
                return;
            }

            if (this.selectedQueues != null && e.NewIndex > -1 && this.selectedQueues.Count(q => q.IsSelected) == 0)
            {
                this.selectedQueues[e.NewIndex].IsSelected = true;
            }
        }

        /// <summary>
        /// Container for data object option labels.
        /// </summary>
        public enum DataObjectOptions : int
        {
            /// <summary>
            /// Not defined.
            /// </summary>
            NotDefined = 0,

            /// <summary>
            /// Configuration for new device.
            /// </summary>
            New = 1,

            /// <summary>
            /// Configuration for existing device.
            /// </summary>
            Existing = 2
        }
        #endregion
    }
}
