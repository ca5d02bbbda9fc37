#pragma warning disable 1591

using System;
using System.Data;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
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
    [ResourceDefinition(ReferenceType = "Context:Banks")]
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    public partial class Bank : DataObject, IDatabaseRefreshAction, IDatabaseUpdateAction, IDatabaseDeleteAction, ICreateDataObject, 
                                                     IIdentificationAndPayment, IPluginEditor, IFindObjectWithDataRow, IListBoxItem, IListBoxItemPredication
    {
        private byte[] _timestamp;
        private int _id;
        private string _name;
        private LoginDllDataObject _sourceOfIdentification;
        private LoginDllDataObject _sourceOfPayment;
        private bool _canTransferFunds;
        private object _plugins;
        private AuthenticationModeType _terminalAuthenticationMode;
        private bool _tryBlankPassword;
        private bool _passwordRequired;
        private BindingList<GuestCardTypeDefinition> _guestCardTypes;
        private List<EDIEvritroStation> _associatedWithStations = new List<EDIEvritroStation>();
        private string _dbSourceOfIdentificationName;
        private string _dbSourceOfPaymentName;

        public Bank()
        {
            TerminalAuthenticationMode = AuthenticationModeType.None;
            TruncateToDecimalPlaces = true;
        }

        public Bank(DataRow dataRow ) : base(dataRow )
        {
            TruncateToDecimalPlaces = true;
        }

        #region DataObject Overridden methods

        // takes dataRow information and populates the data object
        //
        // We need to populate the DBIdentificationSourceName and the DBPaymentSourceName when the object is first populated. After a valid operation on the
        // bank object (insert/update), the DBIdentificationSourceName and DBPaymentSourceName are refreshed from the EvritroServer.
        // 
        public override void Populate(DataRow dataRow)
        {
            base.Populate(dataRow);
            if (dataRow != null )
            {
                Id  = ( int )dataRow["Id" ];
                Name  = ( string )dataRow["Name" ];
                DBSourceOfIdentificationName = ( string )dataRow["SourceOfIdentification" ];
                DBSourceOfPaymentName = ( string )dataRow["SourceOfPayment" ];
                SourceOfIdentification = LoginDll(DBSourceOfIdentificationName);
                SourceOfPayment = LoginDll(DBSourceOfPaymentName);

                Timestamp = ( byte[] )dataRow["Timestamp"];

                CanTransferFunds = ( bool )( dataRow["CanTransferFunds"] );
                Plugins = dataRow["Plugins"];
                LogonIdAndPassword = ( bool )dataRow["LogonIdAndPassword" ];
                TryBlankPassword = ( bool )dataRow["TryBlankPassword" ];
                PasswordRequired = ( bool )dataRow["PasswordRequired" ];

                // Make it backwards compatible (with pre v4.8 databases)
                string guestCardTypes = dataRow.Table.Columns.Contains( "GuestCardTypes")
                                            ? ( string )dataRow[ "GuestCardTypes"]
                                            : "<data />";
                GuestCardTypes = GuestCardTypeDefinitionsFromXml(guestCardTypes);
                MaskLogonEntry = (bool)dataRow["MaskLogonEntry"];
                AutomaticCardRegistration = (bool)dataRow["AutomaticCardRegistration"];
                CardSwipe = (bool)dataRow["CardSwipe"];
            }

        }

        // returns false if the action is to be cancelled
        public override bool OnPropertyChanging(System.Object sender, CancelPropertyNotificationEventArgs e)
        {
            if ((DataObjectHelpers.IsTrue(Plugins)) && DataObjectHelpers.EqualsIgnoreCase(e.PropertyDescriptor.Name, "CanTransferFunds"))
            {
                e.Cancel = true;            
                e.Message = SR.InformationMessage["InformationMessage.Bank.PropertyChanging.CannotCanTransferFundsIfTenderOverrideApp"];
            }
            else if (DataObjectHelpers.EqualsIgnoreCase(e.PropertyDescriptor.Name, "CanTransferFunds"))
            {
                Bank bank = this;
                UpdateCanTransferFunds(bank);
            }
            return base.OnPropertyChanging(sender,e);
        }

        // called just after the assigned property changes
        public override void OnPropertyChanged(System.Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // If we change the Ours/Office setting (the first item of the Plugin Editor), the PhrasefileLevel property (the third item of the 
            // Plugin Editor) becomes irrelevant. Apart from using up space, this may confuse users because the server no longer uses the PhrasefileLevel for 
            // whatever displays on the terminals. Setting the PhrasefileLevel to undefined would cause the UITypeEditor (if it is a PluginEditorControl)
            // to update itself (remove PhrasefileLevel and shorten length of string in editor).

            // For example, PluginType is PluginEditorControl.PluginTypes.PluginType.Ours
            // and PhrasefileLevel is PluginEditorControl.PhrasefileLevelType.Full: String is "Ours - Full"
            // sender is the EvritroEditor User Control

            if (DataObjectHelpers.EqualsIgnoreCase(e.PropertyName, "Plugins"))
            {
                PluginEditorControl pluginControl = (PluginEditorControl)sender;
                if (pluginControl.PluginType == PluginEditorControl.PluginTypes.Ours)
                {
                    pluginControl.PhrasefileLevel = PluginEditorControl.PhrasefileLevelType.Unknown;
                    pluginControl.UpdateStringInEditor();
                }
                else if (pluginControl.PluginType == PluginEditorControl.PluginTypes.Unknown)
                {
                    TruncateToDecimalPlaces = false;
                }
            }
            base.OnPropertyChanged(sender, e);
        }
        #endregion DataObject Overridden methods

        #region Supporting properties

        // needed because setting the SourceOfIdentification and SourceOfPayment type converter
        // means the DBs change before being synchronized.
        /// <summary>
        /// This is the DBSourceOfIdentificationName from the EvritroServer
        /// </summary>
        private string DBSourceOfIdentificationName
        {
            get { return _dbSourceOfIdentificationName; }
            set { _dbSourceOfIdentificationName = value; }
        }

        /// <summary>
        /// This is the DBSourceOfPayment from the EvritroServer
        /// </summary>
        private string DBSourceOfPaymentName
        {
            get { return _dbSourceOfPaymentName; }
            set { _dbSourceOfPaymentName = value; }
        }

        // the login dll of the name the EvritroServer stores, from the console's list of them (spGetLoginTerminalType)
        private static LoginDllDataObject LoginDll(string name)
        {
            return BindingListCache.Cache.Populate<LoginDllDataObject>(false).FirstOrDefault(dll => dll.Name == name);
        }

        #endregion Supporting properties
    }

 
    [StringResources.SRDisplayName("Bank.Insert.DisplayName")]
    [AdministratorHelpTopic(2060)]
    [CreateResourcePermission(System.Security.Permissions.SecurityAction.Demand, ReferenceType = "Context:Banks" )]
    public partial class BankCreate : Bank , IDatabaseCreateAction
    {
        public BankCreate()
        {
            // IdentificationSource and PaymentSource depend on availability of LoginDlls, so not known on creation time.
            HidePropertiesPolicy.SetHidePropertiesWhenCreated(this, true);
            RemoveEntryAttributesPolicy.SetRemoveEntryAttributesWhenCreated(this, true);
        }
    }
}
