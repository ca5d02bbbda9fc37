using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Scripts;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class ScriptsTests
    {
        private static DataRow Row(string name)
        {
            return Script.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().SingleOrDefault(r => (string)r["Name"] == name);
        }

        [Fact]
        public void Script_IsCreatedListedUpdatedAndDeletedThroughTheGridsActions()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var list = new BindingList<DataObject>();
            var created = (Script)System.Activator.CreateInstance(new Script().CreateDataObjectType);
            created.Name = "Greeting";
            created.Source = "print 1";

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, created);
            var listed = new Script(Row("Greeting"));
            Assert.Equal("print 1", listed.Source);

            listed.Source = "print 2";
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Update, AdminGlobal.DBClient, null, listed);
            Assert.Equal("print 2", new Script(Row("Greeting")).Source);

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Delete, AdminGlobal.DBClient, null, listed);
            Assert.Null(Row("Greeting"));
        }

        [Fact]
        public void ScriptCreate_ANameThatIsTaken_IsRefused()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var first = new ScriptCreate { Name = "Twice", Source = "a" };
            DataObjectGrid.dataObjectAction(null, DatabaseAction.Create, AdminGlobal.DBClient, null, first);
            try
            {
                var list = new BindingList<DataObject>();
                Assert.Throws<System.ArgumentException>(() =>
                    DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, new ScriptCreate { Name = "Twice", Source = "b" }));
                Assert.Empty(list);
            }
            finally
            {
                DataObjectGrid.dataObjectAction(null, DatabaseAction.Delete, AdminGlobal.DBClient, null, new Script(Row("Twice")));
            }
        }
    }
}
