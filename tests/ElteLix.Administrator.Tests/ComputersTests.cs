using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Branches;
using ElteLix.Administrator.ContextViews.ComputerGroups;
using ElteLix.Administrator.ContextViews.ComputerTypes;
using ElteLix.Administrator.ContextViews.Computers;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class ComputersTests
    {
        [Fact]
        public void Computer_IsCreatedRefreshedUpdatedAndDeletedThroughTheGridsActions()
        {
            ConsoleTestFixture.Start();
            // the snap-in's start sets the context the binding lists are filled on (the fixture leaves it out)
            if (AdminGlobal.SynchronizationContext == null)
                AdminGlobal.SynchronizationContext = new System.Threading.SynchronizationContext();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var list = new BindingList<DataObject>();
            var branch = new BranchCreate { Name = "Computer tests" };
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, branch);
            var group = new ComputerGroupCreate(new DataObject[0]) { Name = "Computer tests" };
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, group);
            var type = new ComputerTypeCreate { Name = "Computer tests" };
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, type);
            var created = new ComputerCreate { Name = "PC-01", DisplayName = "PC 1", Branch = branch, ComputerGroup = group, ComputerType = type, Active = true };

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, created);
            Assert.Contains(Computer.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>(), r => (string)r["name"] == "PC-01");

            created.DisplayName = "PC one";
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Update, AdminGlobal.DBClient, null, created);
            created.DisplayName = null;
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Refresh, AdminGlobal.DBClient, null, created);
            Assert.Equal("PC one", created.DisplayName);

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Delete, AdminGlobal.DBClient, null, created);
            Assert.DoesNotContain(Computer.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>(), r => (string)r["name"] == "PC-01");
        }
    }
}
