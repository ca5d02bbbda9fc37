/*
 * Defines the administrator's queue data object, which maps a queue row to properties shown in a
 * property grid and a diagram and saves the edits back. Populate reads the row and resolves the
 * print server and printer device from the shared cache, keeping the print group id to resolve on
 * first read. Property changes go through OnPropertyChanged, which marks the object dirty and
 * posts follow-up work such as trustee maintenance to the UI synchronization context. Many device
 * properties only forward to the attached printer device and do nothing without one. Update,
 * Refresh and Delete take a caller-owned PSComDBClient, and RefreshRelated saves the dirty server,
 * question group and custom module and refreshes the print group.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.PrinterDevices;
using ElteLix.Administrator.ContextViews.PrinterDrivers;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.QuestionGroups;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.ContextViews.JobCostMethods;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.ContextViews.OutputManagementOverview;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.ContextViews.CustomModules;
using ElteLix.Administrator.ContextViews.PrinterTypes;

using ElteLix.Shared.Library;
using ElteLix.Uniprint.BaseComClient;
using SRP = ElteLix.Administrator.StringResources.SRProvider;

namespace ElteLix.Administrator.ContextViews.Queues {
    [ResourceDefinition(ReferenceType = "Context:Queues")]
    [RefreshDataObjectPolicy(new Type[] { typeof(PrinterType), typeof(PrinterDevice), typeof(Server) }, DisableCascadeRefresh = true)]
    public partial class Queue : DataObject, IDatabaseRefreshAction, IDatabaseUpdateAction, IDatabaseDeleteAction, ICreateDataObject, IListBoxItem,
        IDiagramObjectInterface, IDiagramObjectInterfaceToolTip, IFindObjectWithDataRow, IListBoxItemPredication, IEnumItemPredication, ILicensable, IPropertyGridOnPropertyChanged, IRefreshRelated {

        #region Member Variables
        // Row version filled by the base data object; hidden from the grid and ignored by the
        // dirty flag in OnPropertyChanged.
        private byte[] _timestamp;
        private int _id;
        private string _name;
        private string _description;
        // Cached print group, resolved lazily from DBPrintGroup by the PrintGroup getter and reset
        // to null on every Populate.
        private PrintGroup _printGroup;
        private bool _copySettings;
        private bool _authenticateOnJobArrival;
        private bool _removePasswordOnJobArrival;
        private string _workstationDisplayName;
        private bool _mustUsePopup;
        private QuestionGroup _questionGroup;
        private Server _server;
        private SpoolqCustomModule _customDriver;
        // Set by Update from the custom driver's dirty state so the custom module refresh can see
        // that the driver changed during this commit.
        private bool customDriverChanged;
        private PrinterDevice _printDevice;
        private PrintGroup _previousPrintGroup;
        #endregion

        #region Constructors
        public Queue()
            : this(null) {
        }

        // Base construction runs first, then the Name property's browsable flag is set from IsNew
        // and SecureQueue().
        public Queue(DataRow dataRow) : base(dataRow) {
            this.SetupBrowseableProperties();
        }
        #endregion

        #region Public Methods
        public override DataObject.InformationMessage GetInformationMessage(string propertyName, InformationReason reason) {
            return base.GetInformationMessage(propertyName, reason);
        }

        public override void Populate(DataRow dataRow) {
            base.Populate(dataRow);
            // The row stores 0 for "no reference", so zero ids become null; for example a
            // PrintGroup column of 0 gives DBPrintGroup null and the PrintGroup getter then
            // returns null.
            Func<int?, int?> ifZeroThenNull = v => v == 0 ? null : v;

            DBPrintServerName = ((string)dataRow["PrintServerName"]).Trim();
            // The server is matched by its trimmed name against the cached server list; no match
            // leaves PrintServer null.
            _server = BindingListCache.Cache.Populate<Server>().FirstOrDefault(s => s.Name == DBPrintServerName);
            _description = Convert.ToString(dataRow["description"]);
            DBPrintGroup = ifZeroThenNull((int)dataRow["PrintGroup"]);
            // Clearing the cached group makes the next PrintGroup read resolve the id that was
            // just loaded instead of keeping a group from an earlier row.
            _printGroup = null;
            DBQuestionGroupName = ((string)dataRow["QuestionGroupName"]).Trim();
            DBCustomDriver = ifZeroThenNull((int)dataRow["CustomDriver"]);
            // A DBNull device id leaves PrintDevice null; otherwise the first cached device with
            // that id is used, or null when none matches.
            _printDevice = dataRow["PrinterDeviceId"] is DBNull ? null : BindingListCache.Cache.Populate<PrinterDevice>().FirstOrDefault(p => p.Id == Convert.ToInt32(dataRow["PrinterDeviceId"]));
        }

        // Raw values taken from the row, kept apart from the resolved objects; DBPrintGroup is
        // what the lazy PrintGroup getter looks up.
        private string DBPrintServerName { get; set; }
        private int? DBPrintGroup { get; set; }
        private string DBQuestionGroupName { get; set; }
        private int? DBCustomDriver { get; set; }
        #endregion

        #region Handlers
        // Runs the base handling first, then reacts to a few properties and finally marks the
        // object dirty.
        public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e) {
            base.OnPropertyChanged(sender, e);

            switch (e.PropertyName) {
                case "PrintGroup":
                    // Trustee maintenance is posted to the UI synchronization context rather than
                    // run inline, so it runs after the current change notification has finished.
                    AdminGlobal.SynchronizationContext.Post(o => SynchronizeToPrintOption(), null);
                    break;

                case "CustomDriver":
                    /* Because SPOOLQ is often swapped out by the SPOOLQEx and SPOOLQV, this was rerouted to whichever custom driver this switches to.
                     * In a lot of ways, the SPOOLQEx and SPOOLQV driver is the new base driver.
                     */
                    if (CustomDriver == null)
                        Driver = PrinterDrivers.PrinterDriver.StandardPostscriptDriver;
                    else
                        Driver = CustomDriver.PrinterDriver;

                    break;
            }

            // These three properties change on load or from counters, so they must not flag
            // unsaved edits.
            if (e.PropertyName != "Timestamp" && e.PropertyName != "DroppedCount" && e.PropertyName != "TotalCount")
                IsDirty = true;
        }

        public override bool OnPropertyChanging(object sender, CancelPropertyNotificationEventArgs e) {
            return base.OnPropertyChanging(sender, e);
        }
        #endregion

        #region Print Option Management
        // The wasDirect argument is not read; the call only runs trustee maintenance on the
        // database for a saved queue.
        public void SynchronizeToPrintOption(bool wasDirect = false) {
            // A new queue has no id yet: Update maintains its trustees once it is saved.
            if (!IsNew) {
                // Opens its own client from the stored configuration and disposes it after the
                // single call, so it needs no client from the caller.
                using (var dbClient = new PSComDBClient(PSComDBClient.GetConfiguration())) {
                    dbClient.QueueMaintainTrustees(Id);
                }
            }
        }
        #endregion

        #region Property Grid
        #region General

        [Browsable(false)]
        public byte[] Timestamp {
            get { return ConvertPropertyValue<byte[]>(_timestamp); }
            set { SetPropertyValue(ConvertPropertyValue<byte[]>(value), ref _timestamp); }
        }

        [Browsable(false)]
        public int Id {
            get { return ConvertPropertyValue<int>(_id); }
            set { SetPropertyValue(ConvertPropertyValue<int>(value), ref _id); }
        }

        [MergableProperty(false)]
        [PropertySortOrder(1), SRCategory("Queue.Category.General")]
        [DataObjectEntry(Length = 32, AsciiOnly = true), DataObjectGridColumn]
        public string Name {
            get { return ConvertPropertyValue<string>(_name); }
            set {
                // A null name is treated as empty for the reserved-name checks below; the stored
                // value is still the original value.
                string newName = value ?? String.Empty;

                // For these three fixed ids any name other than the paired one shows an error
                // dialog; the dialog does not stop the assignment, since SetPropertyValue below
                // runs in every case.
                if (120004740 == Id && "UNIPRINT" != newName)
                    FacilitatedException.ShowError(null, "Queue", 3, this);
                else if (120004738 == Id && "UNIPRINTUP" != newName)
                    FacilitatedException.ShowError(null, "Queue", 3, this);
                else if (120003598 == Id && "QJOBIFY" != newName)
                    FacilitatedException.ShowError(null, "Queue", 3, this);

                SetPropertyValue(ConvertPropertyValue<string>(value), ref _name);
            }
        }

        [PropertySortOrder(2), SRCategory("Queue.Category.General")]
        [DataObjectEntry(Length = 255), DataObjectGridColumn]
        public string QueueDescription {
            get { return ConvertPropertyValue<string>(_description); }
            set { SetPropertyValue(ConvertPropertyValue<string>(value), ref _description); }
        }

        [SRCategory("Queue.Category.General")]
        public string ListBoxDisplayName {
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:doNotPassLiteralsAsLocalizedParameters", MessageId = "ElteLix.Administrator.ContextViews.ConfirmationDialogs.FacilitatedException.ShowInformation(System.String,System.String)")]
            get {
                // The display text is a localized format string filled with the name and the
                // description.
                return string.Format(SRP.Instance.GetString("Queue.ListBoxEditor.DisplayString"), Name, QueueDescription);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "ElteLix.Administrator.ContextViews.ConfirmationDialogs.FacilitatedException.ShowInformation(System.String,System.String)")]
        [PropertySortOrder(3), SRCategory("Queue.Category.General")]
        [Editor(typeof(ListBoxEditor<PrintGroup>), typeof(UITypeEditor)), TypeConverter(typeof(ListBoxItemTypeConverter<PrintGroup>))]
        [DataObjectGridColumn(FormatProvider = typeof(ListBoxItemTypeConverter<PrintGroup>)), DefaultValue(null)]
        public PrintGroup PrintGroup {
            // the group of the row's id, read when first asked (the print groups read their queues)
            get { return ConvertPropertyValue<PrintGroup>(_printGroup ?? (_printGroup = DBPrintGroup == null ? null : BindingListCache.Cache.FindObjects<PrintGroup>().FirstOrDefault(g => g.Id == DBPrintGroup))); }
            set {
                // Clearing the stored id means an explicit set, including null, wins over the row
                // value: setting null leaves both DBPrintGroup and _printGroup null, so the getter
                // returns null rather than re-resolving the loaded group.
                DBPrintGroup = null;
                // Choosing this particular group shows an information message only; the value is
                // still assigned.
                if (value != null && value.Id == /*ALL*/ 120003578) {
                    FacilitatedException.ShowInformation(SRP.Instance.GetString("Dialogs.Queue.ChangePrintGroupToAll.Caption"),
                        SRP.Instance.GetString("Dialogs.Queue.ChangePrintGroupToAll.Text"));
                }
                SetPropertyValue(ConvertPropertyValue<PrintGroup>(value), ref _printGroup);
            }
        }

        private PrintGroup PreviousPrintGroup {
            get { return ConvertPropertyValue<PrintGroup>(_previousPrintGroup); }
            set {
                SetPropertyValue(ConvertPropertyValue<PrintGroup>(value), ref _previousPrintGroup);
            }
        }

        [PropertySortOrder(3), SRCategory("Queue.Category.General")]
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [DataObjectGridColumn(FormatProvider = typeof(EnumValueFormatter), Alignment = DataObjectGridColumnAlignment.Near)]
        public PrintOptionType PrintOption { get { return PrintGroup == null ? default(PrintOptionType) : ConvertPropertyValue<PrintGroup>(_printGroup).PrintOption; } }

        [PropertySortOrder(6), SRCategory("Queue.Category.General")]
        [TypeConverter(typeof(ListBoxItemTypeConverter<JobCostMethod>))]
        [DataObjectGridColumn(FormatProvider = typeof(ListBoxItemTypeConverter<JobCostMethod>), HideByDefault = true)]
        [ReadOnly(true)]
        public JobCostMethod JobCostMethod { get { return PrintGroup == null ? null : ConvertPropertyValue<PrintGroup>(_printGroup).JobCostMethod; } }
        #endregion
        #region Packages
        [PropertySortOrder(6), SRCategory("Queue.Category.Packages")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        public bool CopySettings {
            // The stored value follows the print group and defaults to true when there is no
            // group, so whatever was set last is replaced on the next read.
            get {
                /*******
                 * This hack is necessary because the UI refreh also calls this function
                 * after someone selects Use Popup from the UI.  Thus it is EXTREMELY
                 * necessary to prefix the _copySettings = in the SetPropertyValue
                 * to prevent erroneous results because if the value doesn't change,
                 * nothing will happen in this function, bad for business.
                 * *******/
                SetPropertyValue(ConvertPropertyValue<bool>(PrintGroup == null ? true : PrintGroup.CopySettings), ref _copySettings);
                return ConvertPropertyValue<bool>(_copySettings);
            }
            // Copying the group's value into the field first makes SetPropertyValue compare
            // against the group's value, so a set that differs from the group is seen as a change.
            set {
                /*******
                 * This hack is necessary because the UI refreh also calls this function
                 * after someone selects Use Popup from the UI.  Thus it is EXTREMELY
                 * necessary to prefix the _copySettings = in the SetPropertyValue
                 * to prevent erroneous results because if the value doesn't change,
                 * nothing will happen in this function, bad for business.
                 * *******/
                if (PrintGroup != null)
                    _copySettings = PrintGroup.CopySettings;

                SetPropertyValue(ConvertPropertyValue<bool>(value), ref _copySettings);
            }
        }

        [PropertySortOrder(3), SRCategory("Queue.Category.Packages")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        public bool AuthenticateOnJobArrival {
            get {
                // While a popup is required this flag is forced to false on every read, whatever
                // was set.
                if (MustUsePopup)
                    SetPropertyValue(ConvertPropertyValue<bool>(!MustUsePopup), ref _authenticateOnJobArrival);

                return ConvertPropertyValue<bool>(_authenticateOnJobArrival);
            }
            set { SetPropertyValue(ConvertPropertyValue<bool>(value), ref _authenticateOnJobArrival); }
        }

        [PropertySortOrder(4), SRCategory("Queue.Category.Packages")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        public bool RemovePasswordOnJobArrival {
            get {
                // While a popup is required this flag is forced to true on every read, the
                // opposite of AuthenticateOnJobArrival.
                if (MustUsePopup)
                    SetPropertyValue(ConvertPropertyValue<bool>(MustUsePopup), ref _removePasswordOnJobArrival);

                return ConvertPropertyValue<bool>(_removePasswordOnJobArrival);
            }
            set { SetPropertyValue(ConvertPropertyValue<bool>(value), ref _removePasswordOnJobArrival); }
        }

        [PropertySortOrder(5), SRCategory("Queue.Category.Packages")]
        [MergableProperty(false)]
        [DataObjectEntry(Length = 31, AsciiOnly = true)]
        public string WorkstationDisplayName {
            get { return ConvertPropertyValue<string>(_workstationDisplayName); }
            set { SetPropertyValue(ConvertPropertyValue<string>(value), ref _workstationDisplayName); }
        }

        [PropertySortOrder(2), SRCategory("Queue.Category.Packages")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        public bool MustUsePopup {
            get { return ConvertPropertyValue<bool>(_mustUsePopup); }
            set { SetPropertyValue(ConvertPropertyValue<bool>(value), ref _mustUsePopup); }
        }

        [PropertySortOrder(1), SRCategory("Queue.Category.Packages")]
        [DataObjectGridColumn(FormatProvider = typeof(ListBoxItemTypeConverter<QuestionGroup>), HideByDefault = true)]
        [Editor(typeof(NullListBoxEditor<QuestionGroup>), typeof(UITypeEditor)), TypeConverter(typeof(NullListBoxItemTypeConverter<QuestionGroup>))]
        public QuestionGroup QuestionGroup {
            // Plain stored value: Populate keeps only the question group name from the row and
            // does not set this field.
            get { return ConvertPropertyValue<QuestionGroup>(_questionGroup); }
            set { SetPropertyValue(ConvertPropertyValue<QuestionGroup>(value), ref _questionGroup); }
        }

        [PropertySortOrder(7), SRCategory("Queue.Category.Packages")]
        [TypeConverter(typeof(CustomDriverConverter))]
        public SpoolqCustomModule CustomDriver {
            // Changing it triggers OnPropertyChanged, which points the device's driver at this
            // module's driver or at the standard PostScript driver when it is cleared.
            get { return ConvertPropertyValue<SpoolqCustomModule>(_customDriver); }
            set { SetPropertyValue(ConvertPropertyValue<SpoolqCustomModule>(value), ref _customDriver); }
        }
        
        #endregion
        #region Device
        [PropertySortOrder(2), SRCategory("Queue.Category.Device")]
        [Editor(typeof(RunningPrintServerWithUpdateSelectionEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(ListBoxItemTypeConverter<Server>))]
        [DataObjectGridColumn(FormatProvider = typeof(ListBoxItemTypeConverter<Server>))]
        public Server PrintServer {
            get { return ConvertPropertyValue<Server>(_server); }
            set {
                // The value is stored first, so the rename below reads the new server through the
                // other properties.
                SetPropertyValue(ConvertPropertyValue<Server>(value), ref _server);
                if (value != null) {
                    /*
                     * Use this method to rename SPOOLQ and SPOOLQx.
                     */
                    PrinterDevice pd = RelatedPrinters.OfType<PrinterDevice>().FirstOrDefault();
                    Server ps = (value == null && pd != null) ? ConvertPropertyValue<ControlledDevice>(pd).ControllingPrintServer : value;

                    // Inside this branch value is non-null, so ps is the server just chosen.
                    RenameQueueSpoolFileToMatchSelectedServer(ps);

                    // The printer device list is repopulated later on the UI context so device
                    // views pick up the renamed driver file.
                    AdminGlobal.SynchronizationContext.Post(obj => Cache.RepopulateList(typeof(PrinterDevice)), null);
                }
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2226:OperatorOverloadsHaveNamedAlternates")]
        [SRCategory("Queue.Category.Device")]
        [TypeConverter(typeof(PrinterDeviceConverter)), Browsable(false)]
        public PrinterDevice PrintDevice {
            get { return ConvertPropertyValue<PrinterDevice>(_printDevice); }
            set {
                SetPropertyValue(ConvertPropertyValue<PrinterDevice>(value), ref _printDevice);
            }
        }

        [SRCategory("Queue.Category.Device")]
        public string WindowsObjectDescription {
            // Forwards to the attached device; with no device it reads as empty and writes are
            // dropped.
            get { return PrintDevice == null ? "" : PrintDevice.Description; }
            set { if (PrintDevice != null) PrintDevice.Description = value; }
        }
        [SRCategory("Queue.Category.Device")]
        [Editor(typeof(ListBoxEditor<PrinterDrivers.PrinterDriver>), typeof(UITypeEditor))]
        [TypeConverter(typeof(NullableListBoxItemTypeConverter<PrinterDrivers.PrinterDriver>))]
        [DataObjectGridColumn(FormatProvider = typeof(ListBoxItemTypeConverter<PrinterDrivers.PrinterDriver>))]
        public PrinterDriver Driver {
            // The driver belongs to the printer device, not the queue; it is null and unsettable
            // without a device.
            get { return PrintDevice == null ? null : PrintDevice.Driver; }
            set { if(PrintDevice != null) PrintDevice.Driver = value; }
        }

        [SRCategory("Queue.Category.Device")]
        public string PrintProcessor { get { return PrintDevice == null ? "" : PrintDevice.PrintProcessor; } }

        [SRCategory("Queue.Category.General")]
        [Editor(typeof(FilterCheckListItemEditor<Devices.ControlledDevice>), typeof(UITypeEditor))]
        [TypeConverter(typeof(ListBoxItemTypeConverter<ControlledDevice>)), Browsable(false)]
        [FilterListBox(UnChecked = "Queue.RelatedPrinters.CheckedList.Filter.UnChecked", Checked = "Queue.RelatedPrinters.CheckedList.Filter.Checked", DisplayMember = "Name")]
        public List<IListBoxItem> RelatedPrinters { get; set; }

        [Browsable(false)]
        public bool MultiPrintServersSelected { get; set; }


        public virtual void SetupBrowseableProperties() {
            // Name stays browsable for saved queues; for a new queue it is hidden whenever
            // SecureQueue() returns true.
            TypeDescriptor.GetProperties(this)["Name"].SetIsBrowsable(!IsNew || !SecureQueue());
        }
        #endregion
        #endregion

        #region Protected (In addition tot he DataObject Overrides) methods, etc.

        private bool IsPrintServerRunning {
            get {
                // A missing server counts as not running; any non-zero status counts as running.
                return PrintServer == null ? false : PrintServer.Status != 0;
            }
        }

        private void CheckServerStatus() {
            if (!IsPrintServerRunning) {
                // The warning can be turned off by a stored setting, which defaults to showing it.
                if (ElteLix.Shared.Library.ApplicationSettings.GetValue("content.options.warnonnotrunning", true) == true)
                    FacilitatedException.ShowInformation(SRP.Instance.GetString("PrintServerNotRunning.Caption"), SRP.Instance.GetString("PrintServerNotRunning.Text"));
            }
        }

        /// <summary>
        /// To enforce queue's rule to only allow the selection of multiprint servers when there are no related prrinters
        /// This function is necessary to ensure that multiprint servers are appropriately adjusted in order to prevent user
        /// from having a custom driver that doesn't work or a device from being selected when incompatibilities exist.
        /// </summary>
        /// <param name="queue">The queue.</param>
        /// <param name="multiPrintServersSelected">if set to <c>true</c> [multi print servers selected].</param>
        public static void MultiPrintServerSelection(Queue queue, bool multiPrintServersSelected) {
            // A null queue is ignored; otherwise only the flag is stored and nothing else is
            // adjusted here.
            if (queue != null) {
                queue.MultiPrintServersSelected = multiPrintServersSelected;
            }
        }
        #endregion

        #region Data Persistence
        public void Refresh(PSComDBClient dbClient) {
            // Re-reads the row through the base Refresh with Populate as the fill callback, then
            // re-runs trustee maintenance for this id.
            Refresh(dbClient, Populate);
            dbClient.QueueMaintainTrustees(Id);
        }

        public void Update(PSComDBClient dbClient) {
            // Nothing is written unless something has marked the queue dirty.
            if (IsDirty) {
                //this is necessary to ensure the dependent entities get refreshed after the commit
                //this is only used by the custom modules refresh process and is destroyed later for each entity
                SetPropertyValue(CustomDriver != null && CustomDriver.IsDirty, ref customDriverChanged);

                //typical save process
                dbClient.UpdateQueue(Id, Name, PrintServer == null ? (int?)null : PrintServer.Id, JobCostMethod == null ? (int?)null : JobCostMethod.Id,
                    PrintJobs.DataRowUtility.GetValue(DataRow, "hold_period", 0), PrintJobs.DataRowUtility.GetValue(DataRow, "weight", 0),
                    PrintJobs.DataRowUtility.GetValue(DataRow, "printer_type", 0), PrintJobs.DataRowUtility.GetValue(DataRow, "active", true),
                    PrintJobs.DataRowUtility.GetValue(DataRow, "visible", true), null, null, null, null, null);
                // Trustees are maintained after the queue row is written so they match the saved
                // print group.
                dbClient.QueueMaintainTrustees(Id);
            }
        }

/// <summary>
/// Method performs the query needed to refresh all entities referred to by this type
/// </summary>
/// <param name="dbClient">The client.</param>
        public void RefreshRelated(PSComDBClient dbClient) {
            // The related objects are read once into locals so each getter, including the lazy
            // print group lookup, runs only once.
            Server ps = PrintServer;
            PrintGroup pg = PrintGroup;
            QuestionGroup qg = QuestionGroup;
            SpoolqCustomModule module = CustomDriver;

            // Dirty server and question group are saved before the print group is refreshed, and
            // the custom module is saved last.
            if (ps != null && ps.IsDirty) ps.Update(dbClient);
            if (qg != null && qg.IsDirty) qg.Update(dbClient);

            if (pg != null) pg.Refresh(dbClient);

            if(null != module && module.IsDirty) module.Update(dbClient);
        }

        private void CustomDriver_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Lets edits inside the custom module mark the owning queue as unsaved.
            if (e.PropertyName == "IsDirty") {
                IsDirty = true;
            }
        }

        public void Delete(PSComDBClient dbClient) {
            // Delegates to the base delete by id with the caller's client.
            Delete(dbClient, Id);
        }

        public static DataTable Populate(PSComDBClient dbClient) {
            // The GUID filter is active only for the duration of the load, which returns the first
            // table of the result set.
            using (new PSComDBClient.DBGuidFilter(PSComDBClient.DBGuidFilterType.ServerName, PSComDBClient.DBGuidFilterType.PrintGroup,
                PSComDBClient.DBGuidFilterType.QuestionGroup, PSComDBClient.DBGuidFilterType.PrinterDevice)) {

                return dbClient.QueueLoadAll().Tables[0];
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters")]
        private void RenameQueueSpoolFileToMatchSelectedServer(Server ps) {


            // Without a server nothing is renamed; with no driver the name is empty, not null, so
            // the method goes on.
            if (ps != null) {
                var customDriver = CustomDriver;
                var driverFileName = Driver == null ? "" : Driver.DriverFile;

                if (driverFileName == null)
                    return;

                // Default driver file when no custom driver is selected.
                var newName = "SPOOLQ.DLL";

                if(customDriver != null) {
                    // The name is upper-cased first because Replace is case-sensitive; for example
                    // a driver file spoolqex.dll gives SPOOLQEX.DLL and a master spool file name
                    // of SPOOLQEX.SPL.
                    var dn = customDriver.PrinterDriver.DriverFile.ToUpperInvariant();

                    customDriver.MasterSpoolFileName.Value = dn.Replace(".DLL", ".SPL");
                    newName = dn;
                }

                // Without a device driver the custom module's spool name is still updated, but no
                // driver file is written.
                if(Driver != null)
                    Driver.DriverFile = newName;
            }
        }

        #endregion

        #region Custom Create Support
        public Type CreateDataObjectType {
            get { return typeof(Queue); }
        }
        #endregion


        // Finds this queue's row by comparing the row's Name column with Name through
        // object.Equals, so a null or DBNull column never matches a non-null name.
        public Func<DataRow, bool> GetObjectMatchFunction() {
            return dr => {
                return dr != null && Equals(dr["Name"], Name);
            };
        }

        // Restricts list choices to servers that run the print server service, and clears the
        // filter description.
        public Func<object, bool> ListBoxItemPredication(ITypeDescriptorContext context, Type listType, ref string filterDescription) {
            filterDescription = "";
            return source => {
                var server = source as ElteLix.Administrator.ContextViews.Servers.Server;

                return server != null && server.HasService(ElteLix.Administrator.ContextViews.Servers.Server.PrintServerServiceName);
            };
        }

        // Allows an enum item only when the edited instance is a question group with unsaved
        // changes.
        public virtual bool EnumItemPredication(ITypeDescriptorContext context, Type enumType, Enum value) {
            var qg = context.Instance as QuestionGroup;

            return qg != null && qg.IsDirty;
        }
        
        [Browsable(false)]
        public System.Drawing.Image Image {
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
            get { return ElteLix.Shared.Library.IconGalleryAccessor.IconCollection.Images["Queue"]; }
        }

        [Browsable(false)]
        string IDiagramObjectInterface.Name {
            get { return Name; }
        }

        /// <summary>
        /// Handles the draw foreground of queue graphic element
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="diagramElement">The diagram element.</param>
        public void OnDrawForeground(Graphics graphics, DiagramElement diagramElement) {
            // Draws the shared queue image with the name and an empty second line.
            OutputManagementDiagramElement.DrawImageAndText(graphics, diagramElement, this, Name, "");
        }

        /// <summary>
        /// Calculates the size.
        /// </summary>
        /// <param name="diagramElement">The diagram element.</param>
        /// <returns></returns>
        public Size CalculateSize(DiagramElement diagramElement) {
            // The size depends only on the name text.
            return OutputManagementDiagramElement.CalculateSize(Name);
        }

        [Browsable(false)]
        public string ToolTipTitle {
            // Returns the resource key itself; the caller is left to look up the text.
            get { return "Queue.ToolTip.Printer.Title"; }
        }

        [Browsable(false)]
        public string ToolTipDescription {
            get { return "Queue.ToolTip.Printer.Description"; }
        }

        public override object DefaultValue(PropertyDescriptor propertyDescriptor) {
            return base.DefaultValue(propertyDescriptor);
        }

        public override string ToString() {
            return Name;
        }

        public override bool HasErrorCondition() {
            return base.HasErrorCondition();
        }

        // An iterator, so the ids are produced lazily in this order each time it is enumerated.
        public IEnumerable<int> LimitIDs() {
            yield return 120003599;//ADMIN
            yield return 120003592;//UNIPRINT
            yield return 120003593;//UNIPRINT_NET
            yield return 120003598;//JOBIFY
            yield return 120004664;//Export
            yield return 120004738;//UNIPRINTUP
            yield return 120004740;//UNIPRINT
        }

        #region IPropertyGridOnPropertyChanged Members

        /// <summary>
        /// This method removes the selected items from the multiple printer multi printServers selection
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.PropertyValueChangedEventArgs"/> instance containing the event data.</param>
        /// <returns></returns>
        public virtual List<string> PropertyGridOnPropertyChanged(object sender, PropertyValueChangedEventArgs e) {
            // Every branch leaves this null, so callers always receive null.
            List<string> returnedValue = null;

            var gridItem = e.ChangedItem;
            // The switch compares the grid's display label, so the first case depends on the label
            // text Related Printers.
            switch (gridItem.Label) {
                case "Related Printers":
                    //Method was only called when the user changed the item and closed the dialog.
                    var watcher = System.Threading.SynchronizationContext.Current;

                    /*
                     * There is a bug in the grid that does not exit edit mode when the button that displays the dialog is shown.  This uses
                     * the GridView of the framework to cancel the edit mode.
                     */
                    System.Threading.ThreadPool.QueueUserWorkItem(source => {
                        // The two posts run in order on the grid's context: the grid is focused
                        // first, then Escape is sent to it.
                        watcher.Post(o => ((System.Windows.Forms.PropertyGrid)sender).Select(), null);
                            
                        watcher.Post(o => System.Windows.Forms.SendKeys.Send("{Esc}"), null);
                    });
                    break;
                case "PrintDevice":
                case "Driver":
                    // Both labels mark the queue dirty; related printers are marked dirty only
                    // when the server also has unsaved changes.
                    IsDirty = true;
                    if (null != PrintServer && PrintServer.IsDirty) {
                        foreach (var printer in RelatedPrinters.OfType<DataObject>()) {
                            printer.IsDirty = true;
                        }
                        // The dirty server is saved at once with a fresh client instead of waiting
                        // for RefreshRelated.
                        using (var dbClient = new PSComDBClient(PSComDBClient.GetConfiguration())) {
                            PrintServer.Update(dbClient);
                        }
                    }

                    break;
            }

            return returnedValue;
        }

        #endregion
    }
}
