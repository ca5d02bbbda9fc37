using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Resources;

namespace ElteLix.Administrator
{
    /// <summary>
    /// The console's resources: typed accessors over a ResourceManager. A string that the resources
    /// do not hold stands for its own name; an image they do not hold is a blank placeholder made here.
    /// Files that import the groups (ObjectNames, Strings, Errors, Images, ...) do so with "using static".
    /// </summary>
    public class Resources
    {
        private static readonly ResourceManager resourceManager =
            new ResourceManager("ElteLix.Administrator.Resources", typeof(Resources).Assembly);

        protected Resources()
        {
        }

        /// <summary>Returns the resource's text, else the name.</summary>
        public static string GetString(string name)
        {
            try {
                return resourceManager.GetString(name, CultureInfo.CurrentUICulture) ?? name;
            } catch (MissingManifestResourceException) {
                return name;
            }
        }

        /// <summary>Returns the resource's image, else a blank 16x16 placeholder.</summary>
        public static Bitmap GetImage(string name)
        {
            object image = null;
            try {
                image = resourceManager.GetObject(name, CultureInfo.CurrentUICulture);
            } catch (MissingManifestResourceException) {
            }
            return (image as Bitmap) ?? new Bitmap(16, 16);
        }

        /// <summary>Whether objects of the resource type carry privileges of their own (its ResourceDefinition's ObjectLevelPrivileges).</summary>
        public static bool SupportsResourceGroupPrivileges(string resourceType)
        {
            return typeof(Resources).Assembly.GetTypes()
                .Select(type => (Security.ResourceDefinitionAttribute)Attribute.GetCustomAttribute(type, typeof(Security.ResourceDefinitionAttribute)))
                .Any(definition => definition != null && definition.ReferenceType == resourceType && definition.ObjectLevelPrivileges);
        }

        /// <summary>The privileges the logged-on user holds on one object of the resource type, comma-separated.</summary>
        public static string PrivilegeSetForUser(string resourceType, string name, int referenceId)
        {
            var principal = System.Threading.Thread.CurrentPrincipal as Security.Principal;
            var resourceObject = new Security.ResourceObject(referenceId, name, resourceType, false);
            return principal == null ? string.Empty : string.Join(",", new[] { "Read", "Write", "Update", "Delete" }.Where(privilege => principal.HasPermission(resourceObject, privilege)));
        }

        /// <summary>The reference type of a spool queue's custom module: every module type is filed under the queues.</summary>
        public static string QueueReferenceType(int moduleType)
        {
            return new Security.ResourceObject(typeof(ContextViews.Queues.Queue)).ReferenceType;
        }

