/*
 * What an EDI station's update and read go through: the access times it waits for authorisation in, its attribute
 * fields, the traced configuration data, and the queued writes of its configuration (each a procedure of the station's
 * name, run with the station's id, configuration data and attributes when the state it was queued for is performed).
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ElteLix.Administrator.ContextViews.AccessTimes;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    /// <summary>The answers of a yes/no choice.</summary>
    public enum YesNoType { No, Yes }

    /// <summary>A write of a station's configuration, queued under the state it is performed in.</summary>
    internal class StandardConnectionParameter<T> where T : EvritroStation
    {
        public StandardConnectionParameter(T station, string procedure)
            : this(station, procedure, PropertyGridPopulationState.normal)
        {
        }

        public StandardConnectionParameter(T station, string procedure, PropertyGridPopulationState state)
        {
            this.Station = station;
            this.Procedure = procedure;
            this.State = state;
        }

        public T Station { get; private set; }
        public string Procedure { get; private set; }
        public PropertyGridPopulationState State { get; private set; }

        public void Perform(PSComDBClient dbClient)
        {
            dbClient.ExecuteNonQuery("[dbo].[" + this.Procedure + "]",
                new PSComDBParameter("@Id", this.Station.Id),
                new PSComDBParameter("@Udf2", this.Station.Udf2),
                new PSComDBParameter("@Attributes", this.Station.Attributes));
        }
    }

    /// <summary>The configuration writes each station has queued.</summary>
    internal class PersistentConnectionManager
    {
        public static readonly PersistentConnectionManager Instance = new PersistentConnectionManager();

        private readonly Dictionary<DataObject, List<StandardConnectionParameter<EvritroStation>>> queued =
            new Dictionary<DataObject, List<StandardConnectionParameter<EvritroStation>>>();

        public void Add(DataObject owner, StandardConnectionParameter<EvritroStation> parameter)
        {
            List<StandardConnectionParameter<EvritroStation>> list;
            if (!queued.TryGetValue(owner, out list))
                queued[owner] = list = new List<StandardConnectionParameter<EvritroStation>>();
            list.Add(parameter);
        }

        /// <summary>Runs (and drops) the owner's writes queued for the state.</summary>
        public void PerformDataBaseSetDataQueries(DataObject owner, PropertyGridPopulationState state)
        {
            List<StandardConnectionParameter<EvritroStation>> list;
            if (!queued.TryGetValue(owner, out list))
                return;
            foreach (var parameter in list.Where(p => p.State == state).ToList())
            {
                parameter.Perform(AdminGlobal.DBClient);
                list.Remove(parameter);
            }
        }
    }

    public partial class EDIEvritroStation
    {
        private const string ArgumentNameConfigUpdateData = "ConfigUpdateData";

        /// <summary>The access times the station waits for authorisation in.</summary>
        private class AccessTimePicker
        {
            public readonly List<AccessTime> AccessTimes = new List<AccessTime>();
        }

        private readonly AccessTimePicker accessTimePickerList = new AccessTimePicker();

        private static IEnumerable<AccessTime> AccessTimeList
        {
            get { return Cache.Populate(typeof(AccessTime)).OfType<AccessTime>(); }
        }

        /// <summary>The stored attributes, one field a comma.</summary>
        private string[] AttributesAsBitfield
        {
            get { return string.IsNullOrEmpty(Attributes) ? null : Attributes.Split(','); }
        }

        /// <summary>The ids of an id list ("1#2#3").</summary>
        private static int[] GetDictFromIDString(string ids)
        {
            return ids.Split(new[] { HASH_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
        }

        private static void EmitArgumentTrace(string name, string value)
        {
            Trace.WriteLine(name + "=" + value);
        }

        /// <summary>Tells the property grid that the custom property changed.</summary>
        protected void PropertyGrid_RefreshCustomProperties(string propertyName = null)
        {
            this.OnPropertyChanged(propertyName);
        }

        /// <summary>Inserts the station's TCP/IP configuration; the procedure answers its id.</summary>
        public void Create(PSComDBClient dbClient)
        {
            this.Id = Convert.ToInt32(dbClient.ExecuteScalar("[dbo].[ETSTcpipConfigInsert]",
                new PSComDBParameter("@Name", this.Name),
                new PSComDBParameter("@TerminalType80", (int)TerminalType80.UsingEDI),
                new PSComDBParameter("@Udf2", this.Udf2),
                new PSComDBParameter("@Attributes", this.Attributes)));
        }

        private void PrepareConnectionParameter(StandardConnectionParameter<EvritroStation> parameter)
        {
            PersistentConnectionManager.Instance.Add(this, parameter);
        }
    }
}
