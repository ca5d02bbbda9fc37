using System;
using System.Data;
using System.Data.SqlClient;

namespace ElteLix.Administrator.ContextViews.Users
{
    /// <summary>The console's texts by key (SR), as the user's files read them, with the category the insert names.</summary>
    internal static class StringResource
    {
        public static string Format(string key, params object[] args)
        {
            return StringResources.SR.Format(key, args);
        }

        public static string GetString(string key, params object[] args)
        {
            return StringResources.SR.GetString(key, args);
        }

        public static string GetCategory(string key)
        {
            return StringResources.SR.GetString(key);
        }
    }

    /// <summary>The administrator who is logged on, as a user of the console's user list.</summary>
    internal class LoggedOnUser
    {
        public static LoggedOnUser Instance
        {
            get { return new LoggedOnUser(); }
        }

        /// <summary>The id of the user whose logon name is the administrator's (0 when the list has none).</summary>
        public int Id
        {
            get
            {
                foreach (User user in BindingListCache.Cache.Populate<User>())
                    if (string.Equals(user.LogonId, AdminGlobal.AdministratorUser, StringComparison.OrdinalIgnoreCase))
                        return user.Id;
                return 0;
            }
        }
    }

    /// <summary>The server ids that the user insert hands to the database.</summary>
    internal static class ServerExtensions
    {
        /// <summary>1 when the user is registered with the servers, else 0.</summary>
        public static string FormatRegisteredServerId(bool registered)
        {
            return registered ? "1" : "0";
        }

        /// <summary>The server's id, or null for none (0).</summary>
        public static string FormatLicenseServerId(int serverId)
        {
            return serverId == 0 ? null : serverId.ToString();
        }
    }

    /// <summary>The result of an insert: its first row holds the new timestamp, an error text and a reason code.</summary>
    internal static class ProductTransaction
    {
        public static DataTable CreateDataTable()
        {
            DataTable table = new DataTable("ProductTransaction");
            table.Columns.Add("id", typeof(int));
            table.Columns.Add("error", typeof(string));
            table.Columns.Add("timestamp", typeof(byte[]));
            table.Columns.Add("reason", typeof(string));
            table.Columns.Add("user", typeof(string));
            return table;
        }
    }

    /// <summary>Why the database refused a user for the licence.</summary>
    public enum ProductValidationReasonCode
    {
        LicenceBelowUpfrontDisbursementSetting,
        UserCreationLicenceInsufficient,
        UserAdministrativeRoleLicenceInsufficient,
        UserRoleChangeLicenceInsufficient
    }

    /// <summary>The database refused the change for the licence; the reason and the user tell why.</summary>
    public class ProductValidationDatabaseException : Exception
    {
        public ProductValidationDatabaseException(SqlException inner, ProductValidationReasonCode reason, byte[] timestamp, string user = null)
            : base(reason.ToString() + (user == null ? string.Empty : ": " + user), inner)
        {
            this.Reason = reason;
            this.Timestamp = timestamp;
            this.User = user;
        }

        public ProductValidationReasonCode Reason { get; private set; }

        public byte[] Timestamp { get; private set; }

        public string User { get; private set; }
    }

    /// <summary>The server's answer lacked a part the caller reads.</summary>
    public class InvalidComResponseException : Exception
    {
        public InvalidComResponseException(string category, string key)
            : base(category + ": " + StringResource.GetString(key))
        {
        }
    }
}
