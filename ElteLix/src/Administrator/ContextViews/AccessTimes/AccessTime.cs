namespace ElteLix.Administrator.ContextViews.AccessTimes {
    #region Namespaces

    using System;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using System.Security.Principal;
    using System.Threading;
    using ElteLix.Administrator.ContextViews.Roles;
    using ElteLix.Administrator.ContextViews.TypeConverters;
    using ElteLix.Administrator.ContextViews.UITypeEditors;
    using ElteLix.Administrator.StringResources;
    using ElteLix.Uniprint.BaseComClient;

    #endregion    

    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    [AdministratorHelpTopic(24000)]
    [Security.ResourceDefinition(ReferenceType = "Context:Access Times")]
    [SRDisplayName("AccessTime.Insert.DisplayName")]
    public class AccessTime : DataObject, IDatabaseRefreshAction, IDatabaseUpdateAction, IDatabaseDeleteAction, ICreateDataObject, IListBoxItem, IFindObjectWithDataRow
    {
        #region Data Members
        internal const string SqlColumns = "AccessTimeId,Name,TimeTable,TimeTableDay,TimeTableStart,TimeTableEnd";
        private byte[] _timestamp;
        private int _id;
        private string _name;
        private AccessTimeBlockList _timeTable;
        #endregion

        #region Object Constructors
        public AccessTime() : this(null)
        {
            this.UniqueObjectPropertyDisplayName = SRLocaliser.Instance.SRmr.GetString("AccessTime.UniqueObjectPropertyDisplayName");
        }

        public AccessTime(DataRow dataRow) : base(dataRow)
        {
            this.AfterConstructorRefreshFromDatabaseFlag = true;
        }
        #endregion

        #region Populate
        public override void Populate(DataRow dataRow) {
            base.Populate(dataRow);
            UpdateExistingAccessTime(dataRow);

            // Process the discrete AccessMinutes and TimeOfDayMinutes fields and
            // convert to any existing EffectiveTimes referenced by this AccessTime
            this._timeTable = (dataRow[AccessTimeColName.TimeTable] != System.DBNull.Value) ?
                (AccessTimeBlockList)TypeDescriptor.GetConverter(typeof(AccessTimeBlockList)).ConvertFrom((string)dataRow[AccessTimeColName.TimeTable]) :
                AccessTimeBlockList.Parse(dataRow);
        }

        #endregion

        #region Event Subscriptions
        public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(sender, e);
        }
        #endregion

        #region Properties
        [Browsable(false)]
        public byte[] Timestamp
        {
            get
            {
                return this._timestamp;
            }
            set
            {
                this._timestamp = value;
            }
        }

        [Browsable(false)]
        public int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        /// <summary>The name of the context access times are listed under (filters show it).</summary>
        public const string ContextCategoryName = DataObjects.DataAccessTimesObject.CONTEXT_NAME;

        /// <summary>The access a user needs to see the access time.</summary>
        [Browsable(false)]
        public Security.ResourceAccessLevels RequiredResourceAccess { get; set; }

        [Browsable(false)]
        public int? DataObjectID
        {
            get { return this.Id; }
        }

        /// <summary>A placeholder access time that is not stored (no id yet).</summary>
        [Browsable(false)]
        public bool IsDummyAccessTime { get { return this._id == 0; } }

        [SRCategory("AccessTime.Category.General")]
        [MergableProperty(false)]
        [PropertySortOrder(1)]
        [DataObjectGridColumn]
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        [SRCategory("AccessTime.Category.General")]
        [MergableProperty(false)]
        [Editor(typeof(AccessTimeEditor), typeof(UITypeEditor))]
        [PropertySortOrder(2)]
        public AccessTimeBlockList TimeTable
        {
            get
            {
                return this._timeTable;
            }
            set
            {
                this._timeTable = value;
            }
        }

        [SRCategory("AccessTime.Category.General")]
        string IListBoxItem.ListBoxDisplayName
        {
            get
            {
                return this.Name;
            }
        }
        #endregion

        #region Database Interface
        public void Refresh(PSComDBClient dbClient)
        {
            var result = dbClient.GetTable(AdminSrv.ViewForTable("PSACCESSTIME"), AccessTime.SqlColumns, string.Format("AccessTimeId = {0}", this.Id));
            if (result != null && result.Rows.Count > 0)
            {
               DataRow dr = result.Rows[0];
               Populate(dr);
            }
        }

        public void Update(PSComDBClient dbClient)
        {
            int? timetable = null;
            int? timetableday = null;
            int? timetablestart = null;
            int? timetableend = null;
            if (this.TimeTable != null && this.TimeTable.Count > 0) {
                timetable = 0;
                timetableday = this.GetDay(0);
                timetablestart = this.GetStartMin(0);
                timetableend = this.GetEndMin(0);
                if (this.TimeTable.Count > 1) {
                    timetable = 1;
                }
                if (this.TimeTable.Count > 2) {
                    timetable = 2;
                }
                if (this.TimeTable.Count > 3) {
                    timetable = 3;
                }
                if (this.TimeTable.Count > 4) {
                    timetable = 4;
                }
                if (this.TimeTable.Count > 5) {
                    timetable = 5;
                }
                if (this.TimeTable.Count > 6) {
                    new InvalidOperationException("Number of TimeTable block items must not exceed 7");
                }
            }

            var result = dbClient.CallStoredProcedure("PSAccessTimeModify", new Object[] 
            {
                dbClient.SPInput("AccessTimeId", this.Id, dbClient.IntType), 
                dbClient.SPInput("PSSECURCTL", LegacyBridge.Instance.LoginName(Thread.CurrentPrincipal.Identity)), 
                dbClient.SPInput("Name", this.Name), 
                dbClient.SPInput("TimeTable", this.TimeTable != null ? this.TimeTable.ToString() : null), 
                dbClient.SPInput("TimeTableDay", timetableday, dbClient.IntType), 
                dbClient.SPInput("TimeTableStart", timetablestart, dbClient.IntType), 
                dbClient.SPInput("TimeTableEnd", timetableend, dbClient.IntType), 
                dbClient.SPOutput("OldName")
            });
        }

        private int? GetDay(int idx)
        {
            return (this.TimeTable != null && this.TimeTable.Count > idx) ? (int?)this.TimeTable[idx].Day : null;
        }
        private int? GetStartMin(int idx)
        {
            return (this.TimeTable != null && this.TimeTable.Count > idx) ? (int?)this.TimeTable[idx].StartMinute : null;
        }
        private int? GetEndMin(int idx)
        {
            return (this.TimeTable != null && this.TimeTable.Count > idx) ? (int?)this.TimeTable[idx].EndMinute : null;
        }

        public void Delete(PSComDBClient dbClient)
        {
            int num = dbClient.Execute(new Object[] {
                "delete from ", 
                AdminSrv.ViewForTable("PSACCESSTIME"), 
                " where AccessTimeId = ", 
                this.Id
            });
        }

        public static DataTable Populate(PSComDBClient dbClient)
        {
            return dbClient.GetTable(AdminSrv.ViewForTable("PSACCESSTIME"), AccessTime.SqlColumns, null);
        }

        public Func<DataRow, Boolean> GetObjectMatchFunction() {
            AccessTime dataObject = this;
            return (dr) => dataObject.Id == Convert.ToInt32(dr["AccessTimeId"]);
        }
        #endregion

        #region ICreateDataObject Interface Property
        Type ICreateDataObject.CreateDataObjectType
        {
            get
            {
                return typeof(AccessTimeCreateObject);
            }
        }
        #endregion

        /// <summary>
        /// The ids of the access times the server keeps for itself (in progress, offline, online), which may not be
        /// edited. The store here holds none of them, so no stored id (always positive) matches.
        /// </summary>
        public const int InProgressAccessTimeId = -1;
        public const int OfflineAccessTimeId = -2;
        public const int OnlineAccessTimeId = -3;

        /// <summary>Reads the access time's schedule from the database.</summary>
        public static void LoadAssociations(AccessTime accessTime)
        {
            accessTime.TimeTable = accessTime.RetrieveTimetableByIdFromDB(AdminGlobal.DBClient);
        }

        /// <summary>Reloads every access time.</summary>
        public static void LoadAllOfObjects()
        {
            BindingListCache.Cache.RefreshList(typeof(AccessTime), true, null);
        }

        private AccessTimeBlockList RetrieveTimetableByIdFromDB(PSComDBClient dbClient)
        {
            AccessTimeBlockList list = null;
            var result = dbClient.GetTable(AdminSrv.ViewForTable("PSACCESSTIME"), "TimeTable,TimeTableDay,TimeTableStart,TimeTableEnd", string.Format("AccessTimeId = {0}", this.Id));
            if (result != null && result.Rows.Count > 0)
            {
                var dataRow = result.Rows[0];
                list = (dataRow[AccessTimeColName.TimeTable] != System.DBNull.Value) ?
                    (AccessTimeBlockList)TypeDescriptor.GetConverter(typeof(AccessTimeBlockList)).ConvertFrom((string)dataRow[AccessTimeColName.TimeTable]) :
                    AccessTimeBlockList.Parse(dataRow);
            }
            return list;
        }

        private bool UpdateExistingAccessTime(DataRow dr)
        {
            this.Id = Convert.ToInt32(dr["AccessTimeId"]);
            this.Name = (string)dr["Name"];
            this.TimeTable = null;
            return true;
        }
    }

    /// <summary>
    /// Object which implements 'create' API for new AccessTimes.
    /// </summary>
    [AdministratorHelpTopic(24000)]
    [Security.CreateResourcePermission(System.Security.Permissions.SecurityAction.Demand, ReferenceType = "Context:Access Times")]
    [SRDisplayName("AccessTime.Insert.DisplayName")]
    public class AccessTimeCreateObject : AccessTime, IDatabaseCreateAction
    {
        public AccessTimeCreateObject()
        {
        }

        #region IDatabaseCreateAction Interface
        void IDatabaseCreateAction.Create(PSComDBClient dbClient)
        {
            int? timetable = null;
            int? timetableday = null;
            int? timetablestart = null;
            int? timetableend = null;
            if (this.TimeTable != null && this.TimeTable.Count > 0) {
                timetable = 0;
                timetableday = this.TimeTable[0].Day;
                timetablestart = this.TimeTable[0].StartMinute;
                timetableend = this.TimeTable[0].EndMinute;
                if (this.TimeTable.Count > 1) {
                    timetable = 1;
                }
                if (this.TimeTable.Count > 2) {
                    timetable = 2;
                }
                if (this.TimeTable.Count > 3) {
                    timetable = 3;
                }
                if (this.TimeTable.Count > 4) {
                    timetable = 4;
                }
                if (this.TimeTable.Count > 5) {
                    timetable = 5;
                }
                if (this.TimeTable.Count > 6) {
                    new InvalidOperationException("Number of TimeTable block items must not exceed 7");
                }
            }

            var result = dbClient.CallStoredProcedure("PSAccessTimeCreate", new Object[] 
            {
                dbClient.SPInput("PSSECURCTL", LegacyBridge.Instance.LoginName(Thread.CurrentPrincipal.Identity)), 
                dbClient.SPInput("Name", this.Name), 
                dbClient.SPInput("TimeTable", this.TimeTable != null ? this.TimeTable.ToString() : null), 
                dbClient.SPInput("TimeTableDay", timetableday, dbClient.IntType), 
                dbClient.SPInput("TimeTableStart", timetablestart, dbClient.IntType), 
                dbClient.SPInput("TimeTableEnd", timetableend, dbClient.IntType), 
                dbClient.SPOutput("AccessTimeId")
            });
            this.Id = Convert.ToInt32(result["AccessTimeId"]);
        }
        #endregion

        public override string SRRootName
        {
            get { return "AccessTime"; }
        }
    }
}
