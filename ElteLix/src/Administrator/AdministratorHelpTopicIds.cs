namespace ElteLix.Administrator
{
    /// <summary>
    /// Help topic ids: each registered help page covers the ids from its own id up to the next page's id.
    /// The ids descend in the order AdministratorHelpTopics registers the pages.
    /// </summary>
    public static class AdministratorHelpTopicIds
    {
        public const int PORTAL_PAGE_TOPIC_ID = 60000;
        public const int ACTIVE_DIRECTORY_CONFIGURATION_WIZARD_WELCOME_PAGE_TOPIC_ID = 58000;
        public const int PRINT_TEST_DIALOG_TOPIC_ID = 56000;
        public const int ADD_SERVER_FORM_TOPIC_ID = 54000;
        public const int DEFAULT_FILTER_BUILDER_DIALOG_TOPIC_ID = 52000;
        public const int COMMON_SERVER_PORTAL_PAGE_APPLICATION_SETTINGS_SET_NEXT_QUEUE_NUMBER_DEFAULT_MENU_ITEM_ID = 50000;
        public const int ADD_DEVICE_FORM_TOPIC_ID = 48000;
        public const int DEVICE_ENTRY_PAGE_COMMAND_FILE_CONFIGURE_RULES_TOPIC_ID = 46000;
        public const int HOST_ENTRY_PAGE_COMMAND_QOS_TEST_DEVICE_TOPIC_ID = 44000;
        public const int QUEUE_MAINTENANCE_RESTORE_TYPE_TOPIC_ID = 42000;
        public const int COMMON_SERVER_PROPERTY_PAGE_GENERAL_TIME_PROPERTIES_TOPIC_ID = 40000;
        public const int COMMON_SERVER_PROPERTY_PAGE_NEW_DOCUMENT_PROCESSING_TOPIC_ID = 38000;
        public const int COMMON_SERVER_PROPERTY_PAGE_COST_CENTER_CONFIGURATION_TOPIC_ID = 36000;
        public const int CLIENT_AUTHENTICATION_PROPERTY_PAGE_TOPIC_ID = 34000;
        public const int INSTALL_NATIVE_PDLS_TOPIC_ID = 32000;
        public const int USER_MERGING_UTILITY_TOPIC_ID = 30000;
        public const int USER_ACCOUNT_SETTINGS_PROPERTY_PAGE_TOPIC_ID = 28000;
        public const int SECURERELEASE_PAGE_TOPIC_ID = 26000;
        public const int GATEWAYS_PAGE_TOPIC_ID = 24000;
        public const int LOGON_FORM_TOPIC_ID = 22000;
        public const int LDAPCONFIGURATION_TOPIC_ID = 20000;
        public const int EXTERNAL_WEB_ADDRESS_TOPIC_ID = 18000;
        public const int ACTIVITY_CONTROLCENTRE_TOPIC_ID = 16000;
    }
}
