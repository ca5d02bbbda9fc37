using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.JobCostMethods;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class JobCostMethodsTests
    {
        private static DataRow Row(string name)
        {
            return JobCostMethod.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().SingleOrDefault(r => (string)r["Name"] == name);
        }

        [Fact]
        public void JobCostMethod_IsCreatedListedUpdatedAndDeletedThroughTheGridsActions()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var list = new BindingList<DataObject>();

            var created = new JobCostMethodCreate { Name = "Jcm tests" };
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, created);
            Assert.Equal(new JobCostMethod(Row("Jcm tests")).Id, created.Id);

            created.Name = "Jcm tests 2";
            created.BaseJobCost = 0.5f;
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Update, AdminGlobal.DBClient, null, created);
            Assert.Null(Row("Jcm tests"));
            Assert.Equal(0.5f, new JobCostMethod(Row("Jcm tests 2")).BaseJobCost);

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Delete, AdminGlobal.DBClient, null, list.Single());
            Assert.Empty(list);
            Assert.Null(Row("Jcm tests 2"));
        }
    }
}
