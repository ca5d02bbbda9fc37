using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing.Design;
using System.Linq;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data;

namespace ElteLix.Administrator.ContextViews.Alerts
{
    /// <summary>Represents a single alert item</summary>
    [ResourceDefinition(ReferenceType = "Context:Alerts", ObjectLevelPrivileges = false, ManagementZonePrivileges = false)]
    [RefreshDataObjectPolicy(new Type[] { typeof(Server) }, DisableCascadeRefresh = true)]
    public class Alert : DataObject, IDatabaseRefreshAction, IFindObjectWithDataRow, IComparable
    {
        #region Private variables

        // Private variables
        private Server _server;         // the server that logged the alert

        #endregion

        #region Constructors

        /// <summary>
        /// Instantiate an uninitialised alert
        /// </summary>
        public Alert()
            : this(null)
        {
        }

        /// <summary>
        /// Instantiate an alert, populated from the supplied db data row
        /// </summary>
        /// <param name="dataRow">Alert data</param>
        public Alert(DataRow dataRow)
            : base(dataRow)
        {
            // Ensure all exposed properties not directly returned from the server are flagged as non-browsable
            foreach (string propertyName in new string[] { "DBServerName" })
                propertyDescriptors[propertyName].IsBrowsable = false;
        }

        #endregion

        #region Overriden abstract methods of base classes

