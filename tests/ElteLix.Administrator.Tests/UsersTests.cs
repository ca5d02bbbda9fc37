using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.DiscountRates;
using ElteLix.Administrator.ContextViews.Roles;
using ElteLix.Administrator.ContextViews.Users;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class UsersTests
    {
        private static DataRow Row(string logonId)
        {
            return User.Populate(AdminGlobal.DBClient, null).Rows.Cast<DataRow>().SingleOrDefault(r => (string)r["LogonId"] == logonId);
        }

        internal static Role NewRole(string name)
        {
            var list = new BindingList<DataObject>();
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, new RoleCreate { Name = name });
            return Role.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().Where(r => (string)r["Name"] == name).Select(r => new Role(r)).Single();
        }

        [Fact]
        public void User_IsCreatedListedUpdatedAndDeletedThroughTheGridsActions()
        {
            ConsoleTestFixture.Start();
            AdminGlobal.SynchronizationContext = AdminGlobal.SynchronizationContext ?? new System.Threading.SynchronizationContext();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var list = new BindingList<DataObject>();
            var created = new UserCreate { LogonId = "asmith", LastName = "Smith", AccessLevel = NewRole("Students") };

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, created);
            Assert.Equal("Smith", Row("asmith")["LastName"]);
            var listed = new User(Row("asmith"));
            Assert.Equal(created.Id, listed.Id);
            Assert.Equal("Smith", listed.LastName);

            listed.LastName = "Smyth";
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Update, AdminGlobal.DBClient, null, listed);
            Assert.Equal("Smyth", new User(Row("asmith")).LastName);

            list.Add(listed);
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Delete, AdminGlobal.DBClient, null, listed);
            Assert.Null(Row("asmith"));
        }

        [Fact]
        public void AccessLevel_AClickOnARolePicksItClosesTheDropDownAndIsStored()
        {
            var list = ConsoleTestFixture.LogOn();
            Role role = NewRole("Clickers");
            DataObject.Cache.RepopulateList(typeof(Role));
            var created = new UserCreate { LogonId = "clicker", LastName = "Clicker" };

            var side = JobCostEditorsTests.PropertyGridSide.Edit(created, "AccessLevel", control => JobCostEditorsTests.PropertyGridSide.Click(control, "Clickers"));
            Assert.True(side.Closed);
            ConsoleTestFixture.Act(list, DatabaseAction.Create, created);
            Assert.Equal(role.Id, System.Convert.ToInt32(Row("clicker")["DBAccessLevel"]));
        }

        [Fact]
        public void AccessLevel_OfAListedUser_ShowsTheRolesName()
        {
            var list = ConsoleTestFixture.LogOn();
            var created = new UserCreate { LogonId = "reader", AccessLevel = NewRole("Readers") };
            ConsoleTestFixture.Act(list, DatabaseAction.Create, created);
            DataObject.Cache.RepopulateList(typeof(Role));

            var listed = new User(Row("reader"));
            Assert.Equal("Readers", TypeDescriptor.GetProperties(listed)["AccessLevel"].Converter.ConvertToString(listed.AccessLevel));
        }

        [Fact]
        public void Rate_ClearedOnAListedUser_IsClearedInTheDatabase()
        {
            var list = ConsoleTestFixture.LogOn();
            ConsoleTestFixture.Act(list, DatabaseAction.Create, new DiscountRateCreate { Name = "Staff rates" });
            var rate = new DiscountRate(DiscountRate.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().Single(r => (string)r["Name"] == "Staff rates"));
            ConsoleTestFixture.Act(list, DatabaseAction.Create, new UserCreate { LogonId = "rated", LastName = "Rated", AccessLevel = NewRole("Rated"), Rate = rate });
            Assert.Equal(rate.Id, System.Convert.ToInt32(Row("rated")["DBDiscountRate"]));

            var listed = new User(Row("rated"));
            listed.Rate = null;
            ConsoleTestFixture.Act(list, DatabaseAction.Update, listed);
            Assert.Equal(0, System.Convert.ToInt32(Row("rated")["DBDiscountRate"]));
        }

        [Fact]
        public void NewUser_WithoutAGroup_IsOfferedTheNamedRoles()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            string description = null;
            var offered = new UserCreate().ListBoxItemPredication(null, typeof(Role), ref description);
            Assert.True(offered(new Role { Name = "Students" }));
            Assert.False(offered(new Role()));
        }
    }
}
