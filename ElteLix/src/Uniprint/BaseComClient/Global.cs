namespace Surveyor.Common
{
    /// <summary>
    /// Where the PSCom clients find their server: the registry key (under HKEY_LOCAL_MACHINE), its values and the
    /// messages when they are missing.
    /// </summary>
    public static class Global
    {
        public const string compRegKey = @"SOFTWARE\Evritro\Uniprint\Comms";
        public const string svrRegValue = "Server";
        public const string svrPortValue = "Port";
        public const string svrTimeoutValue = "Timeout";
        public const string regKeyNotFound = @"The registry key HKEY_LOCAL_MACHINE\" + compRegKey + " was not found.";
        public const string svrRegNotFound = "The registry value '" + svrRegValue + "' (the PSCom server's address) was not found.";
    }
}
