using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.DataExports;
using ElteLix.Administrator.ContextViews.DiscountRates;
using ElteLix.Administrator.ContextViews.Holidays;
using ElteLix.Administrator.ContextViews.ImportExportProfiles;
using Xunit;
using static ElteLix.Administrator.Tests.ConsoleTestFixture;

namespace ElteLix.Administrator.Tests
{
    /// <summary>
    /// The data objects of the discount rate, holiday, data export and import/export profile views, created, read
    /// back, updated and deleted through the grid's actions as the views run them.
    /// </summary>
    public class DiscountRatesHolidaysAndProfilesTests
    {
        private static DataRow Row(DataTable table, string column, string name)
        {
            return table.Rows.Cast<DataRow>().SingleOrDefault(r => r[column] as string == name);
        }


        [Fact]
        public void DiscountRate_IsCreatedAndItsRateBreaksAreUpdatedReadBackAndDeleted()
        {
            var list = LogOn();
            Act(list, DatabaseAction.Create, new DiscountRateCreate { Name = "Bulk rates" });
            var rate = new DiscountRate(Row(DiscountRate.Populate(AdminGlobal.DBClient), "Name", "Bulk rates"));
            Assert.Empty(rate.Rates);

            rate.Rates.Add(new DiscountRateBreak(100, 0.5f) { DiscountRate = rate });
            rate.Rates.Add(new DiscountRateBreak(10, 0.75f) { DiscountRate = rate });
            Act(list, DatabaseAction.Update, rate);
            var read = new DiscountRate(Row(DiscountRate.Populate(AdminGlobal.DBClient), "Name", "Bulk rates"));
            Assert.Equal(new int?[] { 10, 100 }, read.RateBreakThresholds.Select(b => b.RateBreak));
            Assert.Equal(new float?[] { 0.75f, 0.5f }, read.RateBreakThresholds.Select(b => b.DiscountPerUnit));

            list.Add(read);
            Act(list, DatabaseAction.Delete, read);
            Assert.Null(Row(DiscountRate.Populate(AdminGlobal.DBClient), "Name", "Bulk rates"));
        }

        /// <summary>
        /// A holiday group's dates, in the insert dialog, are edited in its list editor, opened from the property grid,
        /// whose Add keeps one row a day; the editor hands them to the group, its save stores them and the listed group
        /// reads them back and tells of its dates' edit.
        /// </summary>
        [Fact]
        public void HolidayGroup_IsCreatedWithTheHolidaysItsEditorAddsRenamedAndDeleted()
        {
            var list = LogOn();
            var created = new HolidayGroupCreate();
            created.ResetValues(); // as the insert dialog shows it
            created.Name = "Bank holidays";
            JobCostEditorsTests.PropertyGridSide.Edit(created, "Holidays", editor =>
            {
                var add = (System.Windows.Forms.Button)editor.Controls.Find("Add", true).Single();
                add.PerformClick();
                add.PerformClick();
            });
            Act(list, DatabaseAction.Create, created);
            var group = new HolidayGroup(Row(HolidayGroup.Populate(AdminGlobal.DBClient), "NAME", "Bank holidays"));
            Assert.Equal(System.DateTime.Today, ((System.DateTime)group.Holidays.Holidays.Rows.Cast<DataRow>().Single()[ElteLix.Administrator.ContextViews.Holidays.Constants.HolidayDateColumn]).Date);
            // the pane's view saves a listed group when it tells of a change, as it does when its dates' editor closes
            var told = new System.Collections.Generic.List<string>();
            group.PropertyChanged += (sender, e) => told.Add(e.PropertyName);
            JobCostEditorsTests.PropertyGridSide.Edit(group, "Holidays", editor => { });
            Assert.Contains("Holidays", told);

            group.Name = "Public holidays";
            Act(list, DatabaseAction.Update, group);
            Assert.Null(Row(HolidayGroup.Populate(AdminGlobal.DBClient), "NAME", "Bank holidays"));
            var read = new HolidayGroup(Row(HolidayGroup.Populate(AdminGlobal.DBClient), "NAME", "Public holidays"));
            Assert.Single(read.Holidays.Holidays.Rows);

            list.Add(read);
            Act(list, DatabaseAction.Delete, read);
            Assert.Null(Row(HolidayGroup.Populate(AdminGlobal.DBClient), "NAME", "Public holidays"));
        }

