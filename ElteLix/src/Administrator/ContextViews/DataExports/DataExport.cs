/*
 * Represents one data export profile as a data object that the console can list, refresh, create,
 * update and delete through the database client, and shows its view, columns, grouping, formats
 * and separators in a property grid. Column settings are kept per view in columnGroups, so
 * ColumnCollection always means the columns of the current ViewName. Populate loads those lists
 * from the fetched table's extended properties, ExportColumns and ExportGroupings edit them in
 * place, and ExportProfileRecord packages the profile for Create and Update.
 */
using System;
using System.Data;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using ElteLix.Administrator.ContextViews.ImportExportProfiles;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Com;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.DataExports
{
    /// <summary>
    /// Encapsulates data to be exported from the database.
    /// </summary>
    [ElteLix.Administrator.Security.ResourceDefinition(ReferenceType = "Context:Data Export Profiles")]
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    public partial class DataExport : DataObject, IDatabaseRefreshAction, IDatabaseDeleteAction, IDatabaseUpdateAction, ICreateDataObject, IFindObjectWithDataRow
    {
        /// <summary>
        /// Prefix of the extended-property keys that Populate reads and of the keys in
        /// columnGroups.
        /// </summary>
        private const string Column_position_mapping = "Column_position_mapping";
        /// <summary>
        /// Prefix of the per-column aggregate fields in a profile row; a dot and the column name
        /// follow it.
        /// </summary>
        const string Column_Aggregates = "Column_Aggregates";
        const string Settings = "Settings";
        private IniParser iniParser;
        byte[] _timestamp;
        int _id;
        string _name;
        ExportViewName _viewName;
        ExportColumns _columns;
        ExportGroupings _groupings;
        DateFormat _dateFormat;
        TimeFormat _timeFormat;
        Delimiter _textSeparator;
        TextQualifier _textQualifier;
        string _lastIncremental;
        string _dateColumn;

        /// <summary>
        /// Holds the column lists per view. Populate fills them, and ColumnCollection reads and
        /// replaces them, so changing ViewName changes which list is used.
        /// </summary>
        Dictionary<string, Collection<Column>> columnGroups = new Dictionary<string, Collection<Column>>();

        /// <summary>
        /// Used when no row exists yet; entry rules on Id are switched off for such a profile.
        /// </summary>
        public DataExport()
            : this(null)
        {
            base.DisableEntryRules("Id");
            base.SetDependentData("LastIncremental", false);
        }

        /// <summary>
        /// Creates the Columns and Groupings wrappers bound to this profile; the property grid
        /// edits these wrappers through their editors.
        /// </summary>
        public DataExport(System.Data.DataRow dataRow) : base(dataRow)
        {
            base.SetDependentData("Id", false);
            base.SetDependentData("Timestamp", false);
            Columns = new ExportColumns(this);
            Groupings = new ExportGroupings(this);
        }

        /// <summary>
        /// For each extended-property key that starts with the mapping prefix, it clears or creates
        /// that key's column list. Then, for each view name listed under the key that equals the
        /// current ViewName, it reads that view's column-name list and fills one Column for each
        /// name found in the row.
        /// </summary>
        public override void Populate(System.Data.DataRow dataRow)
        {
            if (dataRow != null)
            {
                // The listed row names the profile (Name, Id, Timestamp) and holds its stored profile, as Refresh reads them.
                base.Populate(dataRow);
                this.Id = Convert.ToInt32(dataRow["Id"]);
                this.Timestamp = dataRow["Timestamp"] as byte[];
                this.Populate(ExportProfileRecord.Unmarshal(dataRow[PQueueComDBManager.DataExportProfileIndexes.EXPORT_PROFILE] as byte[]));
                foreach (var key in (from object k in dataRow.Table.ExtendedProperties.Keys where ((String)k).StartsWith(Column_position_mapping) select (String)k))
                {
                    if (columnGroups.ContainsKey(key))
                        columnGroups[key].Clear();
                    else
                        columnGroups.Add(key, new Collection<Column>());
                    var list = (Collection<string>)dataRow.Table.ExtendedProperties[key];
                    int order = 0;
                    foreach (var viewName in (from name in list let evn = new ExportViewName { Name = name } where this.ViewName != null && this.ViewName.Name == evn.Name select evn))
                    {
                        var viewKey = key;
                        List<string> columns = dataRow.Table.ExtendedProperties[Column_position_mapping + '.' + viewName.Name] as List<string>;
                        if (columns != null)
                        {
                            foreach (string colName in columns)
                            {
                                // A column is taken only if the row has a field named after it
                                // with an underscore and the view appended; that field holds
                                // GroupBy, and the plain column-name field holds Selected.
                                if (dataRow.Table.Columns.Contains(colName + '_' + viewName.Name))
                                {
                                    // An existing entry is overwritten in place, so it keeps its
                                    // position in the list. A new name is first appended and then
                                    // overwritten.
                                    var index = columnGroups[viewKey].ToList().FindIndex(c => c.Name == colName);
                                    if (index == -1)
                                    {
                                        columnGroups[viewKey].Add(new Column() { Name = colName });
                                        index = columnGroups[viewKey].ToList().FindIndex(c => c.Name == colName);
                                    }
                                    columnGroups[viewKey][index] = new Column
                                    {
                                        Name = colName,
                                        Selected = dataRow.Field<bool>(colName),
                                        GroupBy = dataRow.Field<int>(colName + '_' + viewName.Name),
                                        Aggregate = dataRow.Field<String>(Column_Aggregates + '.' +  colName) == null ? Aggregate.None : (Aggregate)Column.GetAggregateType(dataRow.Field<String>(Column_Aggregates + '.' + colName))
                                    };
                                }
                            }
                            order ++;
                        }
                    }
                }
            }
        }

        [Browsable(false)]
        public byte[] Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        [Browsable(false)]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [DataObjectGridColumn]
        [DataObjectEntry(Length = 32), PropertySortOrder(1)]
        [MergableProperty(false), ElteLix.Administrator.StringResources.SRCategory("DataExport.General.DisplayName")]
        public string Name
        {
            get { return _name; }
            // DataObjectEntry limits entry to 32 characters, and StringRules.All applies the
            // common string rules on assignment.
            set { SetProperty(ref _name, value, StringRules.All); }
        }

        [DataObjectGridColumn]
        [MergableProperty(false), ElteLix.Administrator.StringResources.SRCategory("DataExport.General.DisplayName")]
        [TypeConverter(typeof(TypeConverter))]
        [Editor(typeof(ExportViewNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [PropertySortOrder(2)]
        public ExportViewName ViewName
        {
            get { return _viewName; }
            // Null is ignored, so this setter can never clear the view. A view with a different
            // name replaces the Columns and Groupings wrappers so the grid editors rebind, and
            // after SetProperty, ColumnCollection resolves to that view's list.
            set
            {
                if (value == null) return;
                if (this.ViewName == null || value.Name != this.ViewName.Name)
                {
                    Columns = new ExportColumns(null);
                    Columns = new ExportColumns(this);
                    Groupings = new ExportGroupings(null);
                    Groupings = new ExportGroupings(this);
                }
                SetProperty(ref _viewName, value);
            }
        }

        /// <summary>
        /// Finds the extended-property key whose view-name list contains the current view. It then
        /// takes the first column in that key's list whose name ends with name, ignoring case; if
        /// there is no such column, name is returned unchanged. columnGroups must hold that key, or
        /// the dictionary lookup throws.
        /// </summary>
        public string GetActualName(string name)
        {
            string groupKey = ((from object key in this.Table.ExtendedProperties.Keys where ((String)key).StartsWith(Column_position_mapping) select key).FirstOrDefault(
                    key => ((ICollection<string>)this.Table.ExtendedProperties[key]).Any(
                        viewName => this.ViewName != null && this.ViewName.Name == viewName))) as string;
            System.Collections.ObjectModel.Collection<Column> columns = columnGroups[groupKey];
            string colName = (from c in columns where c.Name != null && c.Name.EndsWith(name, StringComparison.InvariantCultureIgnoreCase) select c.Name).FirstOrDefault();
            if (colName != null)
                return colName;
            else
                return name;
        }

        /// <summary>
        /// Builds the profile configuration text in four passes: the file section with the profile
        /// name, one field section per selected non-blank column, the group section, and one group
        /// field section per such column. Each section gets this profile and temporary names
        /// through Append, is rendered with ToString, and then has the names removed with Unappend
        /// in reverse order, so the next render starts from the same state.
        /// </summary>
        protected string GetProfileConfig()
        {
            // The query is deferred, so each loop evaluates it again against the collection as it
            // stands then. ViewName must be set, both for ColumnCollection and for the per-column
            // sections.
            var columns = (from c in Columns.DataExport.ColumnCollection where c.Selected && c.Name != Column.Blank select c);
            var sb = new StringBuilder();
            ExportOutputConfig.Sections[0].Tag = "file";
            ExportOutputConfig.Sections[0].Values.Add(ExportOutputConfig.Sections[0].Tag);
            var outputOrder = ExportOutputConfig.Sections[0];
            outputOrder.DataExport = this;
            outputOrder.Append(this.Name);
            string result = outputOrder.ToString();
            outputOrder.Unappend(this.Name);
            sb.Append(result);

            foreach (var col in columns)
            {
                ExportOutputConfig.Sections[1].Tag = col.Name;
                ExportOutputConfig.Sections[1].Values.Add(ExportOutputConfig.Sections[1].Tag);
                var fieldOrder = ExportOutputConfig.Sections[1];
                fieldOrder.DataExport = this;
                fieldOrder.Append(this.Name);
                fieldOrder.Append(this.ViewName.Name);
                result = fieldOrder.ToString();
                fieldOrder.Unappend(this.ViewName.Name);
                fieldOrder.Unappend(this.Name);
                sb.Append(result);
            }

            ExportGroupConfig.Sections[0].Tag = "group";
            ExportGroupConfig.Sections[0].Values.Add(ExportGroupConfig.Sections[0].Tag);
            var groupOrder = ExportGroupConfig.Sections[0];
            groupOrder.DataExport = this;
            groupOrder.Append(this.Name);
            result = groupOrder.ToString();
            groupOrder.Unappend(this.Name);
            sb.Append(result);

            foreach (var col in columns)
            {
                ExportGroupConfig.Sections[1].Tag = col.Name;
                ExportGroupConfig.Sections[1].Values.Add(ExportGroupConfig.Sections[1].Tag);
                var groupField = ExportGroupConfig.Sections[1];
                groupField.DataExport = this;
                groupField.Append(this.Name);
                groupField.Append(this.ViewName.Name);
                result = groupField.ToString();
                groupField.Unappend(this.ViewName.Name);
                groupField.Unappend(this.Name);
                sb.Append(result);
            }

            return sb.ToString();
        }

        /// <exception cref="ElteLix.Com.PSComException">Source/Details: ElteLix.Uniprint, DataExists</exception>
        public void Refresh(PSComDBClient dbClient)
        {
            // The server time is taken before the profile is fetched, and it becomes
            // LastIncremental.
            this.LastIncremental = PSCommon.EvritroController.GetServerGMTTime(null).ToString();

            // Only the first row of the result is read.
            PSComTable result = dbClient.GetDataExportProfile(this.Id);
            this.Id = result.Rows[0].GetInt32(PQueueComDBManager.DataExportProfileIndexes.ID);
            this.Name = result.Rows[0].GetString(PQueueComDBManager.DataExportProfileIndexes.NAME);
            this.Table = result.ToDataTable();
            // The stored profile bytes are unmarshalled into an IExportProfile and applied through
            // the Populate overload that takes one.
            IExportProfile exportProfile = ExportProfileRecord.Unmarshal(result.Rows[0].GetBytes(PQueueComDBManager.DataExportProfileIndexes.EXPORT_PROFILE));
            this.Populate(exportProfile);
            // The timestamp is kept so that Update can send it back together with Id.
            this.Timestamp = result.Rows[0].GetBytes(PQueueComDBManager.DataExportProfileIndexes.TIMESTAMP);
            this.DisableEntryRules(string.Empty);
        }

        /// <summary>
        /// Fetches all profiles, turns a security failure into PSComSecurityException and any other
        /// non-zero result into PSComException, and then drops rows whose first field equals the
        /// translated license-unavailable text.
        /// </summary>
        public static DataTable Populate(PSComDBClient dbClient)
        {
            PSComTable dataExportProfiles = dbClient.GetAllDataExportProfiles();

            if (dataExportProfiles.FirstResult == (int)PQueueNativeTraceMessages.ERR_Frontend_SecurityProblem)
            {
                throw new PSComSecurityException("The Print Jobs Archive administrator account does not have sufficient permissions");
            }
            else if (dataExportProfiles.FirstResult != 0)
            {
                throw new PSComException(MessageResourceManager.GetString("MessageBox.ErrorOccurred") + ": " + dataExportProfiles.FirstErrorMessage);
            }

            IEnumerable<DataRow> result = from DataRow dr in (dataExportProfiles.ToDataTable().Rows)
                    where
                        new jobController().TranslateErrorToText
                            (PQueueNativeTraceMessages.RC_DataExport_License_Unavailable, string.Empty) !=
                        dr.ItemArray.First().ToString()
                    select dr;
          // CopyToDataTable throws on an empty sequence, so when every row has been filtered out,
          // an empty clone with the same columns is returned instead.
          return result.Any() ? result.CopyToDataTable<DataRow>() : dataExportProfiles.ToDataTable().Clone();
        }

        /// <summary>
        /// Matches rows whose second field differs from the license-unavailable message that the
        /// message resources hold for data export entities.
        /// </summary>
        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            MessageResourceManager msgManager = MessageResourceManager.GetInstance(PSComClient.GetObjMark(
                CompType.COMP_PQUEUELIBRARY, EntityType.ENTITY_DATAEXPORT, ObjectType.OLTP_QUEUE_DATABASE));
            return dr => dr[1].ToString() != msgManager.GetString(PQueueNativeTraceMessages.RC_DataExport_License_Unavailable);
        }

        void IDatabaseDeleteAction.Delete(ElteLix.Uniprint.BaseComClient.PSComDBClient dbClient)
        {
            dbClient.DeleteDataExportProfile(this.Id);
        }

        void IDatabaseUpdateAction.Update(PSComDBClient dbClient)
        {
            // Id and Timestamp identify the stored profile, and ExportProfileRecord carries the
            // rest. Any result other than RC_OK is raised as PSComException.
            PQueueNativeTraceMessages result = (PQueueNativeTraceMessages)dbClient.SetDataExportProfile(this.Id, this.Name, new ExportProfileRecord(this), this.Timestamp);

            if (result != PQueueNativeTraceMessages.RC_OK)
            {
                throw new PSComException(result.ToString());
            }
            // The update gives the profile a new timestamp, which the next update must send.
            this.Timestamp = dbClient.GetDataExportProfile(this.Id).Rows[0].GetBytes(PQueueComDBManager.DataExportProfileIndexes.TIMESTAMP);
        }

        Type ICreateDataObject.CreateDataObjectType
        {
            get { return typeof(DataExportCreate); }
        }

        /// <summary>
        /// Supplies property-grid defaults: no text qualifier and a comma separator. Every other
        /// property gets null.
        /// </summary>
        public override object DefaultValue(System.ComponentModel.PropertyDescriptor propertyDescriptor)
        {
            switch (propertyDescriptor.Name)
            {
                case "TextQualifier":
                    return TextQualifier.None;
                case "TextSeparator":
                    return Delimiter.Comma;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Rows with a null Store are rejected. Other rows match when their ViewName cell, which
        /// must hold an ExportViewName, has the same name as this profile's view; a profile without
        /// a view matches nothing.
        /// </summary>
        private bool DataRowFilter(DataRow dr)
        {
            if (dr == null)
            {
                throw new ArgumentNullException("dr");
            }
            if (dr["Store"] == DBNull.Value)
            {
                return false;
            }
            ExportViewName ourView = (ExportViewName)dr["ViewName"];
            return this.ViewName != null && this.ViewName.Name == ourView.Name;
        }

        [PropertySortOrder(3)]
        [MergableProperty(false), ElteLix.Administrator.StringResources.SRCategory("DataExport.General.DisplayName")]
        [Editor(typeof(FieldEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public ExportColumns Columns
        {
            get { return _columns; }
            set { SetProperty(ref _columns, value); }
        }

        [DataObjectGridColumn]
        [MergableProperty(false), ElteLix.Administrator.StringResources.SRCategory("DataExport.General.DisplayName")]
        [Editor(typeof(ExportGroupingEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [PropertySortOrder(4)]
        public ExportGroupings Groupings
        {
            get { return _groupings; }
            set { SetProperty(ref _groupings, value); }
        }

        [MergableProperty(false), ElteLix.Administrator.StringResources.SRCategory("DataExport.General.DisplayName")]
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [Editor(typeof(EnumListBoxEditor<DateFormat>), typeof(System.Drawing.Design.UITypeEditor))]
        [PropertySortOrder(5)]
        public ElteLix.Administrator.ContextViews.ImportExportProfiles.DateFormat DateFormat
        {
            get { return _dateFormat; }
            set { SetProperty(ref _dateFormat, value); }
        }

        [MergableProperty(false), ElteLix.Administrator.StringResources.SRCategory("DataExport.General.DisplayName")]
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [Editor(typeof(EnumListBoxEditor<TimeFormat>), typeof(System.Drawing.Design.UITypeEditor))]
        [PropertySortOrder(6)]
        public ElteLix.Administrator.ContextViews.ImportExportProfiles.TimeFormat TimeFormat
        {
            get { return _timeFormat; }
            set { SetProperty(ref _timeFormat, value); }
        }

        [MergableProperty(false), ElteLix.Administrator.StringResources.SRCategory("DataExport.General.DisplayName")]
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [Editor(typeof(EnumListBoxEditor<Delimiter>), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(Delimiter.Comma)]
        [PropertySortOrder(7)]
        public ElteLix.Administrator.ContextViews.ImportExportProfiles.Delimiter TextSeparator
        {
            get { return _textSeparator; }
            set { SetProperty(ref _textSeparator, value); }
        }

        [MergableProperty(false), ElteLix.Administrator.StringResources.SRCategory("DataExport.General.DisplayName")]
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [Editor(typeof(EnumListBoxEditor<TextQualifier>), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(TextQualifier.DoubleQuote)]
        [PropertySortOrder(8)]
        public ElteLix.Administrator.ContextViews.ImportExportProfiles.TextQualifier TextQualifier
        {
            get { return _textQualifier; }
            set { SetProperty(ref _textQualifier, value); }
        }

        [MergableProperty(false), ElteLix.Administrator.StringResources.SRCategory("DataExport.General.DisplayName")]
        [ReadOnly(true)]
        [PropertySortOrder(9)]
        public string LastIncremental
        {
            get { return _lastIncremental; }
            set { SetProperty(ref _lastIncremental, value); }
        }

        /// <summary>
        /// The profile table Refresh last fetched; its extended properties map the views to their column groups.
        /// </summary>
        [Browsable(false)]
        public DataTable Table { get; set; }

        [Browsable(false)]
        public System.Collections.ObjectModel.Collection<Column> ColumnCollection
        {
            // Goes through Columns.DataExport, which is this profile whenever Columns was built
            // with this. The key is the prefix, a dot and the view name, for example
            // Column_position_mapping.Jobs for a view named Jobs. With no view or no stored list
            // for it the profile has no columns yet.
            get
            {
                Collection<Column> columns;
                return this.ViewName != null && Columns.DataExport.columnGroups.TryGetValue(Column_position_mapping + '.' + this.ViewName.Name, out columns) ? columns : new Collection<Column>();
            }
            set
            {
                // The wrapper is created if missing, so the store below has a target; with no view there is no list to store.
                if (this.ViewName == null) return;
                if (Columns == null) Columns = new ExportColumns(this);
                this.Columns.DataExport.columnGroups[Column_position_mapping + '.' + this.ViewName.Name] = value;
            }
        }

        [Browsable(false)]
        public string DateColumn
        {
            // Maps the stored name through GetActualName on every read; null stays null.
            get { return _dateColumn != null ? GetActualName(_dateColumn) : _dateColumn; }
            set { _dateColumn = value; }
        }

    }

    [ElteLix.Administrator.StringResources.SRDisplayName("DataExport.Insert.DisplayName")]
    [ElteLix.Administrator.Security.CreateResourcePermission(System.Security.Permissions.SecurityAction.Demand, ReferenceType = "Context:Data Export Profiles")]
    public class DataExportCreate : DataExport, IDatabaseCreateAction
    {
        #region IDatabaseCreateAction Members

        /// <summary>
        /// Sends only the name and the record, with no Id or Timestamp. A result other than RC_OK
        /// is raised as PSComException.
        /// </summary>
        void IDatabaseCreateAction.Create(ElteLix.Uniprint.BaseComClient.PSComDBClient dbClient)
        {
            PQueueNativeTraceMessages result = (PQueueNativeTraceMessages)dbClient.CreateDataExportProfile(this.Name, new ExportProfileRecord(this));

            if (result != PQueueNativeTraceMessages.RC_OK)
            {
                throw new PSComException(result.ToString());
            }
            // The new profile's id and timestamp, which its edits and its delete send.
            this.Id = (int)dbClient.LastIdentity;
            this.Timestamp = dbClient.GetDataExportProfile(this.Id).Rows[0].GetBytes(PQueueComDBManager.DataExportProfileIndexes.TIMESTAMP);
        }

        public override string SRRootName
        {
            get { return "DataExport"; }
        }

        #endregion
    }

    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    public partial class ExportViewName : DataObject, IListBoxItem
    {
        private int _id;
        private string _name;
        private string _displayName;
        private string _description;

        public ExportViewName()
            : this(null)
        {
        }

        public ExportViewName(System.Data.DataRow dataRow)
            : base(dataRow)
        {
        }

        public override void Populate(System.Data.DataRow dataRow)
        {
           reportFunctionProvider.Populate(dataRow);
           // The item is the row's view: its id, name (which the profile stores), display name and description.
           this.Id = Convert.ToInt32(dataRow["Id"]);
           this.Name = (string)dataRow["Name"];
           this.DisplayName = dataRow["DisplayName"] as string;
           this.Description = dataRow["Description"] as string;
        }

        /// <summary>
        /// Keeps only rows whose Type is Function; CopyToDataTable throws InvalidOperationException
        /// if none match.
        /// </summary>
        public static DataTable Populate(PSComDBClient dbClient)
        {
            DataTable dataset = reportFunctionProvider.Populate(dbClient);
            return dataset.Select("Type = 'Function'").CopyToDataTable();
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string DisplayName
        {
            get { return _displayName; }
            private set { _displayName = value; }
        }

        public string Description
        {
            get { return _description; }
            private set { _description = value; }
        }

        /// <summary>
        /// Text shown for the item in list boxes.
        /// </summary>
        public string ListBoxDisplayName
        {
            get { return this.DisplayName; }
        }

        /// <summary>
        /// Returns the description of the named report function, and builds a ReportFunctionView
        /// from the name when the provider has none. The view-name editor shows this text as the
        /// description.
        /// </summary>
        public override string ToString()
        {
            ReportFunction function = reportFunctionProvider.GetFunction(this.Name);
            if (function == null)
            {
                function = new ReportFunctionView();
                function.Populate(this.Name);
            }
            return function.Description;
        }


    }
}
