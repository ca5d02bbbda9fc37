namespace ElteLix.Uniprint.BaseComClient
{
    using System;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using ElteLix.Com;

    /// <summary>
    /// The servers and the alerts they raised.
    /// </summary>
    public partial class PSComDBClient
    {
        public PSComTable GetAllServers()
        {
            return Procedure("ServerGet", (object)null);
        }

        /// <summary>
        /// Reads the server of the data object's Id into its properties.
        /// </summary>
        public void GetServer(object server)
        {
            PSComTable row = Procedure("ServerGet", server.GetType().GetProperty("Id").GetValue(server, null));
            row.SetPropertiesFromDataRow(server, row.FirstRow());
        }

        /// <summary>
        /// Saves the data object's name and description; returns the saved row.
        /// </summary>
        public PSComTable UpdateServer(object server)
        {
            return ObjectProcedure("ServerUpdate", server, "Id", "Timestamp", "Name", "Description");
        }

        /// <summary>
        /// The alerts with their server, service and severity names; the where clause is the caller's.
        /// </summary>
        public PSComTable ReadSQLAlertsReport(string whereClause)
        {
            return Execute("SELECT a.Id, a.Timestamp, a.Server, s.Name AS ServerName, st.name AS ServiceType, a.operation AS Operation, " +
                           "a.username AS User, a.client AS Client, a.time AS [When], a.item AS Item, sv.name AS Severity, " +
                           "a.error_code AS ErrorCode, a.message AS Message FROM Alerts a LEFT JOIN Server s ON s.Id = a.Server " +
                           "LEFT JOIN AlertServices st ON st.Id = a.ServiceId " +
                           "LEFT JOIN AlertSeverity sv ON sv.Id = a.Severity " + whereClause);
        }

        /// <summary>
        /// A condition that the column lies in the range; an open end is no limit.
        /// </summary>
        public string SQLFragmentInDateRange(string column, DateTime? start, DateTime? end)
        {
            string result = "1 = 1";
            if (start.HasValue)
                result += " AND " + column + " >= '" + start.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
            if (end.HasValue)
                result += " AND " + column + " < '" + end.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
            return result;
        }

        /// <summary>
        /// The first column's values, the nulls among them only when asked for, each once when asked for.
        /// </summary>
        public object[] ExecuteSQL(string text, bool withNulls, bool distinct)
        {
            DataTable table = Call(text, null);
            var values = table.Rows.Cast<DataRow>().Select(row => row[0]).Where(value => withNulls || !(value is DBNull));
            return (distinct ? values.Distinct() : values).ToArray();
        }
    }
}
