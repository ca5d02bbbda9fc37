/*
 * The console's session modes that editors read: diagnostic mode (hidden fields and settings may be edited)
 * and whether the administrator logged on is a system (full) administrator.
 */
namespace ElteLix.Administrator.ContextViews
{
    internal static class Global
    {
        /// <summary>Whether the console runs in diagnostic mode (off unless set).</summary>
        public static bool IsDiag { get; set; }

        /// <summary>Whether the administrator logged on is a full (system) administrator.</summary>
        public static bool IsNBSysAdmin
        {
            get { return LoggedInAdminInfo.AdminGroup == AdminGroup.UserType_FullAdmin; }
        }
    }
}
