/*
 * The names through which computer types are read and written: the columns of the list procedure's rows,
 * the procedures, and their parameters.
 */
namespace ElteLix.Administrator.ContextViews.ComputerTypes
{
    public partial class ComputerType
    {
        public const string DB_Table_ComputerTypeID = "ComputerTypeID";
        public const string DB_Table_ComputerTypeName = "Name";
        public const string DB_Table_BranchID = "BranchID";
        public const string DB_Table_Description = "Description";
        public const string DB_Table_MaximumNormalReservationDuration = "MaximumNormalReservationDuration";
        public const string DB_Table_MinimumNormalReservationDuration = "MinimumNormalReservationDuration";
        public const string DB_Table_MaximumStandbyReservationDuration = "MaximumStandbyReservationDuration";
        public const string DB_Table_MinimumStandbyReservationDuration = "MinimumStandbyReservationDuration";
        public const string DB_Table_RequiresCustomStartupFile = "RequiresCustomStartupFile";
        public const string DB_Table_SecurityWindowButtons = "SecurityWindowButtons";
        public const string DB_Table_AlternativeComputerTypeIDList = "AlternativeComputerTypeIDList";

        public const string DB_StoredProc_GetList = "ComputerTypeGetList";
        public const string DB_StoredProc_Create = "ComputerTypeCreate";
        public const string DB_StoredProc_Update = "ComputerTypeUpdate";
        public const string DB_StoredProc_Delete = "ComputerTypeDelete";

        public const string DB_Param_ComputerTypeID = "@ComputerTypeID";
        public const string DB_Param_ComputerTypeName = "@ComputerTypeName";
        public const string DB_Param_BranchID = "@BranchID";
        public const string DB_Param_Description = "@Description";
        public const string DB_Param_EnvironmentID = "@EnvironmentID";
        public const string DB_Param_MaximumNormalReservationDuration = "@MaximumNormalReservationDuration";
        public const string DB_Param_MinimumNormalReservationDuration = "@MinimumNormalReservationDuration";
        public const string DB_Param_MaximumStandbyReservationDuration = "@MaximumStandbyReservationDuration";
        public const string DB_Param_MinimumStandbyReservationDuration = "@MinimumStandbyReservationDuration";
        public const string DB_Param_RequiresCustomStartupFile = "@RequiresCustomStartupFile";
        public const string DB_Param_AllowUsersMask = "@AllowUsersMask";
        public const string DB_Param_AlternativeComputerTypeIDList = "@AlternativeComputerTypeIDList";
        public const string DB_Param_SecurityWindowButtons = "@SecurityWindowButtons";
        public const string DB_Param_TempID = "@TempID";
    }
}
