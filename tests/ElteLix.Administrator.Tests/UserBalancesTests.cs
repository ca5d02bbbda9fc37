using System.Data;
using System.Linq;
using System.Windows.Forms;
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
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var admin = new User(Row("admin"));
            double before = System.Convert.ToDouble(Row("admin")["PurseLabel1"]);

            using (var dialog = new BalanceUpdate(BalanceOperation.Credit, false, admin) { UpdateType = BalanceUpdateType.CreditBalance })
            {
                dialog.CreateControl();
                dialog.Controls.Find("purseTextBox1", false).Single().Text = "2.50";
                AdminGlobal.DBClient.User_UpdateBalance(new[] { admin.Id }, dialog);
            }

            Assert.Equal(before + 2.5, System.Convert.ToDouble(Row("admin")["PurseLabel1"]), 2);
        }
    }
}
