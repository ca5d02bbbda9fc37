using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.CostCenters;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class CostCentersTests
    {
        private static DataRow Row(string name)
        {
            return CostCenter.Populate(AdminGlobal.DBClient, "1 = 1").Rows.Cast<DataRow>().SingleOrDefault(r => (string)r["cost_centers.name"] == name);
        }

        [Fact]
        public void CostCenter_IsCreatedListedUpdatedAndDeletedThroughTheGridsActions()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var list = new BindingList<DataObject>();
            var created = (CostCenter)System.Activator.CreateInstance(new CostCenter().CreateDataObjectType);
            created.Name = "Physics";

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, created);
            var listed = new CostCenter(Row("Physics"));
            Assert.Equal(created.Id, listed.Id);

            listed.Name = "Chemistry";
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Update, AdminGlobal.DBClient, null, listed);
            listed.Name = null;
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Refresh, AdminGlobal.DBClient, null, listed);
            Assert.Equal("Chemistry", listed.Name);

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Delete, AdminGlobal.DBClient, null, listed);
            Assert.Null(Row("Chemistry"));
        }
    }
}
