using System.Collections;
using System.Data;

namespace ElteLix.Administrator.Query
{
    /// <summary>
    /// Data the scope nodes read often, read once from the server's database and kept.
    /// </summary>
    public class CachedDataProvider
    {
        private static readonly CachedDataProvider dataProvider = new CachedDataProvider();
        private object[] globalSettings;

        public static CachedDataProvider DataProvider
        {
            get { return dataProvider; }
        }

        /// <summary>
        /// The server's global settings: [0] the settings table, [1] a Hashtable of each value under
        /// "category/name".
        /// </summary>
        public object[] GetGlobalSettings()
        {
            if (globalSettings == null)
            {
                DataTable table = AdminGlobal.DBClient.ExecuteDataTable("SELECT PSC_CATEGORY, PSC_NAME, PSC_VALUE FROM PCSETTINGS");
                Hashtable values = new Hashtable();
                foreach (DataRow row in table.Rows)
                    values[row["PSC_CATEGORY"] + "/" + row["PSC_NAME"]] = row["PSC_VALUE"];
                globalSettings = new object[] { table, values };
            }
            return globalSettings;
        }
    }
}
