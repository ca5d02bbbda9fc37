using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Environments;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class DataViewTests
    {
        private static DataRow Row(DataTable table, string name)
        {
            return table.Rows.Cast<DataRow>().SingleOrDefault(r => (string)r["Name"] == name);
        }

        [Fact]
        public void Environment_IsCreatedListedUpdatedRefreshedAndDeletedThroughTheGridsActions()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var list = new BindingList<DataObject>();
            var environment = new EnvironmentCreate { Name = "Lab tests", Description = "d" };

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, environment);
            // the list holds the environment as stored (its id and time stamp), which an edit right after Insert updates
            var listed = Assert.IsType<Environment>(list.Single());
            Assert.Equal("Lab tests", listed.Name);
            listed.Name = "Library tests";
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Update, AdminGlobal.DBClient, null, listed);
            Assert.Null(Row(Environment.Populate(AdminGlobal.DBClient), "Lab tests"));

            listed.Name = null;
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Refresh, AdminGlobal.DBClient, null, listed);
            Assert.Equal("Library tests", listed.Name);

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Delete, AdminGlobal.DBClient, null, listed);
            Assert.DoesNotContain(listed, list);
            Assert.Null(Row(Environment.Populate(AdminGlobal.DBClient), "Library tests"));
        }

        /// <summary>Prompts have no delete action: their view offers no Delete, so none ends in an error.</summary>
        [Fact]
        public void PromptsView_OffersNoDelete()
        {
            ConsoleTestFixture.LogOn();
            using (var view = (DataObjectView)System.Activator.CreateInstance(typeof(DataObject).Assembly.GetType("ElteLix.Administrator.ContextViews.Prompts.PromptDataView"), true))
            {
                Assert.NotNull(view.InsertAction);
                Assert.Null(view.DeleteAction);
            }
        }

        /// <summary>The prompts view takes its own settings when made: its name and the summary of its row count.</summary>
        [Fact]
        public void PromptsView_IsNamedAndSummarisesItsRows()
        {
            ConsoleTestFixture.LogOn();
            using (var view = (DataObjectView)System.Activator.CreateInstance(typeof(DataObject).Assembly.GetType("ElteLix.Administrator.ContextViews.Prompts.PromptDataView"), true))
            {
                Assert.Equal("PromptDataView", view.Name);
                Assert.Equal("No. of Rows={0}", view.GetType().GetProperty("SummaryFormat").GetValue(view));
            }
        }
    }
}
