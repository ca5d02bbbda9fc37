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

        [Fact]
        public void Credit_ThroughTheBalanceDialog_ChangesTheUsersPurse()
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
        }

        [Fact]
        public void Delete_LeavesTheLoggedOnAdministratorsOwnRow()
        {
            ConsoleTestFixture.Start();
            AdminGlobal.SynchronizationContext = AdminGlobal.SynchronizationContext ?? new System.Threading.SynchronizationContext();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            using (var form = new System.Windows.Forms.Form())
            using (var view = new UserDataView())
            using (var answer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                form.Controls.Add(view);
                form.Show();
                view.RefreshRecordsNoThrow();
                System.Windows.Forms.Application.DoEvents();
                // were the delete to ask, its confirmation is answered OK
                answer.Tick += (s, e) => { foreach (var f in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f != form).ToList()) f.DialogResult = System.Windows.Forms.DialogResult.OK; };
                answer.Start();

                view.DeleteAction.OnMenuItemClick(null, System.EventArgs.Empty);
            }

            Assert.Equal("admin", Row("admin")["LogonId"]);
        }
    }
}
