using System;
using System.Data;
using System.Linq;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Packages
{
    /// <summary>
    /// Reads one package with its modules: the package row plus "customModules" (its modules of core_module type 1,
    /// as Package.Refresh counts them), "evritroModules" (its other core modules) and "spoolqs" (the rest), as int[].
    /// </summary>
    internal static class PackageAccess
    {
        /// <summary>The row of the package of this name, other than the package of the id given, else null.</summary>
        public static DataRow FindByName(PSComDBClient dbClient, string name, int otherThanId = -1)
        {
            DataTable package = dbClient.ExecuteDataTable("select * from package where name = @p0 and id <> @p1", name, otherThanId);
            return package == null || package.Rows.Count == 0 ? null : package.Rows[0];
        }

        public static DataRow Read(PSComDBClient dbClient, int id)
        {
            DataTable package = dbClient.ExecuteDataTable("select * from package where id = @p0", id);
            if (package == null || package.Rows.Count == 0)
                return null;
            return WithModules(dbClient, package).Rows[0];
        }

        /// <summary>The packages' rows with the modules of each (the columns a package reads its modules from).</summary>
        public static DataTable WithModules(PSComDBClient dbClient, DataTable package)
        {
            package.Columns.Add("customModules", typeof(int[]));
            package.Columns.Add("evritroModules", typeof(int[]));
            package.Columns.Add("spoolqs", typeof(int[]));
            foreach (DataRow row in package.Rows)
            {
                DataTable modules = dbClient.ExecuteDataTable(
                    "select pm.prm_id, cm.type from packageModules pm left outer join core_module cm on cm.id = pm.prm_id where pm.packageId = @p0 order by pm.installOrder", row["id"]);
                var rows = modules.Rows.Cast<DataRow>().ToList();
                Func<Func<DataRow, bool>, int[]> ids = match => rows.Where(match).Select(r => Convert.ToInt32(r["prm_id"])).ToArray();
                row["customModules"] = ids(r => !r.IsNull("type") && Convert.ToInt32(r["type"]) == 1);
                row["evritroModules"] = ids(r => !r.IsNull("type") && Convert.ToInt32(r["type"]) != 1);
                row["spoolqs"] = ids(r => r.IsNull("type"));
            }
            return package;
        }
    }
}