        public static Bitmap AMApplicationIcon { get { return GetImage("AMApplicationIcon"); } }
        /// <summary>The drag cursor over a target that takes no drop: the system's "no" cursor stands in for the missing cursor.</summary>
        public static System.Windows.Forms.Cursor BlockCursor { get { return System.Windows.Forms.Cursors.No; } }
        /// <summary>The drag cursor over a target that takes the drop: the system's hand cursor stands in for the missing cursor.</summary>
        public static System.Windows.Forms.Cursor DragAssosiationCursor { get { return System.Windows.Forms.Cursors.Hand; } }
        public static string ComputerType_MaximumNormalReservationDurationInformation { get { return GetString("ComputerType_MaximumNormalReservationDurationInformation"); } }
        public static string ComputerType_MaximumStandbyReservationDurationInformation { get { return GetString("ComputerType_MaximumStandbyReservationDurationInformation"); } }
        public static string Uniprint_Administrator_List_ComputerTypeControl_NoComputerType { get { return GetString("Uniprint_Administrator_List_ComputerTypeControl_NoComputerType"); } }
        public static string ActionFormCancel { get { return GetString("ActionFormCancel"); } }
        public static string ActionFormOK { get { return GetString("ActionFormOK"); } }
        public static string ActiveDirectoryUser { get { return GetString("ActiveDirectoryUser"); } }
        public static Bitmap Activity { get { return GetImage("Activity"); } }
        public static Bitmap ActivityBack { get { return GetImage("ActivityBack"); } }
        public static Bitmap ActivityDisabled { get { return GetImage("ActivityDisabled"); } }
        public static Bitmap ActivityToolStripItem { get { return GetImage("ActivityToolStripItem"); } }
        public static string ActualBalanceTitle { get { return GetString("ActualBalanceTitle"); } }
        public static string AliasCreationTitle { get { return GetString("AliasCreationTitle"); } }
        public static string ArchiveCanceled { get { return GetString("ArchiveCanceled"); } }
        public static string ArchiveChangeFile { get { return GetString("ArchiveChangeFile"); } }
        public static string ArchiveCsvTT { get { return GetString("ArchiveCsvTT"); } }
        public static string ArchiveDialogTitle { get { return GetString("ArchiveDialogTitle"); } }
        public static string ArchiveFailed { get { return GetString("ArchiveFailed"); } }
        public static string ArchiveJob_ArchiveDevices { get { return GetString("ArchiveJob_ArchiveDevices"); } }
        public static string ArchiveJob_Devices { get { return GetString("ArchiveJob_Devices"); } }
        public static string ArchiveJob_TransactionCount { get { return GetString("ArchiveJob_TransactionCount"); } }
        public static string ArchivePurgeRecords { get { return GetString("ArchivePurgeRecords"); } }
        public static string ArchivePurgeTT { get { return GetString("ArchivePurgeTT"); } }
        public static string ArchiveRecordsToCSV { get { return GetString("ArchiveRecordsToCSV"); } }
        public static string ArchiveRecordsToTextFile { get { return GetString("ArchiveRecordsToTextFile"); } }
        public static string ArchiveSaveFilter { get { return GetString("ArchiveSaveFilter"); } }
        public static string ArchiveSelectionAction { get { return GetString("ArchiveSelectionAction"); } }
        public static string ArchiveSelectionMethod { get { return GetString("ArchiveSelectionMethod"); } }
        public static string ArchiveTextTT { get { return GetString("ArchiveTextTT"); } }
        public static string ArchiveTitle { get { return GetString("ArchiveTitle"); } }
        public static string ArchiveTransactionsOnly { get { return GetString("ArchiveTransactionsOnly"); } }
        public static string ArchiveUserTitle { get { return GetString("ArchiveUserTitle"); } }
        public static string ArchiveUserTransactionFailed { get { return GetString("ArchiveUserTransactionFailed"); } }
        public static string ArchiveViewName { get { return GetString("ArchiveViewName"); } }
        public static string ArchivingDialog_ArchivingUsers { get { return GetString("ArchivingDialog_ArchivingUsers"); } }
        public static string ArchivingUserDialog_ArchivingUser { get { return GetString("ArchivingUserDialog_ArchivingUser"); } }
        public static string BanksDefinition { get { return GetString("BanksDefinition"); } }
        public static string BatchCreditDebitSetBalanceComplete { get { return GetString("BatchCreditDebitSetBalanceComplete"); } }
        public static string BatchCreditDebitSetBalanceFail { get { return GetString("BatchCreditDebitSetBalanceFail"); } }
        public static string BatchCreditDebitSetBalancePartial { get { return GetString("BatchCreditDebitSetBalancePartial"); } }
        public static string BatchCreditDebitSetBalanceTitle { get { return GetString("BatchCreditDebitSetBalanceTitle"); } }
        public static string BatchCreditDebitSetBalanceUpdating { get { return GetString("BatchCreditDebitSetBalanceUpdating"); } }
        public static string BatchCreditDebitSetBalanceUpdatingCache { get { return GetString("BatchCreditDebitSetBalanceUpdatingCache"); } }
        public static string BatchCreditDebitSetBalanceWaitDialogText { get { return GetString("BatchCreditDebitSetBalanceWaitDialogText"); } }
        public static string BatchRecharge { get { return GetString("BatchRecharge"); } }
        public static string BillingTitle { get { return GetString("BillingTitle"); } }
        public static string BranchesDefinition { get { return GetString("BranchesDefinition"); } }
        public static string BulkOperation_MakeModelRetrieval { get { return GetString("BulkOperation_MakeModelRetrieval"); } }
        public static string BulkOperation_OnlineStateCheck { get { return GetString("BulkOperation_OnlineStateCheck"); } }
        public static string CancelButtonText { get { return GetString("CancelButtonText"); } }
        public static string CannotDelete_Instruction { get { return GetString("CannotDelete_Instruction"); } }
        public static string CannotDelete_Message { get { return GetString("CannotDelete_Message"); } }
        public static string CaptionResults { get { return GetString("CaptionResults"); } }
        public static string CardID { get { return GetString("CardID"); } }
        public static Bitmap CategoryIcon { get { return GetImage("CategoryIcon"); } }
        public static Bitmap ChargingModelIcon { get { return GetImage("ChargingModelIcon"); } }
        public static string ConfigureManagePrintPrintDevices { get { return GetString("ConfigureManagePrintPrintDevices"); } }
        public static string ConfigureManagePrintUserGroups { get { return GetString("ConfigureManagePrintUserGroups"); } }
        public static string ConfigureQueues { get { return GetString("ConfigureQueues"); } }
        public static string ConfigureTimeSpansAccess { get { return GetString("ConfigureTimeSpansAccess"); } }
        public static string Confirm { get { return GetString("Confirm"); } }
        public static string Const_Delete { get { return GetString("Const_Delete"); } }
        public static string ContextPopupsDefinition { get { return GetString("ContextPopupsDefinition"); } }
        public static string ContextView_NullIdentifier { get { return GetString("ContextView_NullIdentifier"); } }
        public static string ControlledDevice_Column_acct_level { get { return GetString("ControlledDevice_Column_acct_level"); } }
        public static string ControlledDevice_Column_active { get { return GetString("ControlledDevice_Column_active"); } }
        public static string ControlledDevice_Column_agent_address { get { return GetString("ControlledDevice_Column_agent_address"); } }
        public static string ControlledDevice_Column_application { get { return GetString("ControlledDevice_Column_application"); } }
        public static string ControlledDevice_Column_def_cost_rule_id { get { return GetString("ControlledDevice_Column_def_cost_rule_id"); } }
        public static string ControlledDevice_Column_def_datatype { get { return GetString("ControlledDevice_Column_def_datatype"); } }
        public static string ControlledDevice_Column_designated_server { get { return GetString("ControlledDevice_Column_designated_server"); } }
        public static string ControlledDevice_Column_device_status { get { return GetString("ControlledDevice_Column_device_status"); } }
        public static string ControlledDevice_Column_dyn_hold_expression_rule_id { get { return GetString("ControlledDevice_Column_dyn_hold_expression_rule_id"); } }
        public static string ControlledDevice_Column_dyn_weight_expression_rule_id { get { return GetString("ControlledDevice_Column_dyn_weight_expression_rule_id"); } }
        public static string ControlledDevice_Column_expression_rule_id { get { return GetString("ControlledDevice_Column_expression_rule_id"); } }
        public static string ControlledDevice_Column_loglevel { get { return GetString("ControlledDevice_Column_loglevel"); } }
        public static string ControlledDevice_Column_max_to_login { get { return GetString("ControlledDevice_Column_max_to_login"); } }
        public static string ControlledDevice_Column_queue_datatype { get { return GetString("ControlledDevice_Column_queue_datatype"); } }
        public static string ControlledDevice_Column_queue_dispatcher { get { return GetString("ControlledDevice_Column_queue_dispatcher"); } }
        public static string ControlledDevice_Column_server { get { return GetString("ControlledDevice_Column_server"); } }
        public static string ControlledDevice_Column_use { get { return GetString("ControlledDevice_Column_use"); } }
        public static string ControlledDevice_Column_verbose { get { return GetString("ControlledDevice_Column_verbose"); } }
        public static string ControlledDevice_Column_visible { get { return GetString("ControlledDevice_Column_visible"); } }
        public static string ControlledDevice_SendTestPage { get { return GetString("ControlledDevice_SendTestPage"); } }
        public static Bitmap CostCenterIcon { get { return GetImage("CostCenterIcon"); } }
        public static string CreateCategoryMenuItem { get { return GetString("CreateCategoryMenuItem"); } }
        public static string CreateCategoryMenuItemDescription { get { return GetString("CreateCategoryMenuItemDescription"); } }
        public static string CreateChargingModelMenuItem { get { return GetString("CreateChargingModelMenuItem"); } }
        public static string CreateChargingModelMenuItemDescription { get { return GetString("CreateChargingModelMenuItemDescription"); } }
        public static string CreateCostCenterMenuItem { get { return GetString("CreateCostCenterMenuItem"); } }
        public static string CreateCostCenterMenuItemDescription { get { return GetString("CreateCostCenterMenuItemDescription"); } }
        public static Bitmap CreateGrantIcon { get { return GetImage("CreateGrantIcon"); } }
        public static string CreateGrantMenuItem { get { return GetString("CreateGrantMenuItem"); } }
        public static string CreateGrantMenuItemDescription { get { return GetString("CreateGrantMenuItemDescription"); } }
        public static string CreatePrintGroups { get { return GetString("CreatePrintGroups"); } }
        public static string CreatePrompts { get { return GetString("CreatePrompts"); } }
        public static string DataObject_EditReadOnlyProperty { get { return GetString("DataObject_EditReadOnlyProperty"); } }
        public static string DataObject_EditUnsupportedProperty { get { return GetString("DataObject_EditUnsupportedProperty"); } }
        public static string DateTimeTitle { get { return GetString("DateTimeTitle"); } }
        public static string Default { get { return GetString("Default"); } }
        public static string DefaultLanguage { get { return GetString("DefaultLanguage"); } }
        public static string DefineCostCenters { get { return GetString("DefineCostCenters"); } }
        public static string DefineHolidays { get { return GetString("DefineHolidays"); } }
        public static string DefineLicenseLimit { get { return GetString("DefineLicenseLimit"); } }
        public static string DefineUserAccount { get { return GetString("DefineUserAccount"); } }
        public static string DefineUserData { get { return GetString("DefineUserData"); } }
        public static string DeviceConfigurationAssistantJobCostMethod { get { return GetString("DeviceConfigurationAssistantJobCostMethod"); } }
        public static string DeviceFilterName_All { get { return GetString("DeviceFilterName_All"); } }
        public static string Device_CategoryOverview { get { return GetString("Device_CategoryOverview"); } }
        public static string Device_Category_General { get { return GetString("Device_Category_General"); } }
        public static string Device_Column_hold_period { get { return GetString("Device_Column_hold_period"); } }
        public static string Device_Column_id { get { return GetString("Device_Column_id"); } }
        public static string Device_Column_management_zone { get { return GetString("Device_Column_management_zone"); } }
        public static string Device_Column_name { get { return GetString("Device_Column_name"); } }
        public static string Device_Column_password { get { return GetString("Device_Column_password"); } }
        public static string Device_Column_printer_type { get { return GetString("Device_Column_printer_type"); } }
        public static string Device_Column_weight { get { return GetString("Device_Column_weight"); } }
        public static string Device_PendingChanges { get { return GetString("Device_PendingChanges"); } }
        public static string Device_PrintServerMustBeSet { get { return GetString("Device_PrintServerMustBeSet"); } }
        public static string Device_UnableToRefresh { get { return GetString("Device_UnableToRefresh"); } }
        public static string DevicesDataView_ArchiveDevices { get { return GetString("DevicesDataView_ArchiveDevices"); } }
        public static string DevicesDataView_ArchiveDevicesDescription { get { return GetString("DevicesDataView_ArchiveDevicesDescription"); } }
        public static string DevicesDataView_DeviceConfigurationAssistant { get { return GetString("DevicesDataView_DeviceConfigurationAssistant"); } }
        public static string DevicesDataView_DeviceConfigurationAssistantDescription { get { return GetString("DevicesDataView_DeviceConfigurationAssistantDescription"); } }
        public static string DevicesDataView_DeviceOverview { get { return GetString("DevicesDataView_DeviceOverview"); } }
        public static string DevicesDataView_DeviceOverviewDescription { get { return GetString("DevicesDataView_DeviceOverviewDescription"); } }
        public static string DevicesDataView_DeviceRetrieveMakeModelAndCapabilities { get { return GetString("DevicesDataView_DeviceRetrieveMakeModelAndCapabilities"); } }
        public static string DevicesDataView_DeviceRetrieveMakeModelAndCapabilitiesDescription { get { return GetString("DevicesDataView_DeviceRetrieveMakeModelAndCapabilitiesDescription"); } }
        public static string DevicesDataView_RunOnlineStateCheck { get { return GetString("DevicesDataView_RunOnlineStateCheck"); } }
        public static string DevicesDataView_RunOnlineStateCheckDescription { get { return GetString("DevicesDataView_RunOnlineStateCheckDescription"); } }
        public static string DevicesDataView_SendTestPage { get { return GetString("DevicesDataView_SendTestPage"); } }
        public static string DevicesDataView_SendTestPageDescription { get { return GetString("DevicesDataView_SendTestPageDescription"); } }
        public static string DialogContents_DeviceOfflineCriticalSuppress { get { return GetString("DialogContents_DeviceOfflineCriticalSuppress"); } }
        public static string DialogContents_DeviceOnlineCriticalSuppress { get { return GetString("DialogContents_DeviceOnlineCriticalSuppress"); } }
        public static string DialogTitle_DeviceOfflineCautionSuppress { get { return GetString("DialogTitle_DeviceOfflineCautionSuppress"); } }
        public static string DialogTitle_DeviceOnlineStateCriticalSuppress { get { return GetString("DialogTitle_DeviceOnlineStateCriticalSuppress"); } }
        public static string DialogTitle_QuestionTitle { get { return GetString("DialogTitle_QuestionTitle"); } }
        public static string DirectPrintBlankQueueNameError { get { return GetString("DirectPrintBlankQueueNameError"); } }
        public static string DirectPrintDescriptionText { get { return GetString("DirectPrintDescriptionText"); } }
        public static string DirectPrintQueueAlreadyExistError { get { return GetString("DirectPrintQueueAlreadyExistError"); } }
        public static string DirectPrintQueueNameTooLongError { get { return GetString("DirectPrintQueueNameTooLongError"); } }
        public static string DirectPrintTitle { get { return GetString("DirectPrintTitle"); } }
        public static string DiscountRateScheduleDefinition { get { return GetString("DiscountRateScheduleDefinition"); } }
        public static string DiscountRateSchedules { get { return GetString("DiscountRateSchedules"); } }
        public static Bitmap Down { get { return GetImage("Down"); } }
        public static string EDIEvritroStation_Exceptions_DuplicatePointTypeOnServer { get { return GetString("EDIEvritroStation_Exceptions_DuplicatePointTypeOnServer"); } }
        public static string EDIEvritroStation_Schema_CustomProperties { get { return GetString("EDIEvritroStation_Schema_CustomProperties"); } }
        public static string EDIEvritroStation_Schema_EDINotFound { get { return GetString("EDIEvritroStation_Schema_EDINotFound"); } }
        public static string EDIEvritroStation_Schema_TaskNameNotFound { get { return GetString("EDIEvritroStation_Schema_TaskNameNotFound"); } }
        public static string EDIEvritroStation_Schema_XmlModulesNotFound { get { return GetString("EDIEvritroStation_Schema_XmlModulesNotFound"); } }
        public static string EDIEvritroStation_Schema_XmlTasksNotFound { get { return GetString("EDIEvritroStation_Schema_XmlTasksNotFound"); } }
        public static string EndUserLoad { get { return GetString("EndUserLoad"); } }
        public static string EnvironmentDefinition { get { return GetString("EnvironmentDefinition"); } }
        public static string Error { get { return GetString("Error"); } }
        public static string ErrorCreditDebitAmountInvalid { get { return GetString("ErrorCreditDebitAmountInvalid"); } }
        public static string ErrorDuplicateName { get { return GetString("ErrorDuplicateName"); } }
        public static string ErrorInvalidQueueName { get { return GetString("ErrorInvalidQueueName"); } }
        public static string ErrorQueueInvalid { get { return GetString("ErrorQueueInvalid"); } }
        public static string ErrorQueueNameMissing { get { return GetString("ErrorQueueNameMissing"); } }
        public static string ErrorTransactionFailPurseLimitExceeded { get { return GetString("ErrorTransactionFailPurseLimitExceeded"); } }
        public static string ErrorTransactionFailPurseLimitExceededFromDefault { get { return GetString("ErrorTransactionFailPurseLimitExceededFromDefault"); } }
        public static string ErrorTransactionFailPurseLimitExceededTo { get { return GetString("ErrorTransactionFailPurseLimitExceededTo"); } }
        public static string ErrorTransactionFailPurseOverdraftExceeded { get { return GetString("ErrorTransactionFailPurseOverdraftExceeded"); } }
        public static string ErrorTransactionFailPurseTransfer { get { return GetString("ErrorTransactionFailPurseTransfer"); } }
        public static string ErrorTransactionInvalidUnitSetting { get { return GetString("ErrorTransactionInvalidUnitSetting"); } }
        public static string ExportUsageDataDefinition { get { return GetString("ExportUsageDataDefinition"); } }
        public static string FMenu_Branch_UnassignedBranches { get { return GetString("FMenu_Branch_UnassignedBranches"); } }
        public static string FaxPrompt { get { return GetString("FaxPrompt"); } }
        public static Bitmap Filter { get { return GetImage("Filter"); } }
        public static string FullNameTitle { get { return GetString("FullNameTitle"); } }
        public static string GlobalSettingsDefinition { get { return GetString("GlobalSettingsDefinition"); } }
        public static string JobNameTitle { get { return GetString("JobNameTitle"); } }
        public static Bitmap LogonPanel { get { return GetImage("LogonPanel"); } }
        public static string MailPrompt { get { return GetString("MailPrompt"); } }
        public static string MessageBoxTitleActionInterrupted { get { return GetString("MessageBoxTitleActionInterrupted"); } }
        public static string MessageBoxTitleActionSuccess { get { return GetString("MessageBoxTitleActionSuccess"); } }
        public static string MessageBoxTitleErrorAction { get { return GetString("MessageBoxTitleErrorAction"); } }
        public static string MessageBoxTitleErrorValue { get { return GetString("MessageBoxTitleErrorValue"); } }
        public static string MessageBoxTitleMultipleSelection { get { return GetString("MessageBoxTitleMultipleSelection"); } }
        public static string Message_Operation_Cancelized { get { return GetString("Message_Operation_Cancelized"); } }
        public static string MissingSelectionOption { get { return GetString("MissingSelectionOption"); } }
        public static string NoItemsToDisplay { get { return GetString("NoItemsToDisplay"); } }
        public static string NoJobsForMultipleUsersSelected { get { return GetString("NoJobsForMultipleUsersSelected"); } }
        public static string NoQueuedJobsForMultipleUsersSelected { get { return GetString("NoQueuedJobsForMultipleUsersSelected"); } }
        public static string NoTransactionsForMultipleUsersSelected { get { return GetString("NoTransactionsForMultipleUsersSelected"); } }
        public static string None { get { return GetString("None"); } }
        public static Bitmap Notification1 { get { return GetImage("Notification1"); } }
        public static string NullDevice_IncorrectDataRowContents { get { return GetString("NullDevice_IncorrectDataRowContents"); } }
        public static string NullSelectionOption { get { return GetString("NullSelectionOption"); } }
        public static string NullValue { get { return GetString("NullValue"); } }
        public static Bitmap OfflineIcon { get { return GetImage("OfflineIcon"); } }
        public static string OfflineLimit { get { return GetString("OfflineLimit"); } }
        public static string OkButtonText { get { return GetString("OkButtonText"); } }
        public static string OwnerTitle { get { return GetString("OwnerTitle"); } }
        public static string PCEvritroStation_ComputerGroup { get { return GetString("PCEvritroStation_ComputerGroup"); } }
        public static string PCEvritroStation_ComputerType { get { return GetString("PCEvritroStation_ComputerType"); } }
        public static string PCEvritroStation_NoUsrManagerMsg { get { return GetString("PCEvritroStation_NoUsrManagerMsg"); } }
        public static string PCEvritroStation_PlanItems { get { return GetString("PCEvritroStation_PlanItems"); } }
        public static Bitmap PCStation48 { get { return GetImage("PCStation48"); } }
        public static string PIN { get { return GetString("PIN"); } }
        public static string PasswordDuration { get { return GetString("PasswordDuration"); } }
        public static string PasswordUsed { get { return GetString("PasswordUsed"); } }
        public static string PleaseWaitResettingUserGrant { get { return GetString("PleaseWaitResettingUserGrant"); } }
        public static string PrintEnvironmentTitle { get { return GetString("PrintEnvironmentTitle"); } }
        public static string PrintGroupExistingTitle { get { return GetString("PrintGroupExistingTitle"); } }
        public static string PrintGroupIdCollisionError { get { return GetString("PrintGroupIdCollisionError"); } }
        public static string PrintGroupNameRequiredError { get { return GetString("PrintGroupNameRequiredError"); } }
        public static string PrintGroupNewTitle { get { return GetString("PrintGroupNewTitle"); } }
        public static string PrintGroupOptionDescriptionText { get { return GetString("PrintGroupOptionDescriptionText"); } }
        public static string PrintGroupOptionTitle { get { return GetString("PrintGroupOptionTitle"); } }
        public static string PropertyPasswordDisagreeMessage { get { return GetString("PropertyPasswordDisagreeMessage"); } }
        public static string Purse { get { return GetString("Purse"); } }
        public static string QuestionDeleteObjectsFormat { get { return GetString("QuestionDeleteObjectsFormat"); } }
        public static Bitmap Queue { get { return GetImage("Queue"); } }
        public static Bitmap RedError { get { return GetImage("RedError"); } }
        public static Bitmap ReleaseStation48 { get { return GetImage("ReleaseStation48"); } }
        public static string ReleaseStationDetailsTitle { get { return GetString("ReleaseStationDetailsTitle"); } }
        public static string ReleaseStationExistingTitle { get { return GetString("ReleaseStationExistingTitle"); } }
        public static string ReleaseStationIdCollisionError { get { return GetString("ReleaseStationIdCollisionError"); } }
        public static string ReleaseStationNameRequiredError { get { return GetString("ReleaseStationNameRequiredError"); } }
        public static string ReleaseStationOptionTitle { get { return GetString("ReleaseStationOptionTitle"); } }
        public static string ReleaseStationsAllowPrint { get { return GetString("ReleaseStationsAllowPrint"); } }
        public static string ReportServerConnectionFailed { get { return GetString("ReportServerConnectionFailed"); } }
        public static string ResetUserGrantMenuItem { get { return GetString("ResetUserGrantMenuItem"); } }
        public static string ResetUserGrantMenuItemDescription { get { return GetString("ResetUserGrantMenuItemDescription"); } }
        public static Bitmap ResetUsersGrantsIcon { get { return GetImage("ResetUsersGrantsIcon"); } }
        public static string RoleIDTitle { get { return GetString("RoleIDTitle"); } }
        public static string SMSPrompt { get { return GetString("SMSPrompt"); } }
        public static string SearchDialog_AllowedRestrictions { get { return GetString("SearchDialog_AllowedRestrictions"); } }
        public static string SelectScriptsCreated { get { return GetString("SelectScriptsCreated"); } }
        public static Bitmap ServerConfigIcon { get { return GetImage("ServerConfigIcon"); } }
        public static Bitmap ServerIcon { get { return GetImage("ServerIcon"); } }
        public static string ShowHideOfflineMenuItem { get { return GetString("ShowHideOfflineMenuItem"); } }
        public static string ShowHideOfflineMenuItemDescription { get { return GetString("ShowHideOfflineMenuItemDescription"); } }
        public static string SignupGlobalSettingsDefinition { get { return GetString("SignupGlobalSettingsDefinition"); } }
        public static string SpecifyArchiveSelection { get { return GetString("SpecifyArchiveSelection"); } }
        public static string SpecifyValidArchiveFile { get { return GetString("SpecifyValidArchiveFile"); } }
        public static string StartStopServices { get { return GetString("StartStopServices"); } }
        public static Bitmap StationGray { get { return GetImage("StationGray"); } }
        public static string ThirdPartyChargingDefinition { get { return GetString("ThirdPartyChargingDefinition"); } }
        public static string TitleResourceUsage { get { return GetString("TitleResourceUsage"); } }
        public static string UBLMissingQueueConfigurationError { get { return GetString("UBLMissingQueueConfigurationError"); } }
        public static string UBLQueueDetailsTitle { get { return GetString("UBLQueueDetailsTitle"); } }
        public static string UniPrintUserName { get { return GetString("UniPrintUserName"); } }
        public static string UniprintStartupNoticeDefinition { get { return GetString("UniprintStartupNoticeDefinition"); } }
        public static string Uniprint_Administrator_Archive_ComputerHelp { get { return GetString("Uniprint_Administrator_Archive_ComputerHelp"); } }
        public static string Uniprint_Administrator_Archive_ComputerText { get { return GetString("Uniprint_Administrator_Archive_ComputerText"); } }
        public static string Uniprint_Administrator_Archive_ComputerErrorConnectSql { get { return GetString("Uniprint_Administrator_Archive_ComputerErrorConnectSql"); } }
        public static string Uniprint_Administrator_Archive_ComputerErrorCreateSql { get { return GetString("Uniprint_Administrator_Archive_ComputerErrorCreateSql"); } }
        public static Bitmap Uniprint_Administrator_Archive_ComputerIcon { get { return GetImage("Uniprint_Administrator_Archive_ComputerIcon"); } }
        public static string Uniprint_Administrator_Archive_TransactionFilePrefix { get { return GetString("Uniprint_Administrator_Archive_TransactionFilePrefix"); } }
        public static string Uniprint_Administrator_List_Action_Archive { get { return GetString("Uniprint_Administrator_List_Action_Archive"); } }
        public static Bitmap Up { get { return GetImage("Up"); } }
        public static string UpdateKey { get { return GetString("UpdateKey"); } }
        public static string UserArchivedSuccessfully { get { return GetString("UserArchivedSuccessfully"); } }
        public static string UserDataView_ViewCaptionUserPurse { get { return GetString("UserDataView_ViewCaptionUserPurse"); } }
        public static string UserIsAdministrator { get { return GetString("UserIsAdministrator"); } }
        public static string UserLoadAbort { get { return GetString("UserLoadAbort"); } }
        public static string UserLoadSuccess { get { return GetString("UserLoadSuccess"); } }
        public static string UserTransactionsHeader { get { return GetString("UserTransactionsHeader"); } }
        public static string UsersArchive { get { return GetString("UsersArchive"); } }
        public static string UsersArchiveAll { get { return GetString("UsersArchiveAll"); } }
        public static string UsersArchiveNoUser { get { return GetString("UsersArchiveNoUser"); } }
        public static string UsersArchiveSelected { get { return GetString("UsersArchiveSelected"); } }
        public static string UsersArchivedSuccessfully { get { return GetString("UsersArchivedSuccessfully"); } }
        public static string WaitDialog_MakeModelStatus { get { return GetString("WaitDialog_MakeModelStatus"); } }
        public static string WaitDialog_OnlineStatus { get { return GetString("WaitDialog_OnlineStatus"); } }
        public static string WaitResetUserGrant { get { return GetString("WaitResetUserGrant"); } }
        public static Bitmap Warning24 { get { return GetImage("Warning24"); } }
        public static Bitmap YellowWarn { get { return GetImage("YellowWarn"); } }
        public static Bitmap add { get { return GetImage("add"); } }
        public static Bitmap data_start_1 { get { return GetImage("data_start_1"); } }
        public static Bitmap grid_column_header_sortarrow2 { get { return GetImage("grid_column_header_sortarrow2"); } }
        public static Bitmap imgInformation { get { return GetImage("imgInformation"); } }
        public static string mdTimestampKey { get { return GetString("mdTimestampKey"); } }
        public static Bitmap red_x16_with_disabled_effect { get { return GetImage("red_x16_with_disabled_effect"); } }

