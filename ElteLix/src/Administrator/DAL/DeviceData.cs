namespace ElteLix.Administrator
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.Devices;
    using ElteLix.Administrator.ContextViews.Users;
    using ElteLix.Uniprint.BaseComClient;

    /// <summary>For whom a device's data is read or saved.</summary>
    public enum TickType
    {
        Operator
    }

    /// <summary>The things a device is joined to, each by its table &lt;name&gt;_to_station.</summary>
    public enum TableType
    {
        JobAttribute,
        Group,
        Term
    }

    /// <summary>How much of a user GetUserInfo reads.</summary>
    public enum ResultsType
    {
        SUBSET
    }

    /// <summary>Where GetUserInfo looks for a user.</summary>
    public enum DcmScope
    {
        GLOBAL
    }

    /// <summary>A device's state as the server's connectivity check found it.</summary>
    public class PrinterOnlineState
    {
        public int ControlledDeviceIdentifier { get; set; }

        public IFDRConfigurationClient5.PrinterStatus Status { get; set; }

        public string Address { get; set; }
    }

    /// <summary>A device's make and model as the server read them from it (empty when it could not).</summary>
    public class PrinterMakeModel
    {
        public int ControlledDeviceIdentifier { get; set; }

        public string Make { get; set; }

        public string Model { get; set; }
    }

    /// <summary>
    /// The values a join table holds for a device, read as text or as numbers.
    /// </summary>
    public class AssociatedValues : IEnumerable<string>, IEnumerable<int>
    {
        private readonly List<object> values;

        public AssociatedValues(IEnumerable<object> values)
        {
            this.values = values.ToList();
        }

        IEnumerator<string> IEnumerable<string>.GetEnumerator()
        {
            return values.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)).GetEnumerator();
        }

        IEnumerator<int> IEnumerable<int>.GetEnumerator()
        {
            return values.Select(v => Convert.ToInt32(v, CultureInfo.InvariantCulture)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return values.GetEnumerator();
        }
    }

    /// <summary>
    /// The database calls of the devices and of the users' sign-on: a device's joins (tables &lt;name&gt;_to_station,
    /// views &lt;type&gt;_of_station) and the data objects read by their id or name.
    /// </summary>
    public static class DeviceData
    {
        /// <summary>
        /// The values of the column of the device's rows in the join table.
        /// </summary>
        public static AssociatedValues GetAssociatedDataFromDB(this PSComDBClient dbClient, TickType tick, ControlledDevice device, string relation,
                                                               TableType table, string keyColumn, string valueColumn)
        {
            DataTable rows = dbClient.GetDataTable("SELECT " + valueColumn + " FROM " + table + "_to_station WHERE " + keyColumn + " = @p0", device.Id);
            return new AssociatedValues(rows.Rows.Cast<DataRow>().Select(row => row[0]));
        }

        /// <summary>
        /// The name of the thing of the type that the station is joined to, or null.
        /// </summary>
        public static string GetAssociatedDataFromDB(this PSComDBClient dbClient, TickType tick, Type type, int stationId)
        {
            object name = dbClient.ExecuteScalar("SELECT Name FROM " + type.Name + "_of_station WHERE Station_id = @p0", stationId);
            return name == null || name is DBNull ? null : (string)name;
        }

        /// <summary>
        /// The data object of the type with the id or name: the row its list holds, or, for a type without a list,
        /// a new one of the id (or name) read by its own Refresh.
        /// </summary>
        public static object GetDataFromDB(this PSComDBClient dbClient, TickType tick, Type type, string key)
        {
            var populate = type.GetMethod("Populate", new[] { typeof(PSComDBClient) });
            if (populate != null && populate.IsStatic)
            {
                DataTable table = (DataTable)populate.Invoke(null, new object[] { dbClient });
                DataRow row = table.Rows.Cast<DataRow>().FirstOrDefault(r =>
                    (table.Columns.Contains("Id") && Convert.ToString(r["Id"], CultureInfo.InvariantCulture) == key) ||
                    (table.Columns.Contains("Name") && Convert.ToString(r["Name"]) == key));
                return row == null ? null : Activator.CreateInstance(type, row);
            }
            object item = Activator.CreateInstance(type);
            int id;
            var property = int.TryParse(key, NumberStyles.Integer, CultureInfo.InvariantCulture, out id) ? type.GetProperty("Id") : type.GetProperty("Name");
            property.SetValue(item, property.PropertyType == typeof(string) ? (object)key : id, null);
            var refresh = item as IDatabaseRefreshAction;
            if (refresh != null)
                refresh.Refresh(dbClient);
            return item;
        }

        /// <summary>
        /// Joins the device to the things of the type by their names ({old name, key column, new name, name column} a
        /// row): the join to the old one goes, the one to the new one comes.
        /// </summary>
        public static void ApplyAndSave(this PSComDBClient dbClient, TickType tick, Type type, string mode, string[,] changes,
                                        ControlledDevice device, object reserved, int columns)
        {
            for (int i = 0; i < changes.GetLength(0); i++)
            {
                dbClient.ExecuteNonQuery("DELETE FROM " + type.Name + "_to_station WHERE Station_id = @p0", device.Id);
                if (changes[i, 2] != null)
                    dbClient.ExecuteNonQuery("INSERT INTO " + type.Name + "_to_station (Station_id, " + changes[i, 1] + ") SELECT @p0, Id FROM " +
                                             type.Name + " WHERE " + changes[i, 3] + " = @p1", device.Id, changes[i, 2]);
            }
        }

        public static DataResult InsertToDB(this PSComDBClient dbClient, TickType tick, Type type, string sql)
        {
            int count;
            return dbClient.ExecuteDB(sql, out count);
        }

        public static DataResult InsertDB(this PSComDBClient dbClient, TickType tick, Type type, string sql, out int count)
        {
            return dbClient.ExecuteDB(sql, out count);
        }

        public static DataResult ExecuteDB(this PSComDBClient dbClient, TickType tick, string sql, out int count)
        {
            return dbClient.ExecuteDB(sql, out count);
        }

        /// <summary>
        /// Has the server check each device's address and port.
        /// </summary>
        public static List<PrinterOnlineState> GetPrinterOnlineStates(this PSComDBClient dbClient, IEnumerable<ControlledDevice> devices)
        {
            var result = new List<PrinterOnlineState>();
            foreach (ControlledDevice device in devices)
            {
                string address;
                System.Xml.Linq.XElement state;
                var status = dbClient.DeviceGetIPStatus(device.Id, device.IPAddressOrHostName, device.Port,
                                                        (int)device.ProtocolFromEnumeratedValue(device.Protocol), out address, out state);
                result.Add(new PrinterOnlineState { ControlledDeviceIdentifier = device.ControlledDeviceIdentifier, Status = status, Address = address });
            }
            return result;
        }

        /// <summary>
        /// Has the server read each device's make and model.
        /// </summary>
        public static List<PrinterMakeModel> GetPrinterMakeModels(this PSComDBClient dbClient, IEnumerable<ControlledDevice> devices)
        {
            return devices.Select(device =>
            {
                string[] makeModel = dbClient.DeviceGetMakeModel(device.Id, device.IPAddressOrHostName);
                return new PrinterMakeModel { ControlledDeviceIdentifier = device.ControlledDeviceIdentifier, Make = makeModel[0], Model = makeModel[1] };
            }).ToList();
        }

        /// <summary>
        /// Saves the make and model read for the device when they differ from its own; true when it was saved.
        /// </summary>
        public static bool UpdateControlledDevice(this PSComDBClient dbClient, ControlledDevice device, PrinterMakeModel makeModel)
        {
            if ((string.IsNullOrEmpty(makeModel.Make) && string.IsNullOrEmpty(makeModel.Model)) ||
                (makeModel.Make == device.Make && makeModel.Model == device.Model))
                return false;
            device.Make = makeModel.Make;
            device.Model = makeModel.Model;
            device.Save();
            return true;
        }

        /// <summary>
        /// The user of the name, or null.
        /// </summary>
        public static User GetUserInfo(this PSComDBClient dbClient, string server, string userName, ResultsType results, DcmScope scope = DcmScope.GLOBAL)
        {
            DataTable table = dbClient.GetDataTable("SELECT * FROM UserList WHERE PRI_Username = @p0", userName).Copy();
            DataTable config = dbClient.GetDataTable("SELECT * FROM config").Copy();
            config.TableName = "config";
            new DataSet().Tables.AddRange(new[] { table, config });
            return table.Rows.Count == 0 ? null : new User(table.Rows[0]);
        }
    }
}
