using System;
using System.Data;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator
{
    /// <summary>Reads and writes the sign-up settings: the one row of the SIGNUPGLOBAL table.</summary>
    public partial class SignupGlobal
    {
        private const string SettingsTable = "SIGNUPGLOBAL";

        private void ReadSettings(PSComDBClient dbClient)
        {
            DataTable table = dbClient.GetTable(SettingsTable);
            if (table.Rows.Count == 0)
                throw new InvalidOperationException("The sign-up settings are missing.");
            DataRow row = table.Rows[0];
            visitor_group = Convert.ToString(row["visitor_group"]);
            timestamp = row["timestamp"] as byte[];
            min_sch_reservation_period = Convert.ToInt32(row["min_sch_reservation_period"]);
            max_sch_reservation_period = Convert.ToInt32(row["max_sch_reservation_period"]);
            max_sch_reservations = Convert.ToInt32(row["max_sch_reservations"]);
            sch_reservation_timeout = Convert.ToInt32(row["sch_reservation_timeout"]);
            que_reservation_timeout = Convert.ToInt32(row["que_reservation_timeout"]);
            idle_timeout = Convert.ToInt32(row["idle_timeout"]);
            logon_timeout = Convert.ToInt32(row["logon_timeout"]);
            lock_timeout = Convert.ToInt32(row["lock_timeout"]);
            logon_type = Convert.ToInt32(row["logon_type"]);
            time_low_mark = Convert.ToInt32(row["time_low_mark"]);
            time_critical_mark = Convert.ToInt32(row["time_critical_mark"]);
            reset_computer_trans = Convert.ToInt32(row["reset_computer_trans"]);
            visitor_account_duration = Convert.ToInt32(row["visitor_account_duration"]);
        }

        private void WriteSettings(PSComDBClient dbClient)
        {
            dbClient.GetDataTable("UPDATE " + SettingsTable + " SET visitor_group = @p0, min_sch_reservation_period = @p1, " +
                "max_sch_reservation_period = @p2, max_sch_reservations = @p3, sch_reservation_timeout = @p4, " +
                "que_reservation_timeout = @p5, idle_timeout = @p6, logon_timeout = @p7, lock_timeout = @p8, logon_type = @p9, " +
                "time_low_mark = @p10, time_critical_mark = @p11, reset_computer_trans = @p12, visitor_account_duration = @p13",
                visitor_group, min_sch_reservation_period, max_sch_reservation_period, max_sch_reservations,
                sch_reservation_timeout, que_reservation_timeout, idle_timeout, logon_timeout, lock_timeout, logon_type,
                time_low_mark, time_critical_mark, reset_computer_trans, visitor_account_duration);
            ReadSettings(dbClient);
        }
    }

    public partial class SignupGlobalAccounts
    {
        /// <summary>Fills the visitor group list with the names of the user groups.</summary>
        private void LoadVisitorGroups(PSComDBClient dbClient)
        {
            VisitorGroup.Items.Clear();
            foreach (DataRow row in dbClient.GetDataTable("SELECT NAME FROM USERGROUP ORDER BY NAME").Rows)
                VisitorGroup.Items.Add(Convert.ToString(row["NAME"]));
        }
    }
}
