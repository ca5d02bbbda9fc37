using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ElteLix.Administrator.Controls;
using Microsoft.ManagementConsole.Advanced;
using ElteLix.Administrator.ContextViews.Transactions;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class TransactionsTests
    {
        private static DataRow Listed(string description)
        {
            return Transaction.Populate(AdminGlobal.DBClient, null).Rows.Cast<DataRow>()
                .SingleOrDefault(r => (string)r["TRN_DESCRIPTION"] == description);
        }

        /// <summary>
        /// Transactions come from the servers' jobs (the view creates none): the test enters two as a server would, one
        /// on line and one recorded off line, and the view's list holds both, the second marked off line.
        /// </summary>
        [Fact]
        public void Transactions_RecordedOnAndOffLine_AreListedWithTheirAmountAndWhetherOffline()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            AdminGlobal.DBClient.ExecuteDataTable("INSERT OR IGNORE INTO TransactionType (TYP_ID, TYP_NAME) VALUES (@p0, @p1)", 1, "Print");
            AdminGlobal.DBClient.ExecuteDataTable("INSERT INTO Transactions (TRN_USRID, TRN_TYPID, TRN_DATE, TRN_AMOUNT, TRN_DESCRIPTION) " +
                "VALUES (1, 1, @p0, @p1, @p2), (1, 1, @p3, @p4, @p5)", "2026-12-18 10:00:00", 2.5, "viewsD on line", "2026-12-18 11:00:00", 1.0, "viewsD off line");
            AdminGlobal.DBClient.ExecuteDataTable("INSERT INTO offline_transaction (transaction_id) SELECT TRN_ID FROM Transactions WHERE TRN_DESCRIPTION = @p0", "viewsD off line");

            var online = new Transaction(Listed("viewsD on line"));
            Assert.Equal(2.5, online.Amount);
            Assert.False(online.IsOffline);
            var offline = new Transaction(Listed("viewsD off line"));
            Assert.Equal(1.0, offline.Amount);
            Assert.True(offline.IsOffline);
        }

        /// <summary>An archive of more transactions than one file takes writes each transaction once, across the files, each file under one header.</summary>
        [Fact]
        public void Archive_OfMoreTransactionsThanOneFileTakes_WritesEachTransactionOnce()
        {
            ConsoleTestFixture.LogOn();
            AdminGlobal.DBClient.ExecuteDataTable("INSERT OR IGNORE INTO TransactionType (TYP_ID, TYP_NAME) VALUES (@p0, @p1)", 1, "Print");
            AdminGlobal.DBClient.ExecuteNonQuery("WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i <= @p0) " +
                "INSERT INTO Transactions (TRN_USRID, TRN_TYPID, TRN_DATE, TRN_AMOUNT, TRN_DESCRIPTION) SELECT 1, 1, '2026-12-20 10:00:00', 1, 'split' FROM n", CSVArchiver.ArchiveFairSplit);
            var view = System.Activator.CreateInstance(typeof(AdminSnapIn).Assembly.GetType("ElteLix.Administrator.ContextViews.Transactions.TransactionDataView"), true);
            var archiveAction = (ArchiveMenuItem)view.GetType().GetProperty("ArchiveAction", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            string folder = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Archive");
            var before = Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
            try
            {
                using (var form = new RangeArchiveForm("All records"))
                using (var waitDialog = new WaitDialog())
                using (var done = new Timer { Interval = 200 })
                {
                    done.Tick += (sender, e) => { if (archiveAction.State == TaskState.Hidden) waitDialog.Close(); };
                    done.Start();
                    view.GetType().GetMethod("Archive", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { form, waitDialog });
                }
                var files = Directory.GetFiles(folder).Except(before).ToList();
                var ids = files.SelectMany(File.ReadLines).Where(line => line.Contains("split")).ToList();
                Assert.Equal(System.Convert.ToInt32(AdminGlobal.DBClient.ExecuteScalar("SELECT count(*) FROM Transactions WHERE TRN_DESCRIPTION = 'split'")), ids.Count);
                Assert.Equal(ids.Count, ids.Distinct().Count());
                Assert.All(files, file => Assert.Equal(1, File.ReadLines(file).Count(line => line.StartsWith("\"id\""))));
            }
            finally
            {
                foreach (string file in Directory.GetFiles(folder).Except(before))
                    File.Delete(file);
                AdminGlobal.DBClient.ExecuteNonQuery("DELETE FROM Transactions WHERE TRN_DESCRIPTION = 'split'");
            }
        }

        /// <summary>The view's count of the transactions, asked without dates, is the count the query reads, not the rows it holds.</summary>
        [Fact]
        public void TotalRecordCount_WithoutDates_IsTheNumberOfTransactions()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            AdminGlobal.DBClient.ExecuteDataTable("INSERT OR IGNORE INTO TransactionType (TYP_ID, TYP_NAME) VALUES (@p0, @p1)", 1, "Print");
            AdminGlobal.DBClient.ExecuteDataTable("INSERT INTO Transactions (TRN_USRID, TRN_TYPID, TRN_DATE, TRN_AMOUNT, TRN_DESCRIPTION) " +
                "VALUES (1, 1, @p0, @p1, @p2)", "2026-12-19 10:00:00", 1.5, "counted");

            var view = System.Activator.CreateInstance(typeof(AdminSnapIn).Assembly.GetType("ElteLix.Administrator.ContextViews.Transactions.TransactionDataView"), true);
            object count = view.GetType().GetMethod("TotalRecordCount", new[] { typeof(System.DateTime?), typeof(System.DateTime?) }).Invoke(view, new object[] { null, null });
            Assert.Equal(Transaction.Populate(AdminGlobal.DBClient, null).Rows.Count, count);
        }
    }
}
