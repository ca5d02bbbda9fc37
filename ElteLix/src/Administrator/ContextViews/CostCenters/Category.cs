/*
 * Wraps one row of the Category table and writes it back through stored procedures. The row holds
 * ChargeID, ChargeName, an optional charging model, an optional discount rate and three constraint
 * flags. Populate(DataRow) fills the fields directly and resolves the model and rate by key in
 * sibling tables of the same DataSet, while Refresh reloads the whole list and repopulates from
 * the matching row. Update either creates the row and then pushes the model and rate to cost
 * center folders, or updates it through the found record. Update and Delete both finish with
 * SerializeDataChanges, and equality, hashing and Number all rest on the single _id field.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using ElteLix.Administrator.ContextViews.DiscountRates;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;
using System.Collections.Generic;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    /// <summary>
    /// Represents a wrapper for a Category data structure 
    /// </summary>
    /// <remarks>
    /// A <see cref="Category" /> represents a Category object
    /// </remarks>
    [DebuggerDisplay( "Category: name={_name}" )]
    [Serializable]
    [ResourceDefinition( ReferenceType = "Context:Charging Models", ManagementZonePrivileges = false )]
    [RefreshDataObjectPolicy( DisableCascadeRefresh = true )]
    public partial class Category : DataObject,
        IDatabaseRefreshAction, IDatabaseUpdateFilteredAction, IDatabaseDeleteAction, ICreateDataObject,
        IListBoxItem, IFindObjectWithDataRow, IComparable, IDuplicateDataObjectCheck
    {
        // Data members
        private byte[] _timestamp;
        /// <summary>
        /// Shared by Id and Number and filled from the ChargeID column.
        /// </summary>
        private int _id;
        private ChargingModel _chargingModel;
        /// <summary>
        /// The three constraint flags come from int columns in Populate; on save the user and user
        /// group flags go to the procedures as 1 or 0 and the parent flag as a bool.
        /// </summary>
        private bool _enableUserConstraints = false;
        private bool _enableUserGroupConstraints = false;
        private bool _enableParentCostCenterConstraints = false;
        protected DiscountRate _rate;
        private string _name;

        /// <summary>
        /// The value the procedures receive for the charging model; null means none.
        /// </summary>
        private int? DBChargingModelID = null;

        /// <summary>
        /// The procedures identify the rate by its name rather than an id; null means no rate.
        /// </summary>
        private string DBRateName = null;

        /// <summary>
        /// Constructor for a non populated Category object
        /// </summary>
        public Category()
            : this( null )
        {
            RootCategory = false;
        }

        /// <summary>
        /// Constructor for an existing Category object
        /// </summary>
        /// <param name="dataRow">An existing datarow instance</param>
        public Category( DataRow dataRow )
            : base( dataRow )
        {
            Caption = "Charging Model";
            RootCategory = false;
        }

        internal void SetAsDummy()
        {
            // Id becomes the numeric value of that enum member; Number, Equals and GetHashCode all
            // read _id, so they follow it.
            Id = ( int )ExtendedStockChargingModelRowChargeType.x_ChargeType_C;
        }

        /// <summary>
        /// Populates this object from the datarow
        /// </summary>
        /// <param name="dataRow"></param>
        public override void Populate( DataRow dataRow )
        {
            base.Populate( dataRow );

            Debug.Assert( dataRow.Table.TableName.Equals( "Category" ), "Populate: call for Category type with a non Category DataRow" );

            // Need to access the fields directly otherwise will signal modification when loading objects!
            _timestamp = ( byte[] )dataRow[ "Timestamp" ];
            // Fields are written directly here, so the ChargingModel and Rate setters do not run
            // and DBChargingModelID and DBRateName are not touched.
            _id = ( int )dataRow[ "ChargeID" ];
            _name = ( string )dataRow[ "ChargeName" ];

            // Rows.Find looks the key up by primary key in the ChargingModel table of the same
            // DataSet, so that table must be loaded with a key. When the column is DBNull the
            // field is left as it was.
            if ( ( dataRow[ "RTE_ChargingModel" ] is DBNull ) == false )
                _chargingModel = new ChargingModel( dataRow.Table.DataSet.Tables[ "ChargingModel" ].Rows.Find( dataRow[ "RTE_ChargingModel" ] ) );
            if ( ( dataRow[ "RTE_Rate" ] is DBNull ) == false )
                _rate = new DiscountRate( dataRow.Table.DataSet.Tables[ "DiscountRate" ].Rows.Find( dataRow[ "RTE_Rate" ] ) );
            // Only an int value of 0 gives false; any other value gives true, including DBNull or
            // a non-int value, which make the cast null.
            _enableUserConstraints = ( dataRow[ "EnableUserConstraints" ] as int? != 0 );
            _enableUserGroupConstraints = ( dataRow[ "EnableUserGroupConstraints" ] as int? != 0 );
            _enableParentCostCenterConstraints = ( dataRow[ "EnableParentCostCenterConstraints" ] as int? != 0 );
        }

        private static int ChargingModelMatcher( ChargingModel model )
        {
            return model.Id;
        }

        public int CompareTo( object obj )
        {
            // Orders by Name with String.Compare, where null sorts before any string; obj must be
            // a Category, since otherwise the cast yields null and reading its Name throws.
            return String.Compare( this.Name, ( obj as Category ).Name );
        }

        public override bool Equals( object obj )
        {
            var category = obj as Category;
            if ( category != null )
            {
                // Two categories are equal when their Ids match, whatever their names, model or
                // rate.
                return ( category.Id == this.Id );
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Hashes the same Id that Equals compares, so equal categories share a hash.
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

        // this property is not displayed in the property grid but should be included in the duplicate object checks, hence the Browsable attribute
        [Browsable( false )]
        public int Number
        {
            // Reads and writes the same _id as Id, so the two are always equal; Refresh builds its
            // row filter from Number.
            get
            {
                return _id;
            }

            set
            {
                _id = value;
            }
        }

        [SRCategory( "ChargingModel.Category.General" )]
        [PropertySortOrder( 2 )]
        [DataObjectGridColumn( GroupByOrder = 0 )]
        [Editor( typeof( ListBoxEditor<ChargingModel> ), typeof( System.Drawing.Design.UITypeEditor ) )]
        [TypeConverter( typeof( ListBoxItemTypeConverter<ChargingModel> ) )]
        [MergableProperty( false )]
        public ChargingModel ChargingModel
        {
            get { return _chargingModel; }
            // Keeps DBChargingModelID in step: assigning a model with Id 3 stores 3, and assigning
            // null stores null.
            set { _chargingModel = value; DBChargingModelID = value == null ? ( int? )null : value.Id; }
        }

        [SRCategory( "ChargingModel.Category.General" )]
        [Editor( typeof( EnumListBoxEditor<bool> ), typeof( System.Drawing.Design.UITypeEditor ) )]
        [TypeConverter( typeof( YesNoTypeConverter ) )]
        public bool EnableUserConstraints
        {
            get { return _enableUserConstraints; }
            set { _enableUserConstraints = value; }
        }

        [SRCategory( "ChargingModel.Category.General" )]
        [Editor( typeof( EnumListBoxEditor<bool> ), typeof( System.Drawing.Design.UITypeEditor ) )]
        [TypeConverter( typeof( YesNoTypeConverter ) )]
        public bool EnableUserGroupConstraints
        {
            get { return _enableUserGroupConstraints; }
            set { _enableUserGroupConstraints = value; }
        }

        [SRCategory( "ChargingModel.Category.General" )]
        [Editor( typeof( EnumListBoxEditor<bool> ), typeof( System.Drawing.Design.UITypeEditor ) )]
        [TypeConverter( typeof( YesNoTypeConverter ) )]
        public bool EnableParentCostCenterConstraints
        {
            get { return _enableParentCostCenterConstraints; }
            set { _enableParentCostCenterConstraints = value; }
        }

        [SRCategory( "ChargingModel.Category.General" )]
        [DataObjectGridColumn( FormatProvider = typeof( NullListBoxItemTypeConverter<DiscountRate> ) )]
        [Editor( typeof( NullListBoxEditor<DiscountRate> ), typeof( System.Drawing.Design.UITypeEditor ) )]
        [TypeConverter( typeof( NullListBoxItemTypeConverter<DiscountRate> ) )]
        [MergableProperty( true )]
        public DiscountRate Rate
        {
            get { return _rate; }
            // Keeps DBRateName in step with the rate's Name; null clears it.
            set { _rate = value; DBRateName = value == null ? null : value.Name; }
        }

        [SRCategory( "CostCenter.Category.General" )]
        [Browsable( false )]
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
        [DataObjectEntry( Length = 32 )]
        [DataObjectGridColumn]
        [MergableProperty( false )]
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

        public override void OnPropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            //60100 changed to base so member Modified is set
            base.OnPropertyChanged( sender, e );
        }

        private bool EnableUserConstraintsCostCenterPredicate( CostCenter cc )
        {
            return ( cc.EndUser != null );
        }

        private bool EnableUserGroupConstraintsCostCenterPredicate( CostCenter cc )
        {
            return ( cc.EndUserGroup != null );
        }

        private bool ParentCostCenterConstraintsCostCenterPredicate( DataRow dr )
        {
            // True for rows whose ChargeType column holds 80; the cast needs an int in that
            // column.
            return ( ( int )dr[ "ChargeType" ] == 80 );
        }

        public void Refresh( PSComDBClient dbClient )
        {
            DataTable result = Populate( dbClient );
            // Reloads every category and then filters by key; e.g. Number 12 gives the filter
            // "ChargeID=12".
            DataRow[] dataRows = result.Select( "ChargeID=" + Number );

            if ( dataRows.Length == 0 )
            {
                // No row means the category no longer exists on the server, so the object is only
                // marked deleted and its fields stay as they were.
                IsDeleted = true;
                return;
            }

            if ( dataRows.Length != 1 )
            {
                // This is an indication that the get function has changed.  If this case happens, we'll need to extend the semantics
                // to delete all secondary rows if they exist.
                throw new InvalidOperationException( "Internal error - received " + dataRows.Length + " rows from Category.Get for primary key: " + Number );
            }

            // Overwrites the fields from the single matching row.
            Populate( dataRows[ 0 ] );
        }

        private void RefreshCostCenterNodeCostCenters( PSComDBClient dbClient )
        {
            // Appends the client's serialized CostCenter objects to the shared
            // SerializedDataObjectList.
            ObjectSerializer.SerializedDataObjectList.AddRange( ObjectSerializer.Instance.GetSerializedDataObjects( dbClient.ClientID, PSComSO.Constants.AdminObjectType[ typeof( CostCenter ) ].ToString(), ( int )PSComSO.Constants.PSQLPROP.IDPROP ) );
        }

        public void Update( PSComDBClient dbClient, string whereFilter )
        {
            // Recomputed from the current properties because Populate writes fields without the
            // setters, which could leave these values behind.
            DBChargingModelID = ( ChargingModel != null ) ? ( int? )ChargingModel.Id : null;
            DBRateName = ( Rate != null ) ? Rate.Name : null;

            // The create procedure takes _id by ref, so the id it assigns is in _id before the
            // node update below uses it.
            if ( IsNewDataObject )
            {
                // Docs say -1 should be returned when no line is updated, but the new sp's sometimes  return 0.  I'm fixing the sp's, but I don't 
                // want the database lib to be vulnerable (and the chargingmodel party already released) so I'm handling both cases here.
                if ( dbClient.ExecuteNonQueryWErrData( PSComSO.Constants.PSQLSP[ PSComSO.Constants.PSQLSPID.DBSP_CATEGORY_CREATE ], ( short )dbClient.ClientID, ref _id, this.Name, DBChargingModelID, DBRateName, ( EnableUserConstraints ? 1 : 0 ), ( EnableUserGroupConstraints ? 1 : 0 ), EnableParentCostCenterConstraints ) < 0 )
                    throw new LibExceptions.DBException( dbClient.LastError );

                // The scalar result is cast straight to int, so the procedure must return an int;
                // a negative value counts as failure.
                if ( ( int )dbClient.ExecuteScalar( PSComSO.Constants.PSQLSP[ PSComSO.Constants.PSQLSPID.DBSP_COSTCENTERNODE_UPDATECHARGEMODEL ], _id, DBChargingModelID, DBRateName ) < 0 )
                    throw new LibExceptions.DBException( dbClient.LastError );

                CostCenter mappedCostCenter = null;
                // The master data must come back as a DesiredImplOfr, and its MainDatabase and
                // Dummy cost centers are the default targets for the charge rates.
                DesiredImplOfr dbdesiredImplOrf = PSComSO.Security.Admin.AdministratorNet.DbGetOCSMasterData(dbClient.ClientID, EquitrackOcsType.DesiredImpl) as DesiredImplOfr;

                CostCenter DatabaseCostCenter = dbdesiredImplOrf.MainDatabase;
                CostCenter DummyCostCenter = dbdesiredImplOrf.Dummy;
                
                // in NO_MERGE systems MainDatabase attribute is not present
                if (dbdesiredImplOrf.MainDatabase == null)
                    DatabaseCostCenter = DummyCostCenter;

                // Only a CategoryCreate supplies inserted children; a plain Category keeps the
                // master-data defaults.
                IEnumerable<DataObject> insertedChilds = ( this is CategoryCreate ) ? ( ( CategoryCreate )this ).InsertedChildObjects() : new List<DataObject>();
                foreach(DataObject insertedChild in insertedChilds)
                {
                    CostCenter cc = insertedChild as CostCenter;
                    
                    // Children that are not CostCenter objects are ignored.
                    if(cc == null)
                    {
                        continue;
                    }
                    
                    // Each child is checked against the mapped, main database and dummy ids in
                    // that order, and a match replaces the default for that role; a later child
                    // with the same Id overrides an earlier one.
                    if(cc.Id == dbdesiredImplOrf.CRSMappedCostCenterId)
                    {
                        mappedCostCenter = cc;
                    }
                    else if(cc.Id == dbdesiredImplOrf.MainDatabaseId)
                    {
                        DatabaseCostCenter = cc;
                    }
                    else if(cc.Id == dbdesiredImplOrf.DummyId)
                    {
                        DummyCostCenter = cc;
                    }
                }

                // Both folders always get the rates. With MainDatabase missing and no matching
                // child, both calls receive the dummy's DBFolderId.
                PSComSO.Security.Admin.AdministratorNet.DbSetCatChargeRates(dbClient.ClientID, DatabaseCostCenter.DBFolderId, DBChargingModelID, DBRateName);
                PSComSO.Security.Admin.AdministratorNet.DbSetCatChargeRates(dbClient.ClientID, DummyCostCenter.DBFolderId, DBChargingModelID, DBRateName);
                
                // The mapped cost center gets rates only when one of the inserted children carried
                // its Id.
                if(mappedCostCenter != null)
                {
                    PSComSO.Security.Admin.AdministratorNet.DbSetCatChargeRates(dbClient.ClientID, mappedCostCenter.DBFolderId, DBChargingModelID, DBRateName);
                }
            }
            else
            {
                // Existing objects must be found first. The record's second field is passed as a
                // byte array to the update procedure along with the current values.
                DbRecord dbRecord = this.DbFind(dbClient);

                if (dbRecord == null)
                    throw new LibExceptions.DBException("DBO not in the database, you should refresh");

                // Docs say -1 should be returned when no line is updated, but the new sp's sometimes  return 0.  I'm fixing the sp's, but I don't 
                // want the database lib to be vulnerable (and the chargingmodel party already released) so I'm handling both cases here.
                if (dbClient.ExecuteNonQueryWErrData(PSComSO.Constants.PSQLSP[PSComSO.Constants.PSQLSPID.DBSP_CATEGORY_UPDATE],
                (short)dbClient.ClientID, (byte[])dbRecord[1].Value, _id, this.Name, DBChargingModelID, DBRateName,
                (EnableUserConstraints ? 1 : 0), (EnableUserGroupConstraints ? 1 : 0), EnableParentCostCenterConstraints) < 0)
                    throw new LibExceptions.DBException(dbClient.LastError);
            }
            
            // Runs after both branches with the runtime type's full name, so saving through a
            // CategoryCreate reports CategoryCreate's name, not Category's.
            ObjectSerializer.Instance.SerializeDataChanges(this.GetType().FullName, dbClient.ClientID);

            return;
        }

        public void Delete( PSComDBClient dbClient )
        {
            DbRecord dbRecord = this.DbFind( dbClient );

            if ( dbRecord == null )
                throw new LibExceptions.DBException( "DBO not in the database, you should refresh" );

            // As in Update, the found record's second field and the Id go to the delete procedure;
            // a negative result throws with the client's last error.
            if ( dbClient.ExecuteNonQueryWErrData( PSComSO.Constants.PSQLSP[ PSComSO.Constants.PSQLSPID.DBSP_CATEGORY_DELETE ],
            ( short )dbClient.ClientID, ( byte[] )dbRecord[ 1 ].Value, Id ) < 0 )
                throw new LibExceptions.DBException( dbClient.LastError );

            ObjectSerializer.Instance.SerializeDataChanges( this.GetType().FullName, dbClient.ClientID );
        }

        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            Category dataObject = this;

            // The lambda reads this object's properties when it is called, not when it is built. A
            // row matches only if ChargeID, model id and rate name all agree, where an absent
            // model or rate must face DBNull; e.g. Id 5, no model, rate "Std" matches a row with
            // ChargeID 5, DBNull model and "Std".
            return ( dataRow => ( ( (int)dataRow[ "ChargeID" ] == dataObject.Id ) && 
                (
                    ( dataObject.ChargingModel != null )
                    ? ( dataObject.ChargingModel.Id == ( dataRow[ "RTE_ChargingModel" ] as int? ) )
                    : dataRow[ "RTE_ChargingModel" ] is DBNull
                ) &&
                (   
                    ( dataObject.Rate != null )
                    ? ( dataObject.Rate.Name == ( dataRow[ "RTE_Rate" ] as string ) )
                    : ( dataRow[ "RTE_Rate" ] is DBNull )
                ) )
            );
        }

        public static DataTable Populate( PSComDBClient dbClient )
        {
            // Loads every category of this client with status OS_EXIST, then passes the table to
            // CategoryTables before returning it.
            DataTable result = dbClient.ExecuteDataTable( PSComSO.Constants.PSQLFTABLE[ PSComSO.Constants.PSQLFTABLEID.DBFT_ADMIN_CATEGORY_GET ],
                ( short )dbClient.ClientID,
                ( int )PSComSO.Foras.ObjectStatus.OS_EXIST );
            CategoryTables( dbClient, result );

            return result;
        }

        #region ICreateDataObject Implementation

        public System.Type CreateDataObjectType
        {
            get
            {
                // Insert actions build a CategoryCreate instead of a plain Category.
                return typeof( CategoryCreate );
            }
        }

        #endregion

        #region IDuplicateDataObjectCheck Implementation

        protected override bool DuplicateDataObjectCheckRequired( string propertyName )
        {
            // Only a change to Name asks for the duplicate check.
            return propertyName.Equals( "Name" );
        }

        public void IsDuplicateDataObject()
        {
            DataTable result = this.AdministratorFolderObject.FormManager.DataSource.DataDisplayTable;

            // A duplicate is another row of the display table (different ChargeID) whose
            // ChargeName equals this Name exactly, case included. E.g. rows (1,"A") and (2,"B")
            // with this Id 2 renamed "A" match row 1 and throw. Name must not be null.
            if ( ( from row in result.AsEnumerable()
                   where row.Field<int>( "ChargeID" ) != this.Id
                   let Name = row.Field<string>( "ChargeName" )
                   where this.Name.Equals( Name )
                   select row ).Any() )
            {
                throw new DuplicateObjectException( "A charging model with this name already exists." );
            }
        }
        #endregion

        public override bool HasPermission( string privilege )
        {
            return base.HasPermission( privilege );
        }

        public override ResourceObject GetResourceObject()
        {
            return base.GetResourceObject();
        }

        public override IEnumerable<string> NewDataObjectPrivileges()
        {
            // New categories are given both the Update and Read privileges.
            return new List<string> { "Update", "Read" };
        }

        public override bool CanDeleteDataObject()
        {
            // Deleting needs the Update privilege.
            return this.HasPermission( "Update" );
        }
    }
}
