/*
 * Models one print or copy device in the administrator console, shown and edited in a property
 * grid and stored in the ControlledDevice table and several join tables. The device's kind comes
 * from its PrinterType's Id, and the kind together with the licensed edition decides which
 * properties the grid shows and what the device can print or copy. Refresh reads the associated
 * rows and keeps what it read in the private DB snapshots. Update compares the current values with
 * those snapshots, so Refresh is expected to run before Update. Turning on a Copy or Print
 * function can change the kind, and the property grid then has to redraw the affected category.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using DevExpress.XtraTreeList.Nodes;

using ElteLix.Administrator.ContextViews.Helpers;
using ElteLix.Administrator.ContextViews.JobCostMethods;
using ElteLix.Administrator.ContextViews.OutputManagementOverview;
using ElteLix.Administrator.ContextViews.EvritroStations;
using ElteLix.Administrator.ContextViews.PrinterTypes;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using static ElteLix.Administrator.ContextViews.UITypeEditors.PluginEditorControl;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;

using ElteLix.Shared.Library;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Devices
{
  [ResourceDefinition(ReferenceType = "Context:Devices")]
  [RefreshDataObjectPolicy(typeof(PrinterType), DisableCascadeRefresh = true)]
  public partial class ControlledDevice : DataObject, IDatabaseRefreshAction, IDatabaseUpdateAction,
    IDatabaseDeleteAction, ICreateDataObject, IListBoxItem, IPluginEditor, IDiagramObjectInterface,
    IPropertyGridOnPropertyChanged, IFindObjectWithDataRow, IListBoxItemPredication, ILicensable, IEnumItemPredication, IRefreshRelated 
  {
    /// <summary>
    /// The standard raw-printing port. TCPPort declares it as its default, so a new device starts
    /// at 9100.
    /// </summary>
    public const int RAW_PORT = 9100;
    /// <summary>
    /// The standard LPD port.
    /// </summary>
    public const int LPR_PORT = 515;

    #region Constructors

    /// <summary>
    /// Chains to the DataRow constructor with null, so the grid ranges and visibility are set up as
    /// for a loaded device. The three fields are set afterwards to DBNull.Value, so they start as
    /// database nulls rather than CLR nulls.
    /// </summary>
    public ControlledDevice()
      : this((DataRow)null)
    {
      Master_MD = DBNull.Value;
      Support_MD = DBNull.Value;
      MFD_MD = DBNull.Value;
    }

    /// <summary>
    /// Each Find call picks a grid property by category and name. SetIntRange bounds what the
    /// editor accepts: Weight 0–9, which matches its one-digit key pattern, HoldPeriod 0–9999, and
    /// SNMPPort 1–65535. The Plus-only properties are hidden when that licence feature is missing.
    /// </summary>
    public ControlledDevice(DataRow dataRow)
      : base(dataRow)
    {
      Categorise("Category.General").Find("Active")
        .SetBrowseable(Local.Configuration.IsPlus);

      Categorise("Category.General").Find("Permission")
        .SetIntRange(1, 15);

      Categorise("Category.Printer").Find("PrinterType")
        .SetBrowseable(Local.Configuration.IsPlus);

      Categorise("Category.General").Find("DeviceFunctions")
        .SetBrowseable(Local.Configuration.IsPlus);

      Categorise("Category.General").Find("ManagedDeviceFunctions")
        .SetBrowseable(Local.Configuration.IsPlus);

      Categorise("Category.General").Find("ResourceUsage")
        .SetBrowseable(Local.Configuration.IsPlus);

      Categorise("Category.Printer").Find("Weight")
        .SetIntRange(0, 9);

      Categorise("Category.NetworkInformation").Find("SNMPPort")
        .SetIntRange(1, UInt16.MaxValue);

      Categorise("Category.Printer").Find("HoldPeriod")
        .SetIntRange(0, 9999);
    }

    #endregion Constructors

    public override void Populate(DataRow dataRow)
    {
      // The base fills the declared properties from the row first. The steps below then add the
      // values it does not set and repair the lists.
      base.Populate(dataRow);

      if (dataRow != null)
      {
        // Id is read only when the column exists and holds a value; otherwise the current Id is
        // kept.
        if (dataRow.Table.Columns.Contains("Id") && !dataRow.IsNull("Id"))
        {
          Id = Convert.ToInt32(dataRow["Id"]);
        }
        // Both dates are read together, and only when both columns exist. GetObjectMatchFunction
        // matches rows on this pair.
        if (dataRow.Table.Columns.Contains("DateCreated") && dataRow.Table.Columns.Contains("DateModified"))
        {
          DateCreated = Convert.ToDateTime(dataRow["DateCreated"]);
          DateModified = Convert.ToDateTime(dataRow["DateModified"]);
        }
        // Stores the loaded functions as the baseline that OnPropertyChanged compares against.
        // Without it, the first edit would be compared with the default.
        MigrationDeviceFunctions = ManagedDeviceFunctions;
      }

      if (!PrintGroups.IsNullOrEmpty())
      {
        // Points each loaded print group back at this device. The cast requires every item to be
        // an XtraListBoxItem.
        PrintGroups.OfType<IListBoxItem>().ForEach(item => ((XtraListBoxItem)item).Device = this);
      }

      if (!ReleaseStations.IsNullOrEmpty())
      {
        ReleaseStations.OfType<IListBoxItem>().ForEach(item => ((XtraListBoxItem)item).Device = this);
      }

      // Null lists are replaced with empty ones, so Refresh, Update and the computed properties
      // can add to them and enumerate them without null checks.
      if (PrintGroups == null)
      {
        PrintGroups = new List<IListBoxItem>();
      }

      if (ReleaseStations == null)
      {
        ReleaseStations = new List<IListBoxItem>();
      }

      if (JobAttributes == null)
      {
        JobAttributes = new List<IListBoxItem>();
      }
    }

    #region Database actions

    /// <summary>
    /// Works against MigrationDeviceFunctions, the value the functions had at load or at the last
    /// handled change. Only a newly gained flag triggers anything. For example, a baseline of Print
    /// and a new value of Print|Copy gains Copy, so AddCopierFunction may switch the kind to a
    /// copier kind.
    /// </summary>
    public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "ManagedDeviceFunctions")
      {
        var oldManagedDeviceFunctionType = MigrationDeviceFunctions;

        if (ManagedDeviceFunctions != oldManagedDeviceFunctionType)
        {
          if (ManagedDeviceFunctions.HasFlag(ManagedDeviceFunctionType.Copy) &&
            oldManagedDeviceFunctionType.HasNoFlags(ManagedDeviceFunctionType.Copy))
          {
            AddCopierFunction(this);
          }

          if (ManagedDeviceFunctions.HasFlag(ManagedDeviceFunctionType.Print) &&
            oldManagedDeviceFunctionType.HasNoFlags(ManagedDeviceFunctionType.Print))
          {
            AddPrinterFunction(this);
          }

          // Moves the baseline forward so the same change is not handled twice. A removed flag
          // only reaches this line.
          MigrationDeviceFunctions = ManagedDeviceFunctions;
        }
      }
    }
    #endregion

    [Browsable(false)]
    public byte[] Timestamp { get; set; }

    /// <summary>
    /// Together with Id and DateModified, this identifies the device's row in
    /// GetObjectMatchFunction.
    /// </summary>
    [Browsable(false)]
    public DateTime DateCreated { get; set; }

    [Browsable(false)]
    public DateTime DateModified { get; set; }

    [Browsable(false)]
    public object Master_MD { get; set; }

    [Browsable(false)]
    public object Support_MD { get; set; }

    [Browsable(false)]
    public object MFD_MD { get; set; }

    /// <summary>The id of the plug-in the device runs, as the server stored it.</summary>
    [Browsable(false)]
    public int PluginId { get; private set; }

    [Browsable(false)]
    public int ScriptId { get; set; }

    [Browsable(false)]
    public string ScriptName { get; set; }

    /// <summary>
    /// The only writer of PluginId's private setter. Refresh and Update call it after they resolve
    /// the plug-in.
    /// </summary>
    private void SetPluginID(int pluginId)
    {
      PluginId = pluginId;
    }

    [Browsable(false)]
    public int Id { get; set; }

    [DataObjectEntry(Length = 32)]
    [MergableProperty(false)]
    [PropertySortOrder(1)]
    [SRCategory("ControlledDevice.Category.General")]
    [DataObjectGridColumn]
    public string Name { get; set; }

    [SRCategory("ControlledDevice.Category.General")]
    [PropertySortOrder(2)]
    [DataObjectGridColumn]
    [DataObjectEntry(Length = 255)]
    public string Description { get; set; }

    [SRCategory("ControlledDevice.Category.Printer")]
    public string ListBoxDisplayName
    {
      get
      {
        // List boxes show the device by its Name.
        return Name;
      }
    }

    [Browsable(false)]
    public PluginTypes PluginType { get { return PluginTypes.MFD; } }

    [PropertySortOrder(3)]
    [SRCategory("ControlledDevice.Category.Printer")]
    [TypeConverter(typeof(NullableListBoxItemTypeConverter<PrinterType>))]
    [DataObjectGridColumn(HideByDefault = true, FormatProvider = typeof(NullableListBoxItemTypeConverter<PrinterType>))]
    [Editor(typeof(ListBoxEditor<PrinterType>), typeof(UITypeEditor))]
    public PrinterType PrinterType { get; set; }

    /// <summary>The kinds of device, ordered and one bit each, as the PrinterTypes rows number them (Id).</summary>
    [Flags]
    public enum PrinterKind { FOLLOWME_SERVER = 1, BUREAU_SERVER = 2, PRINTER_STANDARD = 4, PRINTER_HIGH_VOLUME = 8, PRINTER_PERSONAL = 16, COPIER_CENTRALISED = 32, MFD = 64, UNMANAGED_COPIER_STANDARD = 128 }

    /// <summary>
    /// Reads PrinterType.Id as a PrinterKind. With no type set it reads 0, which is below every
    /// named kind: IsPrinter is then false, and CanPrint, outside MPA, is true. The setter looks up
    /// the cached PrinterType with the matching Id; if none has it, PrinterType becomes null. Later
    /// checks compare kinds as ordered numbers, not as flags.
    /// </summary>
    private PrinterKind Kind
    {
      get { return PrinterType == null ? 0 : (PrinterKind)PrinterType.Id; }
      set { PrinterType = BindingListCache.Cache.Populate<PrinterType>().FirstOrDefault(t => t.Id == (int)value); }
    }

    [Browsable(false)]
    protected ManagedDeviceFunctionType MigrationDeviceFunctions { get; set; }

    [Browsable(false)]
    public bool InputPoolEnabled { get; set; }

    [Browsable(false)]
    public bool OutputPoolEnabled { get; set; }

    [Browsable(false)]
    public bool EnablePrintQualityChecking { get; set; }

    [Browsable(false)]
    public bool SystemDuplex { get; set; }

    [DataObjectGridColumn(FormatProvider = typeof(EnumValueFormatter), Alignment = DataObjectGridColumnAlignment.Near)]
    [TypeConverter(typeof(FlagsEnumConverter))]
    [Editor(typeof(EnumCheckListBoxEditor<ManagedDeviceFunctionType>), typeof(UITypeEditor))]
    [MergableProperty(false)]
    [DefaultValue(ManagedDeviceFunctionType.Printer)]
    [SRCategory("ControlledDevice.Category.General")]
    public ManagedDeviceFunctionType ManagedDeviceFunctions { get; set; }

    [TypeConverter(typeof(FlagsEnumConverter))]
    [Editor(typeof(EnumCheckListBoxEditor<DeviceFunctionType>), typeof(UITypeEditor))]
    [MergableProperty(false)]
    [SRCategory("ControlledDevice.Category.General")]
    public DeviceFunctionType DeviceFunctions { get; set; }

    [DataObjectGridColumn(FormatProvider = typeof(YesNoTypeConverter))]
    [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
    [TypeConverter(typeof(YesNoTypeConverter))]
    [SRCategory("ControlledDevice.Category.General")]
    [DefaultValue(true)]
    public bool Active { get; set; }

    [DataObjectGridColumn(HideByDefault = true)]
    [DataObjectEntry(4, KeySetPattern = @"^\d$")]
    [DefaultValue(1)]
    [PropertySortOrder(7)]
    [SRCategory("ControlledDevice.Category.Printer")]
    public int Weight { get; set; }

    [DataObjectGridColumn]
    [DataObjectEntry(Length = 255)]
    [PropertySortOrder(1)]
    [SRCategory("ControlledDevice.Category.NetworkInformation")]
    [MergableProperty(false)]
    public string NetworkAddress { get; set; }

    [DataObjectGridColumn(HideByDefault = false, FormatProvider = typeof(EnumValueFormatter), Alignment = DataObjectGridColumnAlignment.Near)]
    [PropertySortOrder(2)]
    [SRCategory("ControlledDevice.Category.NetworkInformation")]
    [Editor(typeof(EnumListBoxEditor<PrinterProtocol>), typeof(UITypeEditor))]
    [TypeConverter(typeof(EnumDescriptionConverter))]
    [DefaultValue(PrinterProtocol.RAW)]
    [Browsable(true)]
    public PrinterProtocol Protocol { get; set; }

    [DataObjectGridColumn(HideByDefault = true)]
    [DefaultValue(RAW_PORT)]
    [PropertySortOrder(3)]
    [SRCategory("ControlledDevice.Category.NetworkInformation")]
    [Browsable(true)]
    public int TCPPort { get; set; }

    [DataObjectEntry(Length = 50)]
    [PropertySortOrder(4)]
    [SRCategory("ControlledDevice.Category.NetworkInformation")]
    public string LPRQueue { get; set; }

    [DataObjectGridColumn]
    [DataObjectEntry(Length = 100)]
    [MergableProperty(false)]
    [PropertySortOrder(9)]
    [SRCategory("ControlledDevice.Category.Printer")]
    public string Make { get; set; }

    [DataObjectGridColumn]
    [DataObjectEntry(Length = 100)]
    [MergableProperty(false)]
    [PropertySortOrder(10)]
    [SRCategory("ControlledDevice.Category.Printer")]
    public string Model { get; set; }

    [TypeConverter(typeof(EnumDescriptionConverter))]
    [Editor(typeof(EnumListBoxEditor<DiscoverMakeAndModelType>), typeof(UITypeEditor))]
    [PropertySortOrder(8)]
    [SRCategory("ControlledDevice.Category.Printer")]
    [DefaultValue(DiscoverMakeAndModelType.Automatic)]
    public DiscoverMakeAndModelType DiscoverMakeAndModel { get; set; }

    [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
    [TypeConverter(typeof(YesNoTypeConverter))]
    [SRCategory("ControlledDevice.Category.Printer")]
    [PropertySortOrder(12)]
    [DefaultValue(true)]
    public bool SNMPStateCheck { get; set; }

    [DataObjectEntry(Length = 64)]
    [SRCategory("ControlledDevice.Category.NetworkInformation")]
    [DefaultValue("public")]
    [PropertySortOrder(10)]
    public string SNMPCommunity { get; set; }

    /// <summary>
    /// Nullable, so an unset port formats as empty text in SNMPConnectionString. 161 is the
    /// standard SNMP port.
    /// </summary>
    [PropertySortOrder(11)]
    [SRCategory("ControlledDevice.Category.NetworkInformation")]
    [DefaultValue(161)]
    public int? SNMPPort { get; set; }

    /// <summary>
    /// Filled by Refresh from the '|'-separated ids it reads, and written back by Update as one
    /// join row per attribute.
    /// </summary>
    [Editor(typeof(CheckListBoxEditor<JobAttribute>), typeof(UITypeEditor))]
    [TypeConverter(typeof(ListBoxItemTypeConverter<JobAttribute>))]
    [PropertySortOrder(2)]
    [SRCategory("ControlledDevice.Category.Printer")]
    public List<IListBoxItem> JobAttributes { get; set; }

    [DataObjectGridColumn(HideByDefault = true)]
    [DataObjectEntry(Length = 4)]
    [DefaultValue(0)]
    [PropertySortOrder(1)]
    [SRCategory("ControlledDevice.Category.Printer")]
    public int HoldPeriod { get; set; }

    [Editor(typeof(FilterCheckListItemEditor<PrintGroup>), typeof(UITypeEditor))]
    [TypeConverter(typeof(ListBoxItemTypeConverter<PrintGroup>))]
    [ElteLix.Administrator.ContextViews.UITypeEditors.FilterListBoxAttribute(
      UnChecked = "ControlledDevice.PrintGroups.CheckedList.Filter.UnChecked",
      Checked = "ControlledDevice.PrintGroups.CheckedList.Filter.Checked", DisplayMember = "Name")]
    [PropertySortOrder(4)]
    [SRCategory("ControlledDevice.Category.Printer")]
    public List<IListBoxItem> PrintGroups { get; set; }

    /// <summary>
    /// Set only by RefreshRelated, from a fresh database copy of the device.
    /// </summary>
    private List<IListBoxItem> PreviousPrintGroups { get; set; }

    [Editor(typeof(FilterCheckListItemEditor<ReleaseStation>), typeof(UITypeEditor))]
    [TypeConverter(typeof(ListBoxItemTypeConverter<ReleaseStation>))]
    [ElteLix.Administrator.ContextViews.UITypeEditors.FilterListBoxAttribute(
      UnChecked = "ControlledDevice.ReleaseStations.CheckedList.Filter.UnChecked",
      Checked = "ControlledDevice.ReleaseStations.CheckedList.Filter.Checked")]
    [PropertySortOrder(5)]
    [SRCategory("ControlledDevice.Category.Printer")]
    public List<IListBoxItem> ReleaseStations { get; set; } = new List<IListBoxItem>();

    /// <summary>
    /// Set only by RefreshRelated, from a fresh database copy of the device.
    /// </summary>
    private List<IListBoxItem> PreviousReleaseStations { get; set; }

    [PropertySortOrder(6)]
    [SRCategory("ControlledDevice.Category.Printer")]
    public string Servers
    {
      get
      {
        // Stations that are not ReleaseStation objects, or that have no print server, are skipped.
        // Repeated server objects are removed, and the names are sorted and joined. For example,
        // stations on servers B, A and B give "A, B".
        return ReleaseStations
          .Where(
            item => item is ReleaseStation && ((ReleaseStation)item).PrintServer != null)
          .Select(item => ((ReleaseStation)item).PrintServer)
          .Distinct()
          .OrderBy(server => server.Name)
          .Select(server => server.Name)
          .Concatenate(", ");
      }
    }

    [Browsable(false)]
    [DataObjectGridColumn(HideByDefault = true, ExcludedIfNotBrowsable = false)]
    public string ServersDisplayValue
    {
      get
      {
        // Same as Servers, except it drops any server that appears in some print group's
        // RestrictedServers. With stations on A and B and a group restricted to B, the result is
        // "A". PrintGroups must not be null, which Populate ensures.
        return ReleaseStations
          .Where(
            item => item is ReleaseStation && ((ReleaseStation)item).PrintServer != null)
          .Select(item => ((ReleaseStation)item).PrintServer)
          .Where(server => !PrintGroups
                .OfType<PrintGroup>()
                .Where(pg => pg.RestrictedServers != null)
                .SelectMany(pg => pg.RestrictedServers)
                .Contains(server))
          .Distinct()
          .OrderBy(server => server.Name)
          .Select(server => server.Name)
          .Concatenate(", ");
      }
    }

    [Editor(typeof(NullFilterListBoxEditor<EDIEvritroStation>), typeof(UITypeEditor))]
    [TypeConverter(typeof(NullListBoxItemTypeConverter<EDIEvritroStation>))]
    [ElteLix.Administrator.ContextViews.UITypeEditors.ListBox("Name")]
    [PropertySortOrder(2)]
    [MergableProperty(false)]
    [SRCategory("ControlledDevice.Category.Copier")]
    public EDIEvritroStation CopyStation { get; set; }

    /// <summary>
    /// The copy station as last reloaded by RefreshCopyStation or RefreshRelated.
    /// </summary>
    protected EDIEvritroStation PreviousCopyStation { get; set; }

    [Editor(typeof(CopyLineEditor), typeof(UITypeEditor))]
    [PropertySortOrder(2)]
    [SRCategory("ControlledDevice.Category.Copier")]
    public CopyLineConfiguration CopyLines { get; set; }

    [Editor(typeof(ListBoxEditor<JobCostMethod>), typeof(UITypeEditor))]
    [TypeConverter(typeof(ListBoxItemTypeConverter<JobCostMethod>))]
    [DataObjectGridColumn(HideByDefault = true,
      FormatProvider = typeof(ListBoxItemTypeConverter<JobCostMethod>))]
    [PropertySortOrder(1)]
    [SRCategory("ControlledDevice.Category.Copier")]
    public JobCostMethod JobCostMethod { get; set; }

    [Browsable(false)]
    public DataTable PluginDataTable
    {
      get
      {
        // Built once per device and then kept, through LocalCache, with one Id and Name row for
        // each entry in Local.Plugins. Later changes to that list do not reach a device whose
        // table already exists. Refresh and Update use the table to turn the Plugin name into an
        // id.
        return
          this.Local.LocalCache<DataTable>
            (this,
              (device) =>
              {
                var result = new DataTable
                  { Columns = { new DataColumn("Id", typeof(int)), new DataColumn("Name", typeof(string)) } };

                foreach (IListBoxItem plugin in Local.Plugins)
                {
                  result.Rows.Add(new object[] { plugin.Id, plugin.Name });
                }

                return result;
              });
      }
    }

    [Editor(typeof(MFDPluginEditor), typeof(UITypeEditor))]
    [SRCategory("ControlledDevice.Category.MFD")]
    [MergableProperty(false)]
    [PropertySortOrder(5)]
    public string Plugin { get; set; }

    [Editor(typeof(GroupAccessTimePermissions.GroupAccessTimePermissionsEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(GroupAccessTimePermissionsTypeConverter))]
    [SRCategory("ControlledDevice.Category.General")]
    public GroupAccessTimePermissions Permission { get; set; }

    [Editor(typeof(ResourceUsageEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(ReadOnlyStringConverter))]
    [MergableProperty(false)]
    [SRCategory("ControlledDevice.Category.General")]
    public string ResourceUsage
    {
      get
      {
        // Returns a fixed resource key rather than data. The ResourceUsageEditor does the work,
        // and ReadOnlyStringConverter keeps the text from being edited.
        return "ControlledDevice.ResourceUsage.Button";
      }
    }

    #region Type Properties

    /// <summary>
    /// Returns whether the device type is a printer.
    /// </summary>
    [Browsable(false)]
    public bool IsPrinter
    {
      get
      {
        // An ordered range test: kinds 4 through 16, that is PRINTER_STANDARD, PRINTER_HIGH_VOLUME
        // and PRINTER_PERSONAL.
        return (Kind >= PrinterKind.PRINTER_STANDARD && Kind <= PrinterKind.PRINTER_PERSONAL);
      }
    }

    /// <summary>
    /// Returns whether the device type is COPIER or MFD.
    /// </summary>
    [Browsable(false)]
    public bool IsCopier
    {
      get
      {
        // An MFD counts as a copier too, so SetupBrowseableProperties applies both the copier and
        // the MFD settings to it.
        return (Kind == PrinterKind.COPIER_CENTRALISED) || (Kind == PrinterKind.MFD);
      }
    }

    /// <summary>
    /// Returns whether the device type is MFD.
    /// </summary>
    [Browsable(false)]
    public bool IsMFD
    {
      get
      {
        return (Kind == PrinterKind.MFD);
      }
    }

    [Browsable(false)]
    public bool IsUnmanaged
    {
      get
      {
        // True for UNMANAGED_COPIER_STANDARD (128) and any higher type Id.
        return (Kind >= PrinterKind.UNMANAGED_COPIER_STANDARD);
      }
    }

    [Browsable(false)]
    public string SNMPConnectionString
    {
      get
      {
        // Joins address, port and community with colons, for example "host:161:public". A null
        // SNMPPort gives "host::public".
        return string.Format("{0}:{1}:{2}", NetworkAddress, SNMPPort, SNMPCommunity);
      }
    }

    #endregion Type Properties

    #region Type Methods

    public bool CanPrint()
    {
      // In the MPA edition the Print function flag decides. Otherwise the kind does: anything
      // below COPIER_CENTRALISED, which covers the server kinds, the printer kinds and an unset
      // type (0).
      return Local.Configuration.IsMPA
        ? (ManagedDeviceFunctions & ManagedDeviceFunctionType.Print) != 0
        : Kind < PrinterKind.COPIER_CENTRALISED;
    }

    public bool CanCopy()
    {
      // In the MPA edition the Copy flag decides. Otherwise the kind must lie strictly between 16
      // and 128; of the named kinds, that means COPIER_CENTRALISED and MFD.
      return Local.Configuration.IsMPA
        ? (ManagedDeviceFunctions & ManagedDeviceFunctionType.Copy) != 0
        : Kind > PrinterKind.PRINTER_PERSONAL && Kind < PrinterKind.UNMANAGED_COPIER_STANDARD;
    }
    #endregion

    [Browsable(false)]
    public OnlineState SnmpOnlineState { get; set; }

    [Browsable(false)]
    public System.Drawing.Image Image
    {
      get { return ElteLix.Administrator.Resources.DiagramImages.Device; }
    }

    public void OnDrawForeground(System.Drawing.Graphics graphics, DiagramElement diagramElement)
    {
      // Draws the element's own Data object with the printer font, at the same size CalculateSize
      // reports, so layout and drawing agree.
      DiagramDrawingHelper.DrawObject(graphics, diagramElement, diagramElement.Data, DiagramDrawingHelper.PrinterFont, DiagramDrawingHelper.DefaultObjectElementSize);
    }

    public System.Drawing.Size CalculateSize(DiagramElement diagramElement)
    {
      return DiagramDrawingHelper.DefaultObjectElementSize;
    }

    public IEnumerable<int> LimitIDs()
    {
      // Limits the result to this device alone.
      return new int[] { Id };
    }

    #region Database and diagram methods

    public void Refresh(PSComDBClient dbClient)
    {
      // Raises the SNMP state change first, so bound views re-read the online state while the rest
      // loads.
      RefreshSnmpData();

      DataTable dt;
      DataResult result;
      DataRow dr;

      // The plug-in is resolved only when this query succeeds. The id is found by matching Plugin
      // against the Name column of PluginDataTable and taking the first column (Id) of the first
      // match.
      dt = dbClient.QueryDB("SELECT Plugin_id, Script_Id FROM mfd_to_plugin WHERE mfd_id=" + Id, out result);
      if (result == DataResult.DataOk)
      {
        if (!String.IsNullOrEmpty(Plugin))
        {
          var pluginRow =
            from row in PluginDataTable.AsEnumerable()
            where row.Field<string>("Name") == Plugin
            select row;
          dr = pluginRow.FirstOrDefault();
          if (dr != null)
          {
            SetPluginID((int)dr[0]);
          }
        }
      }

      // Replaces Permission with a freshly refreshed object for this device's Id rather than
      // updating the old one.
      GroupAccessTimePermissions permission = new GroupAccessTimePermissions(Id);
      permission.Refresh(dbClient);
      Permission = permission;

      // Each stored Value is split on '|', and every cached JobAttribute whose Id text appears is
      // added. For example, "3|7" adds attributes 3 and 7. The raw strings stay in DBJobAttributes
      // for Update to compare.
      if (!(DBJobAttributes = dbClient.GetAssociatedDataFromDB(TickType.Operator, this, "Join", TableType.JobAttribute, "Station_id", "Value")).IsNullOrEmpty())
      {
        DBJobAttributes.ForEach(
          s => JobAttributes.AddRange(BindingListCache.Cache.Populate<JobAttribute>().Where(ja => s.Split('|').Contains(ja.Id.ToString()))));
      }

      // Creates bare PrintGroup objects that carry only an Id and this device. The ids are kept in
      // DBPrintGroups as the baseline for Update.
      if (!(DBPrintGroups = dbClient.GetAssociatedDataFromDB(TickType.Operator, this, "Join", TableType.Group, "Station_id", "Group_id")).IsNullOrEmpty())
      {
        DBPrintGroups.ForEach(
          value => PrintGroups.Add(new PrintGroup() { Id = value, Device = this }));
      }

      // Same as the print groups: bare ReleaseStation objects with their ids kept in
      // DBReleaseStations.
      if (!(DBReleaseStations = dbClient.GetAssociatedDataFromDB(TickType.Operator, this, "Join", TableType.Term, "Station_id", "Term_id")).IsNullOrEmpty())
      {
        DBReleaseStations.ForEach(
          value => ReleaseStations.Add(new ReleaseStation() { Device = this, Id = value }));
      }

      if (DBCopyStation != null)
      {
        CopyStation =
          dbClient.GetDataFromDB(
            TickType.Operator,
            typeof(EDIEvritroStation),
            DBCopyStation.ToString()) as
          EDIEvritroStation;
      }

      // Runs only while MFP copy tracking is licensed and the device has a non-negative Id.
      // opts_43 falls back to 0 when the query fails or returns no rows. Only whether it is zero
      // is passed on. The callback replaces CopyStation with a station populated from the row it
      // is given.
      if (Local.UseMFPIntegrator2Database && Id >= 0)
      {
        DataResult drResult;
        var data_table = dbClient.QueryDB(string.Format("Select mo.opts_42, mo.opts_43 from pmserver p inner join opts mo"
          + " on mo.Optable_id = (select Optable_id from optable where Name = 'MFP')"
          + " and mo.Foreign_id = p.Id and Foreign_type_id = (select id from foreign_type where name = 'PMServer')"
          + " Where p.Timeformat_id = {0}", Id), out drResult);

        int opts_43 = DataResult.DataOk == drResult && data_table != null && data_table.Rows.Count > 0 ? Convert.ToInt32(data_table.Rows[0]["opts_43"]) : 0;

        CopyLines = CopyLineConfiguration.Create(dbClient, Id, opts_43 == 0, row =>
        {
          CopyStation = new EDIEvritroStation();
          CopyStation.Populate(row);
        });
      }

      // The name is always stored for Update's comparison. The method itself is loaded only when
      // none is set, so a choice already made in the grid is kept.
      DBJobCostMethodName = dbClient.GetAssociatedDataFromDB(TickType.Operator, typeof(JobCostMethod), Id);

      if (JobCostMethod == null && !string.IsNullOrEmpty(DBJobCostMethodName))
      {
        JobCostMethod = dbClient.GetDataFromDB(TickType.Operator, typeof(JobCostMethod), DBJobCostMethodName) as JobCostMethod;
      }

      DBPrinterTypeName = dbClient.GetAssociatedDataFromDB(TickType.Operator, typeof(PrinterType), Id);
    }

    /// <summary>Tells the administrator why the device was not taken.</summary>
    protected void OnInformation(object sender, LogInformationEventArgs e)
    {
      // Shows the message with the insert caption and an OK button only.
      MessageBox.Show(e.Message, SR.GetString("ControlledDevice.Insert.DisplayName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    #region Private Refresh methods

    /// <summary>
    /// What Refresh last read from the join tables, and null before any Refresh. Update compares
    /// the current lists and values against these to decide what to rewrite.
    /// </summary>
    private IEnumerable<string> DBJobAttributes { get; set; }
    private IEnumerable<int> DBPrintGroups { get; set; }
    private IEnumerable<int> DBReleaseStations { get; set; }
    private int? DBCopyStation { get; set; }
    private string DBJobCostMethodName { get; set; }
    private string DBPrinterTypeName { get; set; }
    
    public override bool OnPropertyChanging(object sender, CancelPropertyNotificationEventArgs e)
    {
      // For Active and ManagedDeviceFunctions, DevicesContext supplies the set of values the grid
      // may offer for this device. The base class still makes the final decision.
      if (e.PropertyName == "Active")
      {
        e.RestrictedValueCollection = DevicesContext.CanSetDeviceToActive(this);
      }
      else if (e.PropertyName == "ManagedDeviceFunctions")
      {
        e.RestrictedValueCollection = DevicesContext.CanSetToManagedDevice(this);
      }

      return base.OnPropertyChanging(sender, e);
    }

    #endregion Private Refresh methods

    /// <summary>
    /// A replacement list. While it is null, the getter asks the cache again on every read.
    /// </summary>
    private static IBindingList controlledDevicesList;

    /// <summary>The console's list of controlled devices (the cached one unless another is set).</summary>
    public static IBindingList ControlledDevicesList
    {
      get { return controlledDevicesList ?? BindingListCache.Cache.Populate(typeof(ControlledDevice)); }
      set { controlledDevicesList = value; }
    }

    /// <summary>The devices, one row each, with a column for each of their own values.</summary>
    public static DataTable Populate(PSComDBClient dbClient)
    {
      // Returns an empty table rather than null, so callers can always enumerate the rows.
      return dbClient.ExecuteDataTable("SELECT * FROM ControlledDevice ORDER BY Name") ?? new DataTable();
    }

    /// <summary>Adds the device's row and takes the id it was given.</summary>
    protected void InsertRow(PSComDBClient dbClient)
    {
      // Inserts the name only and takes the new row's id from last_insert_rowid(). Every other
      // column is written by UpdateRow, which Save calls next.
      Id = Convert.ToInt32(dbClient.ExecuteScalar("INSERT INTO ControlledDevice (Name) VALUES (@p0); SELECT last_insert_rowid();", Name));
    }

    /// <summary>Writes the device's own values to its row.</summary>
    private void UpdateRow(PSComDBClient dbClient)
    {
      // The parameters are positional: the first argument fills @p0, the Id used in WHERE, and the
      // rest fill @p1 to @p18 in order. Enums are stored as their integer values.
      dbClient.ExecuteNonQuery("UPDATE ControlledDevice SET Name = @p1, Description = @p2, Active = @p3, Weight = @p4, NetworkAddress = @p5, "
        + "Protocol = @p6, TCPPort = @p7, LPRQueue = @p8, Make = @p9, Model = @p10, DiscoverMakeAndModel = @p11, SNMPStateCheck = @p12, "
        + "SNMPCommunity = @p13, SNMPPort = @p14, HoldPeriod = @p15, ManagedDeviceFunctions = @p16, DeviceFunctions = @p17, Plugin = @p18 WHERE Id = @p0",
        Id, Name, Description, Active, Weight, NetworkAddress, (int)Protocol, TCPPort, LPRQueue, Make, Model, (int)DiscoverMakeAndModel,
        SNMPStateCheck, SNMPCommunity, SNMPPort, HoldPeriod, (int)ManagedDeviceFunctions, (int)DeviceFunctions, Plugin);
    }

    public void Update(PSComDBClient dbClient)
    {
      DataRow result;

      // Writes the device's own columns first, then the plug-in link, permissions, relationships,
      // copy station, job cost method and copy lines.
      UpdateRow(dbClient);

      // Looks up the id whose name equals Plugin. With no match, FirstOrDefault gives 0, which is
      // sent as "0". PluginId is updated from the returned row only when UpdateDB reports true.
      if (dbClient.UpdateDB(Id, "mfd_to_plugin", "mfd_id", "Plugin_id", "Script_id",
          (from row in PluginDataTable.AsEnumerable()
           where Equals((string)row["Name"], Plugin)
           select (int)row["Id"]).FirstOrDefault().ToString(),
           ScriptId.ToString(), null, out result))
      {
        SetPluginID((int)result["Plugin_id"]);
      }

      if (Permission != null)
      {
        Permission.Update(dbClient);
      }

      // The stored job attribute values are parsed back to ints for the comparison. A null
      // snapshot, from before any Refresh, is passed through as null and treated as no earlier
      // rows.
      InsertRelationship(dbClient, JobAttributes, DBJobAttributes == null ? null : DBJobAttributes.Select(value => int.Parse(value)), JobAttributes.OfType<JobAttribute>().Select(ja => ja.Id), TableType.JobAttribute, 36);
      InsertRelationship(dbClient, PrintGroups, DBPrintGroups, PrintGroups.OfType<PrintGroup>().Select(pg => pg.Id), TableType.Group, null);
      InsertRelationship(dbClient, ReleaseStations, DBReleaseStations, ReleaseStations.OfType<ReleaseStation>().Select(rs => rs.Id), TableType.Term, 1);

      // The chosen station's id, or null when no station is chosen.
      var copyStation = CopyStation == null
        ? (int?)null
        : CopyStation.Id;

      // ifZeroThenNull makes 0 and null compare equal. A snapshot of null and a station Id of 0
      // therefore count as unchanged, and that case goes to the else branch.
      if ((DBCopyStation.ifZeroThenNull() != copyStation.ifZeroThenNull()))
      {
        Int32 result1;

        // Builds one batch that first removes the device's current mfd_to_station link. The pieces
        // added below then either relink or clear.
        string sql =
          @"INSERT INTO PMServer (Timeformat_id) Select Timeformat_id from Replace;
        UPDATE replace SET Value=scope_identity();"
          + string.Format(@"DELETE FROM mfd_to_station WHERE mfd_id=(select Timeformat_id from pmserver where Id={0});", Id);

        if (copyStation.HasValue)
        {
          // Links the chosen station only when no mfd_to_station row already names that station.
          // This insert therefore never adds a second link for a station that is already linked.
          sql += string.Format(@"Insert Into mfd_to_station (mfd_id, station_id) Select Timeformat_id, {1} from pmserver
          Where Id = {0} and (select count(*) from mfd_to_station where station_id={1})=0;",
            Id, copyStation);
        }
        if (!copyStation.HasValue)
        {
          sql += string.Format("Update PMServer set Timeformat_id=(select Timeformat_id from PMServer where Id={0}) Where Id = {0}", Id);
        }
        
        // A failed batch is only logged with its result code. The rest of Update still runs.
        if (DataResult.DataOk != dbClient.ExecuteDB(sql, out result1))
        {
          Log.Write(result1);
        }
      }
      else if (CopyStation != null)
      {
        // When the station itself is unchanged, it saves its own edited values.
        CopyStation.Update(dbClient);
      }

      // The job cost method is compared by name. Only a change calls ApplyAndSave, passing the old
      // name from the snapshot and the new name or null.
      if (DBJobCostMethodName != (JobCostMethod == null ? null : JobCostMethod.Name))
      {
        dbClient.ApplyAndSave(
      TickType.Operator, typeof(JobCostMethod), "Replace into on",
      new[,]
        {
          {
            DBJobCostMethodName, "Method_id", (JobCostMethod == null ? null : JobCostMethod.Name),
            "Name"
          }
        },
      this, null, 3);
      }

      if (Local.UseMFPIntegrator2Database)
      {
        // A missing configuration is created before saving, so the copy line rows are written in
        // every case while tracking is licensed.
        if (CopyLines == null)
        {
          CopyLines = new CopyLineConfiguration(this, true);
        }

        CopyLines.Save(dbClient);
      }
    }

    protected int? InsertRelationship(PSComDBClient dbClient, List<IListBoxItem> list, int? temp_id,
      int relType)
    {
      // Wraps the optional single id as a sequence of zero or one ids and always writes to the
      // Term table.
      IEnumerable<int> temp = temp_id.HasValue ? new[] { temp_id.Value } : new int[0];
      return InsertRelationship(dbClient, list, temp, temp.Select(id => System.Convert.ToInt32(id)), TableType.Term, relType);
    }

    private int? InsertRelationship(PSComDBClient dbClient, List<IListBoxItem> list, IEnumerable<int> temp, IEnumerable<int> previous_list, TableType table, int? relationship_type)
    {
      int count = 0;

      if (list != null)
      {
        IList<int> replacement = new List<int>();
        list.ForEach(
          real =>
            replacement.Add(real.Id));

        // one holds the ids read earlier, or none; two holds the ids of the current items.
        var one = (temp ?? new int[0]).ToList();
        var two = replacement.ToList();
        // Modified when the counts differ or some earlier id is gone. For example, {1,2} to {2,3}
        // is modified because 1 is missing, while {1,2} to {2,1} is not.
        bool modified = (one.Count != two.Count) || one.Except(two).Count() > 0;

        // The device's rows of the join table that its Refresh read (none before it is read) or that its items name are written
        // again from the items' ids (JobAttribute's also as the Value that Refresh reads).
        one.Union(two).ToList().ForEach(rid => count += dbClient.ExecuteNonQuery("DELETE FROM " + table + "_to_station WHERE Station_id = @p0 AND " + table + "_id = @p1", Id, rid));
        replacement.ForEach(rid => count += dbClient.ExecuteNonQuery("INSERT INTO " + table + "_to_station (Station_id, " + table + "_id"
          + (table == TableType.JobAttribute ? ", Value) VALUES (@p0, @p1, @p1)" : ") VALUES (@p0, @p1)"), Id, rid));
        // Returns null when the set changed. Otherwise it returns the first current id, which is 0
        // for an empty list. With a null list nothing is written and null is returned.
        return modified ? (int?)null : replacement.FirstOrDefault();
      }

      return null;
    }

    #region CopyLine methods

    /// <summary>
    /// Deletes this device's CopyLine rows only when temp_id is given. It returns Id when that
    /// delete succeeds, and null otherwise or when nothing was attempted.
    /// </summary>
    protected int? CopyLinesTempInsert(PSComDBClient dbClient, CopyLineConfiguration copyLines, int? temp_id)
    {
      int next_id;

      if (temp_id != null && DataResult.DataOk ==
        dbClient.ExecuteDB(TickType.Operator,
        String.Format("DELETE from CopyLine where Station_id={0}", Id), out next_id))
      {
        return Id;
      }

      return null;
    }

    #endregion

    /// <summary>
    /// Refresh only the IP address dependent data of the ControlledDevice
    /// </summary>
    protected void RefreshSnmpData()
    {
      // Changes no data; it only raises the change notice so bindings read SnmpOnlineState again.
      this.NotifyPropertyChanged("SnmpOnlineState");
    }

    public void RefreshCopyStation(PSComDBClient dbClient)
    {
      if (DBCopyStation != null)
      {
        // Both the current and the previous copy station are set to the same newly loaded object.
        PreviousCopyStation = CopyStation = dbClient.GetDataFromDB(TickType.Operator, typeof(EDIEvritroStation), DBCopyStation.ToString()) as EDIEvritroStation;

      }
    }

    /// <summary>
    /// List out the related objects for UI dependent messages.
    /// </summary>
    public string GetRelatedObjectsForActiveMessage()
    {
      // For each print group with restricted servers, it collects the servers of the device's
      // release stations. When any of them is restricted, it produces one line naming the group
      // and all of its restricted servers, quoted and comma-joined. The lines are joined with
      // newlines. With no overlaps it returns empty text.
      return (
        from pg in PrintGroups.OfType<PrintGroup>() // Get the associated PrintGroups
        let restrictedServers = pg.RestrictedServers
        where restrictedServers != null
        let servers = from station in ReleaseStations.OfType<ReleaseStation>()// Get the related ReleaseStations for each PrintGroup
                      where station.PrintServer != null
                      select station.PrintServer
        where servers.Any() && restrictedServers.Intersect(servers).Any() // if any of the restricted servers are found in the user's selected ReleaseStations
        select string.Format(SR.GetString("ControlledDevice.InactiveNonBlockingErrorFormat"), pg.Name.Quote(), restrictedServers.Select(server => server.Name.Quote()).Concatenate(", "))).Concatenate(Environment.NewLine);
    }

    /// <summary>A new device's value of the property: the one its DefaultValue attribute declares (weight 1, port 9100, active...),
    /// also of a property the edition hides (whose descriptor carries no attributes).</summary>
    public override object DefaultValue(PropertyDescriptor propertyDescriptor)
    {
      // Looks the property up by name on the runtime type and falls back to the given descriptor.
      // A non-null declared default is returned: RAW for Protocol, "public" for SNMPCommunity, 161
      // for SNMPPort. Properties with no such default, such as Name, get the base class value.
      DefaultValueAttribute attribute = (DefaultValueAttribute)(TypeDescriptor.GetProperties(GetType())[propertyDescriptor.Name] ?? propertyDescriptor).Attributes[typeof(DefaultValueAttribute)];
      return attribute != null && attribute.Value != null ? attribute.Value : base.DefaultValue(propertyDescriptor);
    }

    public override InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
    {
      // Only enabling DeviceFunctions produces a message; every other property and reason gives
      // null.
      if (propertyName == nameof(DeviceFunctions) && reason == InformationReason.Enabling)
      {
        return
          new InformationMessage(DevicesContext.EnableFunctionTypeMessage);
      }

      return null;
    }

    public void SetupPlugin(object plugin_name, object script_id, object script)
    {
      // Plugin is always replaced; a null name becomes empty text.
      Plugin = Convert.ToString(plugin_name);

      // The script id and name are taken only for a real plug-in. With "" or "<None>", the earlier
      // ScriptId and ScriptName stay as they were.
      if (Plugin != "" && Plugin != "<None>" && plugin_name != null)
      {
        ScriptId = Convert.ToInt32(script_id);
        ScriptName = script.ToString();
      }
    }

    /// <summary>Whether the device can be set active in the grid: as in a new device, for the Plus edition.</summary>
    private void SetupActiveStatus()
    {
      // Shown only in the Plus edition, the same rule the constructor applies.
      Categorise("Category.General").Find("Active")
        .SetBrowseable(Local.Configuration.IsPlus);
    }

    /// <summary>
    /// The resets run in order. A printer that is not a copier hides the copier properties. A
    /// copier applies the copier settings, and an MFD then also gets the MFD settings, which differ
    /// only in showing HoldPeriod. A device with no type changes nothing but Active.
    /// </summary>
    public virtual void SetupBrowseableProperties()
    {
      SetupActiveStatus();

      if (IsPrinter && !IsCopier)
      {
        ResetPrinterProperties();
      }
      if (IsCopier)
      {
        ResetCopierProperties();
      }
      if (IsMFD)
      {
        ResetMFDProperties();
      }
    }

    public void ResetPrinterProperties()
    {
      // Printers keep a hold period and show none of the copier properties.
      Categorise("Category.Printer").Find("HoldPeriod").SetBrowseable(true);

      Categorise("Category.Copier").Find("JobCostmethod").SetBrowseable(false);
      Categorise("Category.Copier").Find("CopyStation").SetBrowseable(false);
      Categorise("Category.Copier").Find("CopyLines").SetBrowseable(false);
    }

    public void ResetCopierProperties()
    {
      // Copiers have no hold period. Their copy properties are shown only while MFP copy tracking
      // is licensed.
      Categorise("Category.Printer").Find("HoldPeriod").SetBrowseable(false);

      Categorise("Category.Copier").Find("JobCostmethod")
        .SetBrowseable(Local.Configuration.IsMFPIntegratorCopyTracking);

      Categorise("Category.Copier").Find("CopyStation")
        .SetBrowseable(Local.Configuration.IsMFPIntegratorCopyTracking);

      Categorise("Category.Copier").Find("CopyLines")
        .SetBrowseable(Local.Configuration.IsMFPIntegratorCopyTracking);
    }

    public void ResetMFDProperties()
    {
      // Like a copier, except that HoldPeriod stays visible.
      Categorise("Category.Printer").Find("HoldPeriod").SetBrowseable(true);

      Categorise("Category.Copier").Find("JobCostmethod")
        .SetBrowseable(Local.Configuration.IsMFPIntegratorCopyTracking);

      Categorise("Category.Copier").Find("CopyStation")
        .SetBrowseable(Local.Configuration.IsMFPIntegratorCopyTracking);

      Categorise("Category.Copier").Find("CopyLines")
        .SetBrowseable(Local.Configuration.IsMFPIntegratorCopyTracking);
    }

    #endregion

    #region ICreateDataObject Members

    /// <summary>
    /// Returns the type of data object that can be created from this class.
    /// </summary>
    public Type CreateDataObjectType
    {
      get { return typeof (PrinterType); }
    }

    #endregion ICreateDataObject Members

    #region IPropertyGridOnPropertyChanged Members

    /// <summary>
    /// Deals with changes in the device functions enumeration by manipulating the related UI elements from UITypeEditors.
    /// </summary>
    public List<string> PropertyGridOnPropertyChanged(object sender, PropertyValueChangedEventArgs e)
    {
      // The returned names are the grid categories to redraw. Copy is checked first, so a change
      // that gains Copy and Print and succeeds for Copy returns only "Copier Properties". The
      // result is an empty list when the value changed without a kind change, and null when
      // another property changed or the value stayed the same.
      if (e.ChangedItem.PropertyDescriptor.Name == "ManagedDeviceFunctions")
      {
        var oldManagedDeviceFunctionType = (ManagedDeviceFunctionType)e.OldValue;
        var newManagedDeviceFunctionType = (ManagedDeviceFunctionType)e.ChangedItem.Value;

        if (newManagedDeviceFunctionType != oldManagedDeviceFunctionType)
        {
          if (newManagedDeviceFunctionType.HasFlag(ManagedDeviceFunctionType.Copy) &&
            oldManagedDeviceFunctionType.HasNoFlags(ManagedDeviceFunctionType.Copy) && AddCopierFunction(this))
          {
            return new List<string> { "Copier Properties" };
          }

          if (newManagedDeviceFunctionType.HasFlag(ManagedDeviceFunctionType.Print) &&
            oldManagedDeviceFunctionType.HasNoFlags(ManagedDeviceFunctionType.Print) && AddPrinterFunction(this))
          {
            return new List<string> { "Printer Properties" };
          }

          return new List<string>();
        }
      }
    
      return null;
    }

    private bool AddCopierFunction(ControlledDevice device)
    {
      // Acts only for an unmanaged kind (128 or above) or PRINTER_PERSONAL. For example,
      // PRINTER_PERSONAL (16) is not an MFD, so the kind becomes COPIER_CENTRALISED. The copier
      // properties are then applied and the IsCopier value is set. True tells the caller to
      // redraw.
      if (device.Kind >= PrinterKind.UNMANAGED_COPIER_STANDARD || device.Kind == PrinterKind.PRINTER_PERSONAL)
      {
        if (device.IsMFD)
        {
            device.Kind = PrinterKind.MFD;
        }
        else
        {
            device.Kind = PrinterKind.COPIER_CENTRALISED;
        }

        device.ResetCopierProperties();
        device.SetValue("ControlledDevice.IsCopier", true);

        return true;
      }
      return false;
    }

    private bool AddPrinterFunction(ControlledDevice device)
    {
      // Acts only below PRINTER_HIGH_VOLUME and when the kind is neither MFD nor PERSONAL, so for
      // kinds 0, 1, 2 and 4. For example, FOLLOWME_SERVER (1) becomes PRINTER_STANDARD, while
      // COPIER_CENTRALISED (32) fails the test and returns false.
      if (device.Kind != PrinterKind.MFD && device.Kind != PrinterKind.PRINTER_PERSONAL &&
          device.Kind < PrinterKind.PRINTER_HIGH_VOLUME && device.Kind < PrinterKind.UNMANAGED_COPIER_STANDARD)
      {
        device.Kind = PrinterKind.PRINTER_STANDARD;

        device.ResetPrinterProperties();
        device.SetValue("ControlledDevice.IsPrinter", true);

        return true;
      }

      return false;
    }

    #endregion IPropertyGridOnPropertyChanged Members

    #region IFindObjectWithDataRow Members

    public Func<DataRow, bool> GetObjectMatchFunction()
    {
      // A row matches when its Id is equal and either its creation date or its modification date
      // is equal. The casts require all three columns to be present and not null.
      return (dr) =>
        ((int)dr["Id"] == Id) && (((DateTime)dr["DateCreated"] == DateCreated) ||
        ((DateTime)dr["DateModified"] == DateModified));
    }
    #endregion IFindObjectWithDataRow Members

    #region IRefreshRelated Members

    /// <summary>
    /// Refreshes the print groups and release stations of this device so that queue entries can be validated.
    /// </summary>
    public void RefreshRelated(PSComDBClient dbClient)
    {
      // Loads the stored copy of the device by Id and keeps its lists as the previous values. The
      // copy station is reloaded separately by the current station's Id.
      ControlledDevice temp =
        dbClient.GetDataFromDB(TickType.Operator, typeof(ControlledDevice), Id.ToString()) as ControlledDevice;

      PreviousPrintGroups =
        temp.PrintGroups;
      PreviousReleaseStations =
        temp.ReleaseStations;
      PreviousCopyStation =
        CopyStation == null
          ? null
          : (EDIEvritroStation)
            dbClient.GetDataFromDB(TickType.Operator, typeof (EDIEvritroStation), CopyStation.Id.ToString());
    }

    #endregion

    #region IListBox Methods

    /// <summary>
    /// Returns a filter for the items offered in a list of the given type, or null if none applies.
    /// </summary>
    public Func<object, bool> ListBoxItemPredication(ITypeDescriptorContext context, Type listType, ref string filterDescription)
    {
      if (listType == typeof(PrintGroup))
      {
        filterDescription = SR.GetString("ControlledDevice.PrintGroup.filterDescription");
        
        return source =>
        {
          // A print group is offered only when its Id is among the device's print groups. The Cast
          // requires every item to be a PrintGroup.
          return PrintGroups.Cast<PrintGroup>().Any(pg => ((PrintGroup) source).Id == pg.Id);
        };
      }

      if (listType == typeof(ReleaseStation))
      {
        filterDescription = SR.GetString("ControlledDevice.ReleaseStation.filterDescription");
        return source =>
        {
          // A release station is offered only when its Id is among the device's stations; items
          // that are not stations are ignored.
          return ReleaseStations.OfType<ReleaseStation>().Any(rs => ((ReleaseStation)source).Id == rs.Id);
        };
      }

      if (listType == typeof(JobCostMethod))
      {
        filterDescription = SR.GetString("ControlledDevice.JobCostMethod.filterDescription");
        
        // A bit test: when the type Id has the FOLLOWME_SERVER or BUREAU_SERVER bit, every
        // non-null method is offered. Any other device is offered only the method named "CL".
        if ((this.Kind & (PrinterKind.FOLLOWME_SERVER | PrinterKind.BUREAU_SERVER)) != 0)
        {
          return source => source != null;
        }
        return source => source != null && ((JobCostMethod) source).Name == "CL";
      }

      // Other list types get no filter.
      return null;
    }

    public override string ToString()
    {
      // Name, a comma, then Id, for example "Lobby,12".
      return Name + "," + Id.ToString();
    }

    #endregion IListBox Methods

    #region IModelItem Methods

    public bool EnumItemPredication(ITypeDescriptorContext context, Type enumType, Enum value)
    {
      if (enumType == typeof(PrinterProtocol))
      {
        // In the MPA edition, with PrintAndCopyAccounting set, only RAW is offered as a protocol.
        // Every other enum type and case allows all values.
        if (Local.Configuration.IsMPA && (this.ManagedDeviceFunctions & ManagedDeviceFunctionType.PrintAndCopyAccounting) != 0)
        {
          return ((PrinterProtocol) value) == PrinterProtocol.RAW;
        }
      }
     
      return true;
    }

    #region Licensed editions

    [Browsable(false)]
    internal LocalSettings Local
    {
      // Every device shares the one settings instance.
      get { return LocalSettings.Instance; }
    }

    /// <summary>
    /// What the console offers for devices. The edition flags are features of the licence, asked of the licence
    /// service (a refused check answers false): Plus = managed printing, MPA = managed copying (print and copy
    /// accounting by device function), MFP copy tracking = copying.
    /// </summary>
    internal class LocalSettings
    {
      public static readonly LocalSettings Instance = new LocalSettings();

      /// <summary>
      /// Keyed weakly by device, so an entry goes away with its device, and a stored value is never
      /// rebuilt while the device lives.
      /// </summary>
      private readonly System.Runtime.CompilerServices.ConditionalWeakTable<ControlledDevice, object> cache =
        new System.Runtime.CompilerServices.ConditionalWeakTable<ControlledDevice, object>();

      public LocalConfiguration Configuration { get; } = new LocalConfiguration();

      /// <summary>Copy lines are kept in the MFP integrator's tables while MFP copy tracking is licenced.</summary>
      public bool UseMFPIntegrator2Database { get { return Configuration.IsMFPIntegratorCopyTracking; } }

      /// <summary>The MFD plug-ins a device can run (Id, Name): none, as the plug-in editor offers none (no source of the list).</summary>
      public IEnumerable<IListBoxItem> Plugins { get { return new IListBoxItem[0]; } }

      /// <summary>The value made once for the device (by create) and kept for it afterwards.</summary>
      public T LocalCache<T>(ControlledDevice device, Func<ControlledDevice, T> create)
      {
        // create runs only the first time a device is asked for; later calls return the stored
        // value, cast to T.
        return (T)cache.GetValue(device, d => create(d));
      }
    }

    internal class LocalConfiguration
    {
      public bool IsPlus
      {
        // Asks the licence service on every read; nothing is cached here.
        get { return AdminGlobal.IsFeatureLicenced(PSLicence.ELicenceFeature.FeaturePrintManage, false); }
      }

      public bool IsMPA
      {
        get { return AdminGlobal.IsFeatureLicenced(PSLicence.ELicenceFeature.FeatureCopyManage, false); }
      }

      public bool IsMFPIntegratorCopyTracking
      {
        get { return AdminGlobal.IsCopyingLicenced(); }
      }
    }

    #endregion

    #region Output-management overview and SNMP checks

    /// <summary>A release station assigned to the device, by its id as text.</summary>
    public class AssignedEvritroStation
    {
      /// <summary>
      /// The station's Id, formatted as text.
      /// </summary>
      public string TargetId { get; set; }
    }

    /// <summary>The columns of the device's row that a <see cref="Device"/> reads.</summary>
    public static class ColumnName
    {
      public const string make = "make";
      public const string model = "model";
    }

    [Browsable(false)]
    public string DeviceKey { get { return Key; } }

    // The device as the overview's diagram checks read it (its row, its extension row and paired print server).
    [Browsable(false)]
    public int id { get { return Id; } }

    /// <summary>
    /// Null for a device not yet saved (Id 0), otherwise the boxed Id.
    /// </summary>
    [Browsable(false)]
    public object PrimaryKey { get { return Id == 0 ? null : (object)Id; } }

    /// <summary>The page description language the device prints (as queues name it); 0 when not set.</summary>
    [Browsable(false)]
    public int printing_style { get; set; }

    [Browsable(false)]
    public DeviceExtInfo device_ext_info { get; set; }

    [Browsable(false)]
    public ControlledDevice print_server { get; set; }

    /// <summary>The print server of the device's first release station.</summary>
    [Browsable(false)]
    public Server ControllingPrintServer
    {
      get
      {
        // Tolerates a null list. Stations without a print server are skipped, so the result is the
        // first server found in list order, or null when no station has one.
        return (ReleaseStations ?? new List<IListBoxItem>()).OfType<ReleaseStation>()
          .Select(s => s.PrintServer).FirstOrDefault(server => server != null);
      }
    }

    [Browsable(false)]
    public bool IsCopyStation { get { return CopyStation != null; } }

    [Browsable(false)]
    public bool IsReleaseStation { get { return ReleaseStations != null && ReleaseStations.Count > 0; } }

    /// <summary>The printer status from the last connection attempt.</summary>
    [Browsable(false)]
    public int Status { get; set; }

    /// <summary>The text of the device's state shown in the overview.</summary>
    [Browsable(false)]
    public string DeviceStatus { get; set; }

    [Browsable(false)]
    public string IPAddressOrHostName { get { return NetworkAddress; } }

    [Browsable(false)]
    public int Port { get { return TCPPort; } }

    [Browsable(false)]
    public string DeviceName { get { return Name; } }

    [Browsable(false)]
    public int ControlledDeviceIdentifier { get { return Id; } }

    /// <summary>The address SNMP queries go to; null when the device is not checked over SNMP.</summary>
    [Browsable(false)]
    public string Oid { get { return SNMPStateCheck && !string.IsNullOrEmpty(NetworkAddress) ? NetworkAddress : null; } }

    /// <summary>Whether the next check also reads the make and model (the MIB).</summary>
    [Browsable(false)]
    public bool RefreshMib { get; set; }

    [Browsable(false)]
    internal SnmpDataRefreshType SnmpRefreshType { get; private set; }

    public PrinterProtocol ProtocolFromEnumeratedValue(PrinterProtocol protocol)
    {
      // Maps None to RAW; every other protocol is returned unchanged.
      return protocol == PrinterProtocol.None ? PrinterProtocol.RAW : protocol;
    }

    public IEnumerable<AssignedEvritroStation> GetAssignedEvritroStations()
    {
      // Evaluated lazily, so each enumeration reads the current ReleaseStations; a null list gives
      // no items.
      return (ReleaseStations ?? new List<IListBoxItem>()).Select(s => new AssignedEvritroStation { TargetId = s.Id.ToString() });
    }

    public bool IsOnLine(ElteLix.AssetManagement.Library.Logging.FormattedLogger logger = null)
    {
      // Decides from the stored SNMP state alone; the logger is not used.
      return SnmpOnlineState == OnlineState.Online;
    }

    /// <summary>The device as the SNMP inventory knows it; null when it is not checked over SNMP.</summary>
    [Browsable(false)]
    public ElteLix.AssetManagement.IAsset Asset
    {
      // Returns a new wrapper on each read, so two reads do not give the same instance.
      get { return Oid == null ? null : new ControlledDeviceAsset { Device = this }; }
    }

    [Browsable(false)]
    public ElteLix.AssetManagement.IAsset PrinterInterface { get { return Asset; } }

    private class ControlledDeviceAsset : ElteLix.AssetManagement.IAsset
    {
      public ControlledDevice Device { get; set; }
    }

    /// <summary>Reads the SNMP data the collection asks for; returns what changed.</summary>
    internal static SnmpDataRefreshType UpdateSnmpData(IEnumerable<ControlledDeviceSnmpRefresh> collection, ElteLix.AssetManagement.Library.Logging.FormattedLogger logger)
    {
      SnmpDataRefreshType updates = SnmpDataRefreshType.None;
      // Works over a copy of the collection and refreshes one item at a time, raising the
      // refreshed notice after each. The flags are OR-ed together, so an empty collection gives
      // None.
      foreach (ControlledDeviceSnmpRefresh item in collection.ToList())
      {
        SnmpDataRefreshType update = SnmpDataRefresh.ExecuteFor(new[] { item });
        SnmpDataRefresh.OnSnmpDataRefreshed(update);
        updates |= update;
      }
      return updates;
    }

    /// <summary>
    /// The server queries the devices over SNMP and learns their engine ids itself; this logs the devices it is handed.
    /// </summary>
    internal static void SetSNMPEngineIds(IEnumerable<ElteLix.AssetManagement.IAsset> assets, ElteLix.AssetManagement.Library.Logging.FormattedLogger logger)
    {
      // Only this class's own assets are logged, at verbose level with name and address; other
      // IAsset types are skipped.
      foreach (ControlledDeviceAsset asset in assets.OfType<ControlledDeviceAsset>())
      {
        logger.Write(ElteLix.AssetManagement.Library.MessageType.Verbose, "{0} {1}", asset.Device.Name, asset.Device.NetworkAddress);
      }
    }

    /// <summary>Has the server print a test page on the device, for its first print group.</summary>
    public void SendTestPage()
    {
      // Uses the first print group's name, or empty text when there is none. The client is
      // disposed when the call returns, and a missing administrator user is sent as empty text.
      string printGroup = (PrintGroups ?? new List<IListBoxItem>()).Select(g => g.Name).FirstOrDefault() ?? string.Empty;
      using (PSComPClient client = new PSComPClient("Administrator"))
      {
        client.SendTestPage(Name, printGroup, AdminGlobal.AdministratorUser ?? string.Empty);
      }
    }

    /// <summary>True while the device's make and model are not known.</summary>
    public bool RequiresMibRefresh()
    {
      // True when a refresh was requested, or when both make and model are empty. With either one
      // known and no request, it is false.
      return RefreshMib || (string.IsNullOrEmpty(Make) && string.IsNullOrEmpty(Model));
    }

    [Browsable(false)]
    public virtual DeviceType DeviceType
    {
      // Virtual, so derived device classes can report their own type.
      get { return DeviceType.StandardNetwork; }
    }

    [Browsable(false)]
    public ManagedDeviceFunctionType? FunctionType
    {
      get { return ManagedDeviceFunctions; }
    }

    /// <summary>The embedded platform the device's functions name, else standard.</summary>
    [Browsable(false)]
    public DeviceKernelType? KernelType
    {
      get
      {
        // EmbeddedWithUPD is checked first, so it wins when both embedded bits are set.
        if ((ManagedDeviceFunctions & ManagedDeviceFunctionType.EmbeddedWithUPD) != 0)
          return DeviceKernelType.EmbeddedWithUPD;
        if ((ManagedDeviceFunctions & ManagedDeviceFunctionType.Embedded) != 0)
          return DeviceKernelType.Embedded;
        return DeviceKernelType.Standard;
      }
    }

    public ElteLix.Administrator.ContextViews.OutputManagementOverview.ControlledDeviceSnmpRefresh SetSnmpRefreshType(SnmpDataRefreshType refreshType)
    {
      // Records the kind of refresh before wrapping the device, so the refresh can read
      // SnmpRefreshType from it.
      SnmpRefreshType = refreshType;
      return new ElteLix.Administrator.ContextViews.OutputManagementOverview.ControlledDeviceSnmpRefresh { Device = this };
    }

    public void UpdateMakeModelFromSNMPMIB()
    {
      // Refreshes only the make and model of this device.
      SnmpDataRefresh.ExecuteFor(this, SnmpDataRefreshType.MakeModel);
    }

    /// <summary>Writes the device to the database.</summary>
    public void Save()
    {
      using (PSComDBClient dbClient = new PSComDBClient())
      {
        // A device with Id 0 is inserted first to get its Id. Update then writes every column and
        // relationship under that Id. The client is disposed at the end.
        if (Id == 0)
          InsertRow(dbClient);
        Update(dbClient);
      }
    }

    #endregion

    #endregion 
  }
}