        public static class DiagramImages
        {
            public static Bitmap Device { get { return GetImage("DiagramImages.Device"); } }
            public static Bitmap DevicePrinterModified { get { return GetImage("DiagramImages.DevicePrinterModified"); } }
            public static Bitmap DeviceSecureReleaseTerminalModified { get { return GetImage("DiagramImages.DeviceSecureReleaseTerminalModified"); } }
            public static Bitmap User { get { return GetImage("DiagramImages.User"); } }
        }

        public static class Errors
        {
            public static string MessageEndDateGreaterThanStartDate { get { return GetString("Errors.MessageEndDateGreaterThanStartDate"); } }
            public static string ValidationEmpty { get { return GetString("Errors.ValidationEmpty"); } }
        }

        public static class Images
        {
            public static Bitmap Error { get { return GetImage("Images.Error"); } }
            public static Bitmap Warning { get { return GetImage("Images.Warning"); } }
            public static Bitmap Information { get { return GetImage("Images.Information"); } }
            public static Bitmap WaterMarkP512 { get { return GetImage("Images.WaterMarkP512"); } }
            public static Bitmap _26_26_Print_Server_4096 { get { return GetImage("Images._26_26_Print_Server_4096"); } }
            public static Bitmap _26_26_Printer_4096 { get { return GetImage("Images._26_26_Printer_4096"); } }
            public static Bitmap _26_26_Printer_Copier_Easy_use_4096 { get { return GetImage("Images._26_26_Printer_Copier_Easy_use_4096"); } }
            public static Bitmap _26_26_Printer_Standard_use_4096 { get { return GetImage("Images._26_26_Printer_Standard_use_4096"); } }
            public static Bitmap _26_26_Webauth_4096 { get { return GetImage("Images._26_26_Webauth_4096"); } }
            public static class PlusMinus { public static Bitmap Collapsed { get { return GetImage("Images.PlusMinus.Collapsed"); } } public static Bitmap Expanded { get { return GetImage("Images.PlusMinus.Expanded"); } } }
        }

