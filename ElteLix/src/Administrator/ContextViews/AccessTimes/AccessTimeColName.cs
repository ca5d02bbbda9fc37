/*
 * Names through which access times are read: the column holding a schedule as text, and the name under
 * which the admin server exposes a table (the table itself).
 */
namespace ElteLix.Administrator.ContextViews.AccessTimes
{
    internal static class AccessTimeColName
    {
        public const string TimeTable = "TimeTable";
    }

    internal static class AdminSrv
    {
        public static string ViewForTable(string table)
        {
            return table;
        }
    }
}
