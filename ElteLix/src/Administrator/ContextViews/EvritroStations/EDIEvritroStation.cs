using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Resources;
using System.Security.Permissions;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.AccessTimes;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.Helpers;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Shared.Library;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    public partial class EDIEvritroStation : EvritroStation, IDatabaseRefreshAction, IDatabaseUpdateAction, IDatabaseDeleteAction,
        ICreateDataObject, IFindObjectWithDataRow
    {
        /// <summary>The server an EDI station signs up with: its SignupServer.</summary>
        [Browsable(false)]
        public ElteLix.Administrator.ContextViews.Servers.Server EDIServer
        {
            get { return SignupServer; }
            set { SignupServer = value; }
        }



        private ControlledDevice _copier = null;
        private short? _mfdPollPeriod = null;
        private SqlEdiXmlProperty accessTimeIniProperty;
        private IntegerEdiXmlProperty inactivityTimeIniProperty;
 
        public EDIEvritroStation()
            : this(null)
        {
        }

        public EDIEvritroStation(DataRow dataRow)
            : base(dataRow)
        {
            GetCustomProperty("MfdPollPeriod").ReadOnly = ((XmlTerminalTypeValue & XmlTerminalType.MfdEnabled) == XmlTerminalType.MfdEnabled) == false;
            GetCustomProperty("WaitForAuth").ReadOnly = (XmlTerminalTypeValue & XmlTerminalType.WaitForAuth) == XmlTerminalType.WaitForAuth;
            GetCustomProperty("MfdPollPeriod").ConstructionValue = new Int32Range(1, short.MaxValue);
        }

        public void ShowHideCustomProperties(bool show)
        {
            accessTimeIniProperty.Hidden = !show;
            inactivityTimeIniProperty.Hidden = !show;
        }

        public static string EncodeConfigurationData(string config_data)
        {
            config_data = config_data.Replace("\r", "");
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(config_data));
        }

        public static string DecodeConfigurationData(string config_data)
        {
            string result = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(config_data)).Trim();
            result = result.Replace("\r", "");
            return result;
        }

        public override void Populate(DataRow dataRow)
        {
            base.Populate(dataRow);

            // Convert Devices with terminal type EDI into DO only (from the controlled device DLL)
            if ((((int)TerminalType & Int32.Parse(TerminalTypeAttributes.EtsTerminalTypeFlags.ETSTerminalTypeEdi, System.Globalization.NumberStyles.HexNumber)) > 0))
            {
                EvritroStation station = EvritroStation.ConstructEvritroStation(dataRow);
                InterOpEDIDevice ediDevice = EvritroStation.EvritroStationOpClass.BuildControlledDevice(station,
                    station.Uuid) as InterOpEDIDevice;

                PropertyGridPopulationState = PropertyGridPopulationState.dataObject;
                bool savedHideActionProperties = HideActionProperties;
                HideActionProperties = false;
                if (ediDevice != null)
                {
                    Copier = new EDIEvritroStationOp(ediDevice).InteropDevice;
                }
                else
                {
                    string[] data = station.Udf2.Split('/');
                    if (data != null && data.Length > 0)
                    {
                        var copierpickupID = data.FirstOrDefault(d => d.ToUpper().Contains("COPIERPICKUPID"));
                        if (copierpickupID != null)
                        {
                            int id = Convert.ToInt32(copierpickupID.Split('=')[1].ToString());
                            Copier = new EvritroStationOp(id, null, this).ControlledDevice;
                        }
                    }
                }
                HideActionProperties= savedHideActionProperties;
                PropertyGridPopulationState = PropertyGridPopulationState.normal;
                PropertyGrid_RefreshCustomProperties("ExtendedProperties");
            }
            SynchronizeAccessTimeFromConfigData();

        }

        public override DataObject.InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
        {
            return base.GetInformationMessage(propertyName, reason);
        }

      
        private int? DBCopier { get; set; }

        public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(sender, e);
        }

        public override bool OnPropertyChanging(object sender, ElteLix.Shared.Library.CancelPropertyNotificationEventArgs e)
        {
            return base.OnPropertyChanging(sender, e);
        }

        [ElteLix.Administrator.StringResources.SRCategory("EDIEvritroStation.Category.Copying")]
        [TypeConverter(typeof(NullListBoxItemTypeConverter<ControlledDevice>)), Editor(typeof(ElteLix.Administrator.ContextViews.UITypeEditors.NullFilterListBoxEditor<ElteLix.Administrator.ContextViews.Devices.ControlledDevice>), typeof(System.Drawing.Design.UITypeEditor)), ListBox("Name")]
        public ElteLix.Administrator.ContextViews.Devices.ControlledDevice Copier {
            get
            {
                return _copier;
            }
            set
            {
                if (_copier != value)
                {
                    _copier = value;
                    IsMarkedForUpdate = true;

                    try
                    {
                        int? dbValue, myValue;

                        dbValue = DBCopier;
                        myValue = _copier == null ? 0 : _copier.Id;

                        IsDataChanged = dbValue == null || (dbValue.GetValueOrDefault() != myValue.GetValueOrDefault());
                    }
                    catch (System.InvalidOperationException)
                    {
                        IsDataChanged = false;
                    }
                }
            }
        }

        private ElteLix.Administrator.ContextViews.Devices.ControlledDevice PreviousCopier { get; set; }

        [ElteLix.Administrator.StringResources.SRCategory("EDIEvritroStation.Category.General")]
        [DefaultValue((short)120)]
        public short? MfdPollPeriod {
            get
            {
                return _mfdPollPeriod;
            }
            set
            {
                _mfdPollPeriod = value;
            }
        }


        // The station's MFD attributes, saved as XmlTerminalType flags in its Attributes.
        [ElteLix.Administrator.StringResources.SRCategory("EDIEvritroStation.Category.General")]
        public bool MfdEnabled { get; set; }

        [ElteLix.Administrator.StringResources.SRCategory("EDIEvritroStation.Category.General")]
        public bool CapEnabled { get; set; }

        [ElteLix.Administrator.StringResources.SRCategory("EDIEvritroStation.Category.General")]
        public bool SmpEnabled { get; set; }

        [ElteLix.Administrator.StringResources.SRCategory("EDIEvritroStation.Category.General")]
        public bool WaitForAuth { get; set; }

        private XmlTerminalType XmlTerminalTypeValue
        {
            get
            {
                XmlTerminalType flags = XmlTerminalType.Unused;
                if (MfdEnabled) flags |= XmlTerminalType.MfdEnabled;
                if (CapEnabled) flags |= XmlTerminalType.MfdCapEnabled;
                if (SmpEnabled) flags |= XmlTerminalType.MfdSmpEnabled;
                if (WaitForAuth) flags |= XmlTerminalType.WaitForAuth;
                return flags;
            }
        }

        protected override void UpdateTerminalTypeCustomProperties()
        {
            if (WaitForAuth == true)
                accessTimeIniProperty.Hidden = false;

            DataObjectCustomProperty capEnabled = (from cp in CustomProperties.Cast<DataObjectCustomProperty>()
                                                   where cp.PropertyName == "CapEnabled"
                                                   select cp).SingleOrDefault();

            DataObjectCustomProperty smpEnabled = (from cp in CustomProperties.Cast<DataObjectCustomProperty>()
                                                   where cp.PropertyName == "SmpEnabled"
                                                   select cp).SingleOrDefault();

            if (capEnabled != null)
                capEnabled.Hidden = !MfdEnabled;

            if (smpEnabled != null)
                smpEnabled.Hidden = !MfdEnabled;

            accessTimeIniProperty.Hidden = !WaitForAuth;
            inactivityTimeIniProperty.Hidden = !WaitForAuth;
        }

        public override void Clone(EvritroStation evritroStation)
        {
            EDIEvritroStation edistation = evritroStation as EDIEvritroStation;
            EDIEvritroStation thisstation = this;

            if (edistation != null && thisstation != null)
            {
                thisstation.Copier = edistation.Copier;
                thisstation.WaitForAuth = edistation.WaitForAuth;
                thisstation.MfdEnabled = edistation.MfdEnabled;
            }

            base.Clone(evritroStation);
        }

        private bool SynchronizeAccessTimeFromConfigData()
        {
            string[] data = Udf2.Split('/');

            if (data != null)
            {
                foreach (var kv in data)
                {
                    if (kv.ToLower().Contains("accesstime"))
                    {
                        try
                        {
                            string[] accessTimes = kv.Split('=');

                            if( accessTimes.Length > 1)
                            {
                                string[] times = accessTimes[1].Split(',');
                                if (times != null && times.Length > 0)
                                {
                                    foreach (string item in times)
                                    {

                                        ElteLix.Administrator.ContextViews.AccessTimes.AccessTime at =
                                            AccessTimeList.FirstOrDefault(a => a.Id == Convert.ToInt32(item));

                                        accessTimePickerList.AccessTimes.Add(at);
                                    }
                                }
                            }
                        }
                        catch
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        public void Refresh(PSComDBClient dbClient)
        {
            DataRow row = EvritroStationOpClass.GetDataRow(dbClient, Id);
            this.Populate(row);
        }

        public void RefreshCopier(PSComDBClient dbClient)
        {
            if (AttributesAsBitfield != null && AttributesAsBitfield.Length >= 50)
            {
                string idString = AttributesAsBitfield[49];
                DBCopier = GetDictFromIDString(idString)[0];
            }

            if (_copier == null)
            {
                DBCopier = null;
            }
            else
            {
                DBCopier = _copier.Id;
            }
            base.RefreshRelated(dbClient);
        }

        public override void RefreshRelated(PSComDBClient dbClient)
        {
            DBCopier = null;
            base.RefreshRelated(dbClient);
        }

        protected string ConfigurationData()
        {
            if (Copier != null)
            {
                string enableDischargePoints = base.EnableDischargePoints ? ";EnableDischargePoints=true" : "";
                string pseudoID = Copier.Uuid == null ? base.ElteLixUuid == null ? "" : base.ElteLixUuid : Copier.Uuid;
                return String.Format(";CopierPickUpID={0};PseudoID={1};ListType={2}{3};MFDPollPeriod={4}",
                Copier.Id,
                pseudoID,
                (Copier.IsBlackList ? "Black list" : "White list"),
                enableDischargePoints,
                MfdPollPeriod
                );
            }
            else return "";
        }

        public void Update(PSComDBClient dbClient)
        {
            string UDF2=null;

            try
            {
                if (Copier == null)
                {
                    UDF2 = string.Empty;
                }
                else
                {
                    if (base.IsEnableDischargePointsDefined || base.ElteLixUuidHasChanged || MfdPollPeriod != null)
                    {
                        string enableDischargePoints = base.EnableDischargePoints ? ";EnableDischargePoints=true" : "";
                        string pseudoID = Copier.Uuid == null ? "" : Copier.Uuid;
                        UDF2 = String.Format(";CopierPickUpID={0};PseudoID={1};ListType={2}{3};MFDPollPeriod={4}",
                            Copier.Id,
                            pseudoID,
                            (Copier.IsBlackList ? "Black list" : "White list"),
                            enableDischargePoints,
                            MfdPollPeriod
                            );
                    }
                }

                XmlTerminalType xmlAttributes = XmlTerminalType.Unused;

                if(CapEnabled)
                    xmlAttributes |= XmlTerminalType.MfdCapEnabled;
                if (SmpEnabled)
                    xmlAttributes |= XmlTerminalType.MfdSmpEnabled;
                if (MfdEnabled)
                    xmlAttributes |= XmlTerminalType.MfdEnabled;
                if (WaitForAuth)
                {
                    if (accessTimePickerList.AccessTimes.Count == 0)
                    {
                        MessageBox.Show(Strings.EDIEvritroStation_WaitForAuthEnabled_NoAccessTimesMsg);
                        return;
                    }

                    xmlAttributes |= XmlTerminalType.WaitForAuth;
                }

                if (PropertyGridPopulationState == PropertyGridPopulationState.dataObject)
                {
                    if (WaitForAuth == true && accessTimePickerList.AccessTimes.Count == 0)
                        return;
                    else if (WaitForAuth == false)
                        accessTimePickerList.AccessTimes.Clear();
                }

                string accessTimes = "";

                foreach (ElteLix.Administrator.ContextViews.AccessTimes.AccessTime at in accessTimePickerList.AccessTimes)
                {
                    if (String.IsNullOrEmpty(accessTimes))
                        accessTimes = at.Id.ToString();
                    else
                        accessTimes += string.Format(",{0}", at.Id.ToString());
                }

                UDF2 = UDF2 + "/" + "AccessPointId=" + accessTimes + "/" + "IdleTimeOut=" + inactivityTimeIniProperty.Value.ToString();


                EvritroStation updateStation = EvritroStation.ConstructEvritroStation(DataRowForUpdate);
                updateStation.Udf2 = UDF2;

                EmitArgumentTrace(ArgumentNameConfigUpdateData, updateStation.Udf2);
                updateStation.Attributes = xmlAttributes.ToString(TerminalTypeAttributes.XmlTTAttributeConvertFormat);
                updateStation.TerminalType = this.TerminalType;

                if (PropertyGridPopulationState == PropertyGridPopulationState.dataObject)
                {
                    if (Copier == null && DBCopier != null)
                        DBCopier = 0;

                    if (Copier == null || DBCopier != Copier.Id || PreviousCopier != Copier)
                    {
                        PrepareConnectionParameter(new StandardConnectionParameter<EvritroStation>(updateStation, "UpdateFrameType"));
                    }
                    if (Copier == null || DBCopier == null || DBCopier != Copier.Id || PreviousCopier != Copier)
                    {
                        PrepareConnectionParameter(new StandardConnectionParameter<EvritroStation>(updateStation, "UpdateMFDPackages"));
                    }
                    PrepareConnectionParameter(new StandardConnectionParameter<EvritroStation>(updateStation, "UpdateStationConfig"));
                    updateStation.Id = Id;
                    PrepareConnectionParameter(new StandardConnectionParameter<EvritroStation>(updateStation, "UpdateStationConfig", PropertyGridPopulationState.dataObject));
                    PersistentConnectionManager.Instance.PerformDataBaseSetDataQueries(this, PropertyGridPopulationState.dataObject);
                    PersistentConnectionManager.Instance.PerformDataBaseSetDataQueries(this, PropertyGridPopulationState.normal);
                    Refresh(dbClient);
                }
                else
                {
                    updateStation.PrepareForUpdate(dbClient);
                    updateStation.Update(dbClient);
                }
                RefreshCopier(dbClient);
    }
            finally
            {
                DataRowForUpdate = null;
            }




            }

        public void Delete(PSComDBClient dbClient)
        {
            if (DataRowForUpdate != null)
            {
                DataRowForUpdate.Delete();
                DataRowForUpdate = null;
            }
        }

        public Type CreateDataObjectType
        {
            get { return typeof(EDIEvritroStation); }
        }

        public static DataTable Populate(PSComDBClient dbClient)
        {
            // Get EDI and searching stations
            DataTable result;
            dbClient.GetETSTcpipConfigs(out result, EvritroStationType.ServerOnlyMiDs,
                EvritroStationTemp.Real);
            
            return result;
        }

        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            return ((d) => ((TerminalType80)d.Field<decimal>(r_TerminalType80)).HasFlag(TerminalType80.UsingEDI)
                && (Id == d.Field<decimal>(r_TcpipConfigID)));
        }

        [Browsable(false)]
        public override Image Image {
            get
            {
                    return StationImage("_0090_PHARO03");
            }
        }

        /// <summary>
        /// Filters the item list for the particular property, for example the access times
        /// </summary>
        public override Func<object, bool> ListBoxItemPredication(ITypeDescriptorContext context, Type listType, ref string filterDescription)
        {
            if (context.PropertyDescriptor.DisplayName == "Access Times to be used")
            {
                return ((s) => 
                    {
                         return (s as ElteLix.Administrator.ContextViews.AccessTimes.AccessTime).Id != 0;
                    });
            }
            else
            {
                return base.ListBoxItemPredication(context, listType, ref filterDescription);
            }
        }

        public override bool EnumItemPredication(ITypeDescriptorContext context, Type enumType, Enum value)
        {
            if (enumType == typeof(YesNoType))
            {
                if (value.Equals(YesNoType.Yes))
                    return MfdEnabled.Equals(true);

            }

            return base.EnumItemPredication(context, enumType, value);
        }

        public override object DefaultValue(PropertyDescriptor propertyDescriptor)
        {
            if (propertyDescriptor.Name == "Advanced")
            {
                return false;
            }

            return base.DefaultValue(propertyDescriptor);
        }

    }

    internal class XMLSchemaException : Exception
    {
        public XMLSchemaException(string message)
            : base(message)
        {
        }
    }
}
