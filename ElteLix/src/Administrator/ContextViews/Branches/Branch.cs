/*
 * Models a branch as a data object with a name, a description and an optional signup server,
 * loaded from a data row. Select, refresh, update and delete run through stored procedures on the
 * database client's SQL connection, and BranchCreate adds the insert. Update and delete pass the
 * timestamp read with the row as @TimestampOrg, and an update that changes no row raises an error.
 * The full branch list comes from the binding list cache, while the computer count scans the
 * cached computers.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Linq;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.Utilities;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Branches
{
    /// <summary>
    /// Name and Description setters store trimmed text and notify with the old value only when the
    /// trimmed text differs. Instances sort by Name.
    /// </summary>
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    public class Branch : DataObject, IDatabaseRefreshAction, IDatabaseUpdateAction, IDatabaseDeleteAction, ICreateDataObject, IListBoxItem, IFindObjectWithDataRow, IComparable
    {
        /// <summary>The branches, from the data object cache.</summary>
        public static IBindingList Branches
        {
            // The first read loads all branches without a filter; later reads return the same
            // cached list.
            get { return BindingListCache.Cache.Populate(typeof(Branch)); }
        }

        /// <summary>The branch being displayed (null: all); a new placeholder computer is put in it.</summary>
        public static Branch ActiveBranch { get; set; }

        /// <summary>Whether the branch is shown while ActiveBranch is being displayed.</summary>
        public static bool DisplayingBranch(DataObject branch)
        {
            // A null ActiveBranch means no filtering, so every branch is shown, even a null
            // argument.
            return ActiveBranch == null || branch == ActiveBranch;
        }

        /// <summary>The id that rows referring to the branch store.</summary>
        [Browsable(false)]
        public int? BranchValue { get { return this.Id; } }

        /// <summary>A placeholder branch that is not stored (no id yet).</summary>
        [Browsable(false)]
        public bool IsDummyBranch { get { return this.Id == 0; } }

        byte[] _timestamp;
        int _id;

        [SRCategory("Branch.Category.General")]
        [DataObjectGridColumn]
        [DataObjectEntry(Length = 64, AsciiOnly = true)]
        [PropertySortOrder(1)]
        [MergableProperty(false)]
        public string Name
        {
            get { return this._name; }
            set
            {
                // The comparison uses trimmed text and is case-sensitive. Setting "  A " over "A"
                // raises nothing, while setting "a" over "A" does.
                string test = (this._name ?? string.Empty).Trim();
                if (test.Equals( (value??String.Empty).Trim()) == false)
                {
                    // The old value is captured before assignment. ListBoxDisplayName is notified
                    // too because it returns Name.
                    string oldNameValue = Name;

                    // null is stored as an empty string, so setting null over "Main" stores "".
                    this._name = (value ?? String.Empty).Trim();
                    this.NotifyPropertyChanged("Name", oldNameValue);
                    this.NotifyPropertyChanged("ListBoxDisplayName");
                }
            }
        }

        string _name;

        #region IListBoxItem Members
        [SRCategory("Branch.Category.General")]
        public string ListBoxDisplayName
        {
            get
            {
                return this.Name;
            }
        }

        #endregion

        [SRCategory("Branch.Category.General")]
        [DataObjectGridColumn]
        [PropertySortOrder(2)]
        public string Description
        {
            get { return this._description; }
            set
            {
                // Follows the same trimming rule as Name. No display-name notification is raised,
                // since the list box shows only Name.
                string test = (this._description ?? string.Empty).Trim();
                if (test.Equals((value??string.Empty).Trim()) == false)
                {
                    string oldDescriptionValue = Description;
                    this._description = (value ?? string.Empty).Trim();
                    this.NotifyPropertyChanged("Description", oldDescriptionValue);
                }
            }
        }

        string _description;

        #region Signup Server Functionality
        [SRCategory("Branch.Category.General")]
        [DataObjectGridColumn(FormatProvider = typeof(ListBoxItemTypeConverter<Server>))]
        [Editor(typeof(SignUpServerSelectionEditor), typeof(UITypeEditor))]
        [TypeConverterAttribute(typeof(ElteLix.Administrator.ContextViews.TypeConverters.ListBoxItemTypeConverter<ElteLix.Administrator.ContextViews.Servers.Server>))]
        [PropertySortOrder(3)]
        public Server SignupServer
        {
            get { return _signupServer; }
            set
            {
                // No trimming or null conversion happens here. null means no signup server and is
                // written to the database as DBNull.
                if (this._signupServer != value)
                {
                    Server oldServerValue = this._signupServer;
                    this._signupServer = value;
                    this.NotifyPropertyChanged("SignupServer", oldServerValue);
                }
            }
        }

        Server _signupServer;

        #endregion

        #region IDataObject Members
        [Browsable(false)]
        public byte[] Timestamp { get { return this._timestamp; } set { this._timestamp = value; } }

        [Browsable(false)]
        public int Id { get { return this._id; } set { this._id = value; } }

        /// <summary>The number of computers in this branch.</summary>
        [Browsable(false)]
        public int ComputerCount
        {
            // Reads every cached computer, loading them on first use, each time the property is
            // read. Computers with a null Branch are skipped. For example, three computers in
            // branch Id 2 give 2's count as 3.
            get { return DataObject.Cache.FindObjects<ElteLix.Administrator.ContextViews.Computers.Computer>().Count(c => c.Branch != null && c.Branch.Id == Id); }
        }

        public Branch()
            : this(null)
        {
        }

        public Branch(DataRow dataRow)
            : base(dataRow)
        {
            // Debug-only checks that the base constructor left string values for Name and
            // Description behind the indexer; release builds skip them.
            System.Diagnostics.Debug.Assert(this["Name"] is string, "Property " + "Name" + " does not exist.");
            System.Diagnostics.Debug.Assert(this["Description"] is string, "Property " + "Description" + " does not exist.");
        }

        public override void Populate(DataRow dataRow)
        {
            // Name and Description are read through the indexer that base.Populate fills, so they
            // bypass the trimming setters and raise no notifications.
            base.Populate(dataRow);


            this._name = ((string)this["Name"]);

            this._description = ((string)this["Description"]);

            // The server is resolved through the table index. A SignupServerNavigation column is
            // preferred when the row has one, otherwise the SignupServer value is used. The as
            // cast gives null when the lookup returns no Server.
            this._signupServer = AdminGlobal.GetDataObjectFromIndex(DatabaseTableMap.Table(typeof(Server)),
                dataRow.Table.Columns.Contains("SignupServerNavigation") ?
                dataRow["SignupServerNavigation"] :
                dataRow["SignupServer"], AdminGlobal.DBClient) as Server;

            {
                // Both columns must be present and non-null, or the casts throw.
                this._timestamp = (byte[])dataRow["Timestamp"];
                this._id = (int)dataRow["Id"];
            }
        }

        #endregion


        #region IDatabaseRefreshAction Members

        /// <summary>
        /// Reselects this branch by Id. Zero rows throw NoObjectReloadException, one row
        /// repopulates this object in place, and more than one throws InvalidOperationException.
        /// </summary>
        public void Refresh(PSComDBClient dbClient)
        {
            System.Data.DataTable dataTable;

            dataTable = new System.Data.DataTable();
            using (System.Data.SqlClient.SqlDataAdapter dataAdapter = new System.Data.SqlClient.SqlDataAdapter("admin_Branch_S1", (System.Data.SqlClient.SqlConnection)dbClient.Connection))
            {
                dataAdapter.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
                dataAdapter.SelectCommand.Parameters.Add(GetSqlParameter("@Id"));
                dataAdapter.SelectCommand.Parameters.Add(GetSqlParameter("@TimestampOrg"));
                dataAdapter.SelectCommand.Parameters["@Id"].Value = this.Id;
                dataAdapter.SelectCommand.Parameters["@TimestampOrg"].Value = dbClient.GetTimestampForRefresh(this.Timestamp);

                dataAdapter.Fill(dataTable);
            }
            // With expanded refresh on, the index cache is refreshed twice, once from the fetched
            // table and once with the connection.
            if (AdministratorConstants.ExpandedRefreshDataObject == true)
            {
                RefreshTableIndexCache.RefreshTableIndexes(typeof(Branch).Name, dataTable);
                RefreshTableIndexCache.RefreshTableIndexes(typeof(Branch).Name, dataTable, dbClient.Connection);
            }

            if (dataTable.Rows.Count == 0)
            {
                throw new NoObjectReloadException(typeof(Branch));
            }

            if (dataTable.Rows.Count == 1)
            {
                this.Populate(dataTable.Rows[0]);
                return;
            }

            throw new InvalidOperationException(AdministratorSR.Instance.GetString(AdministratorSR.Exception.DataObject.IdMatched.MultipleTimes));
        }

        #endregion

        #region IDatabaseUpdateAction Members

        /// <summary>
        /// Binds the parameters from the properties, then has the data adapter run the command
        /// against a one-row table built from this object.
        /// </summary>
        public void Update(PSComDBClient dbClient)
        {
            System.Data.SqlClient.SqlCommand sqlCommand = new System.Data.SqlClient.SqlCommand("admin_Branch_U1", (System.Data.SqlClient.SqlConnection)dbClient.Connection);
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.SqlClient.SqlParameter param1 = AddSqlParameter(sqlCommand.Parameters, "@Name");
            System.Data.SqlClient.SqlParameter param2 = AddSqlParameter(sqlCommand.Parameters, "@Description");
            System.Data.SqlClient.SqlParameter param3 = AddSqlParameter(sqlCommand.Parameters, "@SignupServer");
            System.Data.SqlClient.SqlParameter param4 = AddSqlParameter(sqlCommand.Parameters, "@Id");
            System.Data.SqlClient.SqlParameter param5 = AddSqlParameter(sqlCommand.Parameters, "@TimestampOrg");

            param1.Value = this.Name;
            param2.Value = this.Description;
            // A null server is sent as DBNull, otherwise its Id.
            param3.Value = this.SignupServer == null ? (object)DBNull.Value : this.SignupServer.Id;
            param4.Value = this.Id;
            param5.Value = dbClient.GetTimestampForUpdate(this.Timestamp);

            System.Data.DataTable dataTable2 = new System.Data.DataTable();
            using (System.Data.SqlClient.SqlDataAdapter dataAdapter = new System.Data.SqlClient.SqlDataAdapter())
            {

                dataAdapter.UpdateCommand = sqlCommand;
                int count = dataAdapter.Update(PopulateDataTableWithSingleDataObject(dataTable2));
                System.Diagnostics.Debug.Assert(count <= 1, "Update statements updated more than 1 record.");
                // A count of 0 is reported as an InvalidOperationException carrying the
                // UpdateFailed message.
                if (count == 0)
                {
                    throw new System.InvalidOperationException(AdministratorSR.Instance.GetString(AdministratorSR.Exception.DataObject.UpdateFailed));
                }
            }
            dataTable2.Dispose();
        }

        #endregion

        #region IDatabaseDeleteAction Members

        /// <summary>
        /// Follows the same pattern as Update, with only Id and the original timestamp as
        /// parameters. A count of 0 is not turned into an exception here.
        /// </summary>
        public void Delete(PSComDBClient dbClient)
        {
            System.Data.SqlClient.SqlCommand sqlCommand = new System.Data.SqlClient.SqlCommand("admin_Branch_D2", (System.Data.SqlClient.SqlConnection)dbClient.Connection);
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.SqlClient.SqlParameter pid = AddSqlParameter(sqlCommand.Parameters, "@Id");
            System.Data.SqlClient.SqlParameter ptimestamporg = AddSqlParameter(sqlCommand.Parameters, "@TimestampOrg");

            pid.Value = this.Id;

            ptimestamporg.Value = dbClient.GetTimestampForUpdate(this.Timestamp);

            System.Data.DataTable dtinputDataTable = new System.Data.DataTable();

            using (System.Data.SqlClient.SqlDataAdapter sqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter())
            {
                sqlDataAdapter.DeleteCommand = sqlCommand;
                int count = sqlDataAdapter.Update(PopulateDataTableWithSingleDataObject(dtinputDataTable));
                System.Diagnostics.Debug.Assert(count <= 1, "Delete statement deleted more than 1 record.");
            }
            dtinputDataTable.Dispose();
        }

        #endregion

        #region IDatabaseSelectAction Members

        /// <summary>
        /// Selects all branches with no parameters and hands the filled table to the caller. Index
        /// refresh follows the same rule as Refresh.
        /// </summary>
        public static DataTable Populate(PSComDBClient dbClient)
        {
            DataTable dataTable = new DataTable();
            using (System.Data.SqlClient.SqlDataAdapter sqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter("admin_Branch_s0", (System.Data.SqlClient.SqlConnection)dbClient.Connection))
            {
                sqlDataAdapter.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
                sqlDataAdapter.Fill(dataTable);
            }
            if (AdministratorConstants.ExpandedRefreshDataObject == true)
            {
                RefreshTableIndexCache.RefreshTableIndexes(typeof(Branch).Name, dataTable);
                RefreshTableIndexCache.RefreshTableIndexes(typeof(Branch).Name, dataTable, dbClient.Connection);
            }
            return dataTable;
        }
        #endregion


        #region ICreateDataObject Members

        /// <summary>
        /// New branches are created as BranchCreate, the only type here that implements the insert.
        /// </summary>
        public Type CreateDataObjectType
        {
            get { return typeof(BranchCreate); }
        }

        #endregion

        #region IFindObjectWithDataRow Members

        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            // Rows match by Id alone; the row's Id must be a non-null int, or the unboxing cast
            // throws.
            return dr => (int)(dr["Id"]) == this.Id;
        }
        #endregion

        public int CompareTo(object obj)
        {
            return PropertyCompareTo( "Name", obj);
        }

        public override object DefaultValue(System.ComponentModel.PropertyDescriptor propertyDescriptor)
        {
            // The SignupServer default is the first cached server with IsWANConnection, or null if
            // there is none. It applies only when the cache returns the same record set for Branch
            // as for the descriptor's component type; otherwise, and for other properties, the
            // base default is used.
            if (propertyDescriptor.Name == "SignupServer")
            {
                if (DataObjectCache.Singleton.DataRecords<Branch>() == DataObjectCache.Singleton.GetAllRecords(propertyDescriptor.ComponentType))
                {
                    return DataObjectCache.Singleton.EnumerableDataRecords<Server>(server => server.IsWANConnection).FirstOrDefault();
                }
            }
            return base.DefaultValue(propertyDescriptor);
        }


        /// <summary>
        /// Retrieves the InformationMessage for this DataObject dependent on the propertyName and action.
        /// </summary>
        /// <param name="propertyName">the name of the property being querried</param>
        /// <param name="reason">Insert|Edit based on which DataObject has been used</param>
        /// <returns></returns>
        public override InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
        {
            switch (propertyName)
            {
                case "SignupServer":
                    // Only editing the branch with Id 1 gets the NoSignupServer message. Inserts
                    // and every other branch get an empty message.
                    return (reason == InformationReason.Edit && this.Id == 1) ? new InformationMessage(SR.Instance.GetString(SR.Branch.Information.NoSignupServer)) : new InformationMessage();
                default:
                    return base.GetInformationMessage(propertyName, reason);
            }
        }
    }
    [ElteLix.Administrator.StringResources.SRDisplayName("Branch.Insert.DisplayName")]
    [ElteLix.Administrator.StringResources.SRDescription("Branch.Insert.Description")]
    [AdministratorHelpTopic(88010)]
    public class BranchCreate : Branch, IDatabaseCreateAction
    {

        public BranchCreate()
        {
        }

        #region IDatabaseCreateAction Members

        public void Create(PSComDBClient dbClient)
        {
            System.Data.SqlClient.SqlCommand sqlCommand = new System.Data.SqlClient.SqlCommand("admin_Branch_I1", (System.Data.SqlClient.SqlConnection)dbClient.Connection);
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.SqlClient.SqlParameter param1 = AddSqlParameter(sqlCommand.Parameters, "@Name");
            System.Data.SqlClient.SqlParameter param2 = AddSqlParameter(sqlCommand.Parameters, "@Description");
            System.Data.SqlClient.SqlParameter param3 = AddSqlParameter(sqlCommand.Parameters, "@SignupServer");

            param1.Value = this.Name;
            param2.Value = this.Description;
            param3.Value = this.SignupServer == null ? (object)DBNull.Value : this.SignupServer.Id;

            System.Data.DataTable dataTable = new System.Data.DataTable();
            using (System.Data.SqlClient.SqlDataAdapter dataAdapter = new System.Data.SqlClient.SqlDataAdapter())
            {
                dataAdapter.InsertCommand = sqlCommand;
                int count = dataAdapter.Update(PopulateDataTableWithSingleDataObject(dataTable));

                // Debug-only check; release builds continue whatever the count is.
                System.Diagnostics.Debug.Assert(count == 1, "Update statements updated more than 1 record.");
            }
            dataTable.Dispose();

        }
        #endregion

        public override string SRRootName
        {
            get { return "Branch"; }
        }
    }
}
