using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews.JobCostMethods;
using ElteLix.Administrator.ContextViews.PrinterDevices;
using ElteLix.Administrator.ContextViews.PrinterTypes;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.Roles;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Devices
{
    /// <summary>
    /// The console's cached list (BindingListCache) of one kind of data object, limited to a management zone when one is given.
    /// </summary>
    internal class DataObjectMgr<T> : IEnumerable<T> where T : DataObject
    {
        private readonly ManagementZone zone;

        public DataObjectMgr(ManagementZone zone)
        {
            this.zone = zone;
        }

        public void Load(string whereFilter)
        {
            BindingListCache.Cache.Populate(typeof(T), true, whereFilter);
        }

        public T Find(int id)
        {
            return this.FirstOrDefault(o => o.Id == id);
        }

        public T FindInRangeString(object id)
        {
            return id == null ? null : this.FirstOrDefault(o => o.Id.ToString() == id.ToString());
        }

        public void Remove(Predicate<T> match)
        {
            var list = BindingListCache.Cache.Populate<T>();
            foreach (T item in list.Where(o => match(o)).ToList())
            {
                list.Remove(item);
            }
        }

        /// <summary>The table the cached objects' rows belong to (null while none is cached).</summary>
        protected DataTable Table
        {
            get { return BindingListCache.Cache.Populate<T>().Select(o => o.DataRow.Table).FirstOrDefault(); }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return BindingListCache.Cache.Populate<T>().Where(o => zone == null || o.ManagementZone == zone).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    internal class DeviceMgr : DataObjectMgr<Device>
    {
        private DeviceMgr() : base(null) { }

        private static readonly DeviceMgr instance = new DeviceMgr();

        public static DeviceMgr GetInstance() { return instance; }

        /// <summary>The table the devices being listed are added to: the last one CloneTable made.</summary>
        public DataTable DeviceTable { get; private set; }

        /// <summary>A new empty table of the queue's columns, which becomes the DeviceTable.</summary>
        public DataTable CloneTable()
        {
            return DeviceTable = EmptyTable();
        }

        /// <summary>An empty table of the queue's columns, whose new rows have the null identifier as id.</summary>
        private static DataTable EmptyTable()
        {
            using (PSComDBClient dbClient = DB.GetClient())
            {
                DataTable table = JETWrapper.GetDevices(dbClient, 0).Clone();
                table.Columns[Queue.ColumnName.id].DefaultValue = ResourceCommon.nullIdentifier;
                return table;
            }
        }

        /// <summary>The prototype device (of the given kind) whose values a new row starts from: on the first print server, of the null printer type.</summary>
        public Device GetNullDevice(DeviceControlType deviceControl = DeviceControlType.EvritroControlled)
        {
            DataRow row = EmptyTable().NewRow();
            row[Queue.ColumnName.name] = Resources.ContextView_NullIdentifier;
            row[Queue.ColumnName.active] = true;
            row[Queue.ColumnName.server] = ServerMgr.GetInstance().Select(s => s.Id).FirstOrDefault();
            row[Queue.ColumnName.printer_type] = ResourceCommon.nullIdentifier;
            return new Device(deviceControl) { DataRow = row };
        }
    }

    internal class ControlledDeviceMgr : DataObjectMgr<ControlledDevice>
    {
        private ControlledDeviceMgr() : base(null) { }

        public static ControlledDeviceMgr GetInstance() { return new ControlledDeviceMgr(); }
    }

    internal class PrinterDeviceMgr : DataObjectMgr<PrinterDevice>
    {
        private PrinterDeviceMgr() : base(null) { }

        public static PrinterDeviceMgr GetInstance() { return new PrinterDeviceMgr(); }

        /// <summary>The queues of the given data type that a printer device stands behind.</summary>
        public DataTable GetPeripheralDeviceQueue(string queueDataType)
        {
            using (PSComDBClient dbClient = DB.GetClient())
            {
                DataTable table = dbClient.QueueLoadAll().Tables[0];
                foreach (DataRow row in table.Select(string.Format("{0} IS NULL OR {1} IS NULL OR {1} <> '{2}'", PrinterMapping.ColumnName.device, Queue.ColumnName.queue_datatype, queueDataType)))
                {
                    table.Rows.Remove(row);
                }
                return table;
            }
        }
    }

    internal class ServerMgr : DataObjectMgr<Server>
    {
        private ServerMgr(ManagementZone zone) : base(zone) { }

        public static ServerMgr GetInstance(ManagementZone zone = null) { return new ServerMgr(zone); }

        public DataTable ServerTable { get { return Table; } }
    }

    internal class PrinterTypeMgr : DataObjectMgr<PrinterType>
    {
        private PrinterTypeMgr(ManagementZone zone) : base(zone) { }

        public static PrinterTypeMgr GetInstance(ManagementZone zone = null) { return new PrinterTypeMgr(zone); }
    }

    internal class JobCostMethodMgr : DataObjectMgr<JobCostMethod>
    {
        private JobCostMethodMgr(ManagementZone zone) : base(zone) { }

        public static JobCostMethodMgr GetInstance(ManagementZone zone = null) { return new JobCostMethodMgr(zone); }
    }

    internal class ManagementZoneMgr : DataObjectMgr<ManagementZone>
    {
        private ManagementZoneMgr() : base(null) { }

        public static ManagementZoneMgr GetInstance() { return new ManagementZoneMgr(); }

        /// <summary>The zone of an object that belongs to none.</summary>
        public ManagementZone GetNullObject() { return Find(ResourceCommon.nullIdentifier); }
    }

    internal static class JETWrapper
    {
        /// <summary>The queue row of the given id.</summary>
        public static DataTable GetDevices(PSComDBClient dbClient, int id)
        {
            DataTable table = dbClient.QueueLoadAll().Tables[0];
            foreach (DataRow row in table.Select(string.Format("{0} <> {1}", Queue.ColumnName.id, id)))
            {
                table.Rows.Remove(row);
            }
            return table;
        }
    }

    internal static class ResourceCommon
    {
        /// <summary>The id of the null (group) object.</summary>
        public const int nullIdentifier = 0;

        /// <summary>The queue data type of a device that the console does not control (a cashier).</summary>
        public const string queueDataType = "Device";
    }

    internal static class PrinterMapping
    {
        public static class ColumnName
        {
            public const string device = "printer_device_id";
        }
    }

    internal static class ExecuteCommand
    {
        public static void ExecuteInsertUpdateDeleteCommand(Action command)
        {
            command();
        }
    }

    internal static class ManagedDeviceFunctions_ExtensionProperties
    {
        /// <summary>The functions of the controlled device behind the row; one the console does not control has none.</summary>
        public static ManagedDeviceFunctionType GetManagedDeviceFunctions(Device device)
        {
            return device.ControlledDevice == null ? ManagedDeviceFunctionType.Unmanaged : device.ControlledDevice.ManagedDeviceFunctions;
        }
    }

    /// <summary>A message for the administrator about a device.</summary>
    public class LogInformationEventArgs : EventArgs
    {
        public LogInformationEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}
