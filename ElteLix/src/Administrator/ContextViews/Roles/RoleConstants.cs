namespace ElteLix.Administrator.Common
{
    /// <summary>The names of the built-in roles whose zone permissions the zone editor keeps fixed.</summary>
    public static class Constants
    {
        public const string ADMINISTRATOR = "Evritro Administrator";
        public const string DEFAULT_USER_ROLE_NAME = "Default User";
        public const string DB_ADMIN = "Database Administrator";
        public const string TECH_ADMIN = "Technical Administrator";
        public const string TECH_SUPPORT = "Technical Support";
        public const string EVRITRO = "Evritro";

        // The zone editor's grid: a zone's level column and its zone-object column share the zone's display name.
        public const string ZONE_COLUMN_NAME = " Zone ";
        public const string ZONE_OBJECT_COLUMN_NAME = " #ZoneObject# ";
        public const string ZONE_SORTING_COLUMN_NAME = "ZoneSorting";
        public const string ZONE_SORTING_COLUMN_DATA = "ZoneSortingData";
        public const string EMPTY = "";
        public const int STRINGS_EQUAL = 0;
        public const string UNIPRINT_PAYMENTS_TITLE = "UNIPRINT_PAYMENTS_TITLE";
        public const string WINDOWS_UM_TITLE = "WINDOWS_UM_TITLE";
    }
}
