using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Roles;
using ElteLix.Administrator.ContextViews.Users;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class UserBalancesTests
    {
        private static DataRow Row(string logonId)
        {
            return User.Populate(AdminGlobal.DBClient, null).Rows.Cast<DataRow>().Single(r => (string)r["LogonId"] == logonId);
        }

        /// <summary>A credit through the balance dialog changes the purse and is written as a Credit transaction of its amount, which the transactions view lists.</summary>
        [Fact]
        public void Credit_ThroughTheBalanceDialog_ChangesTheUsersPurseAndIsListedAsACreditTransaction()
        {
            ConsoleTestFixture.Start();
            AdminGlobal.SynchronizationContext = AdminGlobal.SynchronizationContext ?? new System.Threading.SynchronizationContext();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var list = new BindingList<DataObject>();
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, new RoleCreate { Name = "Payers" });
            var role = Role.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().Where(r => (string)r["Name"] == "Payers").Select(r => new Role(r)).Single();
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, new UserCreate { LogonId = "payer", LastName = "Payer", AccessLevel = role });
            var user = new User(Row("payer"));
            double before = System.Convert.ToDouble(Row("payer")["PurseLabel1"]);

            using (var dialog = new BalanceUpdate(BalanceOperation.Credit, false, user) { UpdateType = BalanceUpdateType.CreditBalance })
            {
                dialog.Show();
                dialog.Controls.Find("purseTextBox1", false).Single().Text = "2.50";
                AdminGlobal.DBClient.User_UpdateBalance(new[] { user.Id }, dialog);
            }

            Assert.Equal(before + 2.5, System.Convert.ToDouble(Row("payer")["PurseLabel1"]), 2);
            var credit = new ElteLix.Administrator.ContextViews.Transactions.Transaction(ElteLix.Administrator.ContextViews.Transactions.Transaction
                .Populate(AdminGlobal.DBClient, "t.user_id = " + user.Id).Rows.Cast<DataRow>().Single());
            Assert.Equal(new object[] { 2.5, "Credit" }, new object[] { credit.Amount, credit.Type });
        }

        /// <summary>The users view's delete: the logged-on administrator's own row is refused without a question, another user's is asked for once and deleted.</summary>
        [Fact]
        public void Delete_FromTheUsersView_LeavesTheLoggedOnAdministratorAndDeletesAnotherOnceConfirmed()
        {
            ConsoleTestFixture.Start();
            AdminGlobal.SynchronizationContext = AdminGlobal.SynchronizationContext ?? new System.Threading.SynchronizationContext();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var list = new BindingList<DataObject>();
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, new RoleCreate { Name = "Leavers" });
            var role = Role.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().Where(r => (string)r["Name"] == "Leavers").Select(r => new Role(r)).Single();
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, new UserCreate { LogonId = "leaver", LastName = "Leaver", AccessLevel = role });

            using (var form = new System.Windows.Forms.Form())
            using (var view = new UserDataView())
            using (var answer = new DialogAnswer(System.Windows.Forms.DialogResult.OK))
            {
                form.Controls.Add(view);
                form.Show();
                view.Grid.RefreshRecords(null);
                var grid = view.Grid.GridView;
                System.Func<string, int> handle = logonId => Enumerable.Range(0, grid.RowCount).Single(h => (string)grid.GetRowCellValue(h, "LogonId") == logonId);

                grid.SelectRow(handle("admin"));
                Assert.Equal("admin", ((User)view.Grid.GridView.GetSelectedObjects().Single()).LogonId);
                view.DeleteAction.OnMenuItemClick(null, System.EventArgs.Empty);
                Assert.Empty(answer.Answered);

                grid.ClearSelection();
                grid.SelectRow(handle("leaver"));
                view.DeleteAction.OnMenuItemClick(null, System.EventArgs.Empty);
                Assert.Single(answer.Answered);
            }

            Assert.Equal("admin", Row("admin")["LogonId"]);
            Assert.DoesNotContain(User.Populate(AdminGlobal.DBClient, null).Rows.Cast<DataRow>(), r => (string)r["LogonId"] == "leaver");
        }
    }
}
