/*
 * The names of the computer columns that the computer archive writes.
 */
namespace ElteLix.Administrator.ContextViews.Computers
{
    public partial class Computer
    {
        public const string DB_StoredProc_GetComputerListForArchive = "ComputerGetComputerListForArchive";
        public const string DB_Table_ArchiveDate = "ArchiveDate";
        public const string DB_Table_BranchID = "BranchID";
        public const string DB_Table_ComputerAddress1 = "ComputerAddress1";
        public const string DB_Table_ComputerAddress2 = "ComputerAddress2";
        public const string DB_Table_ComputerCountry = "ComputerCountry";
        public const string DB_Table_ComputerDescription = "ComputerDescription";
        public const string DB_Table_ComputerGroupID = "ComputerGroupID";
        public const string DB_Table_ComputerID = "ComputerID";
        public const string DB_Table_ComputerName = "ComputerName";
        public const string DB_Table_ComputerPhoneNumber = "ComputerPhoneNumber";
        public const string DB_Table_ComputerTypeID = "ComputerTypeID";
        public const string DB_Table_DeleteDate = "DeleteDate";
        public const string DB_Table_DoNotForceAdministratorLogon = "DoNotForceAdministratorLogon";
        public const string DB_Table_EmergencyPhoneNumber = "EmergencyPhoneNumber";
        public const string DB_Table_HeartbeatInterval = "HeartbeatInterval";
        public const string DB_Table_HeartbeatIntervalMultiplier = "HeartbeatIntervalMultiplier";
        public const string DB_Table_IPAddress = "IPAddress";
        public const string DB_Table_IsMuleConsole = "IsMuleConsole";
        public const string DB_Table_IsPingEnabled = "IsPingEnabled";
        public const string DB_Table_IsTerminalServer = "IsTerminalServer";
        public const string DB_Table_IsVirtualMachine = "IsVirtualMachine";
        public const string DB_Table_LastConnectedTime = "LastConnectedTime";
        public const string DB_Table_LastKnownPowerStatus = "LastKnownPowerStatus";
        public const string DB_Table_LastLoggedOff = "LastLoggedOff";
        public const string DB_Table_LastLoggedOn = "LastLoggedOn";
        public const string DB_Table_LastUpdated = "LastUpdated";
        public const string DB_Table_MuleConsoleLastUpload = "MuleConsoleLastUpload";
        public const string DB_Table_MuleConsoleUploadInterval = "MuleConsoleUploadInterval";
        public const string DB_Table_MuleConsoleUploadIntervalUnits = "MuleConsoleUploadIntervalUnits";
        public const string DB_Table_ReservationStatusMask = "ReservationStatusMask";
        public const string DB_Table_UsePreferredAppserver = "UsePreferredAppserver";
    }
}
