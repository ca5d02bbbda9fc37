using System.Data;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Environments;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class FrameworkTests
    {
        private static T Find<T>(Control control) where T : Control
        {
            return control as T ?? control.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(c => c != null);
        }

        [Fact]
        public void DataObjectView_ShowsTheSelectedRowInItsPaneAndSavesEachInCellEdit()
        {
            ConsoleTestFixture.Start();
            if (AdminGlobal.SynchronizationContext == null)
                AdminGlobal.SynchronizationContext = new System.Threading.SynchronizationContext();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            DataObjectGrid.dataObjectAction(null, DatabaseAction.Create, AdminGlobal.DBClient, null, new EnvironmentCreate { Name = "Framework pane" });

            var view = new DataObjectView(typeof(Environment));
            view.Grid.RefreshRecords(null);
            var grid = view.Grid.GridView;
            int handle = Enumerable.Range(0, grid.RowCount).Single(h => (string)grid.GetRowCellValue(h, "Name") == "Framework pane");
            grid.SelectRow(handle);
            Assert.Equal("Framework pane", ((Environment)Find<System.Windows.Forms.PropertyGrid>(view).SelectedObject).Name);

            grid.SetRowCellValue(handle, "Name", "Framework cell");
            grid.SetRowCellValue(handle, "Description", "second edit");
            Assert.Contains(Environment.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>(), r => (string)r["Name"] == "Framework cell" && (string)r["Description"] == "second edit");
        }
    }
}
