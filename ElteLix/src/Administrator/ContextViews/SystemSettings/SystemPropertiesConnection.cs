using System;
using System.Data;
using System.Globalization;

namespace ElteLix.Administrator.ContextViews.SystemSettings
{
    /// <summary>
    /// The system-properties pages' link to the server: a system property is a setting of the SYSTEM category in the
    /// server's settings table (PCSETTINGS), read and written through the console's database connection.
    /// </summary>
    public partial class SystemPropertiesConnection
    {
        /// <summary>The settings category that holds the system properties.</summary>
        public const string Category = "SYSTEM";

        /// <summary>The licence of the system's features, as the console checks it.</summary>
        public Licence SystemProperties
        {
            get { return Licence.Instance; }
        }

        /// <summary>The property's stored value, or null when the server holds none.</summary>
        public object SysProperty(string name)
        {
            object value = null;
            AdminGlobal.dbConnectionManager.RunAsInvariant(dbClient =>
            {
                DataView rows = dbClient.PCSETTINGS.Get(Category, name);
                value = rows.Count > 0 ? rows[0]["PSC_VALUE"] as string : null;
            });
            return value;
        }

        /// <summary>Whether the logged-on administrator holds the privilege over the system properties.</summary>
        public bool HasPrivilege(string privilege)
        {
            return System.Threading.Thread.CurrentPrincipal.HasPrivilege(Category, new ElteLix.Administrator.Security.ResourceObject(typeof(SystemPropertiesConnection)), privilege);
        }

        public void SetSysProperty(string name, object value)
        {
            AdminGlobal.dbConnectionManager.RunAsInvariant(dbClient =>
                dbClient.PCSETTINGS.Set(Category, name, Convert.ToString(value, CultureInfo.InvariantCulture)));
        }

        public class Licence
        {
            public static readonly Licence Instance = new Licence();

            /// <summary>Whether the licence covers the feature (AdminGlobal.IsFeatureLicenced).</summary>
            public bool Licensed(string feature)
            {
                return AdminGlobal.IsFeatureLicenced(feature);
            }
        }
    }
}
