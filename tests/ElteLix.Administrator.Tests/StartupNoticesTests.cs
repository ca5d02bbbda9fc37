using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.StartupNotices;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class StartupNoticesTests
    {
        private static DataRow Row(string name)
        {
            return StartupNotice.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().SingleOrDefault(r => (string)r["Name"] == name);
        }

        [Fact]
        public void StartupNotice_IsCreatedFromTheViewsInsertTypeListedUpdatedAndDeleted()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var list = new BindingList<DataObject>();
            var created = (StartupNotice)System.Activator.CreateInstance(new StartupNotice().CreateDataObjectType);
            created.Name = "Welcome notice";
            created.Caption = "Welcome";
            created.OkButton = "Agree";

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, created);
            var listed = new StartupNotice(Row("Welcome notice"));
            Assert.Equal("Agree", listed.OkButton);

            listed.Caption = "Hello";
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Update, AdminGlobal.DBClient, null, listed);
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Refresh, AdminGlobal.DBClient, null, listed);
            Assert.Equal("Hello", new StartupNotice(Row("Welcome notice")).Caption);

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Delete, AdminGlobal.DBClient, null, new StartupNotice(Row("Welcome notice")));
            Assert.Null(Row("Welcome notice"));
        }
    }
}
