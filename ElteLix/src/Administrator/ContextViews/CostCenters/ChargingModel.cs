using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using ElteLix.Administrator.ContextViews.EvritroStations;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    /// <summary>
    /// Represents a wrapper for a Chargingmodel data structure 
    /// </summary>
    /// <remarks>
    /// A <see cref="ChargingModel" /> represents a ChargingModel object
    /// </remarks>
    [DebuggerDisplay( "ChargingModel: name={_name}" )]
    [Serializable]
    [ResourceDefinition( ReferenceType = "Context:Charging Models" )]
    [RefreshDataObjectPolicy( DisableCascadeRefresh = true )]
    public partial class ChargingModel : DataObject,
        IDatabaseRefreshAction, IDatabaseUpdateAction, IDatabaseDeleteAction, ICreateDataObject,
        IListBoxItem, IFindObjectWithDataRow, IComparable, IDuplicateDataObjectCheck
    {
        // Data members
        private byte[] _timestamp;
        private int _id;
        private string _name;
        string _previousName;
        private bool _isOfflineChargingModel;

        /// <summary>
        /// Constructor for a non populated ChargingModel
        /// </summary>
        public ChargingModel()
            : this( null )
        {
        }

        /// <summary>
        /// Constructor for an existing ChargingModel object
        /// </summary>
        /// <param name="dataRow">An existing datarow instance</param>
        public ChargingModel( DataRow dataRow )
            : base( dataRow )
        {
            Caption = "ChargingModel";
            RootCategory = false;
        }

        protected bool PropertyFind( DataObjectCustomProperty property )
        {
            return ( property.Name == "IsOfflineChargingModel" );
        }

        private void RefreshEDIStationThirdPartyCharging( PSComDBClient dbClient, Action<SelectionOption, SqlEdiXmlProperty> updateOption )
        {
            string ediClientsSql = "select * from  v_EvritroEdiStation";
            DataTable result = dbClient.ExecuteDataTable( ediClientsSql );

            foreach ( DataRow row in result.Rows )
            {
                int clientId = ( int )row[ "EdiClientId" ];

                SqlEdiXmlProperty xmlStructure = new SqlEdiXmlProperty();

                PSComSO.Security.Admin.AdministratorNet.AdminPropGetEx( dbClient.ClientID, clientId, ( int )PSComSO.Constants.AdminConstants.AP_SQLEDI_XMLPROPERTIES, SqlEdiXmlProperty.PropertyLength, ref xmlStructure.ThirdPartyCharging );

                updateOption( xmlStructure.ThirdPartyCharging, xmlStructure );

                PSComSO.Security.Admin.AdministratorNet.AdminPropSet( dbClient.ClientID, clientId, ( int )PSComSO.Constants.AdminConstants.AP_SQLEDI_XMLPROPERTIES, ref xmlStructure.ThirdPartyCharging );
            }
        }

        /// <summary>
        /// Populates this ChargingModel from the datarow
        /// </summary>
        /// <param name="dataRow"></param>
        public override void Populate( DataRow dataRow )
        {
            base.Populate( dataRow );

            Debug.Assert( dataRow.Table.TableName.Equals( "ChargingModel" ), "Populate: call for ChargingModel with a non ChargingModel DataRow" );

            // Need to access the fields directly otherwise will signal modification when loading objects!
            _timestamp = ( byte[] )dataRow[ "Timestamp" ];
            _id = ( int )dataRow[ "ChargingModelID" ];
            _name = ( dataRow[ "ChargingModelName" ] is DBNull ) ? "" : ( string )dataRow[ "ChargingModelName" ];
            PreviousName = ( dataRow[ "ChargingModelName" ] is DBNull ) ? "" : ( string )dataRow[ "ChargingModelName" ];
            IsOfflineChargingModel = ( ( dataRow[ "IsOfflineChargingModel" ] is DBNull ) ? false : ( bool )dataRow[ "IsOfflineChargingModel" ] );
        }

        public int CompareTo( object obj )
        {
            return String.Compare( this.Name, ( obj as ChargingModel ).Name );
        }

        public override bool Equals( object obj )
        {
            var model = obj as ChargingModel;
            if ( model != null )
            {
                return ( model.Id == this.Id );
            }
            return false;
        }

        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }

        [Browsable( false )]
        public byte[] Timestamp
        {
            get
            {
                return _timestamp;
            }
            set
            {
                _timestamp = value;
            }
        }

        /// <summary>
        /// Unique identifier
        /// </summary>
        [Browsable( false )]
        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        [Browsable( false )]
        [SRCategory( "ChargingModel.Category.General" )]
        public string ListBoxDisplayName
        {
            get { return Name; }
        }

        /// <summary>The name it is listed and shown by (the list converter's default text).</summary>
        public override string ToString()
        {
            return Name;
        }

        [SRCategory( "ChargingModel.Category.General" )]
        [PropertySortOrder( 1 )]
        [DataObjectGridColumn]
        [MergableProperty( false )]
        [DataObjectEntry( Length = 32 )]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        [Browsable( false )]
        public string PreviousName
        {
            get
            {
                return _previousName;
            }
            set
            {
                _previousName = value;
            }
        }

        [Browsable( false )]
        public bool IsOfflineChargingModel
        {
            get
            {
                return _isOfflineChargingModel;
            }
            set
            {
                _isOfflineChargingModel = value;
            }
        }

        public void Refresh( PSComDBClient dbClient )
        {
            DataTable result = Populate( dbClient );
            DataRow[] dataRows = result.Select( "ChargingModelID=" + Id );

            if ( dataRows.Length == 0 )
            {
                IsDeleted = true;
                return;
            }

            if ( dataRows.Length != 1 )
            {
                // This is an indication that the get function has changed.  If this case happens, we'll need to extend the semantics
                // to delete all secondary rows if they exist.
                throw new InvalidOperationException( "Internal error - received " + dataRows.Length + " rows from ChargingModel.Get for primary key: " + Id );
            }

            Populate( dataRows[ 0 ] );
        }

        public void Update( PSComDBClient dbClient )
        {
            if ( IsNewDataObject )
            {
                // Docs say -1 should be returned when no line is updated, but the new sp's sometimes  return 0.  I'm fixing the sp's, but I don't 
                // want the database lib to be vulnerable (and the chargingmodel party already released) so I'm handling both cases here.
                if ( dbClient.ExecuteNonQueryWErrData( PSComSO.Constants.PSQLSP[ PSComSO.Constants.PSQLSPID.DBSP_CHARGINGMODEL_CREATE ], ( short )dbClient.ClientID, ref _id, this.Name ) < 0 )
                    throw new LibExceptions.DBException( dbClient.LastError );
            }
            else
            {
                DbRecord dbRecord = this.DbFind( dbClient );

                if ( dbRecord == null )
                    throw new LibExceptions.DBException( "DBO not in the database, you should refresh" );

                // Docs say -1 should be returned when no line is updated, but the new sp's sometimes  return 0.  I'm fixing the sp's, but I don't 
                // want the database lib to be vulnerable (and the chargingmodel party already released) so I'm handling both cases here.
                if ( dbClient.ExecuteNonQueryWErrData( PSComSO.Constants.PSQLSP[ PSComSO.Constants.PSQLSPID.DBSP_CHARGINGMODEL_UPDATE ],
                ( short )dbClient.ClientID, ( byte[] )dbRecord[ 1 ].Value, _id, this.Name, _previousName ) < 0 )
                    throw new LibExceptions.DBException( dbClient.LastError );

                if ( !_previousName.Equals( _name ) )
                {
                    PSComSO.Security.Admin.AdministratorNet.DbUpdateChargingModelRuleSetNames(dbClient.ClientID, _previousName, _name);
                }

                if ( _previousName == null ||_previousName != null && !_previousName.Equals( _name ) )
                {
                    PSComSO.Security.Admin.AdministratorNet.DbUpdateChargingModelNameInPrintEvents(dbClient.ClientID, _previousName, _name);

                    // Update whether or not thr CM is needed for EDI third party station configuration
                    this.UpdateEDIStationThirdPartyChargingToNoChargingModel( dbClient );
                }
            }

            ObjectSerializer.Instance.SerializeDataChanges( this.GetType().FullName, dbClient.ClientID );

            return;
        }

        public void Delete( PSComDBClient dbClient )
        {
            DbRecord dbRecord = this.DbFind( dbClient );

            if ( dbRecord == null )
                throw new LibExceptions.DBException( "DBO not in the database, you should refresh" );

            // If there are any clients in the queue monitor that are referring to this changing
            // model we will show a validation message and stop deleting.
            var cmClients = dbClient.ExecuteDataTable( "v_ClientsAssignedToChargingModel", Id );
            if ( cmClients.Rows.Count != 0 )
            {
                var clientNames = from DataRow row in cmClients.Rows
                                  select ( string )row[ "ClientName" ];
                throw new PSRemoteException(
                    PSSR.GetString( "ChargingModel.Delete.ClientStopException",
                        Name, string.Join( ", ", clientNames.ToArray() ) )
                        );
            }

            if ( dbClient.ExecuteNonQueryWErrData( PSComSO.Constants.PSQLSP[ PSComSO.Constants.PSQLSPID.DBSP_CHARGINGMODEL_DELETE ],
            ( short )dbClient.ClientID, ( byte[] )dbRecord[ 1 ].Value, this.Id ) < 0 )
                throw new LibExceptions.DBException( dbClient.LastError );

            ObjectSerializer.Instance.SerializeDataChanges( this.GetType().FullName, dbClient.ClientID );

            // Update whether or not thr CM is needed for EDI third party station configuration
            this.UpdateEDIStationThirdPartyChargingToNoChargingModel( dbClient );
        }

        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            return ( dataRow => ( int )dataRow[ "ChargingModelID" ] == this.Id );
        }

        public static DataTable Populate( PSComDBClient dbClient )
        {
            DataTable result = dbClient.ExecuteDataTable( PSComSO.Constants.PSQLFTABLE[ PSComSO.Constants.PSQLFTABLEID.DBFT_ADMIN_CMMODEL_GET ],
                ( short )dbClient.ClientID,
                ( int )PSComSO.Foras.ObjectStatus.OS_EXIST );
            result.TableName = "ChargingModel";

            return result;
        }

        #region ICreateDataObject Implementation

        public System.Type CreateDataObjectType
        {
            get
            {
                return typeof( ChargingModelCreate );
            }
        }

        #endregion

        #region IDuplicateDataObjectCheck Implementation

        protected override bool DuplicateDataObjectCheckRequired( string propertyName )
        {
            return propertyName.Equals( "Name" );
        }

        public void IsDuplicateDataObject()
        {
            DataTable result = this.AdministratorFolderObject.FormManager.DataSource.DataDisplayTable;

            if ( ( from row in result.AsEnumerable()
                   where row.Field<int>( "ChargingModelID" ) != this.Id
                   let Name = row.Field<string>( "ChargingModelName" )
                   where this.Name.Equals( Name )
                   select row ).Any() )
            {
                throw new DuplicateObjectException( "A charging model with this name already exists." );
            }
        }
        #endregion

        static void RemoveFromTempQueueForNoChargingModel( SelectionOption selectionOption, SqlEdiXmlProperty chargingModel )
        {
            if ( chargingModel.ThirdPartyCharging == SelectionOption.IncludeWhenNoChargingModel )
            {
                chargingModel.ThirdPartyCharging = SelectionOption.Exclude;
            }
        }

        void SetEDIThirdPartyChargingStatusNoChargingModel( SelectionOption selectionOption, SqlEdiXmlProperty chargingModel )
        {
            if ( chargingModel.ChargingModel == this.Name )
            {
                chargingModel.ThirdPartyCharging = SelectionOption.Exclude;

                if ( chargingModel.ChargingModel == this.PreviousName )
                {
                    // we don't want to lose any previously set charging model value
                    chargingModel.ThirdPartyCharging = SelectionOption.IncludeWhenNoChargingModel;
                }

                chargingModel.ChargingModel = String.Empty;
            }
        }

        void UpdateEDIStationThirdPartyChargingToNoChargingModel(PSComDBClient dbClient)
        {
            this.RefreshEDIStationThirdPartyCharging(dbClient, SetEDIThirdPartyChargingStatusNoChargingModel);

            // Check if last charging model has been removed and if so, self-populate the temp queue config with '1'
            DataTable displayTable = AdministratorFolderObject.FormManager.DataSource.DataDisplayTable;
            if (displayTable.Rows.Count == 0 || (displayTable.Rows.Count == 1 && this.GetObjectMatchFunction()(displayTable.Rows[0])))
            {
                // Need to retrieve the EDI clients again as the charging model may have been updated
                this.RefreshEDIStationThirdPartyCharging(dbClient, RemoveFromTempQueueForNoChargingModel);
            }
        }
    }
}
