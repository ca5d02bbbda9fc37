/*
 * What the role privilege views call from the console's other packages: the logged-on administrator's zones and
 * context, the zone and role look-ups on the database client, messages, and the zone editor's privilege rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Roles;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.Library.Enums
{
    /// <summary>Whether a privilege is granted, as a check box shows it.</summary>
    public enum PrivilegeStatus
    {
        Unchecked,
        Checked,
        Indeterminate
    }
}

namespace ElteLix.Administrator.Library.Lib
{
    /// <summary>The texts of the role views, by readable key.</summary>
    public static class CustomStrings
    {
        public static string Localization(string key)
        {
            return SR.LoadString(key);
        }
    }

    public static class NameUtility
    {
        /// <summary>The name as it is stored: without surrounding blanks.</summary>
        public static string ParseName(string name)
        {
            return (name ?? string.Empty).Trim();
        }
    }

    /// <summary>The names an object had before the user started renaming it, latest on top.</summary>
    public static class NameTaskUtility
    {
        public static readonly Stack<string> OldStrings = new Stack<string>();
    }

    public static class MemberCloningUtilities
    {
        /// <summary>A new object whose properties hold the row's columns of the same names.</summary>
        public static T CloneObject<T>(DataRow row) where T : new()
        {
            T clone = new T();
            DataStoreHelpers.PopulateFromDataRow(clone, row);
            return clone;
        }
    }
}

namespace ElteLix.Administrator.Library.DB
{
    public static class DataTableExtensions
    {
        public static List<T> ToList<T>(this DataTable table, Func<DataRow, T> convert)
        {
            return table.Rows.Cast<DataRow>().Select(convert).ToList();
        }
    }
}

namespace ElteLix.Administrator.Managers
{
    /// <summary>A management zone and one permission the logged-on administrator holds in it (AccessPermissions).</summary>
    public class ManagementZonePermission
    {
        public ManagementZonePermission(ManagementZone zone, AccessPermissions permission)
        {
            Zone = zone;
            Permission = (int)permission;
        }

        public ManagementZone Zone { get; private set; }

        public int Permission { get; private set; }
    }

    /// <summary>The zones the logged-on administrator may manage.</summary>
    public class AvailableManagementZones
    {
        /// <summary>
        /// The default zone and every stored zone, once for each permission held there: a full administrator holds
        /// all of them, another administrator reads only.
        /// </summary>
        public IEnumerable<ManagementZonePermission> ManagementZones
        {
            get
            {
                var permissions = LoggedInAdminInfo.AdminGroup == AdminGroup.UserType_FullAdmin
                    ? (AccessPermissions[])Enum.GetValues(typeof(AccessPermissions))
                    : new[] { AccessPermissions.ReadOnly };
                var zones = new List<ManagementZone> { new ManagementZone() };
                zones.AddRange(ManagementZone.GetManagementZone());
                return zones.SelectMany(zone => permissions.Select(permission => new ManagementZonePermission(zone, permission))).ToList();
            }
        }
    }

    public static class StaticHelper
    {
        public static readonly AvailableManagementZones IAvailableManagementZones = new AvailableManagementZones();
    }

    /// <summary>The user accounts, as resources of the privilege model.</summary>
    public class UsersList
    {
        /// <summary>Every account; without the full path, its name loses the domain it may start with.</summary>
        public List<ResourceObject> GetAllUserAccounts(bool returnFullPath)
        {
            using (PSComDBClient dbClient = DB.GetClient())
            {
                return dbClient.ExecuteDataTable("SELECT * FROM Users").Rows.Cast<DataRow>()
                    .Select(row => new ResourceObject("Context:User Accounts", AccountName(row, returnFullPath)))
                    .ToList();
            }
        }

        private static string AccountName(DataRow row, bool returnFullPath)
        {
            string name = Convert.ToString(row["PRI_Username"]);
            return returnFullPath ? name : name.Substring(name.LastIndexOf('\\') + 1);
        }
    }
}

namespace ElteLix.Administrator.Security.DB
{
}

namespace InsertPropertyGrid
{
}

namespace ElteLix.Administrator.ModelLinkage
{
}

namespace ElteLix.Administrator.ContextViews.PrinterSettings.NetworkPrinting
{
}

namespace MMC.Controls
{
}

namespace ElteLix.Security.Utility
{
    /// <summary>The logged-on user as the console's security sees him.</summary>
    public class SecurityClient
    {
        public static readonly SecurityClient Current = new SecurityClient();

        /// <summary>Whether the user administers everything (he logged on as a full administrator).</summary>
        public bool IsAdministrator()
        {
            return LoggedInAdminInfo.AdminGroup == AdminGroup.UserType_FullAdmin;
        }
    }
}

namespace ElteLix.Administrator.Context
{
    /// <summary>The logged-on administrator and the zones the console shows.</summary>
    public class SystemContext
    {
        public static readonly SystemContext Current = new SystemContext();

        /// <summary>The built-in role (EvritroRole) of the logged-on administrator: a full administrator's, else none.</summary>
        public int UserRoleID
        {
            get { return LoggedInAdminInfo.AdminGroup == AdminGroup.UserType_FullAdmin ? (int)EvritroRole.EvritroAdmin : 0; }
        }

        /// <summary>The id of the logged-on user's account.</summary>
        public int CurrentUserKey
        {
            get
            {
                using (PSComDBClient dbClient = DB.GetClient())
                {
                    DataTable table = dbClient.ExecuteDataTable("SELECT PRI_ID FROM Users WHERE PRI_Username = ?",
                        AdmUtilities.CreateOsqlParameter("Logon", KnownOsqlTypes.VarChar, AdminGlobal.AdministratorUser ?? string.Empty));
                    return table.Rows.Count > 0 ? Convert.ToInt32(table.Rows[0][0]) : 0;
                }
            }
        }

        public IEnumerable<ManagementZone> ManagementZones
        {
            get { return ManagementZone.GetManagementZone(); }
        }

        public void Refresh(Control control)
        {
            control.Refresh();
        }

        /// <summary>Reads the zones into the object cache again.</summary>
        public void RefreshData()
        {
            ManagementZone.LoadAllOfObjects();
        }

        public void Trace(Exception exception)
        {
            System.Diagnostics.Trace.WriteLine(exception);
        }
    }

    /// <summary>Runs database work with a client of its own.</summary>
    public static class TransactionManager
    {
        public static readonly ClientFactory MasterFactory = new ClientFactory();

        public class ClientFactory
        {
            public PSComDBClient NewPSComDBClient()
            {
                return DB.GetClient();
            }
        }

        /// <summary>Runs the work with a client whose bound parameters start with the ones given.</summary>
        public static void Transact(Action<PSComDBClient> work, params PSComDBParameter[] parameters)
        {
            using (PSComDBClient dbClient = MasterFactory.NewPSComDBClient())
            {
                foreach (PSComDBParameter parameter in parameters)
                    dbClient.BindParameter(parameter);
                work(dbClient);
            }
        }

        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<PSComDBClient, List<PSComDBParameter>> bound =
            new System.Runtime.CompilerServices.ConditionalWeakTable<PSComDBClient, List<PSComDBParameter>>();

        /// <summary>The parameters bound to the client for its next call.</summary>
        public static List<PSComDBParameter> BoundParameters(this PSComDBClient dbClient)
        {
            return bound.GetOrCreateValue(dbClient);
        }

        public static void BindParameter(this PSComDBClient dbClient, PSComDBParameter parameter)
        {
            dbClient.BoundParameters().Add(parameter);
        }

        public static void ClearBoundParameters(this PSComDBClient dbClient)
        {
            dbClient.BoundParameters().Clear();
        }

        /// <summary>A table-valued parameter of the schema named: its value is a new row of the schema's table.</summary>
        public static PSComDBParameter MakeTableValuedParameter(this PSComDBClient dbClient, string schemaName, string[] keys)
        {
            DataTable table = new DataTable(schemaName);
            foreach (string column in Factory.PrivilegesFactory.SchemaColumns(schemaName))
                table.Columns.Add(column);
            return new PSComDBParameter("@" + schemaName, table.NewRow());
        }
    }
}

namespace ElteLix.Administrator.Factory
{
    public enum PrivilegeTypeEnum
    {
        ManagementZonePrivilege
    }

    /// <summary>The texts of messages, by readable key.</summary>
    public class MessagesFactory
    {
        public static readonly MessagesFactory Instance = new MessagesFactory();

        public string GetOnlyMessage(string key)
        {
            return SR.LoadString(key);
        }

        /// <summary>The message of the key, else the default given.</summary>
        public string GetOnlyMessage(string key, string defaultMessage)
        {
            string message = SR.LoadString(key);
            return message == key ? defaultMessage : message;
        }

        public string FormatMessage(string key, params object[] args)
        {
            return SR.GetString(key, args);
        }
    }

    /// <summary>The privilege rows of the zone editor.</summary>
    public class PrivilegesFactory
    {
        public static readonly PrivilegesFactory Instance = new PrivilegesFactory();

        /// <summary>The table type of a privilege type's rows.</summary>
        public static string GetSchemaName(PrivilegeTypeEnum privilegeType)
        {
            return privilegeType.ToString() + "s";
        }

        internal static IEnumerable<string> SchemaColumns(string schemaName)
        {
            return new[] { "PrivilegeId", "ManagementZoneId", "RoleId", "ManagementZonePrivileges" };
        }

        /// <summary>The privilege text of a new row of the role on the resource: empty, the levels are appended to it.</summary>
        public string CreateResourcePrivilege(object resourceId, int resourceTypeId, int roleId)
        {
            return Security.UI.ResourcePrivilege.Empty;
        }
    }
}

namespace ElteLix.Administrator.UI
{
    /// <summary>A message of the console, by readable key, with the text to show while the key has none.</summary>
    public class MessageInfo
    {
        public MessageInfo(string key, string defaultText)
        {
            Key = key;
            DefaultText = defaultText;
        }

        public string Key { get; private set; }

        public string DefaultText { get; private set; }

        public string Text
        {
            get { return Factory.MessagesFactory.Instance.GetOnlyMessage(Key, DefaultText); }
        }
    }

    public static class ExceptionMessage
    {
        /// <summary>Shows the message with the exception's text.</summary>
        public static DialogResult Construct(Exception exception, MessageInfo message)
        {
            return MessageBox.Show(message.Text + Environment.NewLine + exception.Message, message.Key, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}

namespace ElteLix.Administrator.Security.UI
{
    /// <summary>The privilege rows of the zone editor.</summary>
    public static class PrivilegeManager
    {
        public class PrivilegeRow
        {
            public int Id { get; set; }
        }

        /// <summary>The stored row of the role's privilege of the type on the resource (Id 0 while there is none).</summary>
        public static PrivilegeRow GetPrivilege(Factory.PrivilegeTypeEnum privilegeType, object resourceId, int roleId)
        {
            using (PSComDBClient dbClient = Administrator.DB.GetClient())
            {
                DataTable table = dbClient.ExecuteDataTable("SELECT PrivilegeId FROM " + Factory.PrivilegesFactory.GetSchemaName(privilegeType) + " WHERE ManagementZoneId = ? AND RoleId = ?",
                    new PSComDBParameter("@ManagementZoneId", Convert.ToString(resourceId)), new PSComDBParameter("@RoleId", roleId));
                return new PrivilegeRow { Id = table.Rows.Count > 0 && table.Rows[0][0] != DBNull.Value ? Convert.ToInt32(table.Rows[0][0]) : 0 };
            }
        }
    }
}

namespace ElteLix.Uniprint.BaseComClient
{
    /// <summary>A failure the database reports to a call.</summary>
    public class PSComDatabaseException : Exception
    {
        public PSComDatabaseException(string message, Exception inner) : base(message, inner) { }
    }
}
