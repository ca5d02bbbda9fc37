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

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, new JobCostMethodCreate { Name = "Jcm tests" });
            var listed = new JobCostMethod(Row("Jcm tests"));
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Refresh, AdminGlobal.DBClient, null, listed);

            listed.Name = "Jcm tests 2";
            listed.BaseJobCost = 0.5f;
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Update, AdminGlobal.DBClient, null, listed);
            Assert.Null(Row("Jcm tests"));
            Assert.Equal(0.5f, new JobCostMethod(Row("Jcm tests 2")).BaseJobCost);

            list.Add(listed);
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Delete, AdminGlobal.DBClient, null, listed);
            Assert.DoesNotContain(listed, list);
            Assert.Null(Row("Jcm tests 2"));
        }
    }
}
