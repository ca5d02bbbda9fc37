/*
 * Inserts a new user from the values entered on the creation screen. The constructor sets
 * defaults, API server settings and empty purses. Create then, inside one transaction, fills
 * sp_insert_user's parameters, checks the role's delegates, installs a translation for licence
 * errors, runs the insert and reads back the new Id. Cost-center constraints and server parameters
 * are written afterwards, because both depend on that Id. Create expects Id still to be 0.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Security.Permissions;
using ElteLix.Administrator.ContextViews.Alerts;
using ElteLix.Administrator.ContextViews.CostCenters;
using ElteLix.Administrator.ContextViews.Groups;
using ElteLix.Administrator.ContextViews.DiscountRates;
using ElteLix.Administrator.ContextViews.Roles;
using ElteLix.Administrator.ContextViews.SystemSettings;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Shared.Library;


namespace ElteLix.Administrator.ContextViews.Users
{
    /// <summary>
    /// User Data Entry Screen
    /// </summary>
    [AdministratorHelpTopic(6060)]
    [ResourcePermissions(SecurityAction.Demand, ReferenceType = "Context:User Accounts", Name = null, Privileges = "Read,Update", RequiresAllPrivileges = true)]
    [ResourcePermissions(SecurityAction.Demand, ReferenceType = "Context:User Accounts", Privileges = "Create")]
    [SRDisplayName("User.Insert.DisplayName")]
    public partial class UserCreate : User, IDatabaseCreateAction {

        // constructors

        public UserCreate() : base() {
            // Duplicate checks follow the same alert switch as alerts, so with user alerts off no
            // duplicate logon id is rejected here.
            DisableAlerts = !PrimaryDataObjectAlerts.UserEnabled;
            DisableDuplicateChecks = !PrimaryDataObjectAlerts.UserEnabled;
            // Id 0 marks the object as not yet inserted; Create asserts it and the real Id comes
            // back from the insert.
            Id = 0;
            AllowRename = true;
            // Delete, refresh and reselection are off for the creation object; update and
            // duplicate stay on.
            EnableDelete = false;
            EnableDuplicate = true;
            EnableRefresh = false;
            EnableReselection = false;
            EnableUpdate = true;
            CascadeInsertOrUpdate = false;
            CascadeRefresh = false;
            Api_ini_servers = false;
            Api_moodle_key_servers = false;
            Api_moodle_object_servers = false;
            Api_moodle_type_servers = false;
            License_server_id = 0;
            // API server flags start off, the licence server at 0, the INI path at "/" and the
            // moodle type from system properties.
            Api_ini_file_location = "/";
            Api_moodle_key = String.Empty;
            Api_moodle_object = String.Empty;
            Api_moodle_type = SystemProperties.Instance.MoodleType;
            // Empty purses replace the null set by the User constructor, so the purse reads in
            // Create have an object.
            Purses = new UserPurses();
            this.POScrollableDataObject_PropertyChanged(this, null);
        }
        
        
        // methods
        
        public void Create(PSComDBClient dbClient) {

            Logging.LogService.DebugMethod("Method: Create");

            // Debug-only check; release builds insert whatever Id holds, and the output parameter
            // overwrites it afterwards.
            System.Diagnostics.Debug.Assert(Id == 0);
            
            Work.Do(() => WithTransaction.Do(dbClient, (dbc, dbt) => { 
            
                System.Diagnostics.Debug.WriteLine("dbt: " + dbt.ToString());
            
                using(System.Data.IDbCommand command = dbc.OpenCommand(dbt)) {
                    // All parameters below are added to this one command before it runs.
                    command.CommandText = "sp_insert_user";

                    // authentication
                    command.AddParameters("@logon_id", LogonId, "@user_alias", Alias, "@password", Password, "@domain_name", null);
                
                    // contact details
                    command.AddParameters("@last_name", LastName, "@first_names", FirstNames);
                
                    // billing options
                    command.AddParameters("@billing_option", BillingOption);
                
                    // we only send access level, group and discount, if the string was non-empty at the time of population
                    if(AccessLevel != null)
                        command.AddParameters("@role_id", AccessLevel.Id);
                    if (Group != null)
                        command.AddParameters("@group_id", Group.Id);
                    if (Rate != null)
                        command.AddParameters("@discount_id", Rate.Id);
                
                    // Active may have been forced true by the AccessLevel setter.
                    command.AddParameters("@active", Active);
                
                    command.AddParameters("@offline_limit", OfflineLimit);
                
                    command.AddParameters("@logged_on_id", LoggedOnUser.Instance.Id);

                    command.AddParameters("@comment", Comment);
                    command.AddParameters("@custom1", Custom1);
                    command.AddParameters("@custom2", Custom2);
                    command.AddParameters("@address", Address);
                    command.AddParameters("@phone", Phone);
                    command.AddParameters("@email", Email);
                
                    // The card id is sent as bytes, as Update does.
                    command.AddParameters("@card_id", PSConvert.ToByteArray(CardId));
                
                    // initial purse amounts
                    command.AddParameters("@technology_purse", Money.ToDouble(Purses.TechnologyBalance, CurrencyType.TechnologyPurse));
                    command.AddParameters("@tuition_purse", Money.ToDouble(Purses.TuitionBalance, CurrencyType.TuitionPurse));
                    command.AddParameters("@user_purse", Money.ToDouble(Purses.UserBalance, CurrencyType.UserPurse));

                    // the following are:
                    //      'dbo.currency.code' for valid currency
                    //      NULL if disabled (i.e. 0 not 1 for 'DisplayAs...' below)
                    //      'dbo.resource_cost...' for technology & tuition when enabled, but no currency
                    // user, however does not have prepaid balances
                    command.AddParameters("@technology_prepaid_currency", 
                        Purses.ResourceType == CostCenterResourceType.PagesAndCurrency && Purses.PrepaidBalanceEnabled ? Money.CURRENCY_CODE : null); 
                    // Technology currency and display flag are set only for PagesAndCurrency with
                    // prepaid balances enabled; otherwise null and false.
                    command.AddParameters("@technology_prepaid_display_as", Purses.ResourceType == CostCenterResourceType.PagesAndCurrency && Purses.PrepaidBalanceEnabled);
                
                    // When the tuition cost formats as the free-resource text the currency is
                    // null; otherwise the currency code for PagesAndCurrency, else a dbo-qualified
                    // name from the tuition resource's system name.
                    command.AddParameters("@tuition_prepaid_currency", 
                        Money.ToString(Purses.TuitionCostPerResource) == StringResource.GetString("Common.ResourceIsFree") ? null : 
                        Purses.ResourceType == CostCenterResourceType.PagesAndCurrency ? Money.CURRENCY_CODE : 
                        String.Format("dbo.{0}", SystemProperties.Instance.CostCenterResourceTuition.SystemName()));
                    // Display is off when tuition is free; otherwise it follows the same test as
                    // technology.
                    command.AddParameters("@tuition_prepaid_display_as", 
                        Money.ToString(Purses.TuitionCostPerResource) == StringResource.GetString("Common.ResourceIsFree") ? false : 
                        Purses.ResourceType == CostCenterResourceType.PagesAndCurrency && Purses.PrepaidBalanceEnabled);

                    // The user purse currency depends only on the resource type; its display flag
                    // also needs prepaid balances.
                    command.AddParameters("@user_prepaid_currency", Purses.ResourceType == CostCenterResourceType.PagesAndCurrency ? Money.CURRENCY_CODE : null);
                    command.AddParameters("@user_prepaid_display_as", Purses.ResourceType == CostCenterResourceType.PagesAndCurrency && Purses.PrepaidBalanceEnabled);

                    command.AddParameters("@discount_pays", Purses.DiscountPays);
                    command.AddParameters("@discount_tuition", Purses.DiscountTuition);
                    command.AddParameters("@currency_code", Money.CURRENCY_CODE);
                    
                    // this nonsense is because enums have to be of the exact type!
                    UInt64 var = (UInt64)Purses.ResourceType;
                    // The quota period receives the resource type's numeric value.
                    command.AddParameters("@quota_period", var);
                    command.AddParameters("@quota_periodic_update", QuotaPeriodicUpdate);
                    command.AddParameters("@quota_periodic_allocation", Money.ToDouble(QuotaPeriodicAllocation, PeriodicAllocationCurrencyType));
                    command.AddParameters("@quota_periodic_rollover", QuotaPeriodicRollover);
                    command.AddParameters("@quota_control", QuotaControl);
                    command.AddParameters("@quota_control_updated", QuotaControlUpdated);
                    command.AddParameters("@quota_control_allocation", Money.ToDouble(QuotaControlAllocation, QuotaControlAllocationCurrencyType));
                    command.AddParameters("@quota_control_rollover", QuotaControlRollover);
                    command.AddParameters("@quota_control_collection", Money.ToDouble(QuotaControlCollection, QuotaControlCollectionCurrencyType));

                    command.AddParameters("@disable_account_limits", DisableAccountLimits);
                
                    // Server flags are formatted as registered server ids, with the value passed
                    // before the parameter name in this overload.
                    command.AddParameters(ServerExtensions.FormatRegisteredServerId(Api_ini_servers), "@Api_ini_servers");
                    command.AddParameters(ServerExtensions.FormatRegisteredServerId(Api_moodle_key_servers), "@Api_moodle_key_servers");
                    command.AddParameters(ServerExtensions.FormatRegisteredServerId(Api_moodle_object_servers), "@Api_moodle_object_servers");
                    command.AddParameters(ServerExtensions.FormatRegisteredServerId(Api_moodle_type_servers), "@Api_moodle_type_servers");
                    // An empty INI location falls back to the default path resource.
                    command.AddParameters(String.IsNullOrEmpty(Api_ini_file_location) ? StringResource.GetString("ServerApi.PathDefault") : Api_ini_file_location, "@Api_ini_file_location");
                    command.AddParameters(Api_moodle_key, "@Api_moodle_key");
                    command.AddParameters(Api_moodle_object, "@Api_moodle_object");
                    command.AddParameters(Api_moodle_type, "@Api_moodle_type");

                    command.AddParameters(@"" + ServerExtensions.FormatLicenseServerId(License_server_id) + "", "@License_server_id");
                    command.AddParameters(@"" + ServerExtensions.FormatLicenseServerId(Web_service_server) + "", "@Web_service_server");
                        
                    // rename policies act after insert/updates and need the login username
                    System.Data.IDbDataParameter userName = command.CreateParameter();
                    userName.ParameterName = "@user_name";
                    userName.DbType = System.Data.DbType.AnsiString;
                    userName.Size = 256;
                    userName.Direction = System.Data.ParameterDirection.Output;
                    command.Parameters.Add(userName);
                    // The new row's id returns here and is read after execution to set Id.
                    System.Data.IDbDataParameter userId = command.CreateParameter();
                    userId.ParameterName = "@user_id";
                    userId.Direction = System.Data.ParameterDirection.Output;
                    command.Parameters.Add(userId);

                    // server side privileges:
                    //
                    //          we use nullable types in order to only populate the UserPrivileges
                    //          table with the users selections. If these are null, then the
                    //          server side defaults will be applied (either from the template, 
                    //          or by the role object. The server will always populate with the
                    //          product truth, so synchonisation issues really shouldn't occur
                    //          (plust |the server will rather ignore unauthorised settings!)
                    //              > synchronisation is user to user basis, so it doesn't have 
                    //              > to be complex through space and time...oh dear!
                    // 
                    command.AddParameters("@allow_system_authentication", AllowSystemAuthentication);
                    // The ten flags are sent only when any flag in this condition, system
                    // authentication included, is true; otherwise all ten go as null.
                    if (Server || Service || Offload || Shadow ||
                            Virtual || Web || Moodle || Share || AllowSystemAuthentication || Administrator || Helpdesk)
                    {
                        command.AddParameters("@server", Server);
                        command.AddParameters("@service", Service);
                        command.AddParameters("@offload", Offload);
                        command.AddParameters("@shadow", Shadow);
                        command.AddParameters("@virtual", Virtual);
                        command.AddParameters("@web", Web);
                        command.AddParameters("@moodle", Moodle);
                        command.AddParameters("@share", Share);
                        command.AddParameters("@administrator", Administrator);
                        command.AddParameters("@helpdesk", Helpdesk);
                    }
                    else
                    {
                        command.AddParameters("@server", null);
                        command.AddParameters("@service", null);
                        command.AddParameters("@offload", null);
                        command.AddParameters("@shadow", null);
                        command.AddParameters("@virtual", null);
                        command.AddParameters("@web", null);
                        command.AddParameters("@moodle", null);
                        command.AddParameters("@share", null);
                        command.AddParameters("@administrator", null);
                        command.AddParameters("@helpdesk", null);
                    }
                
                    // user interface:
                    //              
                    command.AddParameters("@allow_print", AllowPrint);
                    // Print, override, setup and stream permissions are sent whatever the server
                    // flags are.
                    command.AddParameters("@allow_print_override", AllowPrintOverride);
                    command.AddParameters("@allow_setup", AllowSetup);
                    command.AddParameters("@allow_stream", AllowStream);

                    // transaction processing
                    System.Data.IDataReader delegates = CallUtility.ExecuteReader(dbc, "sp_get_role_allow_delegates", "@role_id", AccessLevel.Id);
  
                    // The role's delegate check runs before the insert and needs AccessLevel set;
                    // a null role throws there.
                    var result = ProductTransaction.CreateDataTable();
                    using (System.Data.IDataReader reader = delegates) {

                        result.Load(reader);
                        // A second result set is required, or the response is rejected as invalid.
                        if (!reader.NextResult())
                            throw new InvalidComResponseException(StringResource.GetCategory("Menu.Tools.Licence"), "Licence.Insert.Response.NextResult2");
                    }
                    // Column 1 of the first row carries an error text, and any non-empty text
                    // aborts the insert.
                    var error = result.Rows[0].Field<String>(1);
                    if (!PSLib.IsNullOrEmpty(error))
                        throw new Exception(error);
                
                    // handle database errors more accurately
                    CallUtility.DatabaseTranslation = o => {
                        // Only database errors 60200 to 60202 are translated; all others pass
                        // through unchanged.
                        if (!((o.Number >= 60200) && (o.Number <= 60202)))
                            return o;


                        Int32 tmp = 0;


                        // When column 3 parses as an integer, it becomes the reason code directly,
                        // with column 2's bytes attached.
                        String tmpString = result.Rows[0].Field<String>(3);
                        if (tmpString != null)
                            if(Int32.TryParse(tmpString, out tmp))
                                return new ProductValidationDatabaseException(o, (ProductValidationReasonCode)tmp, (Byte[])result.Rows[0][2]);


                        // Otherwise the reason follows the error number; only 60202 also carries
                        // the user name from column 4.
                        ProductValidationReasonCode reason = ProductValidationReasonCode.LicenceBelowUpfrontDisbursementSetting;
                        String user = result.Rows[0].Field<String>(4);
                        switch (o.Number) {
                            case 60200:
                                reason = ProductValidationReasonCode.UserCreationLicenceInsufficient;
                                break;
                            case 60201:
                                reason = ProductValidationReasonCode.UserAdministrativeRoleLicenceInsufficient;
                                break;
                            case 60202:
                                reason = ProductValidationReasonCode.UserRoleChangeLicenceInsufficient;
                                // we also have the user for this error
                                return new ProductValidationDatabaseException(o, reason, (Byte[])result.Rows[0][2], user);
                        }
                        return new ProductValidationDatabaseException(o, reason, (Byte[])result.Rows[0][2]);
                    };
                            
                    command.ExecuteNonQueryWithLogging();

                    // The alert subscription is created before Id is read back, and only for a
                    // non-empty logon id.
                    if (!String.IsNullOrEmpty(LogonId)) {
                        AlertSubscription.EntityCreate(AssetAlertProperties.EnabledUserAlarm, 
                                                   AlertLevel.High, AlertType.Information, AlertTargetType.User, LogonId);
                    }

                    Id = Convert.ToInt32(((System.Data.IDataParameter)command.Parameters["@user_id"]).Value);
                    // An empty logon id becomes "UA" followed by the new Id, e.g. Id 42 gives
                    // "UA42".
                    if (String.IsNullOrEmpty(LogonId))
                        LogonId = String.Concat("UA", Id);                
                }
                
                // Constraints are written after the insert, once Id holds the new value.
                if (PSLib.IsValid(CostCenterConstraints))
                    PrincipalConstraint.Populate(dbc, this, "sp_update_user_computer_constraint");

                // The server parameter update runs when the INI or moodle key or object flag is
                // on; the moodle type flag is not part of the check.
                if (Api_ini_servers || Api_moodle_key_servers || Api_moodle_object_servers)
                    CallUtility.ExecuteReader(dbc, "sp_active_servers_user_params_update", new Object[] { "@user_id", this.Id });
            }));
        }


        // overrides
        public override string SRRootName {
            get {
                // Returns User's property name as the resource root, so the creation screen looks
                // up its strings under User.
                return PropertyName<User>();
            }
        }
    }
}
