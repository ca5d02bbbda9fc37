using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.ComputerGroups;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class ComputerGroupsTests
    {
        private static DataRow Row(string name)
        {
            return ComputerGroup.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().SingleOrDefault(r => (string)r["COMPUTERGROUP"] == name);
        }

        [Fact]
        public void ComputerGroup_IsCreatedListedUpdatedAndDeletedThroughTheGridsActions()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var list = new BindingList<DataObject>();
            var created = new ComputerGroupCreate(new DataObject[0]) { Name = "Library PCs" };

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, created);
            var listed = new ComputerGroup(Row("Library PCs"));
            Assert.Equal(created.Id, listed.Id);

            listed.Name = "Lab PCs";
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Update, AdminGlobal.DBClient, null, listed);
            listed.Name = "Unsaved";
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Refresh, AdminGlobal.DBClient, null, listed);
            Assert.Equal("Lab PCs", listed.Name);

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Delete, AdminGlobal.DBClient, null, listed);
            Assert.Null(Row("Lab PCs"));
        }

        /// <summary>The computer group view offers Delete for the computer groups selected in it.</summary>
        [Fact]
        public void ComputerGroupView_OffersDeleteForSelectedComputerGroups()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var list = new BindingList<DataObject>();
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, new ComputerGroupCreate(new DataObject[0]) { Name = "Office PCs" });
            var listed = new ComputerGroup(Row("Office PCs"));
            using (var view = (DataObjectView)System.Activator.CreateInstance(typeof(ComputerGroup).Assembly.GetType("ElteLix.Administrator.ContextViews.ComputerGroups.ComputerGroupDataView"), true))
                Assert.True(view.CanEnableDeleteAction(new System.Collections.Generic.List<DataObject> { listed }));
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Delete, AdminGlobal.DBClient, null, listed);
        }
    }
}
