using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Banks;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class BanksTests
    {
        private static void Logon()
        {
            ConsoleTestFixture.Start();
            // the console's lists (a bank's login plug-ins among them) are filled on the snap-in's synchronization context
            AdminGlobal.SynchronizationContext = AdminGlobal.SynchronizationContext ?? new System.Threading.SynchronizationContext();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
        }

        private static DataRow Row(string name)
        {
            return Bank.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().SingleOrDefault(r => (string)r["Name"] == name);
        }

        [Fact]
        public void Bank_IsCreatedListedUpdatedAndDeletedThroughTheGridsActions()
        {
            Logon();
            var list = new BindingList<DataObject>();
            var created = (Bank)System.Activator.CreateInstance(new Bank().CreateDataObjectType);
            created.Name = "Campus";

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, created);
            var listed = new Bank(Row("Campus"));
            Assert.Equal(created.Id, listed.Id);

            listed.Name = "Town";
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Update, AdminGlobal.DBClient, null, listed);
            Assert.Equal(listed.Id, new Bank(Row("Town")).Id);

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Delete, AdminGlobal.DBClient, null, listed);
            Assert.Null(Row("Town"));
        }

        [Fact]
        public void Bank_InsertRefusedOnItsEmptyName_ShowsTheDatabasesErrorAndStoresNoRow()
        {
            Logon();
            object banks = AdminGlobal.DBClient.ExecuteScalar("SELECT count(*) FROM Bank");
            var created = (Bank)System.Activator.CreateInstance(new Bank().CreateDataObjectType);

            var refused = Assert.ThrowsAny<System.Exception>(() =>
                DataObjectGrid.dataObjectAction(new BindingList<DataObject>(), DatabaseAction.Create, AdminGlobal.DBClient, null, created));
            Assert.Contains("NOT NULL constraint failed: Bank.Name", refused.Message);
            Assert.Equal(banks, AdminGlobal.DBClient.ExecuteScalar("SELECT count(*) FROM Bank"));
        }

        [Fact]
        public void Bank_SourceOfIdentification_IsStoredByNameAndReadBackAsTheServersLoginPlugin()
        {
            Logon();
            LoginDllDataObject identifies = BindingListCache.Cache.Populate<LoginDllDataObject>(false).First(dll => dll.HasId);
            var created = (Bank)System.Activator.CreateInstance(new Bank().CreateDataObjectType);
            created.Name = "Library";
            DataObjectGrid.dataObjectAction(new BindingList<DataObject>(), DatabaseAction.Create, AdminGlobal.DBClient, null, created);
            var listed = new Bank(Row("Library"));
            Assert.Null(listed.SourceOfIdentification);
            Assert.False(listed.CanAddReleaseStation);

            listed.SourceOfIdentification = identifies;
            DataObjectGrid.dataObjectAction(new BindingList<DataObject>(), DatabaseAction.Update, AdminGlobal.DBClient, null, listed);

            var read = new Bank(Row("Library"));
            Assert.Same(identifies, read.SourceOfIdentification);
            Assert.True(read.CanAddReleaseStation);
        }
    }
}
