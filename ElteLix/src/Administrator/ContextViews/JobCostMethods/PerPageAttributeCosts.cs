/*
 * Loads and holds a job cost method's per-page attribute costs, and wraps the job cost method
 * record for the administrator's property grid. PerPageAttributeCosts reads one price line per
 * paper size, plus any override costs, into a table keyed by paper size and attribute combination.
 * JobCostMethod.Populate copies the row's fields and calls ReadCosts, which builds the per-page
 * costs, the per-job costs and the list of overriding groups. Update deletes the method's stored
 * lines, overrides and group links, stages the current tables and group ids as temp rows, and
 * passes the temp ids with the scalar fields to JobCostMethodDB.Update. JobCostMethodCreate
 * inserts a method by name and reloads it, and JobCostMethodDataView lists methods and controls
 * deletion.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using ElteLix.Administrator;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Com;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.JobCostMethods
{
    /// <summary>
    /// Per Page Attribute Costs
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(ToStringOnlyTypeConverter))]
    public class PerPageAttributeCosts : JobCostsOverridable
    {
        /// <summary>
        /// One PriceLine per distinct paper size ID read by the database constructor, in ascending
        /// ID order. The list is empty after the table constructor and after a failed load.
        /// </summary>
        List<PriceLine> priceLines;

        /// <summary>
        /// Throws ArgumentException when the owner or its costing type is null, before any database
        /// call. Any exception raised while loading is caught and logged, and it leaves an empty
        /// table and list, so a failed load yields an empty object rather than an exception.
        /// </summary>
        public PerPageAttributeCosts(PSComDBClient dbClient, JobCostMethod ownerJcm)
        {
            priceLines = new List<PriceLine>();

            if (ownerJcm == null || ownerJcm.CostingType == null)
            {
                throw new ArgumentException("ownerJcm was not a valid value.");
            }
            dataTable = new DataTable(typeof(PerPageAttributeCosts).ToString());
            // Three columns: the paper size, the attribute combination, and a cost that may not be
            // null.
            DataColumn paperSizeColumn = dataTable.Columns.Add(DataCostElement.JobCostPaperSizeId, typeof(JobCostAttribute));
            DataColumn combinationColumn = dataTable.Columns.Add(DataCostElement.JobCostAttributeCombinationId, typeof(JobCostAttributeCombination));
            DataColumn costColumn = dataTable.Columns.Add(DataCostElement.Cost, typeof(float));
            costColumn.AllowDBNull = false;
            // The composite key allows each paper size and combination pair only once; adding a
            // duplicate pair throws ConstraintException, which the general catch turns into an
            // empty object.
            dataTable.PrimaryKey = new DataColumn[] { paperSizeColumn, combinationColumn };

            CostingType = ownerJcm.CostingType;
            CostsType = ownerJcm.CostingType;

            // Maps each paper size ID to the table row added for it, so the override costs read
            // later can find their paper size's row.
            var tempIds = new Dictionary<int, DataRow>();
            try
            {
                // The using block disposes the line table on both normal exit and exceptions.
                using (var joalTable = PerPageCostAttributeLineDB.GetPerPageCostAttributeLineOverridable(dbClient, ownerJcm.Id))
                {
                    // Distinct paper size IDs in first-seen order; Field<int> throws on a DBNull
                    // ID, which the catch below handles.
                    var jobCostPaperSizeIdList = joalTable.AsEnumerable().Select(p => p.Field<int>(PerPageCostAttributeLineDB.JobCostPaperSizeId)).Distinct().ToList();
                    if (jobCostPaperSizeIdList.Count() > 1)
                    {
                        // if the paper sizes are not consecutive integers, then removed attributes were removed.
                        jobCostPaperSizeIdList.Sort();

                        // The IDs are sorted before this check. IDs 3, 4, 5 give 5 - 3 == 3 - 1
                        // and pass; IDs 3, 5, 6 give 3 against 2 and only log a warning, so
                        // loading carries on.
                        bool consecutiveIntegers = jobCostPaperSizeIdList.Last() - jobCostPaperSizeIdList.First() == jobCostPaperSizeIdList.Count() - 1;
                        if (!consecutiveIntegers)
                        {
                            Trace.TraceWarning("There are jobCostPaperSize entries in the PerPageCostAttributeLine table that do not exist within the list of attributes.");
                        }
                    }

                    priceLines.Clear();
                    // loop around all the job cost paper sizes defined in the per page cost atttribute line table
                    foreach (int jobCostPaperSizeId in jobCostPaperSizeIdList)
                    {
                        // All line rows for this paper size; the array is never empty because the
                        // ID was taken from these same rows.
                        var rows = joalTable.AsEnumerable().Where(p => p.Field<int>(PerPageCostAttributeLineDB.JobCostPaperSizeId) == jobCostPaperSizeId).ToArray();

                        // get the cost of the price line from row 0
                        float cost1 = rows.First().Field<float>(PerPageCostAttributeLineDB.Cost);

                        // The price line's cost comes from the first row only; costs in later rows
                        // of the same paper size are not read.
                        PriceLine priceLine = new PriceLine(cost1);

                        // store values for this jobCostPaper size
                        priceLine.PaperSizeRefId = jobCostPaperSizeId;
                        // An alias of priceLine, so attributes added through it land on the same
                        // object that goes into the table and list.
                        PriceLine workPriceLine = priceLine;

                        // loop around and add on the paper size combination ids
                        foreach (var row in rows)
                        {
                            // The as cast yields null for DBNull or a non-string cell;
                            // ParseAssociations then returns null and the row adds no attribute.
                            string associations = row[PerPageCostAttributeLineDB.JobCostAttributeCombinationIdList] as string;
                            //  add them to the priceline
                            JobCostAttribute attribute = ParseAssociations(associations);
                            if (attribute != null)
                                workPriceLine.AddAttribute(attribute);
                        }

                        // to the price line display
                        DataRow newRow = dataTable.Rows.Add(
                                 priceLine.PaperSize,
                                 priceLine.Attributes,
                                 priceLine.Cost);
                        // Cannot hit a duplicate key, because the IDs being looped over are
                        // distinct.
                        tempIds.Add(jobCostPaperSizeId, newRow);

                        priceLines.Add(priceLine);
                    }
                }

                var jobCostOverridesTable = PerPageCostAttributeDB.GetJobCostAttributeOverridable(dbClient, ownerJcm.Id);
                try
                {
                    foreach (DataRow row in jobCostOverridesTable.Rows)
                    {
                        int jobCostPaperSize = row.Field<int>(PerPageCostAttributeDB.JobCostPaperSizeId);
                        int jobCostAttributeCombinationId = row.Field<int>(PerPageCostAttributeDB.JobCostAttributeCombinationId);
                        float overrideCost = row.Field<float>(PerPageCostAttributeDB.Cost);
                        // An override is applied only when its paper size has a line row;
                        // otherwise it is skipped with a warning.
                        if (tempIds.ContainsKey(jobCostPaperSize))
                        {
                            // Writes the override cost into the Cost cell of that paper size's
                            // row, replacing the price line's cost shown there.
                            SetAttributeConfiguration(tempIds[jobCostPaperSize], jobCostAttributeCombinationId, overrideCost);
                        }
                        else
                        {
                            Trace.TraceWarning("There is an entry in the PerPageCostAttribute table with a JobCostPaperSizeId that does not exist in the PerPageCostAttributeLine table.");
                        }
                    }
                }
                finally
                {
                    // The overrides table is disposed even if applying an override throws.
                    if (jobCostOverridesTable != null)
                    {
                        jobCostOverridesTable.Dispose();
                    }
                }
                JobCostMethodDB.AddPaperSizeLines(dataTable);

                // Only reached when every read succeeded; both catch paths leave Modified
                // untouched.
                Modified = true;
            }
            catch (PSComException ex)
            {
                Trace.TraceError("Couldn't Create PerPageAttributeCosts: PSComException");
                Trace.WriteException(ex);

                // Rows.Clear keeps the columns and primary key, so the object is still usable but
                // empty.
                dataTable.Rows.Clear();
                priceLines.Clear();
            }
            catch (Exception ex)
            {
                Trace.TraceError("Couldn't Create PerPageAttributeCosts: Exception");
                Trace.WriteException(ex);

                dataTable.Rows.Clear();
                priceLines.Clear();
            }
        }

        /// <summary>
        /// Wraps the given table as it is and sets no costing type. The price-line list stays
        /// empty, so Count is 0 and ToString is empty even if the table has rows.
        /// </summary>
        public PerPageAttributeCosts(DataTable table)
        {
            priceLines = new List<PriceLine>();
            dataTable = table;
            Modified = true;
        }

        /// <summary>
        /// Stages this object's table as temp rows for the given method and returns the two temp
        /// IDs. Convert.ToInt32 throws OverflowException for a uint above int.MaxValue, and both
        /// out values are always non-null when the method returns.
        /// </summary>
        public void TempInsert(PSComDBClient dbClient, int jcmId, out int? perPageTempId, out int? perPageAttrTempId)
        {
            uint pptId = 0, pattId = 0;
            PerPageCostAttributeLineDB.GetPerPageCostAttributeLineTemp(dbClient, dataTable, jcmId, out pptId, out pattId);
            perPageTempId = Convert.ToInt32(pptId);
            perPageAttrTempId = Convert.ToInt32(pattId);
        }

        /// <summary>The attribute a price line row names by its id, else null.</summary>
        private static JobCostAttribute ParseAssociations(string associations)
        {
            // A null or non-numeric string fails TryParse and gives null; "12" gives the first
            // per-page attribute whose AttributeId is 12, or null if there is none.
            int id;
            return int.TryParse(associations, out id)
                ? JobCostAttribute.GetJobCostAttributes(JobCostAttribute.Flag.PerPage).FirstOrDefault(a => a.AttributeId == id)
                : null;
        }

        /// <summary>Sets the overriding cost of a paper size's row.</summary>
        private static void SetAttributeConfiguration(DataRow row, int jobCostAttributeCombinationId, float cost)
        {
            row[DataCostElement.Cost] = cost;
        }

        /// <summary>
        /// A read-only wrapper over the live list, so it reflects later changes but cannot be used
        /// to modify them.
        /// </summary>
        public IList<PriceLine> PriceLines
        {
            get { return priceLines.AsReadOnly(); }
        }

        /// <summary>
        /// Counts price lines, not table rows, so rows added to the table afterwards do not change
        /// it.
        /// </summary>
        public int Count
        {
            get { return priceLines.Count(); }
        }

        public override string ToString()
        {
            // Shows the cheapest line, e.g. lines at 0.1 and 0.05 give "0.05 / page"; with no
            // lines it returns an empty string.
            return priceLines.Count == 0 ? String.Empty : String.Format("{0:#,0.00##} / page", priceLines.Min(d => d.Cost));
        }
    }

    /// <summary>
    /// Wrapper Class for Uniprint Job Cost Method
    /// </summary>
    [ElteLix.Administrator.Security.ResourceDefinition(ReferenceType = "Context:Job Cost Methods")]
    [ElteLix.Administrator.StringResources.SRDisplayName("JobCostMethod.Insert.DisplayName")]
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    [AdministratorHelpTopic(AdministratorHelpTopics.JobCostMethods)]
    public class JobCostMethod : DataObject, IDatabaseRefreshAction, IDatabaseUpdateAction, IDatabaseDeleteAction, ICreateDataObject, UITypeEditors.IListBoxItem, IFindObjectWithDataRow
    {
        /// <summary>Whether the administrator may edit the job cost method (the device assistant needs one).</summary>
        [System.ComponentModel.Browsable(false)]
        public bool EditedType { get { return HasPermission("Edit"); } }

        #region Private Members
        /// <summary>
        /// The row version read in Populate and passed back unchanged to JobCostMethodDB.Update.
        /// </summary>
        private byte[] _timestamp;
        private int _id;
        private string _name;
        private CostingType _costingType;
        private float? _baseJobCost;
        private float? _perSquareInchCost;
        private float? _defaultPerPageCost;
        private PerPageAttributeCosts _perPageAttributeCosts;
        private PerJobAttributeCosts _perJobAttributeCosts;
        private List<UITypeEditors.IListBoxItem> _groupOverrides;
        private bool _thirdPartyChargingOverrides;
        #endregion

        /// <summary>No job cost method: the default of a new print group.</summary>
        public static JobCostMethod None
        {
            // Each access builds a new, unpopulated instance from a null row.
            get { return new JobCostMethod(); }
        }

        public JobCostMethod()
            : this(null)
        {
        }

        /// <summary>
        /// Third-party charging overrides start switched on only for a method named SYSTEM in any
        /// letter case, and off otherwise.
        /// </summary>
        public JobCostMethod(System.Data.DataRow dataRow)
            : base(dataRow)
        {
            ThirdPartyChargingOverrides = string.Equals(Name, "SYSTEM", StringComparison.InvariantCultureIgnoreCase);
            UpdateVisibilities();
        }

        private void UpdateVisibilities()
        {

        }

        /// <summary>
        /// Copies the row's columns straight into the fields, bypassing the property setters and
        /// their change notices. The hard casts throw InvalidCastException on DBNull, while the
        /// default per-page cost may be null. ReadCosts then queries the database through
        /// AdminGlobal.DBClient, so every populate also reloads the costs.
        /// </summary>
        public override void Populate(System.Data.DataRow dataRow)
        {
            base.Populate(dataRow);

            _timestamp = (byte[])dataRow[GetSecurityColumnName(DataCostMethod.TimeStamp)];
            _id = (int)dataRow[GetSecurityColumnName(DataCostMethod.Id)];
            _name = (string)dataRow[GetSecurityColumnName(DataCostMethod.Name)];
            _costingType = (CostingType)dataRow[GetSecurityColumnName(DataCostMethod.CostingTypeRefId)];
            _baseJobCost = (float)dataRow[GetSecurityColumnName(DataUtilities.JobCostMethod.JobBaseCost)];
            _perSquareInchCost = (float)dataRow[GetSecurityColumnName(DataUtilities.JobCostMethod.PerSquareInchCost)];

            var defaultPerPageCostObject = dataRow[GetSecurityColumnName(DataUtilities.JobCostMethod.DefaultPerPageCost)];
            // The as cast turns DBNull, or any value that is not a float, into null instead of
            // throwing, e.g. a DBNull cell gives a null default per-page cost.
            _defaultPerPageCost = defaultPerPageCostObject as float?;
            ReadCosts(AdminGlobal.DBClient);
        }

        public override DataObject.InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
        {
            return base.GetInformationMessage(propertyName, reason);
        }

        #region Properties

        [System.ComponentModel.Browsable(false)]
        public byte[] Timestamp
        {
            get { return _timestamp; }
            // Each property setter stores its value and raises OnPropertyChanged, which is how
            // edits made in the grid reach the dirty tracking below.
            set
            {
                _timestamp = value;
                OnPropertyChanged();
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int Id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged();
            }
        }

        [StringResources.SRCategory("JobCostMethod.Category.General")]
        [DataObjectEntry(Length = 32)]
        [DataObjectGridColumn]
        [System.ComponentModel.MergableProperty(false)]
        [PropertySortOrder(1)]
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged();
            }
        }

        [StringResources.SRCategory("JobCostMethod.Category.General")]
        [System.ComponentModel.TypeConverter(typeof(EnumDescriptionConverter))]
        [System.ComponentModel.Editor(typeof(UITypeEditors.EnumListBoxEditor<CostingType>), typeof(System.Drawing.Design.UITypeEditor))]
        [DataObjectGridColumn(Alignment = DataObjectGridColumnAlignment.Near, FormatProvider = typeof(EnumValueFormatter))]
        [PropertySortOrder(2)]
        public CostingType CostingType
        {
            get { return _costingType; }
            set
            {
                _costingType = value;
                OnPropertyChanged();
            }
        }

        [StringResources.SRCategory("JobCostMethod.Category.General")]
        [System.ComponentModel.TypeConverter(typeof(PositiveCurrencyConverter))]
        [DataObjectEntry(Length = 14)]
        [PropertySortOrder(3)]
        public float? BaseJobCost
        {
            get { return _baseJobCost; }
            set
            {
                _baseJobCost = value;
                OnPropertyChanged();
            }
        }

        [StringResources.SRCategory("JobCostMethod.Category.General")]
        [System.ComponentModel.TypeConverter(typeof(PositiveCurrencyConverter))]
        [DataObjectEntry(Length = 14)]
        [PropertySortOrder(4)]
        public float? PerSquareInchCost
        {
            get { return _perSquareInchCost; }
            set
            {
                _perSquareInchCost = value;
                OnPropertyChanged();
            }
        }

        [StringResources.SRCategory("JobCostMethod.Category.General")]
        [System.ComponentModel.TypeConverter(typeof(PositiveCurrencyConverter))]
        [DataObjectEntry(Length = 14)]
        [PropertySortOrder(5)]
        public float? DefaultPerPageCost
        {
            get { return _defaultPerPageCost; }
            set
            {
                _defaultPerPageCost = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Edited through PerPageEditor, while PerJobAttributeCosts below uses PerJobEditor; both
        /// are loaded together in ReadCosts.
        /// </summary>
        [System.ComponentModel.MergableProperty(false)]
        [System.ComponentModel.Editor(typeof(PerPageEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [StringResources.SRCategory("JobCostMethod.Category.General")]
        [PropertySortOrder(6)]
        public PerPageAttributeCosts PerPageAttributeCosts
        {
            get { return _perPageAttributeCosts; }
            set
            {
                _perPageAttributeCosts = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// PerJobEditor.Value returns null when no edited row holds a valid cost, so this property
        /// can become null; Update and the match function both test it for null.
        /// </summary>
        [System.ComponentModel.Editor(typeof(PerJobEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.MergableProperty(false)]
        [StringResources.SRCategory("JobCostMethod.Category.General")]
        [PropertySortOrder(7)]
        public PerJobAttributeCosts PerJobAttributeCosts
        {
            get { return _perJobAttributeCosts; }
            set
            {
                _perJobAttributeCosts = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The sort orders start again at 1 because these sit in their own user-group-overrides
        /// category.
        /// </summary>
        [System.ComponentModel.MergableProperty(false)]
        [System.ComponentModel.TypeConverter(typeof(ListBoxItemTypeConverter<Groups.Group>))]
        [StringResources.SRCategory("JobCostMethod.Category.UserGroupOverrides")]
        [System.ComponentModel.Editor(typeof(UITypeEditors.CheckListBoxEditor<Groups.Group>), typeof(System.Drawing.Design.UITypeEditor))]
        [PropertySortOrder(1)]
        public List<UITypeEditors.IListBoxItem> GroupOverrides
        {
            get { return _groupOverrides; }
            set
            {
                _groupOverrides = value;
                OnPropertyChanged();
            }
        }

        [PropertySortOrder(2)]
        [System.ComponentModel.Editor(typeof(UITypeEditors.EnumListBoxEditor<Boolean>), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.MergableProperty(false)]
        [StringResources.SRCategory("JobCostMethod.Category.UserGroupOverrides")]
        [System.ComponentModel.TypeConverter(typeof(YesNoTypeConverter))]
        public bool ThirdPartyChargingOverrides
        {
            get { return _thirdPartyChargingOverrides; }
            set
            {
                _thirdPartyChargingOverrides = value;
                OnPropertyChanged();
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool HasCopyLineConfiguration { get; set; }

        #endregion

        #region UITypeEditors.IListBoxItem Members

        /// <summary>
        /// The list box entry shows the method's Name, the same text ToString returns.
        /// </summary>
        [StringResources.SRCategory("JobCostMethod.Category.General")]
        string UITypeEditors.IListBoxItem.ListBoxDisplayName
        {
            get
            {
                return Name;
            }
        }

        /// <summary>The name it is listed and shown by (the list converter's default text).</summary>
        public override string ToString()
        {
            return Name;
        }
        #endregion

        /// <summary>
        /// Any change other than to the timestamp column marks the object dirty. For the
        /// overridable cost columns, all three change notices are raised again so the UI refreshes
        /// them as a set.
        /// </summary>
        public override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(sender, e);
            if (e.PropertyName != GetSecurityColumnName(DataCostMethod.TimeStamp))
            {
                IsDirty = true;
            }

            // This is to fire off a propertychanged for updating on the ui.
            if (e.PropertyName == GetSecurityColumnName(DataUtilities.JobCostMethod.PerPageCostAttributeLineOverridable)
                || e.PropertyName == GetSecurityColumnName(DataUtilities.JobCostMethod.PerPageCostAttributeOverridable)
                || e.PropertyName == GetSecurityColumnName(DataUtilities.JobCostMethod.JobCostAttributeOverridable)
               && GetSet[e.PropertyName] == PSAccessType.ReadWrite)
            {
                base.OnPropertyChanged(sender, new System.ComponentModel.PropertyChangedEventArgs(GetSecurityColumnName(DataUtilities.JobCostMethod.PerPageCostAttributeLineOverridable)));
                base.OnPropertyChanged(sender, new System.ComponentModel.PropertyChangedEventArgs(GetSecurityColumnName(DataUtilities.JobCostMethod.PerPageCostAttributeOverridable)));
                base.OnPropertyChanged(sender, new System.ComponentModel.PropertyChangedEventArgs(GetSecurityColumnName(DataUtilities.JobCostMethod.JobCostAttributeOverridable)));
            }
        }

        #region Class Methods

        /// <summary>The name of the row column that holds a property's value.</summary>
        private static string GetSecurityColumnName(string columnName)
        {
            // Returns the name unchanged, so property names and row column names are the same
            // strings.
            return columnName;
        }

        public static DataTable Populate(PSComDBClient dbClient)
        {
            // Returns the table of all job cost methods; building objects from its rows is left to
            // the caller.
            return JobCostMethodDB.GetAll(dbClient);
        }

        /// <summary>
        /// Returns null both when no active method row exists and when the lookup throws; the
        /// exception is only logged.
        /// </summary>
        public static JobCostMethod GetDefaultJobCostMethod()
        {
            JobCostMethod ba = null;
            try
            {
                System.Data.DataRow row = DataUtilities.SysManageDB.FindActiveJCM();
                if (row != null)
                {
                    ba = new JobCostMethod(row);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("DefaultJCM exception");
                Trace.WriteException(ex);
            }

            return ba;
        }

        /// <summary>
        /// Refresh the details of the object from the database
        /// </summary>
        /// <param name="dbClient">An established connection with the UniPrint Database</param>
        public void Refresh(PSComDBClient dbClient)
        {
            // Requires exactly one matching row: zero or more than one throws
            // InvalidOperationException. The table is disposed in the finally block even then, and
            // Populate also reloads the costs and groups.
            System.Data.DataTable dataTable = JobCostMethodDB.GetJobCostMethodOverridable(dbClient, _id);
            try
            {
                if (dataTable.Rows.Count == 0)
                {
                    throw new InvalidOperationException("Job cost of requested job was not found");
                }

                if (dataTable.Rows.Count > 1)
                {
                    throw new InvalidOperationException("Job cost was found, but is ambiguous.");
                }

                Populate(dataTable.Rows[0]);
            }
            finally
            {
                dataTable.Dispose();
            }
        }

        /// <summary>Reads the method's per-page and per-job costs and group overrides, which its list columns, editors and Update use.</summary>
        private void ReadCosts(PSComDBClient dbClient)
        {
            // The attribute repository is initialized before the cost objects are built, because
            // they look attributes up while loading.
            JobCostAttributeDB.InitializeRepository(dbClient);
            _perPageAttributeCosts = new PerPageAttributeCosts(dbClient, this);
            _perJobAttributeCosts = new PerJobAttributeCosts(dbClient, this);
            List<int> groupIds = DataOverridesDB.GetGroupIds(dbClient, _id);
            // Keeps the cached groups whose IDs are linked to this method, in the cache's order.
            _groupOverrides = BindingListCache.Cache.Populate(typeof(Groups.Group)).Cast<Groups.Group>().Where(g => groupIds.Contains(g.Id)).Cast<UITypeEditors.IListBoxItem>().ToList();
        }

        private int? GetGroup(int index)
        {
            // An index at or past the end gives null, e.g. with two groups, index 2 returns null.
            if (_groupOverrides.Count > index)
            {
                return ((Groups.Group)_groupOverrides[index]).Id;
            }
            else
            {
                return null;
            }

        }

        private void GroupOverridesTempInsert(PSComDBClient dbClient, out int? tempId)
        {
            // Fixed-size slots for the group IDs; slots not filled by a group are set to 0 below.
            int[] groupIds = new int[Constants.MaxForeignKeys];
            List<UITypeEditors.IListBoxItem> groupOverridesTemp = new List<UITypeEditors.IListBoxItem>(this.GroupOverrides);

            groupOverridesTemp.Sort((x, y) => Comparer<int>.Default.Compare(((Groups.Group)x).Id, ((Groups.Group)y).Id));
            groupOverridesTemp.TrimExcess();

            // When there are more groups than slots, only a warning is logged, and groups beyond
            // the last slot are dropped.
            if (groupOverridesTemp.Count > Constants.MaxForeignKeys)
            {
                Trace.TraceWarning("Too many ( > " + Constants.MaxForeignKeys + ")  Foreign Keys. Ignoring extra groups.");
            }

            for (int i = 0; i < Constants.MaxForeignKeys; ++i)
            {
                groupIds[i] = this.GetGroup(i) ?? 0;
            }

            uint result = 0;
            DataOverridesDB.TempInsert(dbClient, groupIds, out result);
            tempId = (int)result;
        }

        /// <summary>
        /// Removes all of the method's stored lines, overrides and group links first, then stages
        /// the current data as temp rows, and finally makes one JobCostMethodDB.Update call that
        /// links the staged rows to the method by their temp IDs.
        /// </summary>
        public void Update(PSComDBClient dbClient)
        {
            // delete the IDs that need to be removed
            PerPageCostAttributeLineDB.DeleteJobCostPaperAttributeCombinations(dbClient, this.Id);
            PerPageCostAttributeDB.DeleteJobCostAttributeOverridesForJCM(dbClient, this.Id);
            PerJobCostAttributeDB.DeleteJobCostAttributeOverridesForJCM(dbClient, this.Id);
            DataOverridesDB.Delete(dbClient, Id, Columns.JobCostOverrides.GroupId);

            uint pptId, pattId;

            // The two temp IDs produced here are the ones passed to JobCostMethodDB.Update below.
            PerPageCostAttributeLineDB.GetPerPageCostAttributeLineTemp(dbClient, this.PerPageAttributeCosts.ClonedDataTable, this.Id, out pptId, out pattId);
            PerPageCostAttributeDB.GetPerJobCostAttributeOverridableTemp(dbClient, this.PerPageAttributeCosts.ClonedDataTable, this.Id);
            PerJobCostAttributeDB.GetPerJobCostAttributeOverridableTemp(dbClient, this.PerJobAttributeCosts.ClonedDataTable, this.Id);

            int? groupOverridesTempId;
            this.GroupOverridesTempInsert(dbClient, out groupOverridesTempId);

            // The two null tests tell the update whether per-page and per-job costs exist, and the
            // timestamp is the row version read in Populate.
            PSComTable result = JobCostMethodDB.Update(dbClient, this.Id, this.Name, JobCostMethodDB.Map(this.CostingType), this.PerPageAttributeCosts != null, this.PerJobAttributeCosts != null, this.BaseJobCost, this.DefaultPerPageCost, this.PerSquareInchCost, this.Timestamp, this.ThirdPartyChargingOverrides, Convert.ToInt32(pptId), Convert.ToInt32(pattId), groupOverridesTempId);
        }

        public void Delete(PSComDBClient dbClient)
        {
            JobCostMethodDB.Delete(dbClient, this.Id);
        }

        /// <summary>
        /// The returned function accepts a row only when its method ID equals Id and each later
        /// check passes; any check that fails falls through to false.
        /// </summary>
        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            Func<DataRow, bool> func;
            func = (DataRow dr) =>
            {
                bool perPageCostMatches;
                bool perJobCostMatches;
                bool thirdPartyChargingMatches;
                if (dr != null && (int)dr[Columns.JobCostMethod.JobCostMethodId] == this.Id)
                {
                    if (this.PerPageAttributeCosts != null)
                    {
                        perPageCostMatches = false;
                    }
                    else
                    {
                        perPageCostMatches = dr[Columns.JobCostMethod.PerPageCost] == DBNull.Value;
                    }
                    if (perPageCostMatches)
                    {
                        if (this.PerJobAttributeCosts != null)
                        {
                            perJobCostMatches = false;
                        }
                        else
                        {
                            perJobCostMatches = dr[Columns.JobCostMethod.PerJobCost] == DBNull.Value;
                        }
                        if (perJobCostMatches)
                        {
                            if (dr[Columns.JobCostMethod.JobCostMethodThirdPartyChargingRow] != null)
                            {
                                // A DBNull cell, or any cell not holding a bool, fails this Equals
                                // test.
                                thirdPartyChargingMatches = dr[Columns.JobCostMethod.JobCostMethodThirdPartyChargingRow].Equals(this.ThirdPartyChargingOverrides);
                            }
                            else
                            {
                                thirdPartyChargingMatches = false;
                            }
                            if (thirdPartyChargingMatches)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            };

            return func;
        }

        #endregion

        #region ICreateDataObject Members

        Type ICreateDataObject.CreateDataObjectType
        {
            // Creating a new method from this object goes through JobCostMethodCreate.
            get { return typeof(JobCostMethodCreate); }
        }

        #endregion
    }

    /// <summary>
    /// Provide list of job cost methods that can be created
    /// </summary>
    [AdministratorHelpTopic(AdministratorHelpTopics.JobCostMethods)]
    [ElteLix.Administrator.StringResources.SRDisplayName("JobCostMethod.Insert.DisplayName")]
    [ElteLix.Administrator.Security.CreateResourcePermission(System.Security.Permissions.SecurityAction.Demand, ReferenceType = "Context:Job Cost Methods")]
    public class JobCostMethodCreate : JobCostMethod, IDatabaseCreateAction
    {
        #region Constructor
        public JobCostMethodCreate()
            : base()
        {
        }
        #endregion

        #region IDatabaseCreateAction Members
        /// <summary>
        /// Inserts only the name and stores the returned ID, then Refresh reloads every field from
        /// the database, replacing any other values set before the insert.
        /// </summary>
        void IDatabaseCreateAction.Create(PSComDBClient dbClient)
        {
            Id = JobCostMethodDB.Insert(dbClient, Name);
            Refresh(dbClient);
        }
        #endregion

        #region DataObject Members

        public override string SRRootName { get { return StringResources.SR.StaticName; } }

        #endregion
    }

    #region Views

    internal class JobCostMethodDataView : DataObjectView
    {

        public JobCostMethodDataView()
            : base(typeof(JobCostMethod))
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {

        }

        public override bool CanEnableDeleteAction(List<DataObject> selectedObjects)
        {
            // Deletion stays disabled while any selected object's Id equals
            // Constants.LocalAdministratorsGroupId; an empty selection leaves it enabled.
            return selectedObjects.Find(g => g.Id == Constants.LocalAdministratorsGroupId) == null;
        }
    }
    #endregion
}
