namespace ElteLix.Administrator
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using ElteLix.Administrator.ContextViews.Banks;
    using ElteLix.Administrator.ContextViews.EvritroStations;
    using ElteLix.Administrator.ContextViews.LicenceLimits;
    using ElteLix.Administrator.ContextViews.Roles;
    using ElteLix.Administrator.ContextViews.Users;
    using ElteLix.Uniprint.BaseComClient;

    /// <summary>
    /// The database client's calls that take or give the console's data objects: each sends its request through
    /// the client's own calls and reads the answer into the objects.
    /// </summary>
    public static class PSComDBClientExtensions
    {
        /// <summary>
        /// The bank as the server now holds it.
        /// </summary>
        public static Bank RefreshObject(this PSComDBClient dbClient, Bank bank)
        {
            DataTable table = dbClient.GetDataTable("SELECT * FROM spGetBank WHERE Id = @p0", bank.Id);
            if (table.Rows.Count == 0)
                throw new InvalidOperationException("The bank " + bank.Id + " no longer exists.");
            return new Bank(table.Rows[0]);
        }

        /// <summary>
        /// Saves the release station that prints for a bank, and reads it back when asked.
        /// </summary>
        public static void UpdatePrintingHost(this PSComDBClient dbClient, EDIEvritroStation station, bool refresh)
        {
            station.Update(dbClient);
            if (refresh)
                station.Refresh(dbClient);
        }

        /// <summary>
        /// The roles of the ids.
        /// </summary>
        public static IList<Role> Role_Fetch(this PSComDBClient dbClient, int[] ids)
        {
            return dbClient.GetDataTable("SELECT * FROM Roles WHERE instr(',' || @p0 || ',', ',' || Id || ',') > 0", string.Join(",", ids))
                .Rows.Cast<DataRow>().Select(row => new Role(row)).ToList();
        }

        /// <summary>
        /// The management zone of the name (the default zone for its own name, or "zonce" as the basic privilege view
        /// names it), or null.
        /// </summary>
        public static ManagementZone GetManagementZoneInfo(this PSComDBClient dbClient, string name)
        {
            if (name == ManagementZone.DefaultZoneName || name == "zonce")
                return new ManagementZone();
            DataTable table = dbClient.GetDataTable("SELECT * FROM EVRITRO!PRNTR!MANGD!ZONE WHERE name = @p0", name);
            return table.Rows.Count == 0 ? null : new ManagementZone(table.Rows[0]);
        }

        public static ManagementZone[] GetAllManagementZoneInfo(this PSComDBClient dbClient)
        {
            return ManagementZone.Populate(dbClient).Rows.Cast<DataRow>().Select(row => new ManagementZone(row)).ToArray();
        }

        /// <summary>
        /// Saves the zone's name under its id (a new zone when there is none); returns the count of zones saved.
        /// </summary>
        public static int UpdateManagementZoneInfo(this PSComDBClient dbClient, ManagementZone zone)
        {
            int count = dbClient.ExecuteNonQuery("UPDATE EVRITRO!PRNTR!MANGD!ZONE SET name = @p0 WHERE id = @p1", zone.Name, zone.Id);
            return count > 0 ? count : dbClient.ExecuteNonQuery("INSERT INTO EVRITRO!PRNTR!MANGD!ZONE (name) VALUES (@p0)", zone.Name);
        }

        /// <summary>
        /// The users the where clause finds (procedure sp_get_users).
        /// </summary>
        public static IList<User> User_Fetch(this PSComDBClient dbClient, string whereClause)
        {
            List<User> users;
            User_Fetch(dbClient, whereClause, out users);
            return users;
        }

        public static void User_Fetch(this PSComDBClient dbClient, string whereClause, out List<User> users)
        {
            DataTable table = dbClient.GetDataTable("sp_get_users", CommandType.StoredProcedure, "@whereClause", string.IsNullOrEmpty(whereClause) ? "1 = 1" : whereClause);
            users = table.Rows.Cast<DataRow>().Select(row => new User(row)).ToList();
        }

        /// <summary>
        /// Credits, debits or sets (as the update's operation says) each purse the update changes, of every user of
        /// the ids; amounts in cents.
        /// </summary>
        public static void User_UpdateBalance(this PSComDBClient dbClient, int[] userIds, BalanceUpdate update)
        {
            for (int label = 1; label <= 3; label++)
                if (update.ChangePurse(label))
                    dbClient.ExecuteNonQuery("User_UpdateBalance", CommandType.StoredProcedure, "@p0", string.Join(",", userIds), "@p1", label,
                                             "@p2", (int)update.BalanceOperation, "@p3", (int)Math.Round(update.Purse(label) * 100.0));
        }

        /// <summary>
        /// Reads the usage of the query's limit (of every limit when it names none) into CurrentTable (ID, InUse)
        /// and keeps the query as CurrentQuery.
        /// </summary>
        internal static void ExecuteQuery(this PSComDBClient dbClient, LicenceLimitQueryAction query)
        {
            dbClient.CurrentQuery = query;
            int? limitId = query.LimitId == null || query.LimitId == PSLicence.ELimitIDs.AnyLimit ? (int?)null : (int)query.LimitId.Value;
            dbClient.Execute("LicenceLimitUsage", CommandType.StoredProcedure, "@p0", limitId);
        }
    }
}
