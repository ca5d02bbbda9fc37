using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Queues;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class QueuesTests
    {
        private static DataRow Row(string name)
        {
            return Queue.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().SingleOrDefault(r => (string)r["name"] == name);
        }

        /// <summary>Queues come from the print servers (the view creates none): the test enters one as a server would.</summary>
        [Fact]
        public void Queue_IsListedUpdatedRefreshedAndDeletedThroughTheGridsActions()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            AdminGlobal.DBClient.ExecuteDataTable("INSERT INTO Queue (name, description, timestamp) VALUES (@p0, @p1, randomblob(8))", "LaserQ", "first floor");
            var list = new BindingList<DataObject>();

            var listed = new Queue(Row("LaserQ"));
            list.Add(listed);
            Assert.Equal("LaserQ", listed.Name);
            listed.Name = "ColourQ";
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Update, AdminGlobal.DBClient, null, listed);
            Assert.Null(Row("LaserQ"));

            var read = new Queue(Row("ColourQ"));
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Refresh, AdminGlobal.DBClient, null, read);
            Assert.Equal("ColourQ", read.Name);

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Delete, AdminGlobal.DBClient, null, listed);
            Assert.DoesNotContain(listed, list);
            Assert.Null(Row("ColourQ"));
        }
    }
}