        public static class ObjectNames
        {
            public static string DeleteServerMenu { get { return GetString("ObjectNames.DeleteServerMenu"); } }
            public static string DeleteServerMenuDescription { get { return GetString("ObjectNames.DeleteServerMenuDescription"); } }
            public static string ScopeNode_ServerServices { get { return GetString("ObjectNames.ScopeNode_ServerServices"); } }
            public static string Button_RemoveServerForm_Cancel { get { return GetString("ObjectNames.Button_RemoveServerForm_Cancel"); } }
            public static string Button_RemoveServerForm_Ok { get { return GetString("ObjectNames.Button_RemoveServerForm_Ok"); } }
            public static string ComboBox_RemoveServerForm_Server { get { return GetString("ObjectNames.ComboBox_RemoveServerForm_Server"); } }
            public static string ContextView_RemoveServerForm { get { return GetString("ObjectNames.ContextView_RemoveServerForm"); } }
            public static string EdiTestResultCertInstalledLabel { get { return GetString("ObjectNames.EdiTestResultCertInstalledLabel"); } }
            public static string EdiTestResultCertInstalledLabel_ToolTip { get { return GetString("ObjectNames.EdiTestResultCertInstalledLabel_ToolTip"); } }
            public static string EdiTestResultGroupBox { get { return GetString("ObjectNames.EdiTestResultGroupBox"); } }
            public static string EdiTestResultIsRunningLabel { get { return GetString("ObjectNames.EdiTestResultIsRunningLabel"); } }
            public static string EdiTestResultIsRunningLabel_ToolTip { get { return GetString("ObjectNames.EdiTestResultIsRunningLabel_ToolTip"); } }
            public static string EdiTestResultPassedLabel { get { return GetString("ObjectNames.EdiTestResultPassedLabel"); } }
            public static string EdiTestResultPassedLabel_ToolTip { get { return GetString("ObjectNames.EdiTestResultPassedLabel_ToolTip"); } }
            public static string EdiTestResultSslOnlyLabel { get { return GetString("ObjectNames.EdiTestResultSslOnlyLabel"); } }
            public static string EdiTestResultSslOnlyLabel_ToolTip { get { return GetString("ObjectNames.EdiTestResultSslOnlyLabel_ToolTip"); } }
            public static string EdiTestResultUrlLabel { get { return GetString("ObjectNames.EdiTestResultUrlLabel"); } }
            public static string EdiTestResultUrlLabel_ToolTip { get { return GetString("ObjectNames.EdiTestResultUrlLabel_ToolTip"); } }
            public static string Label_RemoveServerForm_Server { get { return GetString("ObjectNames.Label_RemoveServerForm_Server"); } }
            public static string Label_RemoveServerForm_Warning { get { return GetString("ObjectNames.Label_RemoveServerForm_Warning"); } }
            public static string RemoveServerForm_Server_ToolTip { get { return GetString("ObjectNames.RemoveServerForm_Server_ToolTip"); } }
            public static string ServerPanelEdiOptionalTests { get { return GetString("ObjectNames.ServerPanelEdiOptionalTests"); } }
            public static string ServerPanelServerDetails { get { return GetString("ObjectNames.ServerPanelServerDetails"); } }
            public static string ServerPanelSignUpService { get { return GetString("ObjectNames.ServerPanelSignUpService"); } }
            public static string ServiceDetailBankListComboBox_ToolTip { get { return GetString("ObjectNames.ServiceDetailBankListComboBox_ToolTip"); } }
            public static string SignupGlobalAccounts_VisitorGroup_ToolTip { get { return GetString("ObjectNames.SignupGlobalAccounts_VisitorGroup_ToolTip"); } }
            public static string SignupGlobalAccounts_VisitorPeriod_ToolTip { get { return GetString("ObjectNames.SignupGlobalAccounts_VisitorPeriod_ToolTip"); } }
        }

