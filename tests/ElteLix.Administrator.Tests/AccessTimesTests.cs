using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.AccessTimes;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class AccessTimesTests
    {
        private static AccessTime Listed(string name)
        {
            DataRow row = AccessTime.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().SingleOrDefault(r => (string)r["Name"] == name);
            return row == null ? null : new AccessTime(row);
        }

        [Fact]
        public void AccessTime_InsertedThroughTheTemplatesCreateType_IsListedUpdatedAndDeleted()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var list = new BindingList<DataObject>();
            var created = (AccessTime)System.Activator.CreateInstance(((ICreateDataObject)new AccessTime()).CreateDataObjectType);
            created.Name = "Office hours";
            created.TimeTable = new AccessTimeBlockList(new List<AccessTimeBlock> { new AccessTimeBlock(1, 480, 1020) });

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, created);
            AccessTime listed = Listed("Office hours");
            Assert.Equal(created.Id, listed.Id);
            Assert.Equal("1,480,1020", listed.TimeTable.ToString());

            listed.Name = "Late hours";
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Update, AdminGlobal.DBClient, null, listed);
            listed.Name = null;
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Refresh, AdminGlobal.DBClient, null, listed);
            Assert.Equal("Late hours", listed.Name);

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Delete, AdminGlobal.DBClient, null, listed);
            Assert.Null(Listed("Late hours"));
        }

        /// <summary>A rename typed in the access times view's grid cell is stored, as one typed in its Name box.</summary>
        [Fact]
        public void Rename_TypedInTheViewsGridCell_IsStored()
        {
            var list = ConsoleTestFixture.LogOn();
            ConsoleTestFixture.Act(list, DatabaseAction.Create, new AccessTimeCreateObject { Name = "Cell hours", TimeTable = new AccessTimeBlockList(new List<AccessTimeBlock> { new AccessTimeBlock(2, 480, 600) }) });
            using (var form = new System.Windows.Forms.Form())
            using (var view = new AccessTimeDataObjectView())
            {
                form.Controls.Add(view);
                form.Show();
                view.Grid.RefreshRecords(null);
                var grid = view.Grid.GridView;
                int row = Enumerable.Range(0, grid.RowCount).Single(h => (string)grid.GetRowCellValue(h, "Name") == "Cell hours");
                grid.SelectRow(row);
                grid.SetRowCellValue(row, "Name", "Cell evenings");
            }
            Assert.NotNull(Listed("Cell evenings"));
        }
    }
}
