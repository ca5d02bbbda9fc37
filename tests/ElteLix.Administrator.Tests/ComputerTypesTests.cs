using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.ComputerTypes;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class ComputerTypesTests
    {
        private static DataRow Row(string name)
        {
            return ComputerType.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().SingleOrDefault(r => (string)r[ComputerType.DB_Table_ComputerTypeName] == name);
        }

        [Fact]
        public void ComputerType_IsCreatedListedUpdatedAndDeletedThroughTheGridsActions()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var list = new BindingList<DataObject>();
            var created = new ComputerTypeCreate { Name = "Laptop", Description = "d" };

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, created);
            var listed = new ComputerType(Row("Laptop"));
            Assert.Equal(created.Id, listed.Id);

            listed.Name = "Desktop";
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Update, AdminGlobal.DBClient, null, listed);
            listed.Name = "Unsaved";
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Refresh, AdminGlobal.DBClient, null, listed);
            Assert.Equal("Desktop", listed.Name);

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Delete, AdminGlobal.DBClient, null, listed);
            Assert.Null(Row("Desktop"));
        }

        /// <summary>A computer type's security window buttons (a flags value) show in the pane as the buttons' names.</summary>
        [Fact]
        public void SecurityWindowButtons_OfAListedComputerType_ShowTheButtonsNames()
        {
            var list = ConsoleTestFixture.LogOn();
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, new ComputerTypeCreate { Name = "Kiosk buttons", Description = "d" });
            var listed = new ComputerType(Row("Kiosk buttons"));
            listed.SecurityWindowButtons = SecurityWindowButtonFlags.LockComputerFlag | SecurityWindowButtonFlags.ShutdownFlag;

            Assert.Equal("LockComputerFlag,ShutdownFlag",
                         TypeDescriptor.GetProperties(listed)["SecurityWindowButtons"].Converter.ConvertToString(listed.SecurityWindowButtons));
        }
    }
}