        public static class Strings
        {
            public static string AssociatingDeviceOfflineStatus { get { return GetString("Strings.AssociatingDeviceOfflineStatus"); } }
            public static string AssociatingDeviceOfflineStatusForDevice { get { return GetString("Strings.AssociatingDeviceOfflineStatusForDevice"); } }
            public static string Close { get { return GetString("Strings.Close"); } }
            public static string ConfirmationTitle { get { return GetString("Strings.ConfirmationTitle"); } }
            public static string DeviceStateUpdated { get { return GetString("Strings.DeviceStateUpdated"); } }
            public static string FailedToRestoreWindowsPrinter { get { return GetString("Strings.FailedToRestoreWindowsPrinter"); } }
            public static string Hide { get { return GetString("Strings.Hide"); } }
            public static string LabelEndTime { get { return GetString("Strings.LabelEndTime"); } }
            public static string LabelStartTime { get { return GetString("Strings.LabelStartTime"); } }
            public static string OptionsRange { get { return GetString("Strings.OptionsRange"); } }
            public static string SelectRecords { get { return GetString("Strings.SelectRecords"); } }
            public static string WzLastPageDescription { get { return GetString("Strings.WzLastPageDescription"); } }
            public static string WzLastPageTitle { get { return GetString("Strings.WzLastPageTitle"); } }
        }

