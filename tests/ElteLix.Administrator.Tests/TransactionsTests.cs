using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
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
        /// Transactions come from the servers' jobs (the view creates none): the test enters one as a server would,
        /// on line, and the view's list holds it beside the off-line ones.
        /// </summary>
        [Fact]
        public void Transaction_RecordedOnLine_IsListedAndRefreshed()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            AdminGlobal.DBClient.ExecuteDataTable("INSERT OR IGNORE INTO TransactionType (TYP_ID, TYP_NAME) VALUES (@p0, @p1)", 1, "Print");
            AdminGlobal.DBClient.ExecuteDataTable("INSERT INTO Transactions (TRN_USRID, TRN_TYPID, TRN_DATE, TRN_AMOUNT, TRN_DESCRIPTION) " +
                "VALUES (1, 1, @p0, @p1, @p2)", "2026-12-18 10:00:00", 2.5, "viewsD on line");

            DataRow row = Listed("viewsD on line");
            Assert.NotNull(row);

            var listed = new Transaction(row);
            DataObjectGrid.dataObjectAction(new BindingList<DataObject> { listed }, DatabaseAction.Refresh, AdminGlobal.DBClient, null, listed);
            Assert.Equal(2.5, listed.Amount);
            Assert.False(listed.IsOffline);
        }

        [Fact]
        public void Transaction_RecordedOffLine_IsListedAsOffline()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            AdminGlobal.DBClient.ExecuteDataTable("INSERT OR IGNORE INTO TransactionType (TYP_ID, TYP_NAME) VALUES (@p0, @p1)", 1, "Print");
            AdminGlobal.DBClient.ExecuteDataTable("INSERT INTO Transactions (TRN_USRID, TRN_TYPID, TRN_DATE, TRN_AMOUNT, TRN_DESCRIPTION) " +
                "VALUES (1, 1, @p0, @p1, @p2)", "2026-12-18 11:00:00", 1.0, "viewsD off line");
            AdminGlobal.DBClient.ExecuteDataTable("INSERT INTO offline_transaction (transaction_id) SELECT TRN_ID FROM Transactions WHERE TRN_DESCRIPTION = @p0", "viewsD off line");

            Assert.True(new Transaction(Listed("viewsD off line")).IsOffline);
        }
    }
}
