/*
 * A status row that reports the most recent transaction of the job type named by the control's
 * Text. Refresh runs on the UI thread: it fetches the whole transaction report up to the end of
 * today and looks for the newest record of that type from today, then from yesterday, then from
 * any time. It then sets the success or failure text, the tooltip and whether the tool buttons
 * show. Status combines the row's text, a separator and that result.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ElteLix.Administrator.Controls;
using ElteLix.Library.Utility;
using ElteLix.Uniprint.BaseComClient;
using System.Net.NetworkInformation;
using System.Messaging;
using ElteLix.Administrator.Administration;


namespace ElteLix.Administrator.Dashboard
{
    /// <summary>
    /// Check for last successful and unsuccessful transactions
    /// </summary>
    class TransactionStatusCheck : SystemStatusCheck
    {
        /// <summary>
        /// Both fields keep their previous values when a refresh finds no record of the type at
        /// all; tooltipText is null until a record has been found.
        /// </summary>
        string _transactionStatus;
        string tooltipText;

        /// <summary>
        /// Constructor.
        /// </summary>
        public TransactionStatusCheck()
            : base("")
        {
        }

        /// <summary>
        /// Update the status from transactions.
        /// </summary>
        /// <param name="type">the type of transaction to check for</param>
        private void CheckTransactionStatus(string type)
        {
            // Date drops the time of day, so a refresh at 14:30 gives today's bounds as 00:00:00
            // to 23:59:59, and yesterday's bounds are the same times one day earlier.
            DateTime TodayStartTime = DateTime.Now.Date;
            DateTime TodayEndTime = new DateTime(TodayStartTime.Year, TodayStartTime.Month, TodayStartTime.Day, 23, 59, 59);
            DateTime YesterdayStartTime = TodayStartTime.AddDays(-1);
            DateTime YesterdayEndTime = new DateTime(YesterdayStartTime.Year, YesterdayStartTime.Month, YesterdayStartTime.Day, 23, 59, 59);

            using (PSComDBClient dbClient = new PSComDBClient())
            {
                // Fetches every row from the earliest SQL Server datetime to the end of today in
                // one call; all later filtering is done in memory.
                DataTable transactionReport = dbClient.GetTransactionReportData(System.Data.SqlTypes.SqlDateTime.MinValue.Value, TodayEndTime).result;

                // The query is deferred, so Count() and First() below each enumerate the table
                // again.
                var JobsType = from rec in transactionReport.AsEnumerable()
                               where rec.Field<DateTime>("transactionDate") <= TodayEndTime && rec.Field<DateTime>("transactionDate") >= TodayStartTime && rec.Field<string>("jobType") == type
                               orderby rec.Field<DateTime>("TransactionDate") descending
                               select rec;

                if (JobsType.Count() > 0)
                {
                    // Shown whenever a record of the type is found for the period being reported.
                    this.toolContainer.Visible = true;
                    DataRow dr = JobsType.First();
                    DateTime Transactdate = ((DateTime)(dr["transactionDate"]));
                    // The column value is compared with string literals through Equals, so only
                    // the strings "1", "2" or "4" count as success; any other value is reported as
                    // failed.
                    if (dr["jobStatus"].Equals("1") || dr["jobStatus"].Equals("2") || dr["jobStatus"].Equals("4"))
                    {
                        TransactionStatus = Localization.GetString("status_transactionstatus_successful");
                        this.tooltipText = Localization.GetString("status_lasttransaction_message", TransactionStatus, type, Transactdate.ToShortTimeString());
                    }
                    else
                    {
                        TransactionStatus = Localization.GetString("status_transactionstatus_failed");
                        this.tooltipText = Localization.GetString("status_lasttransaction_message", TransactionStatus, type, Transactdate.ToShortTimeString());
                    }
                }
                else
                {
                    // Falls back to yesterday's bounds when today has no record of the type.
                    var JobsType2 = from rec in transactionReport.AsEnumerable()
                                    where rec.Field<DateTime>("transactionDate") <= YesterdayEndTime && rec.Field<DateTime>("transactionDate") >= YesterdayStartTime && rec.Field<string>("jobType") == type
                                    orderby rec.Field<DateTime>("TransactionDate") descending
                                    select rec;
                    if (JobsType2.Count() > 0)
                    {
                        this.toolContainer.Visible = true;
                        DataRow dr = JobsType2.First();
                        DateTime Transactdate = ((DateTime)(dr["transactionDate"]));
                        if (dr["jobStatus"].Equals("1") || dr["jobStatus"].Equals("2") || dr["jobStatus"].Equals("4"))
                        {
                            TransactionStatus = Localization.GetString("status_transactionstatus_successful");
                            this.tooltipText = Localization.GetString("status_lasttransaction_message", TransactionStatus, type, Transactdate.ToShortTimeString());
                        }
                        else
                        {
                            TransactionStatus = Localization.GetString("status_transactionstatus_failed");
                            this.tooltipText = Localization.GetString("status_lasttransaction_message", TransactionStatus, type, Transactdate.ToShortTimeString());
                        }
                    }
                    else
                    {
                        // Hidden first, then shown again only if any record of the type exists at
                        // all.
                        this.toolContainer.Visible = false;                        
                        // check the last one
                        JobsType = from rec in transactionReport.AsEnumerable()
                                   where rec.Field<string>("jobType") == type
                                   orderby rec.Field<DateTime>("TransactionDate") descending
                                   select rec;
                        // This last search has no date limit, so it returns the newest record up
                        // to the end of today.
                        if (JobsType.Count() > 0)
                        {
                            this.toolContainer.Visible = true;
                            DataRow dr = JobsType.First();
                            DateTime Transactdate = ((DateTime)(dr["transactionDate"]));                            
                            if (dr["jobStatus"].Equals("1") || dr["jobStatus"].Equals("2") || dr["jobStatus"].Equals("4"))
                            {
                                TransactionStatus = Localization.GetString("status_transactionstatus_successful");                                
                                this.tooltipText = Localization.GetString("status_lasttransaction_message", TransactionStatus, type, Transactdate.ToShortTimeString());                            
                            }
                            else
                            {
                                TransactionStatus = Localization.GetString("status_transactionstatus_failed");
                                this.tooltipText = Localization.GetString("status_lasttransaction_message", TransactionStatus, type, Transactdate.ToShortTimeString());                                
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update the current status.
        /// </summary>
        public override void Refresh()
        {
            if (this.InvokeRequired)
            {
                // Runs the refresh again on the UI thread and returns, so the database query and
                // the control updates happen there.
                this.Invoke(new MethodInvoker(Refresh));
                return;
            }
            else
            {
                // The row's Text is the job type filter; for example, a row whose text is "PRINT"
                // looks for rows whose jobType is "PRINT".
                this.CheckTransactionStatus(this.Text);
                // Refresh the status of the control.
                this.UpdateStatus();
            }
        }

        /// <summary>
        /// Gets or sets the status
        /// </summary>
        private string TransactionStatus
        {
            get
            {
                return _transactionStatus;
            }

            set
            {
                _transactionStatus = value;
            }
        }

        /// <summary>
        /// Returns the string status
        /// </summary>
        /// <returns>string</returns>
        public override string Status()
        {
            // For example, the row text, the localized separator and the localized successful text
            // joined together.
            return this.Text + Localization.GetString("menu_separator") + TransactionStatus;
        }

        /// <summary>
        /// Returns the string to show as a message in the tooltip
        /// </summary>
        /// <returns>string</returns>
        public override string TooltipText()
        {
            return this.tooltipText;
        }
    }
}
