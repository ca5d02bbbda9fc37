/*
 * Reads, saves, deletes and lists custom module records: modules with a name, install order,
 * module flags, x64 and x86 behaviour flags and files, a spool queue id and a module type.
 * CustomModule loads a module from a DataRow, saves it through CCustomModuleUpdate, removes it
 * through CCustomModuleDelete, and lists all modules with one list query. BaseCustomModuleCreate
 * inserts through CCustomModuleInsert and stores the returned resource object id, id and
 * timestamp. CustomModuleCreate adds a create permission demand to that insert.
 * EvritroCustomModule lists only modules without a spool queue, limited to four module types.
 * SpoolqCustomModule lists spool queues instead, finds its own queue lazily in the cache, passes
 * permission checks to that queue, and creates its resource object on first request.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.ContextViews.Helpers;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.ContextViews.Queues;

namespace ElteLix.Administrator.ContextViews.CustomModules
{
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    [ResourceDefinition(ReferenceType = "Context:Custom Modules")]
    public partial class CustomModule : DataObject, IDatabaseRefreshAction, IDatabaseUpdateAction, IDatabaseDeleteAction, ICreateDataObject, IListBoxItem, IFindObjectWithDataRow, IPropertyGridOnPropertyChanged, IRefreshRelated
    {
        /// <summary>
        /// Holds the row's timestamp column as it was loaded in Populate.
        /// </summary>
        private byte[] _timestamp;

        /// <summary>
        /// A module made without a row goes through the same setup as one made from a row.
        /// </summary>
        public CustomModule() : this(null) { }

        public CustomModule(DataRow dataRow)
            : base(dataRow)
        {
            // Runs after the base constructor: Name becomes editable, InstallOrder is limited to 0
            // to 4000 in the property grid, and file pickers start from the workstation program
            // path.
            this.ApplyBulkChanges( obj =>
                {
                    obj.PropertyGridSetReadOnly("Name", false);
                    obj.PropertyGridSetIntRange("InstallOrder", new Int32Range(0, 4000));
                    obj.PropertyFilePath = PropertyFilePath.WorkstationProgramPath;                    
                });
        }

        public override void Populate(DataRow dataRow)
        {
            base.Populate(dataRow);

            this.ApplyBulkChanges(obj =>
            {
                // The hard casts on timestamp, id, name, the three flag columns, spoolq_id and
                // module_type throw on DBNull; install_order and the two file names may be null.
                obj.Timestamp = (byte[])dataRow["timestamp"];
                obj.Id = (int)dataRow["id"];
                obj.Name = (string)dataRow["name"];
                // A null install_order is passed to the setter, which stores the default instead.
                obj.InstallOrder = dataRow["install_order"] as int?;
                obj.ModuleFlags = (CustomModuleFlags)dataRow["module_flags"];
                obj.X64Flags = (CustomModuleBehaviourFlags)dataRow["x64_flags"];
                obj.X64Filename = dataRow["x64_filename"] as string;
                obj.X86Flags = (CustomModuleBehaviourFlags)dataRow["x86_flags"];
                obj.X86Filename = dataRow["x86_filename"] as string;
                obj.SpoolqId = (int)dataRow["spoolq_id"];
                obj.ModuleType = (int)dataRow["module_type"];
            });
        }

        [Browsable(false)]
        public byte[] Timestamp
        {
            get { return _timestamp; }
            set { SetProperty("Timestamp", ref _timestamp, value); }
        }

        private int _id;
        [Browsable(false)]
        public int Id
        {
            get { return _id; }
            set { SetProperty("Id", ref _id, value); }
        }

        private string _name;
        [SRCategory("CustomModule.Category.General")]
        [DataObjectGridColumn]
        [MergableProperty(false)]
        [PropertySortOrder(1)]
        public string Name
        {
            get { return _name; }
            set { SetProperty("Name", ref _name, value); }
        }

        [SRCategory("CustomModule.Category.General")]
        public virtual string ListBoxDisplayName
        {
            // Shows the plain name; SpoolqCustomModule overrides this with a fuller text.
            get { return _name; }
        }

        private int? _installOrder;
        [DefaultValue(CustomModuleContext.InstallOrderDefault)]
        [DataObjectGridColumn]
        [SRCategory("CustomModule.Category.General")]
        [PropertySortOrder(2)]
        public int? InstallOrder
        {
            get { return _installOrder; }
            set
            {
                // Null is replaced by CustomModuleContext.InstallOrderDefault, the same value as
                // the DefaultValue attribute, so after any set the property is not null.
                SetProperty("InstallOrder", ref _installOrder, value ?? CustomModuleContext.InstallOrderDefault);
            }
        }

        private CustomModuleFlags _moduleFlags;
        [SRCategory("CustomModule.Category.General")]
        [Editor(typeof(EnumCheckListBoxEditor<CustomModuleFlags>), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(FlagsEnumConverter))]
        [PropertySortOrder(3)]
        public CustomModuleFlags ModuleFlags
        {
            get { return _moduleFlags; }
            set { SetProperty("ModuleFlags", ref _moduleFlags, value); }
        }

        private CustomModuleBehaviourFlags _x64Flags;
        [SRCategory("CustomModule.Category.X64")]
        [TypeConverter(typeof(FlagsEnumConverter))]
        [Editor(typeof(EnumCheckListBoxEditor<CustomModuleBehaviourFlags>), typeof(System.Drawing.Design.UITypeEditor))]
        public CustomModuleBehaviourFlags X64Flags
        {
            get { return _x64Flags; }
            set { SetProperty("X64Flags", ref _x64Flags, value); }
        }

        private string _x64Filename;
        [SRCategory("CustomModule.Category.X64")]
        [Editor(typeof(CustomModuleFilenameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(ToStringOnlyTypeConverter))]
        public string X64Filename
        {
            get { return _x64Filename; }
            set { SetProperty("X64Filename", ref _x64Filename, value); }
        }

        private CustomModuleBehaviourFlags _x86Flags;
        [TypeConverter(typeof(FlagsEnumConverter))]
        [SRCategory("CustomModule.Category.X86")]
        [Editor(typeof(EnumCheckListBoxEditor<CustomModuleBehaviourFlags>), typeof(System.Drawing.Design.UITypeEditor))]
        public CustomModuleBehaviourFlags X86Flags
        {
            get { return _x86Flags; }
            set { SetProperty("X86Flags", ref _x86Flags, value); }
        }

        private string _x86Filename;
        [SRCategory("CustomModule.Category.X86")]
        [Editor(typeof(CustomModuleFilenameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(ToStringOnlyTypeConverter))]
        public string X86Filename
        {
            get { return _x86Filename; }
            set { SetProperty("X86Filename", ref _x86Filename, value); }
        }

        private int _spoolqId;
        [Browsable(false)]
        public int SpoolqId
        {
            get { return _spoolqId; }
            set { SetProperty("SpoolqId", ref _spoolqId, value); }
        }

        private int _moduleType;
        [Browsable(false)]
        public int ModuleType
        {
            get { return _moduleType; }
            set { SetProperty("ModuleType", ref _moduleType, value); }
        }

        private string _packageFolder;
        [Browsable(false)]
        public string PackageFolder
        {
            get { return _packageFolder; }
            set { SetProperty("PackageFolder", ref _packageFolder, value); }
        }

        public void Refresh(PSComDBClient dbClient)
        {
            // Reloads this object through the generic stored-procedure population, keyed by its
            // resource object id, the CustomModule resource type and its context object.
            PopulateStoredProc.PopulateFromStoredProcedure(this, dbClient,
                ResourceObjectId, (int)ResourceType.CustomModule, ContextObjectId);
        }

        public void Update(PSComDBClient dbClient)
        {
            using (dbClient.DescribeCall("CCustomModuleUpdate"))
            {
                // The twelve parameters are positional and must follow CCustomModuleUpdate's
                // parameter order; the timestamp is not sent.
                dbClient.SetSpParam(0, ResourceObjectId);
                dbClient.SetSpParam(1, (int)ResourceType.CustomModule);
                dbClient.SetSpParam(2, this.Id);
                dbClient.SetSpParam(3, this.Name);
                dbClient.SetSpParam(4, this.PackageFolder);
                dbClient.SetSpParam(5, (int)this.ModuleFlags);
                dbClient.SetSpParam(6, (int)this.X64Flags);
                dbClient.SetSpParam(7, this.X64Filename);
                dbClient.SetSpParam(8, (int)this.X86Flags);
                dbClient.SetSpParam(9, this.X86Filename);
                dbClient.SetSpParam(10, this.SpoolqId);
                dbClient.SetSpParam(11, this.InstallOrder);

                dbClient.ExecuteProc();
            }
        }

        public void RefreshRelated(PSComDBClient dbClient)
        {
            // Reloads the whole module list, and the returned table is not kept.
            CustomModule.Populate(dbClient);
        }

        public void Delete(PSComDBClient dbClient)
        {
            using (dbClient.DescribeCall("CCustomModuleDelete"))
            {
                dbClient.SetSpParam(0, ResourceObjectId);
                dbClient.SetSpParam(1,Id);

                dbClient.ExecuteProc();
            }
        }

        public static System.Data.DataTable Populate(PSComDBClient dbClient)
        {
            // SPOOLQTABLE fields:
            // id, ccontextobjectresource_id, creationdate, lastupdated, lastrefreshed
            // name, datahash, colorprint, duplex, fidelityfactor, pcl, postscript, plaintext
            // monop, convertto, orig_raster_size, orig_raster_angle, flags
            // class, maxcolorjobs, maxcolorsheets, maxcolorcopies, fileextension, spoolq_id

            // CUSTOMMODULETABLE fields:
            // id, ccontextobjectresource_id, creationdate, lastupdated, name, pckaging_folder, module_flags, spoolq_id
            // system_id, module_type, x64_flags, x64_filename, x64_hash, x86_flags, x86_filename, x86_hash, install_order

            string[] spoolqFields = null;

            // The type filter is an array holding the single CustomModule type, with no spool
            // queue fields and no where filter, so every module is listed.
            var rt = new int?[1] { (int)ResourceType.CustomModule };
            return PopulateStoredProc.Populate(dbClient,
                null, FilterTypes.List, 696764899, 0, 0,
                (int)ResourceType.CustomModule, 0, 0, 
                spoolqFields, 
                rt, 
                0, null);
        }

        public Type CreateDataObjectType
        {
            get { return typeof(CustomModuleCreate); }
        }

        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            // A row matches this object when its id column equals Id.
            return dr => (int)dr["id"] == Id;
        }

        public virtual List<string> PropertyGridOnPropertyChanged(object sender, PropertyValueChangedEventArgs e)
        {
            // Reports no other property to refresh after any change; subclasses can override this.
            return new List<string>();
        }
    }

    [AdministratorHelpTopic(63010)]
    [SRDisplayName("CustomModule.Insert.DisplayName")]
    public partial class BaseCustomModuleCreate : CustomModule, IDatabaseCreateAction
    {
        public BaseCustomModuleCreate() : base(null) { }
        public BaseCustomModuleCreate(DataRow dataRow) : base(dataRow) { }

        public void Create(PSComDBClient dbClient)
        {
            // Slots 0 to 9 carry the spool-queue style fields, 10 the parent of the resource
            // object and 11 to 20 the module's own values. After the call, slot 21 goes into the
            // resource object's metadata, while 22 and 23 go into this object's metadata.
            using (dbClient.DescribeCall("CCustomModuleInsert"))
            {
                dbClient.SetSpParam(0, this.Class);
                dbClient.SetSpParam(1, this.Duplex);
                dbClient.SetSpParam(2, this.FidelityFactor);
                dbClient.SetSpParam(3, this.GrayScale);
                dbClient.SetSpParam(4, this.Image);
                dbClient.SetSpParam(5, this.ImageCompression);
                dbClient.SetSpParam(6, this.ImageResolution);
                dbClient.SetSpParam(7, this.PDFJob);
                dbClient.SetSpParam(8, this.ProcessingZones);
                dbClient.SetSpParam(9, this.Text);
                dbClient.SetSpParam(10, this.ResourceObject.ParentId);
                dbClient.SetSpParam(11, this.Name);
                dbClient.SetSpParam(12, this.Logo);
                dbClient.SetSpParam(13, this.PackageFolder);
                dbClient.SetSpParam(14, (int)this.ModuleFlags);
                dbClient.SetSpParam(15, (int)this.X64Flags);
                dbClient.SetSpParam(16, this.X64Filename);
                dbClient.SetSpParam(17, (int)this.X86Flags);
                dbClient.SetSpParam(18, this.X86Filename);
                dbClient.SetSpParam(19, this.SpoolqId);
                dbClient.SetSpParam(20, this.InstallOrder);

                dbClient.ExecuteProc();
                dbClient.GetSpParam<int?>(21, ResourceObject.Metadata, "ID_ResourceObject");
                dbClient.GetSpParam<int?>(22, Metadata, Const.mdIdKey);
                dbClient.GetSpParam<int?>(23, Metadata, Const.mdTimestampKey);
                // If the procedure returns no id, or a value that is not an int, Id becomes 0.
                this.Id = Metadata[Const.mdIdKey] as int? ?? 0;
            }
        }

        public override string SRRootName
        {
            // This root has no space in its name, while CustomModuleCreate overrides it with
            // 'Context:Custom Modules'.
            get { return "Context:CustomModules"; }
        }
    }

    /// <summary>
    /// Adds a create permission demand on the Custom Modules reference type to the shared insert
    /// logic.
    /// </summary>
    [AdministratorHelpTopic(63010)]
    [SRDisplayName("CustomModule.Insert.DisplayName")]
    [CreateResourcePermission(System.Security.Permissions.SecurityAction.Demand, ReferenceType = "Context:Custom Modules")]
    public class CustomModuleCreate : BaseCustomModuleCreate, IDatabaseCreateAction
    {
        public CustomModuleCreate() : base(null) { }
        public CustomModuleCreate(DataRow dataRow) : base(dataRow) { }

        public override string SRRootName
        {
            get { return "Context:Custom Modules"; }
        }
    }


    /// <summary>
    /// Represents a predefined Custom Module such as Clean Up Temp Files or Data Usage, but NOT a custom module attached
    /// to a Spool Queue, as these are required to have reference resource object id set to 1.
    /// </summary>
    public class EvritroCustomModule : CustomModule
    {
        public EvritroCustomModule() : this(null) { }
        public EvritroCustomModule(DataRow dataRow)
            : base(dataRow)
        {
            // The depth is fixed at 0 and Name is kept editable for predefined modules.
            this.ResourceDepth = 0;
            this.PropertyGridSetReadOnly("Name", false);
        }

        /// <summary>
        /// Select custom modules which do not have a corresponding SPOOLQ table ID
        /// </summary>
        /// <param name="dbClient"></param>
        /// <returns></returns>
        public static System.Data.DataTable Populate(PSComDBClient dbClient)
        {
            // SPOOLQTABLE fields:
            // id, ccontextobjectresource_id, creationdate, lastupdated, lastrefreshed
            // name, datahash, colorprint, duplex, fidelityfactor, pcl, postscript, plaintext
            // monop, convertto, orig_raster_size, orig_raster_angle, flags
            // class, maxcolorjobs, maxcolorsheets, maxcolorcopies, fileextension, spoolq_id

            // CUSTOMMODULETABLE fields:
            // id, ccontextobjectresource_id, creationdate, lastupdated, name, pckaging_folder, module_flags, spoolq_id
            // system_id, module_type, x64_flags, x64_filename, x64_hash, x86_flags, x86_filename, x86_hash, install_order

            string[] spoolqFields = null;

            var rt = new int?[1] { (int)ResourceType.CustomModule };
            // The where filter keeps modules whose spoolq_id is 0 or null and whose module_type is
            // 31, 32, 10 or 11.
            return PopulateStoredProc.Populate(dbClient,
                null, FilterTypes.List, 696764899, 0, 0,
                (int)ResourceType.CustomModule, 0, 0,
                spoolqFields,
                rt,
                -1, "(t.spoolq_id = 0 or t.spoolq_id is null) and (t.module_type = 31 or t.module_type = 32 or t.module_type = 10 or t.module_type = 11)");
        }
    }


    public class SpoolqCustomModule : BaseCustomModuleCreate
    {
        /// <summary>
        /// Stays null until SpoolQueue first finds a matching queue.
        /// </summary>
        private Queue spoolQueue;

        public SpoolqCustomModule() : this(null) { }
        public SpoolqCustomModule(DataRow dataRow)
            : base(dataRow)
        {
            // Name and Class are editable here, and file pickers start from the spool queue path
            // instead of the workstation path.
            this.ApplyBulkChanges(obj =>
                {
                    obj.PropertyGridSetReadOnly("Name", false);
                    obj.PropertyGridSetReadOnly("Class", false);
                    obj.PropertyFilePath = PropertyFilePath.SpoolqDendPath;
                });
        }

        /// <summary>
        /// Select custom modules which do are spoolqs
        /// </summary>
        /// <param name="dbClient"></param>
        /// <returns></returns>
        public static System.Data.DataTable Populate(PSComDBClient dbClient)
        {
            var table = Spoolq.Populate(dbClient);
            // AcceptChanges marks every returned row as unchanged, so freshly loaded rows are not
            // treated as edits.
            table.AcceptChanges();

            return table;
        }

        public override string SRRootName
        {
            get { return "Context:CustomModules"; }
        }

        public override ResourceObject GetResourceObject()
        {
            int? parentId;
            // An existing resource object is returned only when its parent id is above 1; for
            // example, parent 5 is returned as is, while parent 1 or no resource object triggers
            // an insert.
            if (this.ResourceObject != null && this.ResourceObject.ParentId > 1)
                return this.ResourceObject;

            using (var dbClient = new PSComDBClient("DBgeneral"))
            {
                using (dbClient.DescribeCall("CCustomModuleInsert"))
                {
                    dbClient.SetSpParam(0, this.Class);
                    dbClient.SetSpParam(1, this.Duplex);
                    dbClient.SetSpParam(2, this.FidelityFactor);
                    dbClient.SetSpParam(3, this.GrayScale);
                    dbClient.SetSpParam(4, this.Image);
                    dbClient.SetSpParam(5, this.ImageCompression);
                    dbClient.SetSpParam(6, this.ImageResolution);
                    dbClient.SetSpParam(7, this.PDFJob);
                    dbClient.SetSpParam(8, this.ProcessingZones);
                    dbClient.SetSpParam(9, this.Text);
                    // Unlike Create, the parent is fixed at 1, the logo is '<Deprecated>', and the
                    // flags, file names and install order are sent as zero or empty; only the
                    // spool-queue fields, name, package folder and spool queue id come from this
                    // object.
                    dbClient.SetSpParam(10, 1);
                    dbClient.SetSpParam(11, this.Name);
                    dbClient.SetSpParam(12, "<Deprecated>");
                    dbClient.SetSpParam(13, this.PackageFolder);
                    dbClient.SetSpParam(14, 0);
                    dbClient.SetSpParam(15, 0);
                    dbClient.SetSpParam(16, "");
                    dbClient.SetSpParam(17, 0);
                    dbClient.SetSpParam(18, "");
                    dbClient.SetSpParam(19, this.SpoolqId);
                    dbClient.SetSpParam(20, 0);

                    dbClient.ExecuteProc();

                    // Slot 21 yields the parent id for the new resource object, rather than going
                    // into metadata as it does in Create.
                    dbClient.GetSpParam<int?>(21, out parentId);
                    dbClient.GetSpParam<int?>(22, Metadata, Const.mdIdKey);
                    dbClient.GetSpParam<int?>(23, Metadata, Const.mdTimestampKey);
                }

                this.ApplyBulkChanges(obj =>
                {
                    // The new resource object is built from the returned parent id, this object's
                    // current Id and Timestamp, and a reference type that depends on ModuleType;
                    // its Item is then linked back to this module.
                    obj.ResourceObject = ResourceObject.Create(dbClient, parentId.Value,
                        this.Id, Const.mdIdKey,
                        this.Timestamp, Const.mdTimestampKey,
                        Resources.QueueReferenceType(this.ModuleType));

                    obj.ResourceObjectId = this.ResourceObject.ReferenceId;
                    if (this.ResourceObject != null)
                        this.ResourceObject.Item = this;
                });
            }
            return ResourceObject;
        }

        public override bool HasPermission(string privilege)
        {
            // Without a matching spool queue every privilege is refused; otherwise the queue
            // decides.
            return this.SpoolQueue != null && this.SpoolQueue.HasPermission(privilege);
        }

        /// <summary>The printer driver whose file is the module's (x86, else x64) file.</summary>
        [BrowsableAttribute(false)]
        public PrinterDrivers.PrinterDriver PrinterDriver
        {
            get
            {
                // The ?? only falls back to the x64 file when the x86 file is null, not when it is
                // empty; the names are compared ignoring case, and the result is null when no
                // cached driver matches.
                return BindingListCache.Cache.Populate<PrinterDrivers.PrinterDriver>(false).FirstOrDefault(d =>
                    string.Equals(d.DriverFile, X86Filename ?? X64Filename, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>The module's master spool file name: its custom property of that name (added when missing).</summary>
        [BrowsableAttribute(false)]
        public DataObjectCustomProperty MasterSpoolFileName
        {
            get
            {
                if (CustomProperties.Find("MasterSpoolFileName", true) == null)
                    CustomProperties.Add(new DataObjectCustomProperty("MasterSpoolFileName"));
                return CustomProperties.Find("MasterSpoolFileName", true);
            }
        }

        [BrowsableAttribute(false)]
        public Queue SpoolQueue
        {
            // The first read searches the cached queues by SpoolqId; a null result is not cached,
            // so later reads search again.
            get { return this.spoolQueue ?? (this.spoolQueue = BindingListCache.Cache.Populate<Queue>(false).FirstOrDefault(q => q.Id == this.SpoolqId)); }
        }

        [SRCategory("CustomModule.Category.General")]
        public override string ListBoxDisplayName
        {
            get
            {
                // Module type 12 shows only its display name. Other types show name, flags and
                // both executables, or 'N/A' for the executables when the queue exposes no
                // property of this type.
                if (this.ModuleType != 12)
                {
                    var SpoolqExecutables = this.SpoolQueue.GetProperties().Cast<PropertyDescriptor>().Where(p => p.PropertyType == typeof(SpoolqCustomModule));
                    string x86Exe, x64Exe;

                    if (SpoolqExecutables.Any())
                    {
                        x86Exe = this.X86Filename;
                        x64Exe = this.X64Filename;
                    }
                    else
                    {
                        x86Exe = "N/A";
                        x64Exe = "N/A";
                    }

                    return string.Format("Name: {0}. Flags = {1}. Executables: {2}/{3}",
                            this.DisplayName, this.DisplayFlags, x86Exe, x64Exe);
                }

                return this.DisplayName;
            }
        }
    }
}
