using System;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.Security;
using ElteLix.Library;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator
{
    /// <summary>
    /// The members of AdminGlobal that the data views call: the logged-on administrator, the modules it may
    /// view, the console's configuration and the look-up of a data object by its record id.
    /// </summary>
    public partial class AdminGlobal
    {
        /// <summary>The views of the console whose use the administrator's privileges decide.</summary>
        public enum PSAdminModuleId
        {
            UsageView
        }

        private static readonly AdminModulePermissions permissions = new AdminModulePermissions();
        private static readonly AdminConfigurationSettings adminConfiguration = new AdminConfigurationSettings();

        /// <summary>The administrator logged on, or null before log-on.</summary>
        public static AdminPrincipal ActiveAdminPrincipal
        {
            get
            {
                Principal principal = Thread.CurrentPrincipal as Principal;
                return principal == null ? null : new AdminPrincipal(principal);
            }
        }

        /// <summary>The privileges of the administrator logged on ("" before log-on).</summary>
        public static string privilegeString
        {
            get
            {
                AdminPrincipal principal = ActiveAdminPrincipal;
                return principal == null ? string.Empty : principal.PrivilegesString;
            }
        }

        public static AdminModulePermissions Permissions
        {
            get { return permissions; }
        }

        public static AdminConfigurationSettings AdminConfiguration
        {
            get { return adminConfiguration; }
        }

        /// <summary>The listed data object of the table's type whose record id is the index; null for none.</summary>
        internal static DataObject GetDataObjectFromIndex(DatabaseTableMap table, object index, PSComDBClient client)
        {
            if (index == null || index == DBNull.Value)
                return null;
            int id = Convert.ToInt32(index, CultureInfo.InvariantCulture);
            Type type = typeof(DataObject).Assembly.GetTypes()
                .FirstOrDefault(t => t.Name == table.TableName && typeof(DataObject).IsAssignableFrom(t));
            return type == null ? null : ObjectPopulation.Instance.GetList(type).Cast<DataObject>().FirstOrDefault(o => o.Id == id);
        }

        /// <summary>The administrator logged on, as the database actions name it.</summary>
        public sealed class AdminPrincipal
        {
            private readonly Principal principal;

            internal AdminPrincipal(Principal principal)
            {
                this.principal = principal;
            }

            /// <summary>The administrator's name, encrypted (base 64).</summary>
            public string EncryptedText
            {
                get { return new RC4Crypter().EncryptToBase64String(principal.Name ?? string.Empty); }
            }

            /// <summary>The administrator's privileges, comma separated.</summary>
            public string PrivilegesString
            {
                get
                {
                    DataTable privileges = principal.GetPrivileges == null ? null : principal.GetPrivileges();
                    if (privileges == null || !privileges.Columns.Contains("privilege"))
                        return string.Empty;
                    return string.Join(",", privileges.AsEnumerable().Select(row => Convert.ToString(row["privilege"])).Distinct());
                }
            }
        }

        /// <summary>Whether the administrator logged on may use a module: the privilege "View" on it (or a grant on ADMIN).</summary>
        public sealed class AdminModulePermissions
        {
            public bool CanView(PSAdminModuleId module)
            {
                Principal principal = Thread.CurrentPrincipal as Principal;
                return principal != null && principal.HasPermission(new ResourceObject("Module", module.ToString()), "View");
            }
        }

        /// <summary>The console's configuration (appSettings of its configuration file).</summary>
        public sealed class AdminConfigurationSettings
        {
            /// <summary>Whether prompts show the placeholders their localized tokens expand to (appSettings ExpandLocalizedTokens).</summary>
            public bool ExpandLocalizedTokens
            {
                get
                {
                    bool value;
                    return bool.TryParse(ConfigurationManager.AppSettings["ExpandLocalizedTokens"], out value) && value;
                }
            }
        }
    }
}