        public static class strings
        {
            public static string ACTIONED_SUCCESSFULLY { get { return GetString("strings.ACTIONED_SUCCESSFULLY"); } }
            public static string ADD_ITEM { get { return GetString("strings.ADD_ITEM"); } }
            public static string ADD_ITEM_TTIP { get { return GetString("strings.ADD_ITEM_TTIP"); } }
            public static string CONSTRAINT_ACTION_ASSIGNED_ALREADY { get { return GetString("strings.CONSTRAINT_ACTION_ASSIGNED_ALREADY"); } }
            public static string CONSTRAINT_EDITOR_STATUS { get { return GetString("strings.CONSTRAINT_EDITOR_STATUS"); } }
            public static string ENUMERATE { get { return GetString("strings.ENUMERATE"); } }
            public static string ERROR_TITLE { get { return GetString("strings.ERROR_TITLE"); } }
            public static string FAILED_TO_ACTION_OBJECTS { get { return GetString("strings.FAILED_TO_ACTION_OBJECTS"); } }
            public static string FILENAME_EDITOR_DEFAULT_EXTENSION { get { return GetString("strings.FILENAME_EDITOR_DEFAULT_EXTENSION"); } }
            public static string FILENAME_EDITOR_DEFAULT_TITLE { get { return GetString("strings.FILENAME_EDITOR_DEFAULT_TITLE"); } }
            public static string REMOVE_ITEM { get { return GetString("strings.REMOVE_ITEM"); } }
            public static string REMOVE_ITEM_TTIP { get { return GetString("strings.REMOVE_ITEM_TTIP"); } }
            public static string STATUS_TITLE { get { return GetString("strings.STATUS_TITLE"); } }
            public static string WAITING_MESSAGE { get { return GetString("strings.WAITING_MESSAGE"); } }
        }
    }
}
