namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    /// <summary>A station as the print migration assistant reads it: the terminal type it runs.</summary>
    public interface BaseStation
    {
        XmlTerminalType TerminalType { get; }
    }

    public partial class ReleaseStation : BaseStation
    {
        XmlTerminalType BaseStation.TerminalType
        {
            get { return TerminalType; }
        }
    }
}

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    using System.Collections.Generic;
    using System.Linq;
    using ElteLix.Administrator.ContextViews.Devices;
    using ElteLix.Uniprint.BaseComClient;

    /// <summary>The print migration assistant's settings of a release station.</summary>
    public class ReleaseStationOptions
    {
        public XmlTerminalType XmlTerminalType { get; set; }
    }

    public partial class ReleaseStation
    {
        private PSComDBClient migrationClient;
        private ControlledDevice migrationDevice;
        private ReleaseStationOptions options;

        /// <summary>A new release station for the device that the print migration assistant saves through the client.</summary>
        public ReleaseStation(PSComDBClient dbClient, ControlledDevice device)
            : this()
        {
            migrationClient = dbClient;
            migrationDevice = device;
            ObjData["Id"] = 0;
        }

        [System.ComponentModel.Browsable(false)]
        public ReleaseStationOptions Options
        {
            get { return options ?? (options = new ReleaseStationOptions()); }
        }

        public void SetOperationTypes(EvritroStationOperationTypes operationTypes)
        {
            ObjData["OperationType"] = (int)operationTypes;
        }

        /// <summary>Adds the station (its row, its terminal type and its device) when it has none yet.</summary>
        public void Save()
        {
            PSComDBClient dbClient = migrationClient ?? AdminGlobal.DBClient;
            if (Id != 0)
                return;
            int stationId = System.Convert.ToInt32(dbClient.ExecuteScalar("INSERT INTO EvritroStation (Name, PrintServerId, OperationType) VALUES (@p0, @p1, @p2); SELECT last_insert_rowid();",
                Name, Server == null ? (object)System.DBNull.Value : Server.Id, ObjData["OperationType"] ?? 0));
            Id = System.Convert.ToInt32(dbClient.ExecuteScalar("INSERT INTO ReleaseStation (StationId) VALUES (@p0); SELECT last_insert_rowid();", stationId));
            dbClient.ExecuteNonQuery("INSERT INTO StationTerminalType (StationId, StationIdentifier) VALUES (@p0, @p1)", stationId, Options.XmlTerminalType.ToString());
            // the device's next save joins it to the station (its release stations)
            if (migrationDevice != null)
                migrationDevice.ReleaseStations.Add(this);
            // a release station read from its row takes its name from the station list: read it again with the new station
            BindingListCache.Cache.Populate(typeof(PCEvritroStation), true, null);
        }

        /// <summary>The first release station of the device of the id in the devices list: its stations as the device reads them on Refresh, from the release-station list.</summary>
        public static ReleaseStation GetFromDeviceView(int deviceId)
        {
            ControlledDevice device = ControlledDevice.ControlledDevicesList.OfType<ControlledDevice>().FirstOrDefault(d => d.Id == deviceId);
            if (device == null)
                return null;
            List<int> stationIds = ((IEnumerable<int>)AdminGlobal.DBClient.GetAssociatedDataFromDB(TickType.Operator, device, "Join", TableType.Term, "Station_id", "Term_id")).ToList();
            return BindingListCache.Cache.Populate<ReleaseStation>().FirstOrDefault(r => stationIds.Contains(r.Id));
        }
    }
}
