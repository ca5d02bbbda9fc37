using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Roles;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class RolesTests
    {
        private static DataRow Row(string name)
        {
            return Role.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().SingleOrDefault(r => (string)r["Name"] == name);
        }

        [Fact]
        public void Role_IsCreatedListedUpdatedAndDeletedThroughTheGridsActions()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var list = new BindingList<DataObject>();

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, new RoleCreate { Name = "Librarians" });
            var listed = new Role(Row("Librarians"));
            Assert.Equal("Librarians", listed.Name);

            listed.Flags = RoleFlags.Template;
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Update, AdminGlobal.DBClient, null, listed);
            Assert.Equal(AdministrativeStatus.Inactive, new Role(Row("Librarians")).Status);

            list.Add(listed);
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Delete, AdminGlobal.DBClient, null, listed);
            Assert.Null(Row("Librarians"));
        }

        [Fact]
        public void ManagementZone_IsInsertedBeforeItsPrivilegeRows()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var zone = new ManagementZoneCreate { Name = "South" };
            zone.Create(AdminGlobal.DBClient);
            Assert.True(zone.Id > 0);
            Assert.Contains(ManagementZone.GetManagementZone(), z => z.Id == zone.Id && z.Name == "South");
        }
    }
}
