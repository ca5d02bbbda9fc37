/*
 * Wraps one row of the device (queue) table as an administrator data object and ties it to either
 * a controlled device or a Windows printer device. The DeviceControl value decides which of the
 * two DeviceObject, Driver and the property grid use, and the ControlledDevice and
 * UncontrolledDevice setters set it. Most properties read and write columns of the shared DataRow,
 * calling SetValidationDescriptor or ValidateProperty first. Refresh, Update and Delete move that
 * row to and from the database through the client passed in. The static Populate and SyncDevices
 * add, update and remove Device rows in DeviceMgr's device table, each new row starting from the
 * null-device defaults that the instance Populate writes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing.Design;
using System.Linq;

using ElteLix.Administrator.ContextViews.JobCostMethods;
using ElteLix.Administrator.ContextViews.PrinterDevices;
using ElteLix.Administrator.ContextViews.PrinterDrivers;
using ElteLix.Administrator.ContextViews.PrinterTypes;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.Roles;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.Utilities;
using ElteLix.Communications.Extensions;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Devices
{
    [ResourceDefinition(ReferenceType = "Context:Devices")]
	[RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
	public partial class Device : DataObject, IDatabaseRefreshAction, IDatabaseUpdateAction, IDatabaseDeleteAction, IFindObjectWithDataRow, IListBoxItem, ICreateDataObject, IGroupRowObject
	{
        /// <summary>
        /// Shared instances that carry only a control type, both built through the constructor that
        /// hands a null row to the base class.
        /// </summary>
        public static Device EvritroControlled = new Device(DeviceControlType.EvritroControlled);
        public static Device WindowsPrinterObject = new Device((DeviceControlType)99); // doesn't exist.

        /// <summary>
        /// Sets the control type after the row-less base construction. DeviceObject and Driver
        /// switch on this value until ControlledDevice or UncontrolledDevice is assigned, which
        /// overwrites it.
        /// </summary>
        public Device(DeviceControlType deviceControl)
            : this(null)
        {
            this.deviceControl = deviceControl;
        }

        public Device()
            : this(null)
        {
        }

		/// <summary>
		/// Wraps an existing row; deviceControl keeps its default enum value until a device object
		/// is assigned or a derived type sets it.
		/// </summary>
		public Device(DataRow dataRow)
			: base(dataRow)
		{
		}

        /// <summary>
        /// Fills a fresh row with the values of the null device from DeviceMgr and then adopts that
        /// row as this object's DataRow. AddDevice calls it on each new device-table row so every
        /// added row starts from these defaults.
        /// </summary>
        public override void Populate(DataRow dataRow) 
        { 
            // Call the database procedure to get the default Information for this object.
            Device obj = DeviceMgr.GetInstance().GetNullDevice();

            // A null row cannot be filled, so it ends in an exception instead of a partly built
            // object.
            if (dataRow == null)
            {
                string msg = string.Format(Resources.NullDevice_IncorrectDataRowContents, "Populate");
                // Inside this block dataRow is null, so the first test already holds and the fixed
                // text replaces the resource message before the throw.
                if (dataRow == null || dataRow.Table.Columns.Contains(Queue.ColumnName.name) ||
                    dataRow.Table.Columns.Contains(Queue.ColumnName.server) ||
                    dataRow.Table.Columns.Contains(Queue.ColumnName.active))
                {
                    msg = "Programming Error";
                }
                throw new Exception(msg);
            }

            // Populate the DataRow
            dataRow[Queue.ColumnName.name] = obj.Name;
            dataRow[Queue.ColumnName.active] = obj.Active;
            dataRow[Queue.ColumnName.server] = obj.PrintServer.Id;
            dataRow[Queue.ColumnName.printer_type] = obj.PrinterType.Id;
            // Cost method, weight and hold period start empty rather than copied from the null
            // device; the JobCostMethod, Weight and HoldPeriod getters read DBNull back as null.
            dataRow[Queue.ColumnName.def_cost_rule_id] = DBNull.Value;
            dataRow[Queue.ColumnName.weight] = DBNull.Value;
            dataRow[Queue.ColumnName.hold_period] = DBNull.Value;

            // Assigned last, so the object takes the row only once it holds the defaults.
            this.DataRow = dataRow;
        }

		#region IDatabaseMethods 

		/// <summary>
		/// Reloads this device by its Id. A null table or any count other than exactly one row
		/// throws. With no row yet the object adopts the returned row itself; otherwise the seven
		/// columns below are copied into the existing row object, and columns such as id and
		/// visible keep their current values.
		/// </summary>
		public void Refresh(PSComDBClient dbClient)
        {
            DataTable table = JETWrapper.GetDevices(dbClient, Id);

            if (table == null || table.Rows.Count != 1)
            {
                throw new Exception(string.Format(Resources.Device_UnableToRefresh, Id));
            }

            if (DataRow == null)
            {
                DataRow = table.Rows[0];
            }
            else
            {
                // We are updating an existing row.
                DataRow[Queue.ColumnName.name] = table.Rows[0][Queue.ColumnName.name];
                DataRow[Queue.ColumnName.active] = table.Rows[0][Queue.ColumnName.active];
                DataRow[Queue.ColumnName.server] = table.Rows[0][Queue.ColumnName.server];
                DataRow[Queue.ColumnName.printer_type] = table.Rows[0][Queue.ColumnName.printer_type];
                DataRow[Queue.ColumnName.def_cost_rule_id] = table.Rows[0][Queue.ColumnName.def_cost_rule_id];
                DataRow[Queue.ColumnName.weight] = table.Rows[0][Queue.ColumnName.weight];
                DataRow[Queue.ColumnName.hold_period] = table.Rows[0][Queue.ColumnName.hold_period];
            }
        }

        /// <summary>
        /// Sends the current property values to UpdateQueue inside
        /// ExecuteInsertUpdateDeleteCommand. Print server and cost method go as null when unset,
        /// HoldPeriod and Weight pass their nullable values, Visible is sent back as read, and the
        /// last five arguments are always DBNull. PrinterType is read without a null check, so it
        /// must resolve to an object.
        /// </summary>
        public void Update(PSComDBClient dbClient)
        {
            ExecuteCommand.ExecuteInsertUpdateDeleteCommand(delegate
            {
                dbClient.UpdateQueue(Id
                                    ,Name
                                    ,PrintServer == null ? (int?)null : PrintServer.Id
                                    ,JobCostMethod == null ? (int?)null : JobCostMethod.Id
                                    ,HoldPeriod
                                    ,Weight
                                    ,PrinterType.Id
                                    ,Active
                                    ,Visible
                                    ,DBNull.Value
                                    ,DBNull.Value
                                    ,DBNull.Value
                                    ,DBNull.Value
                                    ,DBNull.Value);
            });
        }

        /// <summary>
        /// Deletes the queue by Id through the same command wrapper as Update; the local DataRow is
        /// left as it is.
        /// </summary>
        public void Delete(PSComDBClient dbClient)
        {
            ExecuteCommand.ExecuteInsertUpdateDeleteCommand(delegate
            {
                dbClient.DeleteQueue(Id);
            });
        }

		#endregion

		/// <summary>
		/// Reports the type of the attached ControlledDevice or PrinterDevice when DeviceObject
		/// returns one, and Device itself otherwise.
		/// </summary>
		public Type CreateDataObjectType { get { return (DeviceObject == null) ? GetType() : DeviceObject.GetType(); } }

        /// <summary>
        /// Passes straight through to the base; GroupRowObject assigns the null zone through this
        /// setter.
        /// </summary>
        public override ManagementZone ManagementZone
        {
            get { return base.ManagementZone; }
            set { base.ManagementZone = value; }
        }

        /// <summary>
        /// Both accessors register or validate the id column first, as the other row-backed
        /// properties do. The getter casts directly to int, so a DBNull id throws.
        /// </summary>
        [Browsable(false)] // since it means nothing to the Admin user
        public int Id
        {
            get
            {
                SetValidationDescriptor(Queue.ColumnName.id);
                return (int)DataRow[Queue.ColumnName.id];
            }
            set
            {
                ValidateProperty(Queue.ColumnName.id, value);
                DataRow[Queue.ColumnName.id] = value;
            }
        }

        /// <summary>
        /// Get/set the Queue Name.
        /// </summary>
        [DataObjectGridColumn]
        public string Name
        {
            // The direct string cast means a DBNull name throws InvalidCastException instead of
            // returning null.
            get
            {
                SetValidationDescriptor(Queue.ColumnName.name);
                return (string)DataRow[Queue.ColumnName.name];
            }
            set
            {
                ValidateProperty(Queue.ColumnName.name, value);
                DataRow[Queue.ColumnName.name] = value;
            }
        }

        /// <summary>
        /// Get/set the Print Server.
        /// </summary>
        [DataObjectGridColumn(FormatProvider = typeof(ListBoxItemTypeConverter<Server>))]
        public Server PrintServer
        {
            // Looks the server up by the server column in the ServerMgr of this device's
            // management zone. Unlike most properties, neither accessor calls the validation
            // helpers.
            get
            {
                return ServerMgr.GetInstance(ManagementZone).FindInRangeString((int)DataRow[Queue.ColumnName.server]);
            }
            set
            {
                // A null server is refused, so setting through this property always leaves a
                // server id in the row; GroupRowObject stores the group's server this way.
                if (value == null)
                {
                    throw new Exception(Resources.Device_PrintServerMustBeSet);
                }
                DataRow[Queue.ColumnName.server] = value.Id;
            }
        }

        /// <summary>
        /// Get/set the Printer Type
        /// </summary>
        [DataObjectGridColumn(HideByDefault = true, FormatProvider = typeof(ListBoxItemTypeConverter<PrinterType>))]
        public PrinterType PrinterType
        {
            get
            {
                // Printer types are looked up by their string id in the PrinterTypeMgr of the
                // device's zone.
                return PrinterTypeMgr.GetInstance(ManagementZone).FindInRangeString((string)DataRow[Queue.ColumnName.printer_type]);
            }
            set
            {
                // There is no null check, so assigning null throws when value.Id is read.
                DataRow[Queue.ColumnName.printer_type] = value.Id;
            }
        }

        /// <summary>
        /// Get/set the Active flag.
        /// </summary>
        [DataObjectGridColumn]
        public bool Active
        {
            get 
            {
                SetValidationDescriptor(Queue.ColumnName.active);
                // Convert.ToBoolean accepts a stored bool or a number, so 0 reads as false and 1
                // as true.
                return Convert.ToBoolean(DataRow[Queue.ColumnName.active]);
            }
            set
            {
                ValidateProperty(Queue.ColumnName.active, value);
                DataRow[Queue.ColumnName.active] = value;
            }
        }

        /// <summary>
        /// Get/set the device weight. This is a nullable type.
        /// </summary>
        [DataObjectGridColumn(HideByDefault = true)]
        public int? Weight
        {
            get
            {
                SetValidationDescriptor(Queue.ColumnName.weight);
                // DBNull maps to null; any other stored value must be a boxed int for the cast to
                // succeed.
                return (DataRow[Queue.ColumnName.weight] == DBNull.Value) ? null : (int?)DataRow[Queue.ColumnName.weight];
            }
            set
            {
                ValidateProperty(Queue.ColumnName.weight, value);
                DataRow[Queue.ColumnName.weight] = value;
            }
        }

        /// <summary>
        /// Get/set the hold period. This is a nullable type.
        /// </summary>
        [DataObjectGridColumn(HideByDefault = true)]
        public int? HoldPeriod
        {
            get
            {
                SetValidationDescriptor(Queue.ColumnName.hold_period);
                // Same DBNull-to-null mapping as Weight, over the hold_period column.
                return (DataRow[Queue.ColumnName.hold_period] == DBNull.Value) ? null : (int?)DataRow[Queue.ColumnName.hold_period];
            }
            set
            {
                ValidateProperty(Queue.ColumnName.hold_period, value);
                DataRow[Queue.ColumnName.hold_period] = value;
            }
        }

        /// <summary>
        /// Get/set the job cost method.
        /// </summary>
        [DataObjectGridColumn(HideByDefault = true, FormatProvider = typeof(NullListBoxItemTypeConverter<JobCostMethod>))]
        public JobCostMethod JobCostMethod
        {
            get
            {
                SetValidationDescriptor(Queue.ColumnName.def_cost_rule_id);
                // A DBNull cost rule passes null to FindInRangeString; otherwise the id is passed
                // in its string form, so a stored 7 is looked up as "7".
                return JobCostMethodMgr.GetInstance(ManagementZone).FindInRangeString((DataRow[Queue.ColumnName.def_cost_rule_id] == DBNull.Value) ? null : DataRow[Queue.ColumnName.def_cost_rule_id].ToString());
            }
            set
            {
                ValidateProperty(Queue.ColumnName.def_cost_rule_id, value);
                // Clearing the method stores DBNull, the same empty marker that Populate writes
                // and the getter tests for.
                DataRow[Queue.ColumnName.def_cost_rule_id] = (value == null) ? (object)DBNull.Value : value.Id;
            }
        }

        /// <summary>
        /// Maintained for a time during snmp/uniprint transition
        /// </summary>
        [Browsable(false)]
        [DataObjectGridColumn(GroupByOrder = 1, FormatProvider = typeof(EnumValueFormatter), Alignment=DataObjectGridColumnAlignment.Near)]
        [MergableProperty(false)]
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [SRCategory("ControlledDevice.Category.General")]
        public DeviceControlType DeviceControl
        {
            // Backed by deviceControl, which the ControlledDevice and UncontrolledDevice setters
            // also change. Outside this class, only derived types can set it directly.
            get { return deviceControl; }
            protected set { deviceControl = value; }
        }

        [MergableProperty(false)]
        [TypeConverter(typeof(FlagsEnumConverter))]
        [DataObjectGridColumn(FormatProvider = typeof(EnumValueFormatter), Alignment = DataObjectGridColumnAlignment.Near)]
        [SRCategory("ControlledDevice.Category.General")]
        public ManagedDeviceFunctionType ManagedDeviceFunctions
        {
            get
            {
                // Computed from this device by an extension helper on every read; there is no
                // setter and no column behind it.
                return ManagedDeviceFunctions_ExtensionProperties.GetManagedDeviceFunctions(this);
            }
        }
        
        [DataObjectGridColumn(HideByDefault = true)]
        public string Make
        {
            get
            {
                // Make and Model index this device's own row with ControlledDevice's column names,
                // so the row's table must have those columns or the indexer throws.
                SetValidationDescriptor(ControlledDevice.ColumnName.make);
                return (string)DataRow[ControlledDevice.ColumnName.make];
            }
            set
            {
                ValidateProperty(ControlledDevice.ColumnName.make, value);
                DataRow[ControlledDevice.ColumnName.make] = value;
            }
        }

        [DataObjectGridColumn(HideByDefault = true)]
        public string Model
        {
            get
            {
                SetValidationDescriptor(ControlledDevice.ColumnName.model);
                return (string)DataRow[ControlledDevice.ColumnName.model];
            }
            set
            {
                ValidateProperty(ControlledDevice.ColumnName.model, value);
                DataRow[ControlledDevice.ColumnName.model] = value;
            }
        }

        /// <summary>
        /// Feeds both list boxes and ToString, so lists and the grid show the queue name.
        /// </summary>
        public string ListBoxDisplayName
        {
            get { return Name; }
        }

        public override string ToString()
        {
            return ListBoxDisplayName;
        }

        /// <summary>
        /// Chooses the backing object by control type: the controlled device, the printer device,
        /// or null for any other type. The setter routes by runtime type; any other object,
        /// including null, is ignored, so this setter never clears a device.
        /// </summary>
        [Browsable(false)]
        public DataObject DeviceObject
        {
            get
            {
                if (DeviceControl == DeviceControlType.EvritroControlled)
                {
                    return ControlledDevice;
                }
                else if (DeviceControl == DeviceControlType.WindowsPrinterObject)
                {
                    return UncontrolledDevice;
                }
                return null;
            }
            set
            {
                if (value is ControlledDevice)
                {
                    ControlledDevice = value as ControlledDevice;
                    return;
                }

                if (value is PrinterDevice)
                {
                    UncontrolledDevice = value as PrinterDevice;
                    return;
                }
            }
        }

        /// <summary>
        /// Only controlled devices have a driver here. A Windows printer gives null and any other
        /// control type throws. For EvritroControlled, ControlledDevice must be set, because its
        /// DeviceDriver is read without a null check.
        /// </summary>
        [DataObjectGridColumn(FormatProvider = typeof(NullListBoxItemTypeConverter<PrinterDriver>))]
        [Browsable(false)]
        public PrinterDriver Driver
        {
            get
            {
                switch (DeviceControl)
                {
                    case DeviceControlType.EvritroControlled:
                        return ControlledDevice.DeviceDriver;
                    case DeviceControlType.WindowsPrinterObject:
                        return null;
                    default:
                        throw new Exception(string.Format("The DeviceControl {0} is currently not supported", DeviceControl));
                }
            }
        }

        /// <summary>
        /// The property grid is shown the attached device object rather than this wrapper, and gets
        /// null when none is attached.
        /// </summary>
        public override DataObject PropertyObject()
        {
            return DeviceObject;
        }

        public ControlledDevice ControlledDevice
        {
            get
            {
                return controlledDevice;
            }
            // Assigning a device also switches the control type, so DeviceObject and Driver follow
            // it. Assigning null keeps the current type. Neither setter clears the other field, so
            // the control type records which one was assigned last.
            private set
            {
                controlledDevice = value;
                if (value != null)
                {
                    deviceControl = DeviceControlType.EvritroControlled;
                }
            }
        }

        public PrinterDevice UncontrolledDevice
        {
            get
            {
                return uncontrolledDevice;
            }
            // Mirrors the ControlledDevice setter: a non-null printer device makes this a
            // WindowsPrinterObject device.
            private set
            {
                uncontrolledDevice = value;
                if (value != null)
                {
                    deviceControl = DeviceControlType.WindowsPrinterObject;
                }
            }
        }

        #region IGroupRowObject Members

        /// <summary>
        /// Plain get and set over nullDeviceObject with no side effects.
        /// </summary>
        public Device NullDevice
        {
            get
            {
                return nullDeviceObject;
            }
            set
            {
                nullDeviceObject = value;
            }
        }

        /// <summary>
        /// Read-only and cast directly to bool, so the visible column must hold a bool, not DBNull;
        /// Update sends this value back unchanged.
        /// </summary>
        public bool Visible
        {
            get 
            {
                return (bool)DataRow[Queue.ColumnName.visible];
            }
        }

        /// <summary>
        /// Builds the placeholder row shown for a print-server group. It fetches the null device of
        /// this device's control type and gives it the null name and id, the null management zone,
        /// and the group's server. groupObjectValue must be a Server because it is cast, and the
        /// control type must match one of the two cases below for a null device to be fetched.
        /// </summary>
        public DataObject GroupRowObject(object groupObjectValue)
        {
            Device nullDevice = null;

            switch (DeviceControl)
            {
                case DeviceControlType.EvritroControlled:
                    {
                        nullDevice = DeviceMgr.GetInstance().GetNullDevice(DeviceControlType.EvritroControlled);
                        break;
                    }
                case DeviceControlType.WindowsPrinterObject:
                    {
                        nullDevice = DeviceMgr.GetInstance().GetNullDevice(DeviceControlType.WindowsPrinterObject);
                        break;
                    }
                default:
                    break;
            }

            nullDevice.Name = Resources.ContextView_NullIdentifier;
            nullDevice.Id = ResourceCommon.nullIdentifier;

            // The placeholder gets the null management zone object, not this device's zone.
            nullDevice.ManagementZone = ManagementZoneMgr.GetInstance().GetNullObject();

            // Because this a the group object for a specific Print Server, we need
            // to record that in the Device object.
            nullDevice.PrintServer = (Server)groupObjectValue;

            return nullDevice;
        }

        /// <summary>
        /// Check to see if a group object is empty.
        /// </summary>
        /// <param name="groupObject">The group object in question.</param>
        /// <returns>True if the group object is empty, False otherwise.</returns>
        public bool IsGroupEmpty(object groupObject)
        {
            // Only the type is tested: any Device counts as non-empty, and null or any other
            // object counts as empty.
            Device groupDevice = groupObject as Device;
            if (groupDevice == null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        ///  Any object that implements IGroupRowObject should also supply this method.
        ///  The parent object being referenced may not be current in memory (parent table hasn't been loaded)
        ///  Get the existing table and match on a column that is shared between the parent and
        ///  this object (ManagementZone)
        /// </summary>
        public bool ParentHasErrorCondition()
        {
            // Returns true when this device's management zone differs from its print server's
            // zone. The server's zone comes from the resolved server object when there is one.
            // Otherwise, for a row attached to a table, it is read from the server table row with
            // the same id. A detached row, a server id with no matching row, or any exception
            // gives false.
            ManagementZone parentManagementZone = null;
            try
            {
                if (PrintServer != null)
                {
                    parentManagementZone = PrintServer.ManagementZone;
                }
                else  // again null PrintServer object is valid for rule definitons.
                    if (DataRow.RowState == DataRowState.Detached)
                    {
                        return false;
                    }
                    else
                    {
                        // The filter compares the id column with the quoted server value, for
                        // example "id = '12'", and only the first match is used.
                        DataRow row = ServerMgr.GetInstance().ServerTable.Select(String.Format("{0} = '{1}'", Server.ColumnName.id, DataRow[Queue.ColumnName.server])).FirstOrDefault();
                        if (row != null)
                        {
                            int zoneId = (int)row[Server.ColumnName.management_zone];
                            parentManagementZone = ManagementZoneMgr.GetInstance().Find(zoneId);
                        }
                        else
                        {
                            return false;
                        }
                    }

                if (ManagementZone != parentManagementZone)
                {
                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region Object Queries

        /// <summary>
        /// Populate the DataTable with all Device.
        /// </summary>
        /// <param name="dbClient">The database client.</param>
        /// <returns>A populated DataTable.</returns>
        public static DataTable Populate(PSComDBClient dbClient)
        {
            // Reads devices from two sources: each controlled device in ControlledDeviceMgr, and
            // each peripheral queue row whose device id resolves to a PrinterDevice. AddDevice
            // puts their rows into DeviceMgr's device table, while the value returned is the table
            // cloned at the start.
            DataTable table = DeviceMgr.GetInstance().CloneTable();

            // Get all queues
            var queues = from ControlledDevice cd in ControlledDeviceMgr.GetInstance() select new Device(DeviceControlType.EvritroControlled) { ControlledDevice = cd };
            // The query is deferred, so each Device is created as the loop reaches it; the
            // initializer's ControlledDevice setter sets the control type again.
            foreach (Device device in queues)
            {
                AddDevice(device);
            }

            // Get all the cashiers (these are DataParts and not Queues, so the P$Admin procedures must be explicitly called)
            DataTable cashiersTable = PrinterDeviceMgr.GetInstance().GetPeripheralDeviceQueue(ResourceCommon.queueDataType);

            //Populate devices (this are the same as the cashiers) but are not controlled by Evritro
            foreach (DataRow row in cashiersTable.Rows)
            {
                // Rows whose device id does not resolve to a PrinterDevice are skipped, so they
                // get no Device.
                PrinterDevice cashier = PrinterDeviceMgr.GetInstance().Find((int)row[PrinterMapping.ColumnName.device]);
                if (cashier != null)
                {
                    Device newDevice = new Device(DeviceControlType.WindowsPrinterObject);
                    newDevice.UncontrolledDevice = cashier; // This will set DeviceControl
                    AddDevice(newDevice);
                }
            }

            return table;
        }

        /// <summary>
        /// Creates a row from DeviceMgr's device table and fills it through the device's Populate,
        /// which assigns that row to the device's DataRow property before the copies below read it
        /// back.
        /// </summary>
        private static void AddDevice(DataObject dataObject)
        {
            DataRow row = DeviceMgr.GetInstance().DeviceTable.NewRow();

            ((Device)dataObject).Populate(row);

            // Get the prototypical DataRow to use when creating new user rows. This will
            // provide the proper default column values.
            DataRow dr = dataObject.DataRow;

            // First copy the prototypical DataRow, to ensure that default values are provided
            dr.ItemArray = row.ItemArray;

            // Then copy this DataRows values, which will override properties set on the
            // User(ie: Name, Description).
            row.ItemArray = dataObject.DataRow.ItemArray;

            // The row joins the table only after all values are set, so this path never adds a
            // half-filled row.
            row.Table.Rows.Add(row);
        }

        #endregion Object Queries

        #region Object Utilities

        /// <summary>
        /// Synchronize the list of Device contained in DeviceMgr (the
        /// Device not controlled by Evritro) with
        /// PrinterDeviceMgr.
        /// </summary>
        private static void SyncDevices(Type deviceType, IBindingList devices)
        {
            // Brings DeviceMgr's Devices in line with one device list after that list is reset. A
            // PrinterDevice type selects Windows printer devices, and any other type selects
            // controlled devices; Devices of the other control type are left alone. The list is
            // stored on its owning type and that manager reloads, then the handler for the other
            // list is removed and added again so it is attached only once. Devices whose device
            // left the list are removed, the rest are refreshed from their device, and each
            // unmatched entry gets a new Device.
            bool notEvritroControlled = deviceType.Equals(typeof(PrinterDevice));
            // Names the side this call leaves untouched: syncing printer devices keeps controlled
            // Devices, and the reverse.
            DeviceControlType otherDeviceControl = notEvritroControlled ? DeviceControlType.EvritroControlled : DeviceControlType.WindowsPrinterObject;
            if (notEvritroControlled)
            {
                PrinterDevice.DevicesList = devices;

                PrinterDeviceMgr.GetInstance().Load(null);

                ControlledDevice.ControlledDevicesList.ListChanged -= new ListChangedEventHandler(ControlledDevices_ListChanged);
                ControlledDevice.ControlledDevicesList.ListChanged += new ListChangedEventHandler(ControlledDevices_ListChanged);
            }
            else
            {
                ControlledDevice.ControlledDevicesList = devices;

                ControlledDeviceMgr.GetInstance().Load(null);

                PrinterDevice.DevicesList.ListChanged -= new ListChangedEventHandler(UncontrolledDevices_ListChanged);
                PrinterDevice.DevicesList.ListChanged += new ListChangedEventHandler(UncontrolledDevices_ListChanged);
            }

            // The devices are matched off on a copy, so the list set above keeps them all and raises no change.
            devices = new BindingList<object>(devices.Cast<object>().ToList());

            // First, remove all Device (but those of the other control type) that are no longer found among the Device
            {
                // This delegate cannot be converted into a LINQ statement s it would not refresh.
                Predicate<Device> removeFunc = delegate(Device rs)
                                                        {
                                                            // Picks the device object of the side being synced;
                                                            // Contains then looks for it in the copied list.
                                                            DataObject dataObject = (notEvritroControlled) ? rs.UncontrolledDevice : (DataObject)rs.ControlledDevice;
                                                            return (rs.DeviceControl != otherDeviceControl) && ((dataObject == null) || (!devices.Contains(dataObject)));
                                                        };

                // Devices of the other control type never match the predicate, so only this side's
                // Devices can be removed.
                DeviceMgr.GetInstance().Remove(removeFunc);
            }

            // Now update the rest of the Device of this control type (not newly created ones will be mapped to these)
            foreach (Device device in DeviceMgr.GetInstance())
            {
                // The other side's Devices are neither updated nor taken off the copy.
                if (device.DeviceControl == otherDeviceControl)
                {
                    continue;
                }

                if (notEvritroControlled)
                {
                    if (device.UncontrolledDevice == null)
                    {
                        device.UncontrolledDevice = (PrinterDevice)devices[0];
                    }
                    else
                    {
                        device.DataRow.BeginEdit();
                    }
                    // Printer devices supply only the server id and printer type; name and cost
                    // columns keep their current values.
                    device.DataRow[Queue.ColumnName.server] = device.UncontrolledDevice.ServerId;
                    device.DataRow[Queue.ColumnName.printer_type] = device.UncontrolledDevice.PrinterType.Id;
                }
                else
                {
                    if (device.ControlledDevice == null)
                    {
                        device.ControlledDevice = (ControlledDevice)devices[0];
                    }

                    device.DataRow.BeginEdit();
                    // Controlled devices also supply name, cost method and weight; a null weight
                    // is stored as DBNull.
                    device.DataRow[Queue.ColumnName.name] = device.ControlledDevice.Name;
                    device.DataRow[Queue.ColumnName.server] = device.ControlledDevice.ControllingPrintServer.Id;
                    device.DataRow[Queue.ColumnName.printer_type] = device.ControlledDevice.PrinterType.Id;
                    device.DataRow[Queue.ColumnName.def_cost_rule_id] = device.ControlledDevice.JobCostMethod.Id;
                    device.DataRow[Queue.ColumnName.weight] = device.ControlledDevice.Weight == null ? DBNull.Value : (object)device.ControlledDevice.Weight;
                }
                // Every Device kept for this side is marked active.
                device.DataRow[Queue.ColumnName.active] = true;

                // Commits the row changes before the device is taken off the copy.
                device.DataRow.EndEdit();

                // Done with this Device device
                if (notEvritroControlled)
                {
                    // Removing matched devices from the copy leaves only entries with no Device
                    // yet for the loop below.
                    devices.Remove(device.UncontrolledDevice);
                }
                else
                {
                    devices.Remove(device.ControlledDevice);
                }
            }

            // Now create a Device for every remaining unused Device.
            for (int i = 0; i < devices.Count; ++i)
            {
                // Each leftover entry gets a Device of this side, and setting its device object
                // sets the control type again before AddDevice builds its row.
                Device NewDevice = new Device(notEvritroControlled ? DeviceControlType.WindowsPrinterObject : DeviceControlType.EvritroControlled);
                if (notEvritroControlled)
                {
                    NewDevice.UncontrolledDevice = (PrinterDevice)devices[i];
                }
                else
                {
                    NewDevice.ControlledDevice = (ControlledDevice)devices[i];
                }

                // Populate creates a new row when '((Device)NewDevice).DataRow == null'.
                AddDevice(NewDevice);
            }
        }

        /// <summary>
        /// Raised when the controlled device list changes. Only Reset is expected, and a debug
        /// assert checks it. The handler resyncs from ControlledDevicesList, which also reloads
        /// ControlledDeviceMgr.
        /// </summary>
        private static void ControlledDevices_ListChanged(object sender, ListChangedEventArgs e)
        {
            Debug.Assert(e.ListChangedType == ListChangedType.Reset, "Programming Error: Only expected tie ListCHanged types is Reset.");

            SyncDevices(typeof(ControlledDevice), ControlledDevice.ControlledDevicesList);
        }

        /// <summary>
        /// Same as the controlled-list handler, but it resyncs from PrinterDevice.DevicesList.
        /// </summary>
        private static void UncontrolledDevices_ListChanged(object sender, ListChangedEventArgs e)
        {
            Debug.Assert(e.ListChangedType == ListChangedType.Reset, "Programming Error: Only expected tie ListCHanged types is Reset.");

            SyncDevices(typeof(PrinterDevice), PrinterDevice.DevicesList);
        }

        /// <summary>
        /// Get a function that uniquely identifies this object among its siblings. 
        /// </summary>
        /// <returns>A function that uniquely identifies this object among its siblings.</returns>
        public override Func<object, bool> UniqueObjectFunc()
        {
            // Captures this device, so the returned test matches any Device with the same control
            // type and id. Two EvritroControlled devices with id 5 match; a Windows printer device
            // with id 5 does not.
            Device testDevice = this;
            return o =>
            {
                Device rs = o as Device;
                return (rs != null) && (AreEquivalent(rs, testDevice));
            };
        }

        /// <summary>Two devices are one when they are the same kind and have the same id.</summary>
        private static bool AreEquivalent(Device a, Device b)
        {
            return a.DeviceControl == b.DeviceControl && a.Id == b.Id;
        }

        /// <summary>
        /// Create a function that will identify another object in a DataTable.  (This is
        /// used by ObjectBuilder objects to maintain client-side relationships between 
        /// object.
        /// </summary>
        /// <returns>A function that will identify another object in a DataTable.</returns>
        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            // First, we need the id of the local Device
            int deviceId = (int)DataRow[Queue.ColumnName.id];
            // The id is read once, when the function is made, so later changes to this row's id do
            // not change the match; each tested row must hold an int id.
            return dr => (deviceId == (int)dr[Queue.ColumnName.id]);
        }

        /// <summary>
        /// Unlike other PropertyDescriptorCollections, Device is allowed to return a different list based on the
        /// Attributes (ControlledDevice.Category.General)
        /// </summary>
        /// <param name="attributes">Category attribute to check</param>
        /// <returns>PropertyDescriptorCollection containing the appropriate properties.</returns>
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // When the general device category is requested, only ManagedDeviceFunctions is
            // exposed; other requests go to the base. If several category attributes are passed,
            // the last one decides, and with none the empty string is compared.
            string categoryStr = string.Empty;

            // Each datapart type has it's own category name to appear on the overview page.
            foreach (Attribute attribute in attributes)
            {
                if (attribute is CategoryAttribute)
                {
                    categoryStr = ((CategoryAttribute)attribute).Category;
                }
            }

            if (categoryStr == Resources.Device_Category_General)
            {
                // do not display any of the Datapart specific values
                return new PropertyDescriptorCollection(new PropertyDescriptor[]{
                                                                                  TypeDescriptor.GetProperties(this).Find("ManagedDeviceFunctions", true)
                                                                                 }
                                                       );
            }
            else
            {
                return base.GetProperties(attributes);
            }
        }

        #endregion

        public override InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
        {
            // find localized property name
            var pd = TypeDescriptor.GetProperties(GetType()).Find(propertyName, false);
            // propertyName must name a property of this type, because DisplayName is read before
            // the reason is checked.
            var localizedPropName = pd.DisplayName;

            // Reasons not listed give null; PendingChanges uses a message that does not include
            // the property name.
            switch (reason)
            {
                case InformationReason.PendingChanges:
                    {
                        return new InformationMessage(string.Format(Resources.Device_PendingChanges));
                    }
                case InformationReason.EditReadOnlyProperty:
                    {
                        return new InformationMessage(string.Format(Resources.DataObject_EditReadOnlyProperty, localizedPropName));
                    }
                case InformationReason.EditUnsupportedProperty:
                    {
                        return new InformationMessage(string.Format(Resources.DataObject_EditUnsupportedProperty, localizedPropName));
                    }
                default:
                    break;
            }

            return null;
        }

        #region Output-management overview

        /// <summary>The connection states a device shows in lists.</summary>
        public enum Status { Unknown, Online, Paused, Offline, Error }

        /// <summary>The connection state from the device's last online check.</summary>
        [Browsable(false)]
        public Status ConnectionStatus
        {
            get
            {
                // Only devices with a controlled device have an online state. The SNMP state maps
                // to Online or Offline, and anything else, including a Windows printer device, is
                // Unknown.
                if (ControlledDevice == null)
                    return Status.Unknown;
                switch (ControlledDevice.SnmpOnlineState)
                {
                    case OnlineState.Online: return Status.Online;
                    case OnlineState.Offline: return Status.Offline;
                    default: return Status.Unknown;
                }
            }
        }

        /// <summary>False once the overview has found the device's server inoperable.</summary>
        [Browsable(false)]
        public bool DeviceOperable { get; private set; } = true;

        /// <summary>
        /// DeviceOperable starts true and changes only through this method.
        /// </summary>
        public void UpdateDeviceOperability(bool operable)
        {
            DeviceOperable = operable;
        }

        [Browsable(false)]
        public bool ReleaseStationsExist
        {
            // True only for a controlled device with at least one release station; a null at
            // either step gives false.
            get { return ControlledDevice != null && ControlledDevice.ReleaseStations != null && ControlledDevice.ReleaseStations.Count > 0; }
        }

        /// <summary>Whether the overview draws the large marker on the device's terminal.</summary>
        [Browsable(false)]
        public bool LargeMarker { get; set; }

        [Browsable(false)]
        public string ServerGroupName
        {
            // Returns an empty string rather than null when no server resolves, so grouping by
            // server name always has a string.
            get { return PrintServer == null ? string.Empty : PrintServer.Name; }
        }

        [Browsable(false)]
        public Server Server
        {
            // Another name for PrintServer, doing the same lookup.
            get { return PrintServer; }
        }

        [Browsable(false)]
        public PrinterDevice Printer
        {
            // Another name for UncontrolledDevice; it is null unless a printer device was
            // assigned.
            get { return UncontrolledDevice; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// deviceControl is changed by the control-type constructor, the DeviceControl setter and
        /// both device-object setters.
        /// </summary>
        private DeviceControlType deviceControl;
        private ControlledDevice controlledDevice;
        private PrinterDevice uncontrolledDevice;
        private Device nullDeviceObject;

        #endregion
    }
}
