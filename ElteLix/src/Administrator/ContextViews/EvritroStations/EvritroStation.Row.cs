/*
 * The columns of a station's configuration row that an EDI station reads and writes (its configuration data Udf2,
 * its attribute flags, its device's uuid), the station built from such a row, and the device that carries the station.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    /// <summary>The formats of the terminal-type attributes a configuration row holds.</summary>
    internal static class TerminalTypeAttributes
    {
        /// <summary>The attribute flags are stored as hexadecimal.</summary>
        public const string XmlTTAttributeConvertFormat = "X";

        public static class EtsTerminalTypeFlags
        {
            public static readonly string ETSTerminalTypeEdi = ((int)TerminalType80.UsingEDI).ToString("X");
        }
    }

    /// <summary>A device that carries an EDI station inside it.</summary>
    public class InterOpEDIDevice : ControlledDevice
    {
    }

    /// <summary>The device of an EDI station that a device carries.</summary>
    internal class EDIEvritroStationOp
    {
        public EDIEvritroStationOp(InterOpEDIDevice device) { this.InteropDevice = device; }

        public ControlledDevice InteropDevice { get; private set; }
    }

    /// <summary>The device a station picks up copies from, by its id in the device list.</summary>
    internal class EvritroStationOp
    {
        public EvritroStationOp(int deviceId, string uuid, EvritroStation station)
        {
            this.ControlledDevice = DataObject.Cache.Populate(typeof(ControlledDevice)).OfType<ControlledDevice>().FirstOrDefault(d => d.Id == deviceId);
        }

        public ControlledDevice ControlledDevice { get; private set; }
    }

    public partial class EvritroStation
    {
        private static string Column(DataRow dataRow, string name)
        {
            return dataRow != null && dataRow.Table.Columns.Contains(name) && dataRow[name] != DBNull.Value ? Convert.ToString(dataRow[name]) : null;
        }

        /// <summary>The configuration data ("/"-separated name=value parts).</summary>
        [Browsable(false)]
        public string Udf2 { get { return this.GetValue<string>("Udf2") ?? string.Empty; } set { this.SetValue("Udf2", value); } }

        /// <summary>The terminal-type attribute flags, as stored.</summary>
        [Browsable(false)]
        public string Attributes { get { return this.GetValue<string>("Attributes"); } set { this.SetValue("Attributes", value); } }

        /// <summary>The uuid of the device the station runs on.</summary>
        [Browsable(false)]
        public string Uuid { get { return this.GetValue<string>("Uuid"); } set { this.SetValue("Uuid", value); } }

        [Browsable(false)]
        public string ElteLixUuid { get { return this.GetValue<string>("ElteLixUuid"); } set { this.SetValue("ElteLixUuid", value); this.ElteLixUuidHasChanged = true; } }

        [Browsable(false)]
        public bool ElteLixUuidHasChanged { get; private set; }

        [Browsable(false)]
        public bool EnableDischargePoints { get { return this.GetValue<bool>("EnableDischargePoints"); } set { this.SetValue("EnableDischargePoints", value); } }

        /// <summary>Whether EnableDischargePoints has been given a value.</summary>
        [Browsable(false)]
        public bool IsEnableDischargePointsDefined { get { return this.GetValue<object>("EnableDischargePoints") != null; } }

        /// <summary>A plain station holding the configuration columns of the row (none for no row).</summary>
        internal static EvritroStation ConstructEvritroStation(DataRow dataRow)
        {
            EvritroStation station = new EvritroStation(null) { DataRow = dataRow };
            station.Udf2 = Column(dataRow, "Udf2");
            station.Attributes = Column(dataRow, "Attributes");
            station.Uuid = Column(dataRow, "Uuid");
            if (dataRow != null && dataRow.Table.Columns.Contains("TcpipConfigID"))
                station.Id = Convert.ToInt32(dataRow["TcpipConfigID"]);
            return station;
        }

        /// <summary>Marks the station's row to be written by the next update.</summary>
        public void PrepareForUpdate(PSComDBClient dbClient)
        {
            this.IsMarkedForUpdate = true;
            this.DataRowForUpdate = this.DataRow;
        }

        /// <summary>A station's device and configuration row.</summary>
        internal static class EvritroStationOpClass
        {
            /// <summary>The device that has the station as its copy station.</summary>
            public static ControlledDevice BuildControlledDevice(EvritroStation station, string uuid)
            {
                return DataObject.Cache.Populate(typeof(ControlledDevice)).OfType<ControlledDevice>()
                    .FirstOrDefault(d => d.CopyStation != null && d.CopyStation.Id == station.Id);
            }

            /// <summary>The configuration row of the station.</summary>
            public static DataRow GetDataRow(PSComDBClient dbClient, int id)
            {
                return EDIEvritroStation.Populate(dbClient).AsEnumerable().FirstOrDefault(r => Convert.ToInt32(r["TcpipConfigID"]) == id);
            }
        }
    }
}
