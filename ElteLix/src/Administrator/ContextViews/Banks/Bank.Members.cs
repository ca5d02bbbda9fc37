using System;
using System.Data;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.ComponentModel;
using ElteLix.Administrator;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.ContextViews.EvritroStations;
using ElteLix.Administrator.StringResources;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;
using ElteLix.Shared.Library;
using ElteLix.Administrator.Security;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Banks
{
    #region Bank object class

    public partial class Bank
    {
        private static JoinWithDataObjectCacheReloadOptions _staticEDIStationsReload;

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

        [Browsable(false)]
        public PluginEditorControl.PluginTypes PluginType 
        {
            get { return DataObjectHelpers.IsTrue( Plugins ) ? PluginEditorControl.PluginTypes.Ours : PluginEditorControl.PluginTypes.Unknown; }
        }

        [DataObjectEntry(Length = 64)]
        [DataObjectGridColumn]
        [PropertySortOrder(1)]
        [SRCategory("Bank.Category.General")]
        [MergableProperty(false)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [PropertySortOrder(2)]
        [SRCategory("Bank.Category.General")]
        [Editor(typeof(PluginEditor), typeof(UITypeEditor))]
        [MergableProperty(false)]
        public object Plugins
        {
            get { return _plugins; }
            set { _plugins = value; }
        }

        [PropertySortOrder(3)]
        [SRCategory("Bank.Category.EvritroStation")]
        [TypeConverter(typeof(ListBoxItemTypeConverter<LoginDllDataObject>))]
        [Editor(typeof(ListBoxEditor<LoginDllDataObject>), typeof(UITypeEditor))]
        [DataObjectGridColumn(FormatProvider = typeof(ListBoxItemTypeConverter<LoginDllDataObject>))]
        public LoginDllDataObject SourceOfIdentification
        {
            get { return _sourceOfIdentification; }
            set { _sourceOfIdentification = value; }
        }

        [PropertySortOrder(4)]
        [SRCategory("Bank.Category.EvritroStation")]
        [TypeConverter(typeof(ListBoxItemTypeConverter<LoginDllDataObject>))]
        [Editor(typeof(ListBoxEditor<LoginDllDataObject>), typeof(UITypeEditor))]
        [DataObjectGridColumn(FormatProvider = typeof(ListBoxItemTypeConverter<LoginDllDataObject>))]
        public LoginDllDataObject SourceOfPayment
        {
            get { return _sourceOfPayment; }
            set { _sourceOfPayment = value; }
        }

        [PropertySortOrder(5)]
        [SRCategory("Bank.Category.EvritroStation")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        [DataObjectGridColumn(FormatProvider = typeof(YesNoTypeConverter), HideByDefault = true )] 
        public bool CanTransferFunds
        {
            get { return _canTransferFunds; }
            set { _canTransferFunds = value; }
        }

        [Browsable(false)]
        public AuthenticationModeType TerminalAuthenticationMode
        {
            get { return _terminalAuthenticationMode; }
            set { _terminalAuthenticationMode = value; }
        }

        [PropertySortOrder(5)]
        [SRCategory("Bank.Category.NetworkTerminal")]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [DefaultValue(true)]
        public bool LogonIdAndPassword
        {
            get { return _terminalAuthenticationMode == AuthenticationModeType.LogonIdandPassword; }
            set
            {
                if (value == true)
                {
                    _terminalAuthenticationMode = AuthenticationModeType.LogonIdandPassword;
                    _tryBlankPassword = false;
                    _passwordRequired = false;
                }
            }
        }

        [SRCategory("Bank.Category.NetworkTerminal")]
        [PropertySortOrder(6)]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [DefaultValue(false)]
        public bool TryBlankPassword
        {
            get { return _tryBlankPassword; }
            set
            {
                _tryBlankPassword = value;
                if (value == true)
                {
                    _passwordRequired = false;
                    _terminalAuthenticationMode = AuthenticationModeType.LogonIdandPassword;
                }
            }
        }

        [PropertySortOrder(7)]
        [SRCategory("Bank.Category.NetworkTerminal")]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [DefaultValue(false)]
        public bool CardSwipe
        {
            get { return TerminalAuthenticationMode == AuthenticationModeType.CardSwipe; }
            set { TerminalAuthenticationMode = value == true ? AuthenticationModeType.CardSwipe : AuthenticationModeType.LogonIdandPassword; }
        }

        [PropertySortOrder( 8 )]
        [SRCategory( "Bank.Category.NetworkTerminal" )]
        [Editor( typeof ( GuestCardTypesEditor ), typeof ( UITypeEditor ) )]
        [TypeConverter( typeof ( GuestCardTypesConverter ) )]
        [MergableProperty( false )]
        public BindingList<GuestCardTypeDefinition> GuestCardTypes
        {
            get { return _guestCardTypes; }
            set { _guestCardTypes = value; }
        }

        [PropertySortOrder(9)]
        [DefaultValue(false)]
        [SRCategory("Bank.Category.NetworkTerminal")]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool PasswordRequired
        {
            get { return _passwordRequired; }
            set { _passwordRequired = value; }
        }

        [PropertySortOrder(10)]
        [DefaultValue(false)]
        [SRCategory("Bank.Category.NetworkTerminal")]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool AutomaticCardRegistration  { get;  set; }

        [PropertySortOrder(11)]
        [DefaultValue(false)]
        [SRCategory("Bank.Category.NetworkTerminal")]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool MaskLogonEntry  { get;  set; }

        private List<EDIEvritroStation> EDIStations
        {
            get { return _associatedWithStations; }
            set { _associatedWithStations = value; }
        }


        // When this object is saved, does it need tp reload the cache. We say YES if we have changed a Name.
        private static JoinWithDataObjectCacheReloadOptions EDIStationsReload
        {
            get
            {
                return _staticEDIStationsReload;
            }
            set
            {
                _staticEDIStationsReload = value;
            }
        }

        public override DataObject.InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
        {
            return base.GetInformationMessage(propertyName, reason);
        }


        #region Interface IDatabaseActions

        // dbClient supplied by Object explorer based on the server selected. Used to add or delete to Server
        // is called from UpdateDataObject
        public void Refresh(PSComDBClient dbClient)
        {
            // this is DataObjectView.RefreshRecords. We need to refresh the Payment method and the identification method which may differ on the evritroServer and
            // here.
        Bank bank = dbClient.RefreshObject(this);
        DBSourceOfIdentificationName = bank._sourceOfIdentification == null ? String.Empty : bank._sourceOfIdentification.Name;
        DBSourceOfPaymentName = bank._sourceOfPayment == null ? String.Empty : bank._sourceOfPayment.Name;
        Timestamp = bank.Timestamp;
        }

        // ditto
        public static DataTable Populate(PSComDBClient dbClient)
        {
            return dbClient.GetTable("spGetBank");
        }

        // is called from UpdateDataObject
        public void Update(PSComDBClient dbClient)
        {
            var bankResult = dbClient.BankExecuteSelect(Id, 1);
            Timestamp  = (byte[])bankResult.Rows[0]["Timestamp"];
            Store(dbClient);

            // We need to update the BankEvritroStation's name if the Banks Name was updated to something different
            if (_staticEDIStationsReload == JoinWithDataObjectCacheReloadOptions.Always)
            {
                // We need to update the JoinAssociations
                if (!_associatedWithStations.Any())
                {
                    return;
                }

                _associatedWithStations.ForEach(ediStation => dbClient.UpdatePrintingHost(ediStation, false));
            }
            _staticEDIStationsReload = JoinWithDataObjectCacheReloadOptions.Never;
        }

        // This is for object Bank
        private void UpdateSourceOfPayment(LoginDllDataObject TransferDll)
        {
            // You can only transfer funds if logon and password is used. For other logon methods the server insists that no payment is going to occur.
            if (TransferDll.Name == "Evritro.StradaTransfer.dll")
            {
                _canTransferFunds = true;
                _terminalAuthenticationMode = AuthenticationModeType.LogonIdandPassword;
            }
            _sourceOfPayment = TransferDll;
        }


        // dbClient supplied by Object explorer based on the server selected. Used to add or delete to Server
        // is called from DataObject.DeleteDataObject
        public void Delete(PSComDBClient dbClient)
        {
            var bankDataTable = dbClient.BankExecuteSelect(Id, 1);
            Timestamp  = (byte[])bankDataTable.Rows[0]["Timestamp"];
            _associatedWithStations.ForEach(station =>
                            {
                                station.StationBank = null;
                                dbClient.UpdatePrintingHost(station, false);
                            });
            dbClient.BankExecuteSelect(Id, 0);
        }

        #endregion Interface IDatabaseActions

        public Type CreateDataObjectType
        {
            get { return typeof(BankCreate); }
        }

        public bool IdentifiesUser()
        {
            return _sourceOfIdentification != null && _sourceOfIdentification.HasId;
        }

        /// <summary>A release station needs its bank to identify the user.</summary>
        [Browsable(false)]
        public bool CanAddReleaseStation
        {
            get { return IdentifiesUser(); }
        }

        /// <summary>
        /// The print servers that run release stations of this bank, of the stations already read (a bank's
        /// validation reads every property while the lists are read: it reads no list itself).
        /// </summary>
        [Browsable(false)]
        public List<ElteLix.Administrator.ContextViews.Servers.Server> ReleaseStationServers
        {
            get
            {
                return DataObjectCache.Singleton.EnumerableDataRecords<ElteLix.Administrator.ContextViews.EvritroStations.ReleaseStation>(
                        s => s.StationBank != null && s.StationBank.Id == Id && s.PrintServer != null)
                    .Select(s => s.PrintServer).Distinct().ToList();
            }
        }

        public Func<object, bool> ListBoxItemPredication(string propertyname, IIdentificationAndPayment identificationAndPayment)
        {
            if (DataObjectHelpers.EqualsIgnoreCase(propertyname, "SourceOfIdentification"))
            {
                return loginDll => loginDll == LoginDllDataObject.NullLoginDll || ((LoginDllDataObject)loginDll).HasId;
            }
            if (DataObjectHelpers.EqualsIgnoreCase(propertyname, "SourceOfPayment"))
            {
                return loginDll => loginDll == LoginDllDataObject.NullLoginDll || ((LoginDllDataObject)loginDll).HasCash;
            }
            return loginDll => true;
        }

        public Func<object, bool> ListBoxItemPredication(ITypeDescriptorContext context, Type listType, ref string filterDescription)
        {
            if (context == null || context.PropertyDescriptor == null)
            {
                return loginDll => true;
            }
            return ListBoxItemPredication(context.PropertyDescriptor.Name, this);
        }

        // Transferring funds is only possible when the terminal logs on with id and password.
        private void UpdateCanTransferFunds(Bank bank)
        {
            if (!bank._canTransferFunds)
            {
                bank._terminalAuthenticationMode = AuthenticationModeType.LogonIdandPassword;
            }
        }

        /// <summary>
        /// Returns the comparison function (predicate) to determine whether they are the same
        /// </summary>
        /// <returns></returns>
        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            return dr => dr.Field<int>("Id") == Id;
        }

        // implements interface IListBoxItem for SelectedItem
        string IListBoxItem.ListBoxDisplayName
        {
            get { return Name; }
        }

        public override object DefaultValue(PropertyDescriptor propertyDescriptor)
        {
            if (DataObjectHelpers.EqualsIgnoreCase(propertyDescriptor.Name, "SourceOfIdentification") ||
                DataObjectHelpers.EqualsIgnoreCase(propertyDescriptor.Name, "SourceOfPayment"))
            {
                return LoginDllDataObject.NullLoginDll;
            }
            return base.DefaultValue(propertyDescriptor);
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Converts the xml of guest card types to a BindingList of GuestCardTypeDefinitions.
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        protected BindingList<GuestCardTypeDefinition> GuestCardTypeDefinitionsFromXml( string xml )
        {
            XDocument document = XDocument.Parse( xml );
            return document == null
                       ? new BindingList<GuestCardTypeDefinition>()
                       : new BindingList<GuestCardTypeDefinition>( ( from card in document.Descendants( "cardType" )
                                                                     select GuestCardTypeDefinition.FromXml( card ) ).ToList() );
        }

        protected string GuestCardTypeDefinitionsToXml()
        {
            var cardTypesElement = new XElement( "cardTypes" );
            GuestCardTypes.ToList().ForEach( guestCardType => cardTypesElement.Add( guestCardType.ToXml() ) );
            return cardTypesElement.ToString();
        }

        private static string LoginDllIcon(LoginDllDataObject dll)
        {
            return String.Format("LoginDllDataObject.{0}.{1}.0.ico", DataObjectHelpers.IsTrue(dll.HasCash) ? "Cash" : "NoCash",
                                 DataObjectHelpers.IsTrue(dll.HasId) ? "ID" : "NoID");
        }

        private static string LoginDllName(LoginDllDataObject dll)
        {
            return LoginDllDataObject.NullLoginDllName == dll.Name
                       ? SR.GetString("LoginDllDataObject.NullLoginDllName.Name")
                       : dll.Name;

        }

    }

    #endregion  Bank object class




    #region  BankCreate object

    public partial class BankCreate
    {
        public void Create(PSComDBClient dbClient)
        {
            DataTable result = dbClient.BankExecuteSelect(1);
            Id = (int)result.Rows[0]["Id"];
            Timestamp = (byte[])result.Rows[0]["Timestamp"];
            Store(dbClient);
        }

        public override string SRRootName
        {
            get { return "Bank"; }
        }
    }

    #endregion  BankCreate object 




    #region  BankDataView that displays the DataGridView

    internal partial class BankDataView : DataObjectView
    {
        public BankDataView()
            : base(typeof(Bank))
        {
            TypedTag = DataObjectViewType.BankDataView;
        }

        private void InitializeComponent()
        {
            // Left out of the build (README): written against another console host (drag-drop and refresh-argument
            // handlers, a console application root); nothing calls this method.
#if CONSOLE_HOST_HANDLERS
            AddDragDropHandlers();
            AddRefreshArgsHandlers();

            // The GuestCardType attributes for all accounts are dependent on the DefaultCardTypes list
            // within EDI preferences. ToHandle the refresh of the EDI preferences.
            EvritroAdministratorConsoleApp.Instance.GetConsoleRoot().PrintingHostDataView.OnRefresh +=
                delegate { OnRefreshArgs(new RefreshDataObjectArgs(false)); };
#endif
        }



        #region Database

        public override void RefreshRecords(WaitDialog waitDialog)
        {
            base.RefreshRecords(waitDialog);
        }


        #endregion Database




        #region  CanEnableDeleteAction

        public override bool CanEnableDeleteAction(List<DataObject> selectedObjects)
        {
            return selectedObjects != null
                   && base.CanEnableDeleteAction(selectedObjects)
                   && selectedObjects.All(b => b is Bank);
        }

        #endregion  CanEnableDeleteAction 

    }
    #endregion  BankDataView that displays the DataGridView 
}