        /// <summary>
        /// Populate this alert with all details of an alert that are available to the user of this application
        /// </summary>
        /// <param name="dataRow">A data row returned from the SQL database containing the alert fields listed in "ReadSQLAlertBatch" or "ReadSQLAlertsReport"</param>
        public override void Populate(DataRow dataRow)
        {
            // Save the updated values
            DataRow = dataRow;
            Id = Convert.ToInt32(dataRow["Id"]);
            _server = new Server() {
                Id = Convert.ToInt32(dataRow["Server"]),
                Name = Convert.ToString(dataRow["ServerName"])
            };
            ServiceType = Convert.ToString(dataRow["ServiceType"]);
            Operation = Convert.ToString(dataRow["Operation"]);
            User = Convert.ToString(dataRow["User"]);
            Client = Convert.ToString(dataRow["Client"]);
            When = Convert.ToDateTime(dataRow["When"]);
            Item = Convert.ToString(dataRow["Item"]);
            Severity = Convert.ToString(dataRow["Severity"]);
            ErrorCode = Convert.ToInt32(dataRow["ErrorCode"]);
            Message = Convert.ToString(dataRow["Message"]);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The SQL Database Timestamp column value of the alert
        /// </summary>
        [Browsable(false)]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// The SQL Database id of the alert
        /// </summary>
        [Browsable(false)] 
        public int Id { get; set; }

        /// <summary>The Uniprint server app.</summary>
        [PropertySortOrder(1), SRCategory("Alert.Category.Service"), DataObjectGridColumn(DbColumnName = "s.hostname", FormatProvider = typeof(ListBoxItemTypeConverter<Server>))]
        [TypeConverter(typeof(ListBoxItemTypeConverter<Server>))]
        public Server Server { get { return _server; } private set { _server = value; } }
        /// <summary>The service type of the Uniprint service.</summary>
        [PropertySortOrder(2), SRCategory("Alert.Category.Service"), DataObjectGridColumn(DbColumnName = "st.name", HideByDefault = true, FilterPopupMode = FilterPopupMode.CheckedList)]
        public string ServiceType { get; private set; }
        /// <summary>The operation performed by Uniprint service.</summary>
        [PropertySortOrder(3), SRCategory("Alert.Category.Service"), DataObjectGridColumn(DbColumnName = "a.operation", HideByDefault = true)]
        public string Operation { get; private set; }
        /// <summary>The user of the Uniprint service.</summary>
        [PropertySortOrder(1), SRCategory("Alert.Category.General"), DataObjectGridColumn(DbColumnName = "a.username")]
        public string User { get; private set; }
        /// <summary>The client address (ipv4 or ipv6).</summary>
        [PropertySortOrder(2), SRCategory("Alert.Category.General"), DataObjectGridColumn(DbColumnName = "a.client", HideByDefault = true)]
        public string Client { get; private set; }
        /// <summary>The date of the event that created this alert.</summary>
        [PropertySortOrder(3), SRCategory("Alert.Category.General"), DataObjectGridColumn(DbColumnName = "a.time", FormatString = "G", SortOrder = ColumnSortOrder.Descending)]
        public DateTime When { get; private set; }
        /// <summary>The item that was caught up in the event that created the alert.</summary>
        [PropertySortOrder(4), SRCategory("Alert.Category.General"), DataObjectGridColumn(DbColumnName = "a.item", HideByDefault = true)]
        public string Item { get; private set; }

        /// <summary>The alert severity.</summary>
        [PropertySortOrder(1), SRCategory("Alert.Category.ErrorDescription"), DataObjectGridColumn(DbColumnName = "sv.name", RestrictToCalcSize = true, FilterPopupMode = FilterPopupMode.CheckedList)]
        public string Severity { get; private set; }
        /// <summary>The alert error code.</summary>
        [PropertySortOrder(2), SRCategory("Alert.Category.ErrorDescription"), DataObjectGridColumn(DbColumnName = "a.error_code", RestrictToCalcSize = true, Alignment = DataObjectGridColumnAlignment.Near)]
        public int ErrorCode { get; private set; }
        /// <summary>The alert description.</summary>
        [PropertySortOrder(3), SRCategory("Alert.Category.ErrorDescription"), DataObjectGridColumn(DbColumnName = "a.message")]
        [Editor(typeof(MessageShower), typeof(UITypeEditor))]
        public string Message { get; private set; }

        #endregion

        #region Private properties

        /// <summary>
        /// The db name of the server that generated this alert
        /// </summary>
        private string DBServerName { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Refresh this alert from the database
        /// </summary>
        /// <param name="dbClient">The Uniprint client to use to communicate the database</param>
        public void Refresh(PSComDBClient dbClient)
        {
            // Get a matching alert from the database
            DataTable alerts = Populate(dbClient, String.Format("a.id = {0}", Id));

            // Ensure only one found
            Debug.Assert(alerts.Rows.Count == 1, String.Format(StringResourceContainer.Instance["RefreshSingularAssertMsg"], this.GetType().Name));

            // Populate with this data
            if (alerts.Rows.Count > 0)
                Populate(alerts.Rows[0]);
        }

        /// <summary>
        /// Get all alert entries from the server matching the screen effective query
        /// </summary>
        /// <param name="dbClient">The Uniprint client to use to communicate the database</param>
        /// <param name="whereFilter">The SQL WHERE filter</param>
        /// <returns>A DataTable containing all alerts in the database that match the filter conditions</returns>
        public static DataTable Populate(PSComDBClient dbClient, string whereFilter)
        {
            return dbClient.ReadSQLAlertsReport(String.Format("WHERE {0}", String.IsNullOrEmpty(whereFilter) ? "1 = 1" : whereFilter));
        }

        #endregion

        #region Public override methods

        /// <summary>
        /// Returns a function which matches an alert by it's key field
        /// </summary>
        /// <returns>A function that matches a data row to this alert</returns>
        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            return (dataRow) => { return Convert.ToInt32(dataRow["Id"]) == this.Id; };
        }

        #endregion

        #region IComparable methods

        /// <summary>
        /// Compare this alert object with another
        /// </summary>
        /// <param name="obj">Another object to compare to</param>
        /// <returns>The result of the comparison</returns>
        public int CompareTo(object obj)
        {
            Alert other = obj as Alert;
            if (other == null)
                return 1;
            return Id.CompareTo(other.Id);
        }

        /// <summary>
        /// Compare this alert object with another
        /// </summary>
        /// <param name="obj">Another object to compare to</param>
        /// <returns>Are they equal</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            return (this as IComparable).CompareTo(obj) == 0;
        }

        /// <summary>
        /// Return the hash code from the alert Id field
        /// </summary>
        /// <returns>The hash code of the alert Id</returns>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        #endregion

    }
}
