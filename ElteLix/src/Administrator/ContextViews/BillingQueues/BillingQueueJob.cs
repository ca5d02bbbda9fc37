/*
 * The names of the billing queue job (computer session transaction) columns that the computer archive
 * writes, and the procedure that lists the transactions to archive.
 */
namespace ElteLix.Administrator.ContextViews.BillingQueues
{
    public static class BillingQueueJob
    {
        public const string DB_StoredProc_GetTransactionListForArchive = "BillingQueueJobGetTransactionListForArchive";
        public const string DB_Table_AfterhourCharge = "AfterhourCharge";
        public const string DB_Table_AfterhourCurrency = "AfterhourCurrency";
        public const string DB_Table_AfterhourTaxCharge = "AfterhourTaxCharge";
        public const string DB_Table_AfterhourTaxRateUsed = "AfterhourTaxRateUsed";
        public const string DB_Table_BillingJobID = "BillingJobID";
        public const string DB_Table_BranchID = "BranchID";
        public const string DB_Table_ChargedMinutes = "ChargedMinutes";
        public const string DB_Table_ComputerID = "ComputerID";
        public const string DB_Table_ConnectDurationMinutes = "ConnectDurationMinutes";
        public const string DB_Table_ConnectTime = "ConnectTime";
        public const string DB_Table_DaytimeCharge = "DaytimeCharge";
        public const string DB_Table_DaytimeCurrency = "DaytimeCurrency";
        public const string DB_Table_DaytimeTaxCharge = "DaytimeTaxCharge";
        public const string DB_Table_DaytimeTaxRateUsed = "DaytimeTaxRateUsed";
        public const string DB_Table_DomainName = "DomainName";
        public const string DB_Table_GroupCode = "GroupCode";
        public const string DB_Table_IsManualRated = "IsManualRated";
        public const string DB_Table_JobDateTime = "JobDateTime";
        public const string DB_Table_UnitsUnit = "UnitsUnit";
        public const string DB_Table_UnitsUsed = "UnitsUsed";
        public const string DB_Table_UserName = "UserName";
        public const string DB_Table_UserUnit = "UserUnit";
    }
}
