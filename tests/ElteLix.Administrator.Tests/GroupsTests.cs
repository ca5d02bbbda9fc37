using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Groups;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class GroupsTests
    {
        private static DataRow Row(string name)
        {
            return Group.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().SingleOrDefault(r => (string)r["NAME"] == name);
        }

        [Fact]
        public void Group_IsCreatedListedUpdatedAndDeletedThroughTheGridsActions()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var list = new BindingList<DataObject>();
            var created = new Group { Name = "Year 7" };

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, created);
            var listed = new Group(Row("Year 7"));
            Assert.Equal(created.Id, listed.Id);

            listed.Name = "Year 8";
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Update, AdminGlobal.DBClient, null, listed);
            listed.Name = null;
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Refresh, AdminGlobal.DBClient, null, listed);
            Assert.Equal("Year 8", listed.Name);

            list.Add(listed);
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Delete, AdminGlobal.DBClient, null, listed);
            Assert.Null(Row("Year 8"));
        }
    }
}
