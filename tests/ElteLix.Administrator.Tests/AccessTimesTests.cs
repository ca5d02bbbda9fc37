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

        /// <summary>An access time from 8:30 to 9:10 is shaded in its day's column from 8:30 to 9:10 only, and one to midnight to its day's end.</summary>
        [Fact]
        public void DayView_ShadesAnAccessTimeFromItsMinutesPastTheHour()
        {
            using (var view = new AccessTimeDayView { Width = AccessTimeDayView.HourLabelWidth + 7 * 100 })
            using (var bitmap = new System.Drawing.Bitmap(view.Width, 24 * view.FullHourlyHeight))
            using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                view.Add(new AccessTimeElement(System.DayOfWeek.Sunday, 8 * 60 + 30, 9 * 60 + 10));
                view.Add(new AccessTimeElement(System.DayOfWeek.Saturday, 22 * 60, 24 * 60));
                typeof(AccessTimeDayView).GetMethod("OnDrawBackground", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(view, new object[] { graphics, new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height) });
                System.Func<int, int, bool> shaded = (hour, minute) =>
                    bitmap.GetPixel(AccessTimeDayView.HourLabelWidth + 50, (hour * 60 + minute) * view.FullHourlyHeight / 60).ToArgb() == System.Drawing.Color.DarkGray.ToArgb();
                Assert.Equal(new[] { false, true, true, false }, new[] { shaded(8, 15), shaded(8, 45), shaded(9, 5), shaded(9, 30) });
                // one that runs to midnight is shaded to the end of its day
                Assert.Equal(System.Drawing.Color.DarkGray.ToArgb(), bitmap.GetPixel(AccessTimeDayView.HourLabelWidth + view.DayHeaderWidth + 50, (23 * 60 + 30) * view.FullHourlyHeight / 60).ToArgb());
            }
        }
    }
}
