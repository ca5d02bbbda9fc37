using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class PrintGroupsTests
    {
        private static DataRow Row(string name)
        {
            return PrintGroup.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().SingleOrDefault(r => (string)r["Name"] == name);
        }

        [Fact]
        public void NewPrintGroup_StoresThePickedJobCostMethodAndTheTickedServersQueue()
        {
            var list = ConsoleTestFixture.LogOn();
            var method = new ContextViews.JobCostMethods.JobCostMethodCreate { Name = "Pg picked method" };
            ConsoleTestFixture.Act(list, DatabaseAction.Create, method);
            AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO Server (Name, Status, Timestamp) VALUES (@p0, 2, randomblob(8))", "PgServer");
            AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO Queue (name, description, server_id, timestamp) SELECT 'PgQueue', '', Id, randomblob(8) FROM Server WHERE Name = @p0", "PgServer");
            foreach (var type in new[] { typeof(ContextViews.JobCostMethods.JobCostMethod), typeof(ContextViews.Servers.Server), typeof(Queue) })
                DataObject.Cache.RepopulateList(type);
            var created = new PrintGroupCreate();
            created.ResetValues();
            created.Name = "Pg picked";

            JobCostEditorsTests.PropertyGridSide.Edit(created, "JobCostMethod", control => JobCostEditorsTests.PropertyGridSide.Click(control, "Pg picked method"));
            JobCostEditorsTests.PropertyGridSide.Edit(created, "RelatedQueues", control => ((SimpleListControl)control).Items.Single(i => i.Text == "PgServer").Checked = true);
            ConsoleTestFixture.Act(list, DatabaseAction.Create, created);

            Assert.Equal("Pg picked method", TypeDescriptor.GetProperties(created)["JobCostMethod"].Converter.ConvertToString(created.JobCostMethod));
            DataRow row = AdminGlobal.DBClient.ExecuteDataTable("SELECT g.PrintGroupID, g.JobCostMethodId, q.print_group_id FROM PrintGroup g, Queue q WHERE g.Name = @p0 AND q.name = 'PgQueue'", "Pg picked").Rows[0];
            Assert.Equal(method.Id, System.Convert.ToInt32(row["JobCostMethodId"]));
            Assert.Equal(row["PrintGroupID"], row["print_group_id"]);
        }

        [Fact]
        public void PrintGroup_IsCreatedListedUpdatedAndDeletedThroughTheGridsActions()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            // A queue for the group to hold (queues come from the print servers).
            AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO Queue (name, description) VALUES (@p0, '')", "Pg tests queue");
            Queue queue = Queue.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().Select(r => new Queue(r)).Single(q => q.Name == "Pg tests queue");
            var list = new BindingList<DataObject>();

            // The insert grid starts the new group from its default values.
            var created = new PrintGroupCreate();
            created.ResetValues();
            created.Name = "Pg tests";
            created.RelatedQueues = new List<IListBoxItem> { queue };
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, created);
            var listed = new PrintGroup(Row("Pg tests"));
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Refresh, AdminGlobal.DBClient, null, listed);
            Assert.Equal(queue.Id, listed.RelatedQueues.Single().ListBoxId);

            listed.Description = "updated";
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Update, AdminGlobal.DBClient, null, listed);
            Assert.Equal("updated", Row("Pg tests")["Description"]);

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Delete, AdminGlobal.DBClient, null, listed);
            Assert.Empty(list);
            Assert.Null(Row("Pg tests"));
        }
    }
}