        /// <summary>
        /// The dates' drop-down lists each date of a group in its grid, beside the calendar; a date picked in that
        /// list and removed leaves the other, in the list and stored.
        /// </summary>
        [Fact]
        public void HolidayGroup_DatesListShowsEachDateAndRemovesThePickedOne()
        {
            var list = LogOn();
            var created = new HolidayGroupCreate();
            created.ResetValues();
            created.Name = "H1";
            var days = new[] { new System.DateTime(2027, 1, 1), new System.DateTime(2027, 12, 25) };
            JobCostEditorsTests.PropertyGridSide.Edit(created, "Holidays", editor =>
            {
                var calendar = (DevExpress.XtraScheduler.DateNavigator)editor.Controls.Find("dateNavigator1", true).Single();
                foreach (var day in days)
                {
                    calendar.SelectionStart = day;
                    typeof(System.Windows.Forms.Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(calendar, new object[] { System.EventArgs.Empty });
                }
            });
            Act(list, DatabaseAction.Create, created);
            var group = new HolidayGroup(Row(HolidayGroup.Populate(AdminGlobal.DBClient), "NAME", "H1"));

            System.Func<System.Windows.Forms.DataGridView, System.DateTime[]> shown = rows => rows.Rows.Cast<System.Windows.Forms.DataGridViewRow>()
                .Select(r => System.DateTime.Parse((string)r.Cells[0].FormattedValue)).ToArray();
            System.DateTime[] before = null, after = null;
            JobCostEditorsTests.PropertyGridSide.Edit(group, "Holidays", editor =>
            {
                var rows = editor.Controls.Find("gridControl1", true).Single().Controls.OfType<System.Windows.Forms.DataGridView>().Single();
                before = shown(rows);
                // the user clicks New Year's row and Remove, and confirms
                rows.CurrentCell = rows.Rows[System.Array.IndexOf(before, days[0])].Cells[0];
                using (new DialogAnswer(System.Windows.Forms.DialogResult.OK))
                    ((System.Windows.Forms.Button)editor.Controls.Find("Remove", true).Single()).PerformClick();
                after = shown(rows);
            });
            Assert.Equal(days, before.OrderBy(d => d));
            Assert.Equal(new[] { days[1] }, after);
            Act(list, DatabaseAction.Update, group);
            var read = new HolidayGroup(Row(HolidayGroup.Populate(AdminGlobal.DBClient), "NAME", "H1"));
            Assert.Equal(days[1], (System.DateTime)read.Holidays.Holidays.Rows.Cast<DataRow>().Single()[ElteLix.Administrator.ContextViews.Holidays.Constants.HolidayDateColumn]);
        }

        [Fact]
        public void DataExport_NewProfileHasNoColumnsAndIsCreatedUpdatedAndDeleted()
        {
            var list = LogOn();
            var export = new DataExportCreate { Name = "Monthly usage" };
            Assert.Empty(export.ColumnCollection);
            Act(list, DatabaseAction.Create, export);
            export.Name = "Daily usage";
            Act(list, DatabaseAction.Update, export);
            DataRow row = Row(DataExport.Populate(AdminGlobal.DBClient), "Name", "Daily usage");
            Assert.NotNull(row);

            var listed = new DataExport(row);
            listed.Name = "Weekly usage";
            Act(list, DatabaseAction.Update, listed);
            Assert.NotNull(Row(DataExport.Populate(AdminGlobal.DBClient), "Name", "Weekly usage"));

            list.Add(listed);
            Act(list, DatabaseAction.Delete, listed);
            Assert.Null(Row(DataExport.Populate(AdminGlobal.DBClient), "Name", "Weekly usage"));
        }

        /// <summary>A profile stored with Comma reads it back before it has a view, and again with a view picked from the view list.</summary>
        [Fact]
        public void DataExport_WithCommaAndAPickedView_ReadsBothBack()
        {
            var list = LogOn();
            Act(list, DatabaseAction.Create, new DataExportCreate { Name = "Comma export", TextSeparator = Delimiter.Comma });
            var listed = new DataExport(Row(DataExport.Populate(AdminGlobal.DBClient), "Name", "Comma export"));
            Act(list, DatabaseAction.Refresh, listed);
            Assert.Equal(Delimiter.Comma, listed.TextSeparator);

            // the view list's items, as its drop-down makes them
            listed.ViewName = new ExportViewName(ExportViewName.Populate(AdminGlobal.DBClient).Rows[0]);
            Act(list, DatabaseAction.Update, listed);
            var read = new DataExport(Row(DataExport.Populate(AdminGlobal.DBClient), "Name", "Comma export"));
            Act(list, DatabaseAction.Refresh, read);
            Assert.Equal(new object[] { Delimiter.Comma, "RemoteQueuePrintLog" }, new object[] { read.TextSeparator, read.ViewName.Name });
            list.Add(read);
            Act(list, DatabaseAction.Delete, read);
        }

        /// <summary>Listed profiles have their stored separators, and one renamed in the pane keeps its separator.</summary>
        [Fact]
        public void DataExport_ListedProfilesHaveTheirStoredSeparatorsAndARenameKeepsIt()
        {
            var list = LogOn();
            Act(list, DatabaseAction.Create, new DataExportCreate { Name = "DX1", TextSeparator = Delimiter.Comma });
            Act(list, DatabaseAction.Create, new DataExportCreate { Name = "DX2", TextSeparator = Delimiter.SemiColon });
            DataTable listed = DataExport.Populate(AdminGlobal.DBClient);
            var dx1 = new DataExport(Row(listed, "Name", "DX1"));
            var dx2 = new DataExport(Row(listed, "Name", "DX2"));
            Assert.Equal(new[] { Delimiter.Comma, Delimiter.SemiColon }, new[] { dx1.TextSeparator, dx2.TextSeparator });

            dx2.Name = "DX3";
            Act(list, DatabaseAction.Update, dx2);
            var read = new DataExport(Row(DataExport.Populate(AdminGlobal.DBClient), "Name", "DX3"));
            Assert.Equal(Delimiter.SemiColon, read.TextSeparator);
            list.Add(dx1);
            list.Add(read);
            Act(list, DatabaseAction.Delete, dx1);
            Act(list, DatabaseAction.Delete, read);
        }

        /// <summary>
        /// The view picked with the mouse in the profile's ViewName drop-down is set on the profile and stored: Mono's
        /// drop-down closes on the press in the combo's own list, which takes the pick on the release.
        /// </summary>
        [Fact]
        public void DataExport_ViewPickedInItsDropDownIsSetAndStored()
        {
            var list = LogOn();
            Act(list, DatabaseAction.Create, new DataExportCreate { Name = "Print log export" });
            var listed = new DataExport(Row(DataExport.Populate(AdminGlobal.DBClient), "Name", "Print log export"));
            JobCostEditorsTests.PropertyGridSide.Edit(listed, "ViewName", editor =>
            {
                var views = (System.Windows.Forms.ComboBox)editor.Controls.Find("comboBoxViews", true).Single();
                views.DroppedDown = true;
                views.BeginInvoke((System.Action)(() =>
                {
                    views.SelectedIndex = views.Items.Cast<ExportViewName>().ToList().FindIndex(v => v.Name == "RemoteQueuePrintLog");
                    views.DroppedDown = false;
                }));
            });
            Act(list, DatabaseAction.Update, listed);
            var read = new DataExport(Row(DataExport.Populate(AdminGlobal.DBClient), "Name", "Print log export"));
            Act(list, DatabaseAction.Refresh, read);
            Assert.Equal("RemoteQueuePrintLog", read.ViewName.Name);
            list.Add(read);
            Act(list, DatabaseAction.Delete, read);
        }

        /// <summary>
        /// The Columns drop-down of a profile with a view lists the view's columns; one ticked there is selected (the
        /// profile tells of the change), stored and read back, and listed again ticked.
        /// </summary>
        [Fact]
        public void DataExport_ColumnTickedInTheColumnsDropDownIsStoredAndReadBack()
        {
            var list = LogOn();
            Act(list, DatabaseAction.Create, new DataExportCreate { Name = "Columns export" });
            var listed = new DataExport(Row(DataExport.Populate(AdminGlobal.DBClient), "Name", "Columns export"));
            listed.ViewName = new ExportViewName(ExportViewName.Populate(AdminGlobal.DBClient).Rows[0]);
            string ticked = null, changed = null;
            listed.PropertyChanged += (sender, e) => changed = e.PropertyName; // the pane saves on it
            JobCostEditorsTests.PropertyGridSide.Edit(listed, "Columns", editor =>
            {
                var grid = (DevExpress.XtraGrid.GridControl)editor.Controls.Find("gridControl1", true).Single();
                var view = (DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView;
                Assert.True(view.DataRowCount > 1);
                ticked = (string)view.GetRowCellValue(1, "ColumnName");
                view.SetRowCellValue(1, view.Columns["Selected"], true);
            });
            Assert.Equal(new[] { "1 selected", "Columns" }, new[] { listed.Columns.ToString(), changed });
            Act(list, DatabaseAction.Update, listed);
            var read = new DataExport(Row(DataExport.Populate(AdminGlobal.DBClient), "Name", "Columns export"));
            Assert.Equal(new[] { ticked }, read.ColumnCollection.Where(c => c.Selected).Select(c => c.Name));
            JobCostEditorsTests.PropertyGridSide.Edit(read, "Columns", editor =>
            {
                var view = (DevExpress.XtraGrid.Views.Grid.GridView)((DevExpress.XtraGrid.GridControl)editor.Controls.Find("gridControl1", true).Single()).MainView;
                Assert.Equal(true, view.GetRowCellValue(1, "Selected"));
            });
            list.Add(read);
            Act(list, DatabaseAction.Delete, read);
        }

        [Fact]
        public void ImportProfile_IsCreatedListedUpdatedAndDeleted()
        {
            var list = LogOn();
            var profile = new ImportProfileCreate { Name = "Cost centre import" };
            Act(list, DatabaseAction.Create, profile);
            DataRow row = Row(ImportProfile.Populate(AdminGlobal.DBClient), "ImportProfileName", "Cost centre import");
            Assert.NotNull(row);

            var listed = new ImportProfile(row);
            listed.Name = "User import";
            Act(list, DatabaseAction.Update, listed);
            Assert.NotNull(Row(ImportProfile.Populate(AdminGlobal.DBClient), "ImportProfileName", "User import"));

            list.Add(listed);
            Act(list, DatabaseAction.Delete, listed);
            Assert.Null(Row(ImportProfile.Populate(AdminGlobal.DBClient), "ImportProfileName", "User import"));
        }

        /// <summary>An export profile for any charging model has none, and gives no notice before its charging model is edited.</summary>
        [Fact]
        public void ExportProfile_ForAnyChargingModel_GivesNoNoticeBeforeItsChargingModelIsEdited()
        {
            LogOn();
            var profile = new ExportProfileCreate { Name = "Any model export", Target = NumberTarget.AnyChargingModel, ChargingModel = null };
            Assert.Null(profile.GetInformationMessage("ChargingModel", InformationReason.BeforeChange));
        }

        /// <summary>A new export profile has no charging model yet: its duplicate check, over a cost centre of the units and departments category, finds no duplicate.</summary>
        [Fact]
        public void ExportProfile_WithoutAChargingModel_DuplicateCheckFindsNone()
        {
            var list = LogOn();
            // the units and departments category is the server's first (id 1)
            if (!ContextViews.CostCenters.Category.GetCategories(AdminGlobal.DBClient).Any(c => c.Id == 1))
                Act(list, DatabaseAction.Create, new ContextViews.CostCenters.CategoryCreate { Name = "Units and departments" });
            DataObject.Cache.RepopulateList(typeof(ContextViews.CostCenters.Category));
            var category = DataObject.Cache.FindObjects<ContextViews.CostCenters.Category>().Single(c => c.Id == 1);
            Act(list, DatabaseAction.Create, new ContextViews.CostCenters.CostCenterCreate { Name = "Export duplicate", Category = category });
            DataObject.Cache.RepopulateList(typeof(ContextViews.CostCenters.CostCenter));
            var profile = new ExportProfileCreate { Name = "No model export" };
            profile.PerCategoryDetails.Add(new ProfilePerCategory(profile, category.Name));

            ((IDuplicateDataObjectCheck)profile).IsDuplicateDataObject();
            Assert.Equal("No model export", profile.Name);
        }

        /// <summary>An export profile is read back with the settings it was saved with: active cost centres only, reset statistics and its target.</summary>
        [Fact]
        public void ExportProfile_IsReadBackWithItsSettings()
        {
            var list = LogOn();
            Act(list, DatabaseAction.Create, new ExportProfileCreate { Name = "Settings export", ActiveCostCenterOnly = true, ResetStatistics = true, Target = NumberTarget.Multiple });

            var read = new ExportProfile(Row(ExportProfile.Populate(AdminGlobal.DBClient), ExportProfilesMetaFields.Name, "Settings export"));

            Assert.True(read.ActiveCostCenterOnly);
            Assert.True(read.ResetStatistics);
            Assert.Equal(NumberTarget.Multiple, read.Target);
        }

        /// <summary>An export profile is stored with the name given on Insert; Run on it leaves its wait dialog closable: the run has ended, so its Cancel is Close.</summary>
        [Fact]
        public void Run_OfAnExportProfile_LeavesAWaitDialogTheUserCloses()
        {
            var list = LogOn();
            Act(list, DatabaseAction.Create, new ExportProfileCreate { Name = "Run export" });
            using (var form = new System.Windows.Forms.Form())
            using (var view = (DataObjectView)System.Activator.CreateInstance(typeof(ExportProfile).Assembly.GetType("ElteLix.Administrator.ContextViews.ImportExportProfiles.ExportProfileDataView"), true))
            {
                form.Controls.Add(view);
                form.Show();
                view.Grid.RefreshRecords(null);
                var grid = view.Grid.GridView;
                // the profile is listed under the name given on Insert
                grid.SelectRow(Enumerable.Range(0, grid.RowCount).Single(h => ((ExportProfile)grid.GetRow(h)).Name == "Run export"));
                view.GetType().GetMethod("OnRunProfile", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(view, new object[] { null, System.EventArgs.Empty });

                var wait = System.Windows.Forms.Application.OpenForms.OfType<Microsoft.ManagementConsole.Advanced.WaitDialog>().Single();
                var close = wait.Controls[0].Controls.OfType<System.Windows.Forms.Button>().Single();
                Assert.True(close.Enabled);
                close.PerformClick();
                System.Windows.Forms.Application.DoEvents();
                Assert.Empty(System.Windows.Forms.Application.OpenForms.OfType<Microsoft.ManagementConsole.Advanced.WaitDialog>());
            }
        }

        /// <summary>The grouping editor's labels name the first and second grouped columns after a sort cell is toggled, which stores 0, -1 or 1 in it.</summary>
        [Fact]
        public void ExportGroupingEditControl_LabelsNameTheFirstAndSecondColumnsAfterASortCellIsToggled()
        {
            DataTable table = ContextViews.DataExports.Database.GetSimpleTable();
            table.Rows.Add("Pages", 1, "Sum", true);
            table.Rows.Add("Sides", 2, "Sum", true);
            using (var editor = new ExportGroupingEditControl())
            {
                editor.DataSource = table;
                var view = (DevExpress.XtraGrid.Views.Grid.GridView)((DevExpress.XtraGrid.GridControl)editor.Controls.Find("gridControl1", true).Single()).MainView;
                var sort = (DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit)view.Columns["GroupBy"].ColumnEdit;

                view.SetRowCellValue(0, view.Columns["GroupBy"], sort.GetValue(System.Windows.Forms.CheckState.Unchecked));
                editor.GetType().GetMethod("repositoryItemComboBox1_EditValueChanged", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(editor, new object[] { null, System.EventArgs.Empty });

                Assert.Equal("Pages", editor.Controls.Find("labelFirstGroupBy", true).Single().Text);
                Assert.Equal("Sides", editor.Controls.Find("labelThenGroupBy", true).Single().Text);
            }
        }

        /// <summary>The grouping editor's grid lists the table assigned to the editor's DataSource.</summary>
        [Fact]
        public void ExportGroupingEditControl_ListsTheTableAssignedToIt()
        {
            DataTable table = ContextViews.DataExports.Database.GetSimpleTable();
            table.Rows.Add("Pages", 1, "Sum", true);
            using (var editor = new ExportGroupingEditControl())
            {
                editor.DataSource = table;
                Assert.Same(table, ((DevExpress.XtraGrid.GridControl)editor.Controls.Find("gridControl1", true).Single()).DataSource);
            }
        }
    }
}
