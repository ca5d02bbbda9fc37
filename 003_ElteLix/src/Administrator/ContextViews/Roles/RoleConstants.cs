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
    }
}
