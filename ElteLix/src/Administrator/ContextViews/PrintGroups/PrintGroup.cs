/*
 * Models a print group in the administrator console: Populate fills the fields from a database
 * row, the property grid edits them through the attributes and editors declared here, and Update
 * or Delete send changes back through stored procedures. Populate and RefreshRelatedQueues load
 * the group's queues. RefreshRelated also loads its printers. Update branches on how many queues
 * are assigned, calls the update procedure, then reloads the group with Refresh. Before that,
 * printers new to the group are written queue by queue through a session temp table in
 * TempInsertPrinters. The group also draws itself as a diagram element, showing its first related
 * queue and that queue's status.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;
using System.Drawing.Design;
using DevExpress.XtraEditors.Controls;
using Microsoft.ManagementConsole;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.Helpers;
using ElteLix.Administrator.ContextViews.JobCostMethods;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.ContextViews.Users;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.Security;
using ElteLix.Shared.Library;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.ContextViews.OutputManagementOverview;

namespace ElteLix.Administrator.ContextViews.PrintGroups
{
    [ResourceDefinition(ReferenceType = "Context:Print Groups")]
    [RefreshDataObjectPolicy(typeof(JobCostMethod), DisableCascadeRefresh=true)]
    [DebuggerDisplay("PrintGroup={Name}, Id={Id}")]
    public partial class PrintGroup : DataObject, IDatabaseRefreshAction, IDatabaseUpdateAction, IDatabaseDeleteAction, ICreateDataObject,
        IListBoxItemIcon, IListBoxItem, IFindObjectWithDataRow, IListBoxItemPredication, IDiagramObjectInterface, IDiagramObjectInterfaceToolTip,
        IRefreshRelated
    {
        #region Private Member Variables

        /// <summary>
        /// Raw value of the LastChange column; Update sends it back as the first procedure argument
        /// and Refresh replaces it afterwards.
        /// </summary>
        byte[] _timestamp;
        int _id;
        string _name;
        string _description;
        PrintOptionType _printOption;
        /// <summary>
        /// Null when the PurgeTime column holds DBNull.
        /// </summary>
        int? _purgeTime;
        JobCostMethod _jobCostMethod;
        /// <summary>
        /// Filled by RefreshRelated and RefreshRelatedQueues and null until something is loaded, so
        /// several callers check these lists for null before use.
        /// </summary>
        List<IListBoxItem> _relatedPrinters;
        List<IListBoxItem> _relatedQueues;
        PrintGroupFlags _printGroupFlags;
        BannerOptionType _bannerType;
        string _bannerPath;
        TemplateText _bannerTemplate;

        #endregion

        #region Constructor

        /// <summary>
        /// Passes a null row to the DataRow constructor; PrintGroupCreate is built through this
        /// form.
        /// </summary>
        public PrintGroup() : this(null)
        {
        }

        public PrintGroup(DataRow dataRow): base(dataRow)
        {
            PropertyAttributes("Name").ReadOnly = false;
            // Evaluated once here, so PurgeTime is shown only if the option held at construction
            // is Spooled; this constructor does not re-evaluate it when PrintOption changes later.
            PropertyAttributes("PurgeTime").Browsable = PrintOption == PrintOptionType.Spooled;
            // PurgeTime edits are limited to the range 0 to 8640.
            PropertyAttributes("PurgeTime").Range = new Int32Range(0, 8640);
            PropertyAttributes("UseDefaultBanner").Browsable = true;
        }

        #endregion

        #region Overrides

        public override void Populate(DataRow dataRow)
        {
            // Each direct cast throws if its column holds DBNull; only Description, PurgeTime and
            // JobCostMethodName are read in ways that tolerate nulls.
            _timestamp = (byte[])dataRow["LastChange"];
            _id = (int)dataRow["PrintGroupID"];
            // The column arrives as an int, and any nonzero value becomes true.
            DefaultRegionIsValid = Convert.ToBoolean((int)dataRow["DefaultRegionIsValid"]);
            _name = (string)dataRow["Name"];
            _description = Convert.ToString(dataRow["Description"]);
            _printOption = (PrintOptionType)dataRow["PrintOption"];
            // DBNull gives a null purge time; any other value must be an int.
            _purgeTime = dataRow["PurgeTime"] == DBNull.Value ? (int?)null : (int)dataRow["PurgeTime"];
            DBJobCostMethodName = dataRow["JobCostMethodName"] as string;
            // Matches the cached job cost methods by name; a missing or unmatched name falls back
            // to JobCostMethod.None.
            _jobCostMethod = BindingListCache.Cache.Populate(typeof(JobCostMethod)).Cast<JobCostMethod>().FirstOrDefault(j => j.Name == DBJobCostMethodName) ?? JobCostMethod.None;
            // Printers and Queues are id lists joined by HASH_SEPARATOR, and empty pieces are
            // dropped, so an empty string gives an empty sequence. The Select is lazy, so
            // int.Parse runs, and can throw, only when the sequence is enumerated.
            DBRelatedPrinters = ((string)dataRow["Printers"]).Split(new char[] { DataObject.HASH_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries).Select(s=>int.Parse(s));
            DBRelatedQueues = ((string)dataRow["Queues"]).Split(new char[] { DataObject.HASH_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries).Select(s => int.Parse(s));
            // Goes through Convert.ToInt32 so any numeric column type can be cast to the flags
            // enum.
            _printGroupFlags = (PrintGroupFlags)Convert.ToInt32(dataRow["PrintGroupFlags"]);
            _bannerType = (BannerOptionType)dataRow["BannerType"];
            _bannerPath = (string)dataRow["BannerPath"];
            _bannerTemplate = new TemplateText((string)dataRow["BannerTemplate"]); 
            // Reloads the related queues from the database on every Populate, using the global
            // client rather than a caller's; printers are loaded only by RefreshRelated.
            RefreshRelatedQueues(AdminGlobal.DBClient);
        }

        public override InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
        {
            // Only the delete confirmation for the object as a whole, asked for as NullObject,
            // gets the print-group warning; every other request goes to the base class.
            if (reason == InformationReason.OnDelete)
                switch (propertyName)
                {
                    case "NullObject":
                        return new InformationMessage("Delete", InformationReason.Warning, "PrintGroup.delDeleteWarning");
                }
            return base.GetInformationMessage(propertyName, reason);
        }

        public override bool Equals(object obj)
        {
            // Identity is the database Id alone, so two groups with equal Id compare equal
            // whatever their other values; GetHashCode returns the same Id to stay consistent with
            // this.
            return obj is PrintGroup && this.Id == ((PrintGroup)obj).Id;
        }

        public override int GetHashCode()
        {
            return Id;
        }

        public override string ToString()
        {
            return Name;
        }

        public override object DefaultValue(PropertyDescriptor propertyDescriptor)
        {
            // Supplies defaults that attributes cannot hold as constants: JobCostMethod.None, an
            // empty TemplateText, and a fresh empty queue list on each call.
            if (propertyDescriptor.Name == "JobCostMethod")
                return JobCostMethod.None;
            if (propertyDescriptor.Name == "BannerTemplate")
                return new TemplateText(null);
            if (propertyDescriptor.Name == "RelatedQueues")
                return new List<IListBoxItem>();
            return base.DefaultValue(propertyDescriptor);
        }

        /// <summary>
        /// Job cost method name as read from the row, used for the cache lookup in Populate.
        /// </summary>
        string DBJobCostMethodName { get; set; }

        bool DefaultRegionIsValid { get; set; }

        /// <summary>The aggregated queues that hold an updated queue, as the last update answered (0 when it does not say).</summary>
        int ReferencingQueuesConfigurationStatus { get; set; }

        private void UpdateImage()
        {
            NotifyPropertyChanged("Image");
        }

        /// <summary>
        /// Lazily parsed id sequences set in Populate.
        /// </summary>
        IEnumerable<int> DBRelatedPrinters { get; set; }

        IEnumerable<int> DBRelatedQueues { get; set; }

        public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change to either related list also raises a change notice for Image, so anything
            // bound to Image reads it again.
            if (e.PropertyName == "RelatedPrinters" || e.PropertyName == "RelatedQueues")
            {
                UpdateImage();
            }
            base.OnPropertyChanged(sender, e);
        }

        public override bool OnPropertyChanging(object sender, CancelPropertyNotificationEventArgs e)
        {
            switch (e.PropertyName)
            {
                // A banner path applies only when BannerType is neither None nor Template, and a
                // template only when it is neither None nor Program. In the other cases a cancel
                // reason is set before the base class handles the change.
                case "BannerPath":
                    if (BannerType == BannerOptionType.None || BannerType == BannerOptionType.Template)
                        e.CancelReason = "Invalid it";
                    break;
                case "BannerTemplate":
                    if (BannerType == BannerOptionType.None || BannerType == BannerOptionType.Program)
                        e.CancelReason = "Invalid it";
                    break;
            }
            return base.OnPropertyChanging(sender, e);
        }

        #endregion

        #region Properties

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

        [SRCategory("PrintGroup.Category.General")]
        [PropertySortOrder(1)]
        [MergableProperty(false)]
        [DataObjectGridColumn]
        public string Name
        {
            // Null is stored as an empty string, so Name and ToString do not return null after
            // assignment.
            set
            {
                _name = value;
                if (_name == null)
                    _name = "";
            }
            get { return _name; }
        }

        [SRCategory("PrintGroup.Category.General")]
        [DataObjectGridColumn]
        [MergableProperty(false)]
        [PropertySortOrder(2)]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        [TypeConverter(typeof(EnumDescriptionConverter))]
        [Editor(typeof(EnumListBoxEditor<PrintOptionType>), typeof(UITypeEditor))]
        [DefaultValue(PrintOptionType.Spooled)]
        [SRCategory("PrintGroup.Category.General")]
        [PropertySortOrder(3)]
        [DataObjectGridColumn(FormatProvider = typeof (EnumValueFormatter), Alignment = DataObjectGridColumnAlignment.Near)]
        public PrintOptionType PrintOption
        {
            get { return _printOption; }
            set { _printOption = value; }
        }

        [DataObjectGridColumn(HideByDefault = true)]
        [DataObjectEntry(5, KeySetPattern = @"^\d$")]   //  Only allow entry of positive integers
        [DefaultValue(120)]
        [SRCategory("PrintGroup.Category.General")]
        [PropertySortOrder(4)]
        public int? PurgeTime
        {
            get { return _purgeTime; }
            set { _purgeTime = value; }
        }

        [SRCategory("PrintGroup.Category.General")]
        [PropertySortOrder(5)]
        [DataObjectGridColumn(FormatProvider = typeof(ListBoxItemTypeConverter<JobCostMethod>))]
        [Editor(typeof(ListBoxEditor<JobCostMethod>), typeof(UITypeEditor))]
        [TypeConverter(typeof(ListBoxItemTypeConverter<JobCostMethod>))]
        public JobCostMethod JobCostMethod
        {
            get { return _jobCostMethod; }
            set { _jobCostMethod = value; }
        }

        [SRCategory("PrintGroup.Category.General")]
        [PropertySortOrder(6)]
        [Editor(typeof(FilterCheckListItemEditor<ControlledDevice>), typeof(UITypeEditor))]
        [FilterListBox(UnChecked = "Queue.RelatedPrinters.CheckedList.Filter.UnChecked", Checked = "Queue.RelatedPrinters.CheckedList.Filter.Checked", DisplayMember = "Name")]
        [TypeConverter(typeof(ListBoxItemTypeConverter<ControlledDevice>))]
        public List<IListBoxItem> RelatedPrinters
        {
            get { return _relatedPrinters; }
            set { _relatedPrinters = value; }
        }

        /// <summary>
        /// Compared against RelatedPrinters in TempInsertPrinters to find printers not yet in the
        /// group; when it is null or empty, every related printer counts as new.
        /// </summary>
        private List<IListBoxItem> PreviousRelatedPrinters
        {
            set; 
            get; 
        }

        [SRCategory("PrintGroup.Category.General")]
        [PropertySortOrder(7)]
        [Editor(typeof(QueueListEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(ListBoxItemNameTypeConverter<Queue>))]
        [MergableProperty(false)]
        public List<IListBoxItem> RelatedQueues
        {
            set { _relatedQueues = value; }
            get { return _relatedQueues; }
        }

        [TypeConverter(typeof(EnumDescriptionConverter))]
        [SRCategory("PrintGroup.Category.General")]
        [Browsable(false)]
        [PropertySortOrder(8)]
        [Editor(typeof(EnumListBoxEditor<PrintGroupFlags>), typeof(UITypeEditor))]
        public PrintGroupFlags PrintGroupFlags
        {
            // Only this class can assign the flags; Populate writes the field directly, and Update
            // and Create send it as an int.
            private set { _printGroupFlags = value; }
            get { return _printGroupFlags; }
        }

        [DataObjectGridColumn(HideByDefault = true, FormatProvider = typeof(EnumValueFormatter), Alignment = DataObjectGridColumnAlignment.Near)]
        [PropertySortOrder(1)]
        [Editor(typeof(EnumListBoxEditor<BannerOptionType>), typeof(UITypeEditor))]
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [SRCategory("PrintGroup.Category.Banner")]
        public BannerOptionType BannerType
        {
            get { return _bannerType; }
            set { _bannerType = value; }
        }

        [PropertySortOrder(2)]
        [Editor(typeof(FilenameEditor), typeof(UITypeEditor))]
        [SRCategory("PrintGroup.Category.Banner")]
        public string BannerPath
        {
            get { return _bannerPath; }
            set { _bannerPath = value; }
        }

        [Editor(typeof(BannerTemplateEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(MultilineToSingleTypeConverter))]
        [PropertySortOrder(2)]
        [SRCategory("PrintGroup.Category.Banner")]
        public TemplateText BannerTemplate
        {
            get { return _bannerTemplate; }
            set { _bannerTemplate = value; }
        }

        [SRCategory("PrintGroup.Category.General")]
        public string ListBoxDisplayName
        {
            get { return Name; }
        }

        /// <summary>The name the print group is shown by (its ListBoxDisplayName).</summary>
        [Browsable(false)]
        public string Caption
        {
            get { return ListBoxDisplayName; }
        }

        #region ListBoxItemImage
        /// <summary>
        /// The PrintGroup Image
        /// </summary>
        System.Drawing.Image IListBoxItemIcon.GetListBoxItemImage()
        {
            // Every print group shows the navigation bar icon for Print Groups.
            return AdminIcons.ToNavigationbarIcon("Print Groups");
        }
        #endregion

        #endregion

        #region IDatabaseRefreshAction Members

        public void Refresh(PSComDBClient dbClient)
        {
            // Reads this group's row by Id and repopulates every field, which replaces unsaved
            // edits and reloads the queues.
            this.Populate(dbClient.Read(PrintGroup.ProcedureEnum.proc_PrintGroup, this.Id));
        }

        #endregion

        #region IDatabaseUpdateAction Members
        /// <summary>
        /// Returns 0 without touching the database when Updating is false; otherwise returns the
        /// Inserted values summed over all related queues. For example, two new printers and three
        /// queues run the procedure three times, each against a fresh table holding both printers.
        /// </summary>
        public int TempInsertPrinters(PSComDBClient dbClient, bool Updating)
        {
            if (Updating == false)
                return 0;

            // Checked only after Updating, so a group without queues passes when there is nothing
            // to insert.
            if(RelatedQueues == null)
            {
                throw new ApplicationException(String.Format("There are no Queues assigned to Print Group \"{0}\".  Please select some Queues or delete the Print Group before trying again.", Name));
            }

            // find which printers need to be inserted into the temp:
            List<IListBoxItem> newPrinters = new List<IListBoxItem>();
            if (_relatedPrinters != null)
            {
                foreach (IListBoxItem printerToInsert in _relatedPrinters)
                {
                    // Printers are matched by ListBoxId, not by reference.
                    if (PreviousRelatedPrinters == null || PreviousRelatedPrinters.Count == 0 ||
                        !PreviousRelatedPrinters.Exists(c => c.ListBoxId == printerToInsert.ListBoxId))
                    {
                        newPrinters.Add(printerToInsert);
                    }
                }
            }

            int count = 0;
            if (newPrinters.Count > 0)
            { // if there are some to be added:
                // each queue gets its own table, as the procedure adds its Inserted column to the table
                foreach (IListBoxItem queue in RelatedQueues)
                {
                    DataTable tempTable;
                    try
                    {
                        // The # table lives in the SQL Server session, so the create, bulk copy,
                        // procedure call and sum only see the same table when they run in that
                        // session.
                        dbClient.GetConnection().Execute("CREATE TABLE #PrintGroupUpdatePrinterInsert (PrinterId int, PrinterName nchar(64));", CommandType.Text);
                        tempTable = dbClient.GetConnection().GetDataTable("SELECT * FROM #PrintGroupUpdatePrinterInsert", CommandType.Text);

                        foreach (IListBoxItem dataObject in newPrinters)
                        {
                            DataRow dataRow = tempTable.NewRow();
                            dataRow["PrinterId"] = dataObject.ListBoxId;
                            dataRow["PrinterName"] = dataObject.ListBoxDisplayName;
                            tempTable.Rows.Add(dataRow);
                        }

                        dbClient.GetConnection().BulkCopyDataTable("#PrintGroupUpdatePrinterInsert", new string[] { "PrinterId", "PrinterName" }, tempTable);
                        dbClient.GetConnection().Execute(string.Format("EXEC proc_PrintGroupUpdatePrinterInsert {0}", queue.ListBoxId), CommandType.Text);
                        // ISNULL turns an empty or all-null Inserted column into 0 before it is
                        // added to count.
                        count += DataRowExtensions.AsInt32(dbClient.GetConnection().GetDataRow("SELECT ISNULL(SUM(Inserted), 0) FROM #PrintGroupUpdatePrinterInsert", CommandType.Text));
                    }
                    catch (Exception e)
                    {
                        // Any failure stops the loop and is rethrown with the group name and the
                        // inner message.
                        throw new ApplicationException(String.Format("Error inserting printers into Print Group \"{0}\". Please check the SQL log for more details. Message: {1}", Name, e.Message));
                    }
                    finally
                    {
                        // Runs after a failure too, and the OBJECT_ID guard keeps the drop
                        // harmless if CREATE never succeeded, so the next queue can create the
                        // table again.
                        dbClient.GetConnection().Execute("IF OBJECT_ID('tempdb..#PrintGroupUpdatePrinterInsert') IS NOT NULL DROP TABLE #PrintGroupUpdatePrinterInsert", CommandType.Text);
                    }
                }
            }
            return count;
        }

        public void Update(PSComDBClient dbClient)
        {
            DataTable table;
            string relatedPrinterIds;
            string relatedQueueIds;
            int option;
            int affectedQueueCount;
            // The branch depends on the assigned queue count: none only informs and reloads, one
            // sends that queue's id, and more send all queue ids joined by the hash separator.
            switch (this.GetRelatedQueueCount())
            {
                case 0:
                    MessageBox.Show("No queues are assigned to this print group.", "Print Group Update", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Reloading here replaces the unsaved edits with the stored values.
                    this.Refresh(dbClient);
                    break;
                case 1:
                    relatedPrinterIds = null;
                    if (this.RelatedPrinters != null)
                        relatedPrinterIds = RelatedPrinters.Select(d => d.ListBoxId).HashSeparate();
                    // Option 1 is sent only when printers are assigned and the user answers Yes;
                    // any other answer leaves 0.
                    option = 0;
                    if (relatedPrinterIds != null)
                    {
                        switch (MessageBox.Show(RelatedQueues[0].ListBoxDisplayName + " has " + RelatedPrinters.Count + " printers assigned to it.\n\nAdd these printers to all other print\ngroups it belongs to. This will occur at\nthe next printer update if you select 'Yes'.", "Print Group Update", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                        {
                            case DialogResult.Yes:
                                option = 1;
                                break;

                        }
                    }

                    // Runs before the update procedure, so the new printers are written per queue
                    // first.
                    this.TempInsertPrinters(dbClient, relatedPrinterIds != null && RelatedPrinters.Count > 0);
                    // The argument order must match the procedure's parameters, with the timestamp
                    // first and the group Id and option last.
                    table = dbClient.Update(PrintGroup.ProcedureEnum.proc_PrintGroup, new object[]
						{
							Timestamp, 
							Name,
							Description,
							(int)PrintOption,
							PurgeTime,
							JobCostMethod.Id,
							relatedPrinterIds,
							RelatedQueues[0].ListBoxId,
							(int)PrintGroupFlags,
							(int)BannerType,
							BannerPath, 
							BannerTemplate.Data, 
							Id, 
							option
						});
                    affectedQueueCount = (table == null || table.Rows.Count <= 0) ? 0 : DataRowExtensions.AsInt32(table.Rows[0]["AffectedQueueCount"]);
                    this.Refresh(dbClient);
                    break;
                default:
                    relatedPrinterIds = null;
                    if (this.RelatedPrinters != null)
                        relatedPrinterIds = RelatedPrinters.Select(d => d.ListBoxId).HashSeparate();
                    relatedQueueIds = null;

                    if (RelatedQueues != null && RelatedQueues.Count > 0)
                    {
                        relatedQueueIds = RelatedQueues.Select(q => q.ListBoxId).HashSeparate();
                    }

                    option = 0;
                    if (relatedPrinterIds != null)
                    {
                        switch (MessageBox.Show("Printers are assigned to this print group.\n\nAdd printers to other print groups the queue(s)\nbelong to.\n\nThis will happen at the next printer update\nif you select Yes.", "Print Group Update", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                        {
                            case DialogResult.Yes:
                                option = 1;
                                break;
                        }
                    }

                    this.TempInsertPrinters(dbClient, relatedPrinterIds != null && RelatedPrinters.Count > 0);
                    table = dbClient.Update(PrintGroup.ProcedureEnum.proc_PrintGroup, new object[]
						{
							Timestamp, 
							Name,
							Description,
							(int)PrintOption,
							PurgeTime,
							JobCostMethod.Id,
							relatedPrinterIds,
							relatedQueueIds,
							(int)PrintGroupFlags,
							(int)BannerType,
							BannerPath, 
							BannerTemplate.Data, 
							Id, 
							option
						});
                    affectedQueueCount = (table == null || table.Rows.Count <= 0) ? 0 : DataRowExtensions.AsInt32(table.Rows[0]["AffectedQueueCount"]);
                    // Zero unless the result has a row and a ReferencingQueuesConfigurationStatus
                    // column; the value is kept in the property for the message below.
                    ReferencingQueuesConfigurationStatus = table != null && table.Rows.Count > 0 && table.Columns.Contains("ReferencingQueuesConfigurationStatus") ? DataRowExtensions.AsInt32(table.Rows[0]["ReferencingQueuesConfigurationStatus"]) : 0;
                    string message;
                    // Both checks take the joined queue id string, and if either is true, one
                    // message lists every restart that is needed.
                    bool hasEncryptedPrintFile = Queue.HasEncryptedPrintFile(dbClient, relatedQueueIds);
                    bool hasJobPullPrinting = Queue.HasJobPullPrinting(dbClient, relatedQueueIds);

                    if (hasEncryptedPrintFile || hasJobPullPrinting)
                    {
                        message = "Print Group Updated";
                        if (hasJobPullPrinting)
                        {
                            message += "\n\tYou must restart this Print Spooler Service, if any is using the print group.";
                        }
                        if (hasEncryptedPrintFile)
                        {
                            message += "\n\tYou must restart the Client Delivery Service and Print Spooler Service if they are using any of these queues.";
                        }
                        MessageBox.Show(message, "Updating Selected Queues", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    // Shown only for a positive count, which the message uses as the number of
                    // aggregated queues.
                    if(ReferencingQueuesConfigurationStatus>0)
                        MessageBox.Show(string.Format("{0} Aggregated queue(s) contain one or more of the the updated queues.{1}Remember to do the Configure Queue Manager Service step to apply the changes.", ReferencingQueuesConfigurationStatus, Environment.NewLine), "Queue Manager Service", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    // This Refresh reloads the timestamp, so the next Update sends the value
                    // stored after this one.
                    this.Refresh(dbClient);
                    break;
            }
        }

        private string GetRelatedPrinter(int index)
        {
            return (index < _relatedPrinters.Count) ? _relatedPrinters[index].ListBoxDisplayName : "";
        }

        public int GetRelatedQueueCount()
        {
            // A null queue list counts as zero, which the switch in Update relies on.
            return RelatedQueues == null ? 0 : RelatedQueues.Count;
        }

        #endregion

        #region IDatabaseRelatedAction Members

        public void RefreshRelated(PSComDBClient dbClient)
        {
            // Queues are reloaded first because each printer row is built with the names of those
            // queues.
            RefreshRelatedQueues(dbClient);
            if (RelatedQueues != null)
            {
                var queueNames = RelatedQueues.Select(r => r.ListBoxDisplayName);
                foreach (ControlledDevice printer in dbClient.GetDataTable(PrintGroup.ProcedureEnum.proc_PrintGroupGetPrinterByPrintGroup, new object[] { Id })
                                .AsEnumerable().Select(row => new ControlledDevice(row, queueNames)))
                {
                    printer.AddTo(ref _relatedPrinters);
                }
            }
        }

        public void RefreshRelatedQueues(PSComDBClient dbClient)
        {
            // Cleared first so stale queues are dropped; if no rows come back it stays null, which
            // GetRelatedQueueCount reports as 0.
            _relatedQueues = null;
            foreach (Queue queue in dbClient.GetDataTable(PrintGroup.ProcedureEnum.proc_PrintGroupGetQueues, Id).AsEnumerable().Select(row => new Queue(row)))
            {
                queue.AddTo(ref _relatedQueues);
            }
        }
        #endregion

        #region IDatabaseDeleteAction Members

        public void Delete(PSComDBClient dbClient)
        {
            // Deletes by Id alone; the timestamp is not sent.
            dbClient.Delete(PrintGroup.ProcedureEnum.proc_PrintGroup, Id);
        }

        #endregion

        #region Extra Properties

        /// <summary>
        /// Wraps banner template text so the grid can show a short placeholder while
        /// BannerTemplateEditor edits the full text.
        /// </summary>
        public class TemplateText
        {
            private string data;

            public TemplateText(string data)
            {
                this.data = data;
            }

            public string Data
            {
                get { return data; }
                set { data = value; }
            }

            public bool IsEmpty()
            {
                // Null and the empty string both count as empty.
                return data == null || data.Length == 0;
            }

            public override string ToString()
            {
                // The grid shows one of two placeholders, never the text itself.
                return IsEmpty() ? "(empty)" : "(multi-line text)";
            }
        }

        #endregion

        #region Static Methods

        public static DataTable Populate(PSComDBClient dbClient)
        {
            // Reads all print groups, as the procedure is called without an Id, unlike Refresh.
            return dbClient.Read(PrintGroup.ProcedureEnum.proc_PrintGroup);
        }

        #endregion

        #region ICreateDataObject Members

        public Type CreateDataObjectType
        {
            // New print groups are edited as PrintGroupCreate, which adds the Create call.
            get { return typeof(PrintGroupCreate); }
        }

        #endregion

        #region IFindObjectWithDataRow Members

        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            // Matches rows by PrintGroupID against this Id; the cast throws if the column holds
            // DBNull.
            return dataRow => (int)dataRow["PrintGroupID"] == Id;
        }

        #endregion

        #region IListBoxItemPredication Members

        public Func<object, bool> ListBoxItemPredication(ITypeDescriptorContext context, Type listType, ref string filterDescription)
        {
            // Accepts any IListBoxItem whatever the context or list type, and leaves
            // filterDescription unchanged.
            return source => source is IListBoxItem;
        }

        #endregion

        #region PropertyEditors

        /// <summary>
        /// Edits RelatedQueues as a checked list of servers rather than of queues; a server's
        /// queues are taken when its box is checked.
        /// </summary>
        public class QueueListEditor : BaseUITypeEditor
        {
            public QueueListEditor()
                : base(typeof(SimpleListControl))
            {
            }

            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                return UITypeEditorEditStyle.Modal;
            }

            public override void SetupEntryControl(Control control, ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                var list = new List<IListBoxItem>();
                if (value != null)
                    foreach (Queue queue in (List<IListBoxItem>)value)
                    {
                        queue.AddTo(list);
                    }
                SimpleListViewItem ControlItem;
                // Only servers whose Kind is 0 are offered, and a server starts checked when the
                // current value holds a Queue whose Server is that server.
                foreach (var server in provider.GetService<IListBoxItemServiceProvider>().GetListItems(typeof(Server)).Cast<Server>()
                    .Where(server => server.Kind == 0))
                {
                    ControlItem = new SimpleListViewItem(server, GetStatusImage(server), server.NameAndPort.ServerName, list.Exists(q => q.GetType() == typeof(Queue) && ((Queue)q).Server == server));
                    ((SimpleListControl)control).Items.Add(ControlItem);
                }
            }

            private static Image GetStatusImage(Server server)
            {
                return server.Kind.GetServerImage(server.ConnectionStatus);
            }

            public override object Value(Control control, object originalValue)
            {
                // The result is the queues of every checked server, or a single new Queue when
                // none is checked, unioned with each item of the original value whose type is
                // exactly Queue. Union drops duplicates by Equals, and queues already in the
                // original value stay even when their server is unchecked.
                return ((SimpleListControl)control).Items.Where(a => a.Checked).Select(a => ((IListBoxItem)a.Value).Queues(true)).Cast<IListBoxItem>().DefaultIfEmpty(new Queue()).Union((((List<IListBoxItem>)originalValue) ?? new List<IListBoxItem>()).Where(q => q.GetType() == typeof(Queue))).ToList();
            }
        }

        #endregion

        public static string DefaultPrintGroupName
        {
            get
            {
                // Looked up once and cached in the static field; a null resource result is looked
                // up again on the next read.
                if (defaultPrintGroupName == null)
                    defaultPrintGroupName = SR.GetString("PrintGroup.DefaultName");
                return defaultPrintGroupName;
            }
        }

        static string defaultPrintGroupName;

        #region IDiagramObject Members

        public void OnDrawForeground(Graphics graphics, DiagramElement diagramElement)
        {
            // Layout starts 32 pixels right of and 6 above the element, with 56 pixels less width
            // for the text.
            int x = diagramElement.Location.X + 32, y = diagramElement.Location.Y - 6, width = diagramElement.Size.Width - 56, lineHeight, fontHeight, fontWidth;
            var font = diagramElement.GetScaledFont();
            Image image;
            if (RelatedQueues != null && RelatedQueues.Count > 0)
            {
                // The break ends the loop after the first queue, so only that queue and its status
                // are drawn.
                foreach (Queue queue in RelatedQueues)
                {
                    StatusColor.GetStatusProperties(queue.ConnectionStatus.ToString(), out image, out lineHeight, out fontHeight);
                    fontWidth = SizeAndScale.MeasureString(graphics, queue.ListBoxDisplayName, font, lineHeight).Width;
                    // y moves down 2 for the icon and the text is drawn 2 above that, so both land
                    // where the else branch puts them: with Location.Y 100, the icon is at 96 and
                    // the text at 94.
                    graphics.DrawImage(image, new Rectangle(x, y += 2, 16, 16));
                    x += 20;
                    // The brush color follows the queue's status, and a name wider than the text
                    // width is drawn in its Shortenize(30) form.
                    using (var brush = new SolidBrush(StatusColor.GetStatusColor(queue.ConnectionStatus.ToString())))
                        graphics.DrawString(width < fontWidth ? queue.ListBoxDisplayName.Shortenize(30) : queue.ListBoxDisplayName, font, brush, x, y - 2);
                    break;
                }
            }
            else
            {
                // With no queues, the group's own name is drawn in black beside the Unknown status
                // icon.
                StatusColor.GetStatusProperties("Unknown", out image, out lineHeight, out fontHeight);
                graphics.DrawImage(image, new Rectangle(x, y + 2, 16, 16));
                x += 20;
                graphics.DrawString(font.AllowDrawing(SizeAndScale.MeasureString(graphics, ListBoxDisplayName, font, lineHeight), width)
                    ? ListBoxDisplayName
                    : ListBoxDisplayName.Shortenize(30),
                         font, Brushes.Black, x, y);
            }
        }

        public Size CalculateSize(DiagramElement diagramElement)
        {
            // Starts from 220 by 28 and only grows.
            int width = 220;
            int height = 28;
            using (Graphics graphics = diagramElement.CreateGraphics())
            {
                Font font = diagramElement.GetScaledFont();
                // The else belongs to this if, so the group name is measured only when
                // RelatedQueues is null; an empty list keeps the 220 by 28 minimum.
                if (RelatedQueues != null)
                    foreach (Queue queue in RelatedQueues)
                    {
                        // Measures only the first queue: its text width plus 86, so a 200 pixel
                        // name gives 286, and its text height plus 8.
                        width = Math.Max(width, SizeAndScale.MeasureString(graphics, queue.ListBoxDisplayName, font).Width + 86);
                        height = Math.Max(height, graphics.MeasureString(queue.ListBoxDisplayName, font, 0).ToSize().Height + 8);
                        break;
                    }
                else
                    width = Math.Max(width, SizeAndScale.MeasureString(graphics, ListBoxDisplayName, font).Width + 86);
                return new Size(width, height);
            }
        }

        [Browsable(false)]
        public Image Image
        {
            // Returns null even though changes to the related lists raise notices for Image.
            get { return null; }
        }

        [Browsable(false)]
        public string ToolTipTitle
        {
            get { return ListBoxDisplayName; }
        }

        [Browsable(false)]
        public string ToolTipDescription
        {
            get { return Description; }
        }

        #endregion
    }
}
