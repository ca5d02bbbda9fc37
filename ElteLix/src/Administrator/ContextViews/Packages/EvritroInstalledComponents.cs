/*
 * Package is an editable data object for a package definition: it loads its fields from a DataRow,
 * shows them in a property grid through attributes, and writes changes back as SQL text built with
 * string.Format. Membership in three module sets is held as lists of IListBoxItem that carry only
 * an Id, and each set is stored in packageModules with a relationship code in the installOrder
 * column: 1 for custom modules, 2 for Evritro modules, 3 for spool queues. Update rewrites the
 * package row, deletes every packageModules row for the package and then re-inserts all three
 * lists. Delete removes child rows before the package row. PackageCreate inserts a new row inside
 * a transaction and then links its lists. PackageDataView adds task-pad actions that validate the
 * selected packages against the database and then start the package installer or the map builder
 * executable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ElteLix.Administrator.StringResources;
using System.ComponentModel;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.ContextViews.CustomModules;
using System.Data;
using System.Messaging;
using ElteLix.Administrator.Security;
using System.Reflection;
using ElteLix.Updater.Core.Extensions;
using System.IO;
using ElteLix.Updater.UI;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.Packages
{
    [RefreshDataObjectPolicy(DisableCascadeRefresh=true)]
    [ResourceDefinition(ReferenceType="Context:Package Definitions")]
    public partial class Package : DataObject, IDatabaseRefreshAction, IDatabaseUpdateAction, IDatabaseDeleteAction, ICreateDataObject, IFindObjectWithDataRow
    {
        /// <summary>
        /// Row version read from the timestamp column by Populate; Update and Create never write
        /// it.
        /// </summary>
        private Byte[] _timestamp;
        private int _id;
        private string _name;
        private string _baseName;
        private string _description;
        private DateTime _lastBuildTime;
        private string _eulaFilename;
        /// <summary>
        /// Flags value: the grid edits it with a check list and FlagsEnumConverter, and the SQL
        /// text stores it as its integer value.
        /// </summary>
        private Architectures _supportedArchitectures;
        private string _packageGroup;

        /// <summary>
        /// Each list holds items created with only Id set, one per id in the matching int[] row
        /// column.
        /// </summary>
        private List<IListBoxItem> _evritroModules;
        private List<IListBoxItem> _spoolQueues;
        private List<IListBoxItem> _customModules;

        /// <summary>
        /// This constructor must initialize all of the properties.
        /// </summary>
        public Package()
            : this(null)
        {
            // Chaining to this(null) makes the DataRow constructor skip its loading block, so this
            // body supplies the starting state: no architecture flags and empty lists, which keeps
            // the Count checks in Create and the editors from seeing null. DefaultValue reports
            // MustRebuild, but this constructor sets 0.
            SupportedArchitectures = 0;
            EvritroModules = new List<IListBoxItem>();
            SpoolQueues = new List<IListBoxItem>();
            CustomModules = new List<IListBoxItem>();
        }

        /// <summary>
        /// Loads only the architecture flags and the three module lists here. The scalar columns
        /// are filled by Populate, which is public and can be called with the same row.
        /// </summary>
        public Package(DataRow dataRow)
            : base(dataRow)
        {
            if (dataRow != null)
            {
                // Unboxing must use the exact stored type, so the boxed smallint is first unboxed
                // as Int16 and only then converted to the enum.
                this.SupportedArchitectures = (Architectures)
                    ((Int16)dataRow["supportedArchitectures"]);
                // Example: an evritroModules cell holding {4, 7} yields two EvritroCustomModule
                // items with Id 4 and Id 7, and nothing else filled in. The cell must hold an
                // int[] or the cast throws.
                this.EvritroModules = new List<IListBoxItem>(from Int32 pm in (int[])dataRow["evritroModules"] select new EvritroCustomModule { Id = pm });
                this.SpoolQueues = new List<IListBoxItem>(from Int32 cm in (int[])dataRow["spoolqs"] select new SpoolqCustomModule { Id = cm });
                this.CustomModules = new List<IListBoxItem>(from Int32 cm in (int[])dataRow["customModules"] select new CustomModule { Id = cm });
            }
        }

        /// <summary>
        /// Overwrites every field from the row and leaves the object unchanged when the row is
        /// null. All casts except supportedArchitectures require non-null values of the exact
        /// column type.
        /// </summary>
        public override void Populate(DataRow dataRow)
        {
            if (dataRow == null)
                return;

            this.Timestamp = (Byte[])dataRow["timestamp"];
            this.Id = (int)dataRow["id"];
            this.Name = (String)dataRow["name"];
            this.BaseName = (String)dataRow["baseName"];
            this.Description = (String)dataRow["description"];
            this.LastBuildTime = (DateTime)dataRow["lastBuildTime"];
            this.EulaFilename = (String)dataRow["eulaFilename"];
            this.PackageGroup = (String)dataRow["packageGroup"];
            // On DBNull the current SupportedArchitectures is kept, so a missing value does not
            // reset flags already set.
            object value = dataRow["supportedArchitectures"] == DBNull.Value ? SupportedArchitectures : dataRow["supportedArchitectures"];
            this.SupportedArchitectures = (Architectures)value;
            // New list instances replace the old ones, so any reference taken to the previous list
            // no longer reflects the object.
            this.EvritroModules = new List<IListBoxItem>(from Int32 pm in (int[])dataRow["evritroModules"] select new EvritroCustomModule { Id = pm });
            this.SpoolQueues = new List<IListBoxItem>(from Int32 cm in (int[])dataRow["spoolqs"] select new SpoolqCustomModule { Id = cm });
            this.CustomModules = new List<IListBoxItem>(from Int32 cm in (int[])dataRow["customModules"] select new CustomModule { Id = cm });
        }

        /// <summary>
        /// Module id sets as read from the database, held apart from the editable lists; Refresh
        /// assigns DBCustomModules.
        /// </summary>
        private IEnumerable<int> DBSpoolQueues { get; set; }
        private IEnumerable<int> DBEvritroModules { get; set; }
        private IEnumerable<int> DBCustomModules { get; set; }

        /// <summary>
        /// Browsable(false) hides this property from the property grid.
        /// </summary>
        [Browsable(false)]
        public byte[] Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        /// <summary>
        /// Key used by Update, Delete and GetObjectMatchFunction; ValidatePackage treats -1 as a
        /// record that has not been saved yet.
        /// </summary>
        [Browsable(false)]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Limited to 64 ASCII characters by DataObjectEntry. RefreshProperties.All makes the grid
        /// re-read every property after an edit.
        /// </summary>
        [SRCategory("Package.Category.General")]
        [RefreshProperties(RefreshProperties.All)]
        [MergableProperty(false)]
        [DataObjectGridColumn]
        [DataObjectEntry(Length = 64, AsciiOnly = true)]
        [PropertySortOrder(1)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [SRCategory("Package.Category.General")]
        [MergableProperty(false)]
        [DataObjectGridColumn]
        [PropertySortOrder(2)]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// The entry pattern matches exactly one ASCII letter or digit.
        /// </summary>
        [SRCategory("Package.Category.General")]
        [MergableProperty(false)]
        [DataObjectEntry(KeySetPattern = "^[a-zA-Z0-9]$")]
        [DataObjectGridColumn]
        [PropertySortOrder(3)]
        public string BaseName
        {
            get { return _baseName; }
            set { _baseName = value; }
        }

        /// <summary>
        /// Read-only in the grid, but shown in its own grid column through EnumValueFormatter.
        /// </summary>
        [SRCategory("Package.Category.General")]
        [DataObjectGridColumn("Supported Architectures", Alignment = DataObjectGridColumnAlignment.Near, FormatProvider = typeof(ElteLix.Administrator.ContextViews.TypeConverters.EnumValueFormatter))]
        [TypeConverter(typeof(ElteLix.Administrator.ContextViews.TypeConverters.FlagsEnumConverter))]
        [Editor(typeof(EnumCheckListBoxEditor<Architectures>), typeof(System.Drawing.Design.UITypeEditor))]
        [MergableProperty(false)]
        [ReadOnly(true)]
        [PropertySortOrder(4)]
        public Architectures SupportedArchitectures
        {
            get { return _supportedArchitectures; }
            set { _supportedArchitectures = value; }
        }

        /// <summary>
        /// Read-only in the grid. Update writes the stored value back, while Create writes
        /// DateTime.Now instead of this value.
        /// </summary>
        [SRCategory("Package.Category.General")]
        [DataObjectGridColumn(FormatProvider = typeof(LastBuildValueConverter))]
        [TypeConverter(typeof(LastBuildValueConverter))]
        [ReadOnly(true)]
        [MergableProperty(false)]
        [PropertySortOrder(5)]
        public DateTime LastBuildTime
        {
            get { return _lastBuildTime; }
            set { _lastBuildTime = value; }
        }

        /// <summary>
        /// Editing opens a file picker limited to .txt files. A null value is stored as SQL null,
        /// and any other value is escaped and quoted.
        /// </summary>
        [SRCategory("Package.Category.General")]
        [Editor(typeof(FilenameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [FilenameSelector(Title = "EULA Filename", Filter = "Text files (*.txt)|*.txt")]
        [DataObjectEntry(AsciiOnly = true)]
        public string EulaFilename
        {
            get { return _eulaFilename; }
            set { _eulaFilename = value; }
        }

        /// <summary>
        /// Written as a quoted string by both Update and Create.
        /// </summary>
        [SRCategory("Package.Category.General")]
        [FilenameSelector(Title = "EULA Filename")]
        public string PackageGroup
        {
            get
            {
                return _packageGroup;
            }
            set
            {
                _packageGroup = value;
            }
        }

        /// <summary>
        /// Saved with relationship code 2.
        /// </summary>
        [SRCategory("Package.Category.General")]
        [Editor(typeof(CustomModuleCheckListBoxEditor<EvritroCustomModule>), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(CustomModuleTypeConverter<EvritroCustomModule>))]
        public List<IListBoxItem> EvritroModules
        {
            get { return _evritroModules; }
            set { _evritroModules = value; }
        }

        /// <summary>
        /// Saved with relationship code 3. The editor's checked and unchecked filters are named by
        /// string resource keys.
        /// </summary>
        [SRCategory("Package.Category.General")]
        [Editor(typeof(FilterCheckListItemEditor<SpoolqCustomModule>), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(ElteLix.Administrator.ContextViews.TypeConverters.ListBoxItemTypeConverter<SpoolqCustomModule>))]
        [FilterListBox(Checked = "Package.SpoolQueues.CheckedList.Filter.Checked",
                       UnChecked = "Package.SpoolQueues.CheckedList.Filter.UnChecked")]
        public List<IListBoxItem> SpoolQueues
        {
            get { return _spoolQueues; }
            set { _spoolQueues = value; }
        }

        /// <summary>
        /// Saved with relationship code 1. Refresh reads the matching type=1 ids from core_module.
        /// </summary>
        [SRCategory("Package.Category.General")]
        [Editor(typeof(CustomModuleCheckListBoxEditor<CustomModule>), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(CustomModuleTypeConverter<CustomModule>))]
        public List<IListBoxItem> CustomModules
        {
            get { return _customModules; }
            set { _customModules = value; }
        }

        /// <summary>
        /// Overridden with an empty body, so property changes trigger no base-class handling for
        /// this type.
        /// </summary>
        public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Re-reads the package by Id. If no row comes back, the object stays as it is. Otherwise
        /// it loads the custom module ids and then repopulates every field.
        /// </summary>
        public void Refresh(PSComDBClient dbClient)
        {
            DataRow dataRow = PackageAccess.Read(dbClient, Id);
            if (dataRow == null)
                return;

            // Collect relationships first to populate on 
            var sqlCommand = string.Format(
                @"select id from core_module where id in (
                    select distinct prm_id from {0}.dbo.packageModules a
                    where a.packageId = {1}) and type=1", dbClient.DatabaseName, Id);
            this.RaiseTraceMessage(TraceTypes.Sql, sqlCommand);
            // Selects the ids of type-1 core_module rows that appear as prm_id in this package's
            // packageModules rows.
            this.DBCustomModules = dbClient.ExecuteSingleColumnQuery<int>(sqlCommand);

            // Runs last, so the fresh row overwrites every field, including the three editable
            // lists.
            Populate(dataRow);
        }

        /// <summary>
        /// Inserting module resuls in duplication on 
        /// attempt to update a package
        /// </summary>
        protected int? InsertTemporaryRelationships(
            PSComDBClient dbClient, List<IListBoxItem> list, int? temp_id, int relType)
        {
            // Null items are skipped, and the ids are copied to an array before any SQL runs. Each
            // id becomes one packageModules row of (packageId = temp_id, prm_id = id, installOrder
            // = relType). Example: temp_id 12, ids {4, 7} and relType 2 insert (12,4,2) and then
            // (12,7,2).
            foreach (var cm in (from item in list where item != null select item.Id).ToArray())
            {
                var sqlCommand = string.Format(
                    @"insert into {0}.dbo.packageModules (packageId, prm_id, installOrder) values
                        ({1}, {2}, {3}); select @portid = @@IDENTITY", dbClient.DatabaseName, temp_id, cm, relType, temp_id);
                this.RaiseTraceMessage(TraceTypes.Sql, sqlCommand);
                // Zero or negative temp_id values bind the output parameter as @postid when the
                // value is -2 and as @portid otherwise. Positive ids always bind @portid.
                if (temp_id <= 0)
                {
                    string paramName = (temp_id == -2) ? "@postid" : "@portid";
                    dbClient.ExecuteNonQuery(sqlCommand,new PSComDBParameter(
                        paramName, SqlDbType.Int, ParameterDirection.Output));
                }
                else
                {
                    dbClient.ExecuteNonQuery(sqlCommand, new PSComDBParameter("@portid", SqlDbType.Int, ParameterDirection.Output));
                }
            }

            // Returns the temp_id it was given, not an identity from the inserts; Create reads
            // @@IDENTITY itself after each call.
            return temp_id;
        }

        /// <summary>
        /// Unlike Create, this method does not call EnsureTransaction. The order matters: the
        /// package row first, then a delete of every relationship row, then the re-inserts.
        /// Inserting without the delete would add a second copy of each existing mapping.
        /// </summary>
        public void Update(PSComDBClient dbClient)
        {
            // Each call overwrites quotes; only the returned strings are used.
            Dictionary<string, string> quotes;

            // Text values pass through AddQuotesToSqlStatements and are then placed inside single
            // quotes. LastBuildTime and the other arguments are formatted with the current
            // culture's defaults by string.Format.
            var sqlCommand = string.Format(
                "Update {0}.dbo.package set name='{1}', description='{2}', baseName='{3}', eulaFilename={4}, lastBuildTime='{5}', supportedArchitectures = {6}, packageGroup = '{7}' where id = {8}",
                dbClient.DatabaseName,
                AddQuotesToSqlStatements(out quotes, Name),
                AddQuotesToSqlStatements(out quotes, Description),
                AddQuotesToSqlStatements(out quotes, BaseName),
                EulaFilename == null ? "null" : "'" + AddQuotesToSqlStatements(out quotes, EulaFilename) + "'",
                LastBuildTime,
                (int)SupportedArchitectures,
                AddQuotesToSqlStatements(out quotes, PackageGroup),
                Id);

            this.RaiseTraceMessage(TraceTypes.Sql, sqlCommand);
            dbClient.ExecuteNonQuery(sqlCommand);

            // Save Relationships
            sqlCommand = string.Format(
                @"delete from {0}.dbo.packageModules where packageId={1}",
                dbClient.DatabaseName,
                Id);

            this.RaiseTraceMessage(TraceTypes.Sql, sqlCommand);
            // Removes all three relationship kinds at once, so every list must be re-inserted
            // below, even an unchanged one.
            dbClient.ExecuteNonQuery(sqlCommand);

            // Codes: Evritro modules 2, spool queues 3, custom modules 1. The .ToList() copies
            // mean the helper works on snapshots of the lists.
            InsertTemporaryRelationships(dbClient,
                                         (from item in EvritroModules select item).ToList(),
                                         Id, 2);
            InsertTemporaryRelationships(dbClient,
                                         (from item in SpoolQueues select item).ToList(),
                                         Id, 3);
            InsertTemporaryRelationships(dbClient,
                                         (from item in CustomModules select item).ToList(),
                                         Id, 1);
        }

        /// <summary>
        /// Child rows are deleted before the package row, so no packageModules row is left pointing
        /// at the removed package id.
        /// </summary>
        public void Delete(PSComDBClient dbClient)
        {
            var sqlCommand = string.Format(@"delete from {0}.dbo.packageModules where packageId={1}",
                                         dbClient.DatabaseName, Id);
            RaiseTraceMessage(TraceTypes.Sql, sqlCommand);
            dbClient.ExecuteNonQuery(sqlCommand);

            sqlCommand = string.Format(@"delete from {0}.dbo.package where id={1}",
                                         dbClient.DatabaseName, Id);
            RaiseTraceMessage(TraceTypes.Sql, sqlCommand);
            dbClient.ExecuteNonQuery(sqlCommand);
        }

        /// <summary>
        /// Loads every package row, including the isDeleted column, with no filter, and names the
        /// table after the type. Example: "Package" becomes "package". The table then passes
        /// through PackageAccess.WithModules before it is returned.
        /// </summary>
        public static DataTable Populate(PSComDBClient dbClient)
        {
            var sqlCommand = @"select [id],[timestamp],[name],[description], [baseName],[supportedArchitectures],[lastBuildTime],[eulaFilename],[packageGroup], [isDeleted] from package";
            var dataTable = dbClient.ExecuteDtQuery(sqlCommand);
            dataTable.TableName = typeof(Package).Name.ToLower();
            PackageAccess.WithModules(dbClient, dataTable);
            return dataTable;
        }

        #region ICreateDataObject Members

        /// <summary>
        /// Registers PackageCreate with a new SecurityAccessResources before returning its type, so
        /// creating a package uses the subclass that carries the insert logic and the create
        /// permission demand.
        /// </summary>
        public Type CreateDataObjectType
        {
            get
            {
                var sr = new SecurityAccessResources(true);
                sr.AddResource<PackageCreate>();
                return typeof(PackageCreate);
            }
        }

        #endregion

        /// <summary>
        /// Returns false at once when BaseName or Name is empty. Otherwise it runs both remaining
        /// checks even after one fails, so with displayError set a user can see two messages.
        /// Example: a new package that reuses an existing name, created by a user without
        /// permission, shows the duplicate message and the permission message, and the method
        /// returns false.
        /// </summary>
        public bool ValidatePackage(PSComDBClient dbClient, bool displayError)
        {
            if (String.IsNullOrEmpty(BaseName) || String.IsNullOrEmpty(Name))
            {
                if (displayError)
                {
                    MessageBox.Show("Invalid Package Name specified. Please ensure that Package Base Name and Name is not empty and contains only alphanumeric characters.");
                }

                return false;
            }

            var valid = true;

            // #38260 Duplicate packages are not throwing errors: Added client side validation checking for packages - 19-July-2012
            var sr = new SecurityAccessResources(true);
            sr.AddResource<PackageCreate>();
            var pageSize = 0;

            // based on whether or not is the id == -1 we need to check duplicates
            // when id != -1 (not a new record), ignore this package as a duplicate
            if (Id == -1 && PackageAccess.FindByName(dbClient, Name) != null)
            {
                // error upon finding a package
                if (displayError)
                {
                    MessageBox.Show(string.Format("Package with the Name '{0}' already exists. Please choose a different package name and try again.", Name));
                }

                valid = false;
            }

            var validationErrorMessage = "This package could not be validated at this time. Verify you have the permissions to insert a package.";
            // Permission is read from IsPermitted after PackageCreate was added as the resource
            // being checked.
            if (sr == null)
            {
                if (displayError)
                    MessageBox.Show(validationErrorMessage);
                valid = false;
            }
            else if (!sr.IsPermitted)
            {
                if (displayError)
                    MessageBox.Show(validationErrorMessage);
                valid = false;
            }

            return valid;
        }

        #region IFindObjectWithDataRow Members

        /// <summary>
        /// The lambda captures this, so it compares against the current Id each time it runs, not
        /// the Id at the moment it was created.
        /// </summary>
        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            return dr => Id == (int)dr["id"];
        }

        #endregion

        #region Data Validation Methods

        /// <summary>
        /// Architecture flags default to MustRebuild. Any List&lt;IListBoxItem&gt; property gets a
        /// new empty list, so defaults never share one list instance.
        /// </summary>
        public override object DefaultValue(PropertyDescriptor propertyDescriptor)
        {
            if (propertyDescriptor.Name == "SupportedArchitectures")
                return Architectures.MustRebuild;
            if (propertyDescriptor.PropertyType == typeof(List<IListBoxItem>))
                return new List<IListBoxItem>();

            return base.DefaultValue(propertyDescriptor);
        }

        /// <summary>
        /// Renaming warns on LostFocus because, per the message, mappings follow the name. The
        /// BaseName advice is a titled message with empty text, shown when that property becomes
        /// current.
        /// </summary>
        public override DataObject.InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
        {
            if (propertyName == "Name" && reason == InformationReason.LostFocus)
                return new InformationMessage(propertyName, InformationReason.Warning, "Changing this Package's Name will rename all existing mappings on all users to use this package.") { Title = "Name Warning" };
            else if (propertyName == "BaseName" && reason == InformationReason.BecomeCurrent)
                return new InformationMessage(propertyName, InformationReason.Warning, "") { Title = "Base Name Advice" };

            return base.GetInformationMessage(propertyName, reason);
        }

        #endregion

        /// <summary>
        /// Determine similarity between objects by comparing each of its major property
        /// </summary>
        public void IsDuplicateDataObjectXXX()
        {
            // Compares this object against each cached Package with a different Id. It throws
            // DuplicateDataObjectException only when Name, BaseName, Description, PackageGroup,
            // the architecture flags, the unescaped EULA name and all three module id sets are
            // equal. Otherwise it returns normally.
            foreach (var item in (from p in Cache.FindObjects<Package>() where p != null select p))
            {
                if (item.Id != this.Id)
                {
                    if (item.Name == this.Name)
                    {
                        if (item.BaseName == this.BaseName)
                        {
                            if (item.Description == this.Description)
                            {
                                if (item.PackageGroup == this.PackageGroup)
                                {
                                    if (item.SupportedArchitectures == this.SupportedArchitectures)
                                    {
                                        // Null names compare as empty strings. Regex.Unescape
                                        // turns escape sequences into characters first, so an
                                        // escaped and an unescaped form of the same name compare
                                        // equal.
                                        if (Regex.Unescape(item.EulaFilename ?? String.Empty) == Regex.Unescape(this.EulaFilename ?? String.Empty))
                                        {
                                            // check if modules list are the same
                                            // this is too slow without using IComparable<int>
                                            // sort lists first
                                            List<int> modules1 = new List<int>(from m in this.EvritroModules select m.Id);
                                            // Sorting makes the order irrelevant, but duplicate
                                            // ids still count. Example: [7,2] equals [2,7], while
                                            // [3,3,5] differs from [3,5].
                                            List<int> modules2 = new List<int>(from m in item.EvritroModules select m.Id);
                                            modules1.Sort();
                                            modules2.Sort();

                                            if (modules1.SequenceEqual(modules2))
                                            {
                                                // #42785 - Create (Save As) datapage query should check spool queues mapped to package #
                                                // process: create a list containing only the spools mapped in source page, create another list 
                                                // for the current datapage containing the spools mapped to it. Compare both lists to determine whether
                                                // or not it is still the same package.
                                                List<int> spool1 =  new List<int>(from m in SpoolQueues where (m.Id >= 0) select m.Id);
                                                // Only spool queue ids of zero or more are compared,
                                                // so items with negative ids do not affect the
                                                // match.
                                                List<int> spool2 = new List<int>(from m in item.SpoolQueues where (m.Id >= 0) select m.Id);
                                                spool1.Sort();
                                                spool2.Sort();

                                                if (spool1.SequenceEqual(spool2))
                                                {
                                                    // #42785 - Create (Save As) datapage query should check custom modules mapped to package #
                                                    // process: create a list containing only the custom modules mapped in source page, create another list 
                                                    // for the current datapage containing the custom modules mapped to it. Compare both lists to determine whether
                                                    // or not it is still the same package.
                                                    List<int> cms1 = new List<int>(from m in this.CustomModules select m.Id);
                                                    // Custom module ids are compared in full, negatives
                                                    // included, unlike the spool queue comparison.
                                                    List<int> cms2 = new List<int>(from m in item.CustomModules select m.Id);
                                                    cms1.Sort();
                                                    cms2.Sort();

                                                    if (cms1.SequenceEqual(cms2))
                                                    {
                                                        // this scenario will execute during Create or Save As operations
                                                        // we can safely throw an exception here because if this was detected during
                                                        // an edit operation, then both objects being compared are very much identical.
                                                        // the current object has to be compared against the source page.
                                                        throw new DuplicateDataObjectException(string.Format("Package '{0}' already exists.", item.Name));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    [AdministratorHelpTopic(79030)]
    [StringResources.SRDisplayName("Package.Insert.DisplayName")]
    [CreateResourcePermission(System.Security.Permissions.SecurityAction.Demand, ReferenceType = "Context:Package Definitions")]
    public class PackageCreate : Package, IDatabaseCreateAction
    {
        /// <summary>
        /// Runs the parameterless Package constructor, so a new package starts with empty lists and
        /// no architecture flags.
        /// </summary>
        public PackageCreate()
        {
        }

        /// <summary>
        /// All statements run after EnsureTransaction. On any failure the last SQL text is attached
        /// to the rethrown ElteLixException; sqlCommand starts empty so that message is valid even
        /// if the first format fails.
        /// </summary>
        public void Create(PSComDBClient dbClient)
        {
            string sqlCommand;
            dbClient.EnsureTransaction();
            sqlCommand = String.Empty;

            try
            {
                // use this to quote certain psuedo values
                Dictionary<string, string> quotes;

                // Unlike Update, the architecture value is sent as a quoted literal, and the build
                // time is always the moment of creation.
                sqlCommand = string.Format(
                    "insert into {0}.dbo.package (name, description, baseName, supportedArchitectures, lastBuildTime, eulaFilename, packageGroup) " +
                    "values ('{1}', '{2}','{3}','{4}','{5}', {6}, '{7}'); select @result = @@IDENTITY",
                    dbClient.DatabaseName,
                    AddQuotesToSqlStatements(out quotes, Name),
                    AddQuotesToSqlStatements(out quotes, Description),
                    AddQuotesToSqlStatements(out quotes, BaseName),
                    (int)SupportedArchitectures,
                    DateTime.Now,
                    EulaFilename == null ? "null" : "'" + AddQuotesToSqlStatements(out quotes, EulaFilename) + "'",
                    AddQuotesToSqlStatements(out quotes, PackageGroup));

                RaiseTraceMessage(TraceTypes.Sql, sqlCommand);
                dbClient.ExecuteNonQuery(sqlCommand,
                    new PSComDBParameter("result", SqlDbType.Int, ParameterDirection.Output));
                // The new package row's id is read from LastIdentity right after the insert,
                // before any relationship insert can change it.
                int packageId = (int)dbClient.LastIdentity;

                int? id;

                // Insert Evritro modules
                if (EvritroModules.Count > 0)
                {
                    // Items with Id -1 are dropped, and the rest are inserted in ascending id
                    // order with code 2.
                    id = InsertTemporaryRelationships(dbClient,
                                                    new List<IListBoxItem>(
                                                    ((from cm in EvritroModules
                                                    where cm.Id != -1
                                                        orderby cm.Id ascending
                                                        select cm))),
                                            packageId, 2);

                    // Keeps the first @@IDENTITY value returned, if any, in id.
                    var result = dbClient.ExecuteSingleColumnQuery<int?>(
                        string.Format("select postid = @@IDENTITY"));
                    if (result != null)
                        id = result.FirstOrDefault();

                    // A null id makes this comparison false, so the branch runs only for a zero or
                    // negative value. It then inserts the same filtered list again keyed by the
                    // current LastIdentity and re-reads @@IDENTITY.
                    if (id <= 0)
                    {
                        id = InsertTemporaryRelationships(dbClient,
                                            (from cm in EvritroModules
                                             where cm.Id != -1
                                             orderby cm.Id ascending
                                             select cm).ToList(),
                                            (int)dbClient.LastIdentity, 2);

                        result = dbClient.ExecuteSingleColumnQuery<int?>(
                            string.Format("select postid = @@IDENTITY"));
                        if (result != null)
                            id = result.FirstOrDefault();
                    }
                }

                // Insert spool queues
                if (SpoolQueues.Count > 0)
                {
                    // Spool queues get code 3, with the same -1 filter and ascending order.
                    id = InsertTemporaryRelationships(dbClient,
                                        new List<IListBoxItem>(
                                            (from cm in SpoolQueues
                                             where cm.Id != -1
                                             orderby cm.Id ascending
                                             select cm)),
                                        packageId, 3);

                    var result = dbClient.ExecuteSingleColumnQuery<int?>(
                        string.Format("select postid = @@IDENTITY"));
                    if (result != null)
                        id = result.FirstOrDefault();
                }
                
                // Insert custom module mappings
                if (CustomModules.Count > 0)
                {
                    // Custom modules get code 1, with the same -1 filter and ascending order.
                    id = InsertTemporaryRelationships(dbClient,
                                        new List<IListBoxItem>(
                                            (from cm in CustomModules
                                             where cm.Id != -1
                                             orderby cm.Id ascending
                                             select cm)),
                                        packageId, 1);

                    var result = dbClient.ExecuteSingleColumnQuery<int?>(
                        string.Format("select postid = @@IDENTITY"));
                    if (result != null)
                        id = result.FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                // The debug message is raised before wrapping. The wrapper text becomes
                // "PackageCreate.Create: " followed by the SQL, and the original exception is kept
                // as the inner exception.
                RaiseDebugMessage("PackageCreate", "Create()", ex);
                throw new ElteLixException(typeof(PackageCreate).Name + "." + MethodInfo.GetCurrentMethod().Name + ": " + sqlCommand, ex);
            }
            finally
            {
                // Called whether the inserts succeeded or threw, so transaction handling always
                // follows EnsureTransaction.
                dbClient.TransactionStatus();
            }
        }

        /// <summary>
        /// Create: Gets text value for top-level menu item. 
        /// </summary>
        public override string SRRootName
        {
            // Same resource key as the SRDisplayName attribute on this class.
            get
            {
                return "Package.Insert.DisplayName";
            }
        }
    }
     #region PackageDataView
    [RefreshDataObjectPolicy(AutoRefreshDataView = true)]
    internal partial class PackageDataView : DataObjectView
    {
        /// <summary>
        /// Task-pad items created in AddActions and toggled in UpdateActions.
        /// </summary>
        ContextViewMenuItem m_BuildPackages;
        ContextViewMenuItem m_MapBuilder;

        /// <summary>
        /// Binds the view to Package, so its rows and selection are Package objects.
        /// </summary>
        public PackageDataView()
            : base(typeof(Package))
        {
        }

        private void InitializeComponent()
        {
            this.ContextMenuItemActionEvent += new ContextMenuItemActionEventHandler(OnMenuExtensionClick);
        }

        #region Extensions
        public ContextViewMenuItem BuildPackagesAction
        {
            get { return m_BuildPackages; }
            private set { m_BuildPackages = value; }
        }

        public ContextViewMenuItem MapBuilderAction
        {
            get { return m_MapBuilder; }
            private set { m_MapBuilder = value; }
        }
        #endregion




        /// <summary>
        /// The base actions are added first, then the build and map builder items, each wired to
        /// its handler.
        /// </summary>
        public override void AddActions()
        {
            base.AddActions();
            BuildPackagesAction = new ContextViewMenuItem("Build Packages →", "Build the package file to be used in deployments.", BuildSelectedPackages);
            // Build Operations
            // Custom menu items
            TaskPadMenuItems.Add(BuildPackagesAction);

            MapBuilderAction = new ContextViewMenuItem("Map Builder →", "Open Map Builder to configure printer mappings. Ensure table to launch Map Builder from is the Package table.", MapBuilder);
            // Build Operations
            // Custom menu items
            TaskPadMenuItems.Add(MapBuilderAction);
        }

        /// <summary>
        /// Only ever enables the two items. When the selection is not a Package, their state is
        /// left as it was.
        /// </summary>
        public override void UpdateActions()
        {
            if (SelectedRow is Package)
            {
                BuildPackagesAction.Enabled = true;
                MapBuilderAction.Enabled = true;
            }
        }

        /// <summary>
        /// Validates each selected package without messages on its own connection, disposes that
        /// connection, and passes only the packages that pass to LaunchPackageBuilder. If none
        /// pass, nothing happens.
        /// </summary>
        protected void BuildSelectedPackages(object item, EventArgs args)
        {
            var selectedPackages = SelectedObjects.OfType<Package>().ToArray();
            List<object> rows = new List<object>();
            foreach (Package p in selectedPackages)
            {
                // The as cast yields null for any other client type. The null still goes to
                // ValidatePackage, and only a non-null client is disposed.
                PSComDBClient dbClient = p.ActiveSession.ComputerDatabase.CreateConnection() as PSComDBClient;
                if (ValidatePackage(dbClient, p, false))
                {
                    rows.Add(p);
                }

                if (dbClient != null)
                {
                    dbClient.Dispose();
                    dbClient = null;
                }
            }

            if (rows.Count > 0)
            {
                LaunchPackageBuilder(rows.ToArray());
            }
        }

        /// <summary>
        /// With null, it uses SelectedRow and starts the installer with "auto". With an array, it
        /// re-validates each package with messages, requires an installer record and a valid
        /// package path, and starts the installer once per package that passes.
        /// </summary>
        private void LaunchPackageBuilder(object[] selectedPackages)
        {
            var strExecutableLocationAndName = string.Empty;

            if (selectedPackages == null)
            {
                Package package = SelectedRow;
                if (package == null)
                {
                    MessageBox.Show("Select a package to build.");
                    return;
                }

                // The installer is looked up beside this assembly. If the file is missing, nothing
                // starts and no message is shown.
                Uri uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
                strExecutableLocationAndName = Path.GetDirectoryName(uri.LocalPath);
                strExecutableLocationAndName = Path.Combine(strExecutableLocationAndName, ElteLix.Updater.Core.Extensions.Updater.PackageInstallerFilename);

                if (File.Exists(strExecutableLocationAndName))
                {
                    System.Diagnostics.Process.Start(strExecutableLocationAndName, "auto");
                }
            }
            else
            {
                foreach (Package p in selectedPackages)
                {
                    PSComDBClient dbClient = p.ActiveSession.ComputerDatabase.CreateConnection() as PSComDBClient;
                    if (ValidatePackage(dbClient, p, true))
                    {
                        // The installer database is separate from the computer database used for
                        // validation, and it is opened only if closed.
                        PSComDBClient installerClient = p.ActiveSession.InstallerDatabase.CreateConnection() as PSComDBClient;
                        if (installerClient != null)
                        {
                            if (installerClient.ConnectionState == ConnectionState.Closed)
                                installerClient.Open();

                            // The top 1 query only tests whether at least one installer row exists
                            // for this package id.
                            var installers = installerClient.ExecuteDtQuery(string.Format("select top 1 package_installer_id from package_installers where package_id={0}", p.Id));
                            
                            //Check if All Packages contain Installers
                            var noInstallerList = new List<Package>();
                            // The list is rebuilt for each package, so it holds at most this one,
                            // and the continue skips only this package.
                            if (installers == null || installers.Rows.Count <= 0)
                            {
                                noInstallerList.Add(p);
                            }
                            if (noInstallerList.Count > 0)
                            {
                                var sb = new StringBuilder();
                                sb.AppendLine("The following packages do not have an installer associated with them and will be skipped:");
                                foreach (var package in noInstallerList)
                                {
                                    sb.AppendLine(package.Name);
                                }
                                MessageBox.Show(sb.ToString());
                                continue;
                            }

                            // Remove double quotes
                            var safePackagePath = dbClient.PackagePath.Replace("\"", String.Empty);

                            // Check if path is valid
                            if (Directory.Exists(safePackagePath) == false)
                            {
                                MessageBox.Show("The Package Path defined in console configuration is not valid. Ensure the path is correct and you have proper permissions to access it.", "ElteLix", MessageBoxButtons.OK);
                                // Returns from the whole method, so packages later in the array
                                // are not processed.
                                return;
                            }

                            Uri uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
                            strExecutableLocationAndName = Path.GetDirectoryName(uri.LocalPath);
                            strExecutableLocationAndName = Path.Combine(strExecutableLocationAndName, ElteLix.Updater.Core.Extensions.Updater.PackageInstallerFilename);

                            if (File.Exists(strExecutableLocationAndName))
                            {
                                System.Diagnostics.Process.Start(strExecutableLocationAndName, "auto");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same checks as Package.ValidatePackage, with two differences: the name lookup also
        /// receives the package's Id for every record, not only new ones, and permission is checked
        /// against the Package resource. As there, a failed name check does not stop the permission
        /// check.
        /// </summary>
        public bool ValidatePackage(PSComDBClient dbClient, Package package, bool displayError)
        {
            if (String.IsNullOrEmpty(package.BaseName) || String.IsNullOrEmpty(package.Name))
            {
                if (displayError)
                {
                    MessageBox.Show("Invalid Package Name specified. Please ensure that Package Name is not empty.");
                }

                return false;
            }

            var valid = true;

            // #38260 Duplicate packages are not throwing errors: Added client side validation checking for packages - 19-July-2012
            var sr = new SecurityAccessResources(true);
            sr.AddResource<Package>();
            var pageSize = 0;

            if (PackageAccess.FindByName(dbClient, package.Name, package.Id) != null)
            {
                // error upon finding a package
                if (displayError)
                {
                    MessageBox.Show(string.Format("Package with the Name '{0}' already exists. Please choose a different package name and try again.", package.Name));
                }

                valid = false;
            }

            var validationErrorMessage = "This package could not be validated at this time. Verify you have the permissions to insert a package.";
            if (sr == null || sr.IsPermitted == false)
            {
                if (displayError)
                    MessageBox.Show(validationErrorMessage);
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Present the user with the Map Builder screen (if it is a stand-alone application)
        /// </summary>
        /// <param name="item"></param>
        /// <param name="args"></param>
        public void MapBuilder(object item, EventArgs args)
        {
            // Uses the selected row's computer database connection both for validation and for the
            // server and database names passed to the map builder.
            PSComDBClient dbClient = SelectedRow.ActiveSession.ComputerDatabase.CreateConnection() as PSComDBClient;

            if (ValidatePackage(dbClient, SelectedRow, true))
            {
                var executable = String.Empty;
                var executingAssemblyLocation = Assembly.GetExecutingAssembly().Location;
                var mapBuilderFilename = "UniPrint.MapBuilderU.exe";

                // Replaces the assembly's file name in its full path with the map builder file
                // name, so the executable is expected beside this assembly.
                executable = executingAssemblyLocation.Replace(Path.GetFileName(executingAssemblyLocation), mapBuilderFilename);
                
                if (File.Exists(executable))
                {
                    // Arguments are the quoted server name, the quoted database name and the
                    // package id. Example: "srv" "db" 12.
                    System.Diagnostics.Process.Start(executable, string.Format("\"{0}\" \"{1}\" {2}", dbClient.ServerName, dbClient.DatabaseName, SelectedRow.Id));
                }
            }
        }
    }
    #endregion
}
