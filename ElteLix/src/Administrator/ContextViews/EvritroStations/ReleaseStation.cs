using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Management;

using System.Linq;
using System.Windows.Forms;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.ContextViews.Roles;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.ContextViews.OutputManagementOverview;
using ElteLix.Administrator.ContextViews.Sites;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    /// <summary>The kinds of station the device assistant tells apart.</summary>
    public enum DeviceTypes { ReleaseStation, CopyStation }

    [ResourceDefinition(ReferenceType = "Context:Release Stations")]
	[RefreshDataObjectPolicy(typeof(EDIEvritroStation), typeof(PCEvritroStation), DisableCascadeRefresh = true)]
    public partial class ReleaseStation : DataObject, IDatabaseRefreshAction, IDatabaseUpdateAction, IDatabaseDeleteAction, IFindObjectWithDataRow, IListBoxItem, IDiagramObjectInterface, Devices.XtraListBoxItem
    {		
        private PCEvritroStation pcStation;
        private EDIEvritroStation ediStation;

        /// <summary>The station's values by name, held as a data row holds its columns: setting one raises no change (and so no validation before Station is set).</summary>
        private ValueStore ObjData { get { return objData ?? (objData = new ValueStore()); } }
        private ValueStore objData;

        private class ValueStore
        {
            private readonly Dictionary<string, object> values = new Dictionary<string, object>();
            public object this[string name]
            {
                get { object value; return values.TryGetValue(name, out value) ? value : null; }
                set { values[name] = value; }
            }
        }

        public ReleaseStation()
            : this(null)
        {
        }

        public ReleaseStation(DataRow dataRow)
            : base(dataRow)
        {

        }
		
        public override void Populate(DataRow dataRow)
        {
            this.Id = (int)dataRow["Id"];
            int stationId = dataRow["Station.Id"] is int ? (int)dataRow["Station.Id"] : this.Id;
            this.Station = RdStationNode.PCStationList.OfType<EvritroStation>().FirstOrDefault(s => s.Id == stationId)
                ?? RdStationNode.EDIStationList.OfType<EvritroStation>().FirstOrDefault(s => s.Id == stationId);
            this.StationBank = dataRow["Bank.Id"] is int ? Cache.Populate(typeof(ElteLix.Administrator.ContextViews.Banks.Bank)).OfType<ElteLix.Administrator.ContextViews.Banks.Bank>().FirstOrDefault(b => b.Id == (int)dataRow["Bank.Id"]) : null;
            this.ManagementZone = dataRow["ManagementZone.Id"] is int ? Cache.Populate(typeof(ManagementZone)).OfType<ManagementZone>().FirstOrDefault(z => z.Id == (int)dataRow["ManagementZone.Id"]) : null;
            this.Name = this.Station == null ? null : this.Station.Name;
            ObjData["TerminalType"] = dataRow["TerminalType"] as string;
            this.OperationType = this.Station == null ? 0 : this.Station.OperationType;

            // Note: OperationType is a flag based on the Station type.  IT is nevr set on the client side
            //   and talked to the database.
        }

        public void Refresh(PSComDBClient dbClient)
        { 
            if (Id <= 0)
                // If this object is not yet saved to the database just return.
                return;

            DataTable dataFromDB = dbClient.GetDataTable("[dbo].[ReleaseStationSelect]", new PSComDBParameter("@Id", Id));

            DataRow dataRow;
            if (dataFromDB.Rows.Count > 0)
                dataRow = dataFromDB.Rows[0];
            else
                // Create an empty data row with one assumption, we can only get at data on this, i.e. we don't get the
                // entire row.
                dataRow = dataFromDB.NewRow();

            Populate(dataRow);
        }

        public void Update(PSComDBClient dbClient)
        {
            // Update all the properties.  It doesn't hurt anything.

            if (ManagementZone == null)
                throw new ApplicationException(SR.Text("ReleaseStation.ManagementZoneRequired.Message"));

            // Need to know where we will put it.
            if (this.Station == null)
                throw new ApplicationException(SR.Text("ReleaseStation.StationRequired.Message"));
            
            int rowsAffected = dbClient.Execute(
                    "[dbo].[ReleaseStationUpdate]",
                    new PSComDBParameter("@Id", Id),
                    new PSComDBParameter("@Station.Id", Station.Id),
                    new PSComDBParameter("@Bank.Id", StationBank == null ? null : (object)StationBank.Id),
                    new PSComDBParameter("@ManagementZone.Id", ManagementZone == null ? null : (object)ManagementZone.Id));
            // The release station's name is its station's (Populate reads it from there): the station takes it, and its row keeps it.
            Station.Name = Name;
            dbClient.ExecuteNonQuery(Station is EDIEvritroStation ? "UPDATE TcpipConfig SET TcpipConfigName = @p0 WHERE TcpipConfigID = @p1"
                : "UPDATE EvritroStation SET Name = @p0 WHERE Id = @p1", Name, Station.Id);
            // Need this to get the id for insert.
            if (Id <= 0)
                Id = (int) dbClient.GetData("SELECT @@IDENTITY");
            GetResourceObject().Name = Name;
        }

        public void Delete(PSComDBClient dbClient)
        {
            dbClient.Execute("[dbo].[ReleaseStationDelete]", new PSComDBParameter("@Id", Id));

            // The ReleaseStation and PCEvritroStation share an id, so we can
            // just check to see if this object is the one to remove from the
            // list.
            
            foreach (PCEvritroStation station in RdStationNode.PCStationList)
            {
                if (station.Id == Id)
                {
                    RdStationNode.PCStationList.Remove(station);
                    // Break because we can only match one row.
                    break;
                }
            }

            foreach (EDIEvritroStation station in RdStationNode.EDIStationList)
            {
                if (station.Id == Id)
                {
                    RdStationNode.EDIStationList.Remove(station);
                    // Break because we can only match one row.
                    break;
                }
            }
        }

		/// <summary>
		/// The <see cref="ManagementZone"> associated with this <see cref="ReleaseStation">
		/// </summary>
		public override ManagementZone ManagementZone
		{
			get
			{
				return base.ManagementZone;
			}
			set
			{
				base.ManagementZone = value;
			}
		}

		/// <summary>
		/// The Id of the ReleaseStation
		/// </summary>
		[Browsable(false)]
		public int Id
		{
			get
			{
				return (int)ObjData["Id"];
			}
			set
			{
				ObjData["Id"] = value;
			}
		}

		/// <summary>
		/// Name of the <see cref="ReleaseStation"/>
		/// </summary>
		[DataObjectGridColumn]
        public string Name
        {
            get
            {
                return (string)ObjData["Name"];
            }
            set
            {
                ObjData["Name"] = value;
            }
        }

        /// <summary>
        /// The printer <see cref="TerminalType">
        /// </summary>
        [DataObjectGridColumn]
		public string TerminalType
        {
            get
            {
                return (string)ObjData["TerminalType"];
            }
		}

		/// <summary>
		/// Operation type of the <see cref="ReleaseStation"/>
		/// </summary>
		[DataObjectGridColumn(Alignment = DataObjectGridColumnAlignment.Near, FormatProvider = typeof(EnumValueFormatter))]
		public EvritroStationOperationTypes OperationType
        {
            get
            {
                return (EvritroStationOperationTypes) ObjData["OperationType"];
            }
            set
            {
                ObjData["OperationType"] = (int)value;
            }
        }

		/// <summary>The device the station releases to, as the device's list of its stations sets it.</summary>
		[Browsable(false)]
		public ElteLix.Administrator.ContextViews.Devices.ControlledDevice Device { get; set; }

		/// <summary>
		/// This property's value comes from PCEvritroStation
		/// </summary>
        [DataObjectGridColumn(FormatProvider = typeof(ListBoxItemTypeConverter<ElteLix.Administrator.ContextViews.Servers.Server>))]
		public ElteLix.Administrator.ContextViews.Servers.Server PrintServer
		{
			get
			{
				if (PCStation != null)
					return PCStation.PrintServer;
				else
					return null;
			}
			// This refers to a PCEvritroStation Property
			set
			{
				if (PCStation != null)
					PCStation.PrintServer = value;
			}
		}

		/// <summary>
		/// This property's value comes from PCEvritroStation
		/// </summary>
        [DataObjectGridColumn(FormatProvider = typeof(ListBoxItemTypeConverter<ElteLix.Administrator.ContextViews.Servers.Server>))]
		public ElteLix.Administrator.ContextViews.Servers.Server SignupServer
		{
			get
			{
				if (PCStation != null)
					return PCStation.ConsolidationServer;
				else if (EDIStation != null)
					return EDIStation.EDIServer;
				else
					return null;
			}
			set
			{
				if (PCStation != null)
					PCStation.ConsolidationServer = value;
				else if (EDIStation != null)
					EDIStation.EDIServer = value;
			}
		}

		/// <summary>
		/// The printer <see cref="Bank">
		/// </summary>
        [DataObjectGridColumn(FormatProvider = typeof(ListBoxItemTypeConverter<ElteLix.Administrator.ContextViews.Banks.Bank>))]
		public ElteLix.Administrator.ContextViews.Banks.Bank StationBank
        {
            get
            {
                return (ElteLix.Administrator.ContextViews.Banks.Bank)ObjData["Bank"];
            }
            set
            {
                ObjData["Bank"] = value;
            }
        }
		#region IListBoxItem Members

		public string ListBoxDisplayName
		{
			get
			{
				return ToString();
			}
		}

		#endregion

		/// <summary>
		/// Returns this object's name as the string to display.
		/// </summary>
		/// <returns>the name</returns>
		public override string ToString()
		{
			return Name;
		}


		/// <summary>
		/// The <see cref="EvritroStation"/> associated with this <see cref="ReleaseStation"/>.
		/// </summary>
		[Browsable(false)]
        [TypeConverter(typeof(EvritroStationConverter))]
		public EvritroStation Station
        {
            get
            {
                return (EvritroStation)ObjData["Station"];
            }
            set
            {
                ObjData["Station"] = value;
            }
        }

		public override DataObject PropertyObject()
		{
			return Station;
		}

		#region Additional Properties

		/// <summary>The name of the print server the station connects to.</summary>
		[Browsable(false)]
		public string ConnectionHost
		{
			get { return PrintServer == null ? string.Empty : PrintServer.Name; }
		}

		/// <summary>The station's print server: its PC station's, else the one a new station (made by an assistant) was given, which its Save stores.</summary>
		[Browsable(false)]
		public ElteLix.Administrator.ContextViews.Servers.Server Server
		{
			get { return PrintServer ?? newStationServer; }
			set { newStationServer = value; PrintServer = value; }
		}
		private ElteLix.Administrator.ContextViews.Servers.Server newStationServer;

		/// <summary>Whether the station releases print jobs.</summary>
		[Browsable(false)]
		public bool JobRelease
		{
			get { return (OperationType & EvritroStationOperationTypes.Print) != 0; }
		}

		[Browsable(false)]
		public string BankName
		{
			get { return StationBank == null ? string.Empty : StationBank.Name; }
		}

		/// <summary>A PC station releases jobs; an EDI (device-embedded) station is the device's copy station.</summary>
		[Browsable(false)]
		public DeviceTypes DeviceType
		{
			get { return EDIStation != null ? DeviceTypes.CopyStation : DeviceTypes.ReleaseStation; }
		}

		/// <summary>
		/// True when the station has its software (a terminal type) set; the server lists no version per station
		/// to hold against the console's.
		/// </summary>
		public bool CheckDriverAndFirmware(Version version)
		{
			return !string.IsNullOrEmpty(TerminalType);
		}

		/// <summary>The terminal type of the given name, else the PC terminal type.</summary>
		public static XmlTerminalType GetDefaultXmlTerminalType(string stationTypeName)
		{
			XmlTerminalType[] known = { XmlTerminalType.Copy, XmlTerminalType.Payment, XmlTerminalType.LOCK_DOC, XmlTerminalType.WINCPD_ENV_TASKMON };
			return known.FirstOrDefault(t => string.Equals(t.Name, stationTypeName, StringComparison.OrdinalIgnoreCase))
				?? TerminalTypeListBoxEditor.pcTerminalType;
		}
		private PCEvritroStation PCStation
		{
			get
			{
				return Station as PCEvritroStation;
			}
            set
            {
                pcStation = value;
            }
        }

		private EDIEvritroStation EDIStation
		{
			get
			{
				return Station as EDIEvritroStation;
			}
            set
            {
                ediStation = value;
            }
        }
		#endregion

		#region Static routines for working with station collection.

		public static DataTable Populate(PSComDBClient dbClient)
        {
            return dbClient.GetDataTable("[dbo].[ReleaseStationSelect]");
        }

		// This is used for the binding lists to attach to the station lists so we can
		// create Release Stations from stations created when Cloning.
		static void SyncEvritroStations(Type stationType, IBindingList stations)
		{
			// This listens to the specific list type because the ReleaseStation
			// can't know what stations are out there in the world.
			stations.ListChanged += new ListChangedEventHandler( ( 
				delegate(Object sender, ListChangedEventArgs e)
				{
					// To be useful to the collection created in the RdStationNode
					// We need the clientView to be created.  If it is null then we haven't
					// loaded that page, which should handle the creation of the list.
					IBindingList list = sender as IBindingList;
					if (list == null)
						return;

					switch (e.ListChangedType) {
						case ListChangedType.Reset:
							if (stations.Count > 0)
                            {
                                DataTable stationsInUse;
                                if (stationType == typeof(PCEvritroStation))
                                {
                                    PCEvritroStation[] stationsAlreadyAdded = (PCEvritroStation[])stations.GetType().InvokeMember("ToArray", System.Reflection.BindingFlags.InvokeMethod, null, list, null);
                                    stationsInUse = Populate(AdminGlobal.DBClient);
                                    stationsInUse.DefaultView.RowFilter = "OperationType & " + ((int)EvritroStationOperationTypes.PCManaged | (int)EvritroStationOperationTypes.EXMask).ToString() + " <> 0";

                                    for(int index = 0; index < stationsInUse.Rows.Count; index++)
                                    {
                                        bool stationFound = false;

                                        for(int i = 0; i < stationsAlreadyAdded.Length; i++)
                                        {
                                            if((int)stationsInUse.Rows[index]["Id"] == stationsAlreadyAdded[i].Id)
                                            {
                                                stationFound = true;
                                                break;
                                            }
                                        }
                                            
                                        if(!stationFound)
                                            AddEvritroStation(new PCEvritroStation(stationsInUse.Rows[index]));
                                    }
                                }
                                else
                                {
                                    EDIEvritroStation[] stationsAlreadyAdded = (EDIEvritroStation[])stations.GetType().InvokeMember("ToArray", System.Reflection.BindingFlags.InvokeMethod, null, list, null);
                                    stationsInUse = Populate(AdminGlobal.DBClient);
                                    stationsInUse.DefaultView.RowFilter = "OperationType & " + ((int)EvritroStationOperationTypes.EDIMask | (int)EvritroStationOperationTypes.EXMask).ToString() + " <> 0";

                                    for (int index = 0; index < stationsInUse.Rows.Count; index++)
                                    {
                                        bool stationFound = false;

                                        for (int i = 0; i < stationsAlreadyAdded.Length; i++)
                                        {
                                            if ((int)stationsInUse.Rows[index]["Id"] == stationsAlreadyAdded[i].Id)
                                            {
                                                stationFound = true;
                                                break;
                                            }
                                        }

                                        if (!stationFound)
                                            AddEvritroStation(new EDIEvritroStation(stationsInUse.Rows[index]));
                                    }
                                }
                            }
							break;
						case ListChangedType.ItemAdded:
							// All items have the same EvritroStation.
							EvritroStation station = stations[e.NewIndex] as EvritroStation;
							AddEvritroStation(station);
							break;
						case ListChangedType.ItemDeleted:
						case ListChangedType.ItemChanged:
						case ListChangedType.ItemMoved:
							break;
					}
				}
			));
		}

		static void AddEvritroStation(EvritroStation station)
		{
            //Check to make sure there is not a ReleaseStation with this Id already.
            foreach (DataObject obj in ReleaseStations)
            {
                if (obj is ReleaseStation)
                {
                    ReleaseStation rs = (ReleaseStation)obj;

                    if (rs.Id == station.Id)
                        return;
                }
            }

			// The ReleaseStation and PCEvritroStation share an id, so we can
			// just check to see if there is a ReleaseStation with this id.
			// If not then create one.  We don't remove station's when they
			// are removed from the list because they may be used elsewhere.
			ReleaseStation rs1 = new ReleaseStation();
			rs1.Id = station.Id;
			rs1.Name = station.Name;
			rs1.ManagementZone = station.ManagementZone;
			rs1.OperationType = station.OperationType;
			rs1.StationBank = station.StationBank;
			rs1.Station = station;
			ReleaseStations.Add(rs1);

		}

		/// <summary>The release stations the view lists (the cached list of the type).</summary>
		private static IBindingList ReleaseStations
		{
			get { return Cache.Populate(typeof(ReleaseStation)); }
		}

		static void PCEvritroStationList_ListChanged(object sender, ListChangedEventArgs e)
		{
			// To be useful to the collection created in the RdStationNode
			// We need the clientView to be created.  If it is null then we haven't
			// loaded that page, which should handle the creation of the list.
			if (ReleaseStations == null)
				return;

			switch (e.ListChangedType) {
				case ListChangedType.Reset:
					break;
				case ListChangedType.ItemAdded:
					// All items have the same EvritroStation.
					PCEvritroStation station = RdStationNode.PCStationList[e.NewIndex] as PCEvritroStation;
					// Look for ReleaseStations with a PrintStation matching this 
					// Station.
					AddEvritroStation(station);			
					break;
				case ListChangedType.ItemDeleted:
				case ListChangedType.ItemChanged:
				case ListChangedType.ItemMoved:
					break;
			}
		}

		static void EDIEvritroList_ListChanged(object sender, ListChangedEventArgs e)
		{

			// To be useful to the collection created in the RdStationNode
			// We need the clientView to be created.  If it is null then we haven't
			// loaded that page, which should handle the creation of the list.
			if (ReleaseStations == null)
				return;

			switch (e.ListChangedType) {
				case ListChangedType.Reset:
					break;
				case ListChangedType.ItemAdded:
					// All items have the same EvritroStation.
					EDIEvritroStation station = RdStationNode.EDIStationList[e.NewIndex] as EDIEvritroStation;
					// Look for ReleaseStations with a PrintStation matching this 
					// Station.
					AddEvritroStation(station);			
					break;
				case ListChangedType.ItemDeleted:
				case ListChangedType.ItemChanged:
				case ListChangedType.ItemMoved:
					break;
			}
		}
		#endregion

		public Func<DataRow, bool> GetObjectMatchFunction()
		{
			EvritroStation station = Station;
			return new Func<DataRow, bool>(delegate(DataRow dr) { return (int)dr["Station.Id"] == station.Id; });
		}


		#region IDiagramObjectinterface
		[Browsable(false)]
		public Image Image
		{
			get
			{
				if (Station is PCEvritroStation)
					return Properties.Resources.PCStation48;
				else
					return Properties.Resources.ReleaseStation48;
			}
		}

		public void OnDrawForeground(Graphics graphics, DiagramElement diagramElement)
		{
			DiagramDrawingHelper.DrawObject(graphics, diagramElement, diagramElement.Data, DiagramDrawingHelper.StationFont, DiagramDrawingHelper.DefaultObjectElementSize);
		}

		public Size CalculateSize(DiagramElement diagramElement)
		{
			return DiagramDrawingHelper.DefaultObjectElementSize;
		}

		#endregion
		/// <summary>
		/// Overrides the TypeConverter's GetProperties method to ensure that the Terminal type
		/// is correctly restricted based on the Operation Type.
		/// </summary>
		/// <param name="attributes">An array to use as a filter. This can be null.</param>
		/// <returns>
		///  A PropertyDescriptorCollection with the relevant properties.
		/// </returns>
		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			return base.GetProperties(attributes);
		}

		public override DataObject.InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
		{
			switch(propertyName)
			{
				case "StationBank" :
					return PCStation == null ? null : PCStation.GetInformationMessage("StationBank", reason);
			}
			return base.GetInformationMessage(propertyName, reason);
		}

		/// <summary>
		/// Gets the <see cref="ResourceObject"/> for this <see cref="ReleaseStation"/>.
		/// </summary>
		/// <returns></returns>
		public override ResourceObject GetResourceObject()
		{
			if (PCStation != null)
				return PCStation.GetResourceObject();
			return EDIStation.GetResourceObject();
		}

		/// <summary>
		/// Overrides the DataObject's HasPermission method to determine if the currently
		/// signed in user has the specified privileges to this <see cref="DataObject"/>.
		/// </summary>
		/// <param name="privilege"></param>
		/// <returns></returns>
		public override bool HasPermission(string privilege)
		{
			// Call the parent behavior for an override so that we still check the user's role
			// for administrative privileges
			if (privilege != Resource.PrivilegeAdminister)
				return GetResourceObject().HasPermission(privilege);
			return base.HasPermission(privilege);
		}

    }

}
