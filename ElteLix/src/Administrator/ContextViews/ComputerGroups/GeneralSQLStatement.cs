/*
 * Plain statements over the console's tables that several data objects share.
 */
namespace ElteLix.Administrator.ContextViews.GeneralSQLStatements
{
    public static class GeneralSQLStatement
    {
        /// <summary>
        /// The table whose rows give a computer group ("sp_" + id in COMPUTERGROUP) to a user group (USERGROUP).
        /// </summary>
        public const string RelComputerGroupToUserGroup = "RELCOMPUTERGROUPSTOUSERGROUPS";

        /// <summary>
        /// Every column of every row of a table, sorted by its name column, or by its id column when byId is set.
        /// </summary>
        public static string AllFieldsSelect(string nameColumn, string table, string idColumn, bool byId)
        {
            return "SELECT * FROM " + table + " ORDER BY " + (byId ? idColumn : nameColumn);
        }
    }
}
