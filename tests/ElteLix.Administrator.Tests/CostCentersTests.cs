using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.CostCenters;
using ElteLix.Administrator.ContextViews.TypeConverters;
using Xunit;
using DataObject = ElteLix.Administrator.ContextViews.DataObject;

namespace ElteLix.Administrator.Tests
{
    public class CostCentersTests
    {
        private static DataRow Row(string name)
        {
            return CostCenter.Populate(AdminGlobal.DBClient, "1 = 1").Rows.Cast<DataRow>().SingleOrDefault(r => (string)r["cost_centers.name"] == name);
        }

        [Fact]
        public void NewCostCenter_StoresTheChargingModelAndRootCategoryPickedInItsLists_AndShowsThemByName()
        {
            var list = ConsoleTestFixture.LogOn();
            var model = new ChargingModelCreate { Name = "ModelT" };
            ConsoleTestFixture.Act(list, DatabaseAction.Create, model);
            DataObject.Cache.RepopulateList(typeof(ChargingModel));
            var category = new CategoryCreate { Name = "CatT" };
            JobCostEditorsTests.PropertyGridSide.Edit(category, "ChargingModel", control => JobCostEditorsTests.PropertyGridSide.Click(control, "ModelT"));
            ConsoleTestFixture.Act(list, DatabaseAction.Create, category);
            DataObject.Cache.RepopulateList(typeof(Category));
            var created = new CostCenterCreate { Name = "CCT" };

            JobCostEditorsTests.PropertyGridSide.Edit(created, "CostCenterChargingModel", control => JobCostEditorsTests.PropertyGridSide.Click(control, "ModelT"));
            JobCostEditorsTests.PropertyGridSide.Edit(created, "Category", control => JobCostEditorsTests.PropertyGridSide.Click(control, "CatT"));
            ConsoleTestFixture.Act(list, DatabaseAction.Create, created);

            var listed = new CostCenter(Row("CCT"));
            Assert.Equal(model.Id, listed.ChargingModel.Id);
            Assert.Equal(category.Id, listed.Category.Id);
            Assert.Equal("ModelT", new ListBoxItemTypeConverter<ChargingModel>().Format(null, listed.ChargingModel, null));
            Assert.Equal("CatT", new ListBoxItemTypeConverter<Category>().Format(null, listed.Category, null));
        }

        /// <summary>The view's CreateCostCenter with a cost centre's row selected (as the grid selects its first row) opens the insert form, whose picks are stored.</summary>
        [Fact]
        public void CreateCostCenter_WithACostCentersRowSelected_StoresTheSecondWithTheModelAndCategoryPicked()
        {
            var list = ConsoleTestFixture.LogOn();
            ConsoleTestFixture.Act(list, DatabaseAction.Create, new ChargingModelCreate { Name = "ModelS" });
            DataObject.Cache.RepopulateList(typeof(ChargingModel));
            var model = DataObject.Cache.FindObjects<ChargingModel>().Single(m => m.Name == "ModelS");
            var category = new CategoryCreate { Name = "CatS", ChargingModel = model };
            ConsoleTestFixture.Act(list, DatabaseAction.Create, category);
            ConsoleTestFixture.Act(list, DatabaseAction.Create, new CostCenterCreate { Name = "CCS1", CostCenterChargingModel = model, Category = category });

            using (var form = new Form())
            using (var view = new CostCenterDataView())
            using (var answer = new Timer { Interval = 50 })
            {
                form.Controls.Add(view);
                form.Show();
                view.Grid.RefreshRecords(null);
                var grid = view.Grid.GridView;
                grid.ClearSelection();
                grid.SelectRow(Enumerable.Range(0, grid.RowCount).Single(h => (grid.GetRow(h) as CostCenter)?.Name == "CCS1"));
                answer.Tick += (s, e) =>
                {
                    foreach (Form dialog in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        var created = (dialog as InsertPropertyGrid)?.CreateDataObject as CostCenterCreate;
                        if (created != null)
                        {
                            created.Name = "CCS2";
                            created.CostCenterChargingModel = model;
                            created.Category = category;
                        }
                        dialog.DialogResult = created != null ? DialogResult.OK : DialogResult.Cancel;
                    }
                };
                answer.Start();
                ((ContextViewMenuItem)typeof(CostCenterDataView).GetField("createCostCenterAction", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view))
                    .OnMenuItemClick(null, EventArgs.Empty);
            }

            var listed = new CostCenter(Row("CCS2"));
            Assert.Equal(new[] { model.Id, category.Id }, new[] { listed.ChargingModel.Id, listed.Category.Id });
        }

        /// <summary>Delete is offered for some of the listed cost centres, not for every one of them (none of them is offline).</summary>
        [Fact]
        public void DeleteAction_IsOfferedForSomeCostCentresButNotForAll()
        {
            var list = ConsoleTestFixture.LogOn();
            ConsoleTestFixture.Act(list, DatabaseAction.Create, new CostCenterCreate { Name = "CCD1" });
            ConsoleTestFixture.Act(list, DatabaseAction.Create, new CostCenterCreate { Name = "CCD2" });
            using (var form = new Form())
            using (var view = new CostCenterDataView())
            {
                form.Controls.Add(view);
                form.Show();
                view.Grid.RefreshRecords(null);
                var grid = view.Grid.GridView;
                grid.ClearSelection();
                grid.SelectRow(Enumerable.Range(0, grid.RowCount).Single(h => (grid.GetRow(h) as CostCenter)?.Name == "CCD1"));
                Assert.True(view.CanEnableDeleteAction(view.Grid.GetSelectedObjects()));
                grid.SelectAll();
                Assert.False(view.CanEnableDeleteAction(view.Grid.GetSelectedObjects()));
            }
        }

        /// <summary>A listed category renamed and stored keeps the charging model it was stored with.</summary>
        [Fact]
        public void ListedCategory_Renamed_KeepsItsChargingModel()
        {
            var list = ConsoleTestFixture.LogOn();
            ConsoleTestFixture.Act(list, DatabaseAction.Create, new ChargingModelCreate { Name = "ModelK" });
            DataObject.Cache.RepopulateList(typeof(ChargingModel));
            var model = DataObject.Cache.FindObjects<ChargingModel>().Single(m => m.Name == "ModelK");
            ConsoleTestFixture.Act(list, DatabaseAction.Create, new CategoryCreate { Name = "CatK1", ChargingModel = model });

            DataObject.Cache.RepopulateList(typeof(Category));
            var listed = DataObject.Cache.FindObjects<Category>().Single(c => c.Name == "CatK1");
            listed.Name = "CatK2";
            ConsoleTestFixture.Act(list, DatabaseAction.Update, listed);

            DataObject.Cache.RepopulateList(typeof(Category));
            Assert.Equal(model.Id, DataObject.Cache.FindObjects<Category>().Single(c => c.Name == "CatK2").ChargingModel?.Id);
        }

        /// <summary>The grant reset form with set-quota checked and a quota typed closes on OK without the zero-quota warning.</summary>
        [Fact]
        public void ResetUserGrantForm_WithAUserQuotaTyped_TakesOKWithoutTheZeroQuotaWarning()
        {
            using (var form = new ResetUserGrantForm(true))
            using (var answer = new DialogAnswer(DialogResult.No))
            {
                Func<string, Control> field = name => (Control)typeof(ResetUserGrantForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                form.Show();
                ((CheckBox)field("checkBoxSetUserQuota")).Checked = true;
                field("textBoxUserQuota").Text = "5";
                ((Button)field("okButton")).PerformClick();

                Assert.Empty(answer.Answered);
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(5.0, form.DefaultUserQuota);
            }
        }

        [Fact]
        public void CostCenter_IsCreatedListedUpdatedAndDeletedThroughTheGridsActions()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var list = new BindingList<DataObject>();
            var created = (CostCenter)System.Activator.CreateInstance(new CostCenter().CreateDataObjectType);
            created.Name = "Physics";

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, created);
            var listed = new CostCenter(Row("Physics"));
            Assert.Equal(created.Id, listed.Id);

            listed.Name = "Chemistry";
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Update, AdminGlobal.DBClient, null, listed);
            listed.Name = null;
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Refresh, AdminGlobal.DBClient, null, listed);
            Assert.Equal("Chemistry", listed.Name);

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Delete, AdminGlobal.DBClient, null, listed);
            Assert.Null(Row("Chemistry"));
        }

        /// <summary>Add in the constraints editor with two rows that are not next to each other selected in its Available list moves those two rows.</summary>
        [Fact]
        public void ConstraintsEditor_AddWithTwoAvailableRowsSelected_MovesThoseRows()
        {
            var list = ConsoleTestFixture.LogOn();
            string[] names = { "Add model A", "Add model B", "Add model C", "Add model D" };
            foreach (string name in names)
                ConsoleTestFixture.Act(list, DatabaseAction.Create, new ChargingModelCreate { Name = name });
            DataObject.Cache.RepopulateList(typeof(ChargingModel));

            using (var form = new Form())
            using (var editor = new ContextViews.UITypeEditors.ConstraintsEditorControl(null))
            {
                form.Controls.Add(editor);
                form.Show();
                Func<string, object> field = name => typeof(ContextViews.UITypeEditors.ConstraintsEditorControl).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
                var available = (DataObjectGrid)field("availableGridControl");
                foreach (string name in names)
                    available.AddItem(DataObject.Cache.FindObjects<ChargingModel>().Single(m => m.Name == name));
                var grid = available.GridView;
                grid.ClearSelection();
                grid.SelectRow(Enumerable.Range(0, grid.RowCount).Single(h => ((ChargingModel)grid.GetRow(h)).Name == "Add model A"));
                grid.SelectRow(Enumerable.Range(0, grid.RowCount).Single(h => ((ChargingModel)grid.GetRow(h)).Name == "Add model C"));

                typeof(ContextViews.UITypeEditors.ConstraintsEditorControl).GetMethod("OnAddItemButtonClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(editor, new object[] { null, EventArgs.Empty });

                Assert.Equal(new[] { "Add model A", "Add model C" }, ((DataObjectGrid)field("selectedGridControl")).AsBindingList.Cast<ChargingModel>().Select(m => m.Name).OrderBy(n => n));
                Assert.Equal(new[] { "Add model B", "Add model D" }, available.AsBindingList.Cast<ChargingModel>().Select(m => m.Name).OrderBy(n => n));
            }
        }

        /// <summary>Two rows of the constraints editor's Selected list dragged and dropped on its Available list both move there.</summary>
        [Fact]
        public void ConstraintsEditor_TwoSelectedRowsDroppedOnTheAvailableList_MoveBoth()
        {
            var list = ConsoleTestFixture.LogOn();
            string[] names = { "Drop model A", "Drop model B", "Drop model C" };
            foreach (string name in names)
                ConsoleTestFixture.Act(list, DatabaseAction.Create, new ChargingModelCreate { Name = name });
            DataObject.Cache.RepopulateList(typeof(ChargingModel));

            using (var form = new Form())
            using (var editor = new ContextViews.UITypeEditors.ConstraintsEditorControl(null))
            {
                form.Controls.Add(editor);
                form.Show();
                Func<string, object> field = name => typeof(ContextViews.UITypeEditors.ConstraintsEditorControl).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
                Action<string, object[]> handler = (name, args) => typeof(ContextViews.UITypeEditors.ConstraintsEditorControl).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, args);
                var available = (DataObjectGrid)field("availableGridControl");
                var selected = (DataObjectGrid)field("selectedGridControl");
                foreach (string name in names)
                    selected.AddItem(DataObject.Cache.FindObjects<ChargingModel>().Single(m => m.Name == name));
                var grid = selected.GridView;
                grid.ClearSelection();
                grid.SelectRow(Enumerable.Range(0, grid.RowCount).Single(h => ((ChargingModel)grid.GetRow(h)).Name == "Drop model A"));
                grid.SelectRow(Enumerable.Range(0, grid.RowCount).Single(h => ((ChargingModel)grid.GetRow(h)).Name == "Drop model C"));

                // pressed in the Selected list, dragged, and released over the Available list
                handler("OnSelectedGridMouseDown", new object[] { grid, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                handler("OnAvailableGridDragDrop", new object[] { available, new DragEventArgs(new System.Windows.Forms.DataObject(grid.GetSelectedRows()), 0, 5, 5, DragDropEffects.Move, DragDropEffects.Move) });

                Assert.Equal(new[] { "Drop model A", "Drop model C" }, available.AsBindingList.Cast<ChargingModel>().Select(m => m.Name).OrderBy(n => n));
                Assert.Equal(new[] { "Drop model B" }, selected.AsBindingList.Cast<ChargingModel>().Select(m => m.Name));
            }
        }

        /// <summary>Rows of the constraints editor's Available list dragged and dropped on that list stay where they are, and so do the Selected rows.</summary>
        [Fact]
        public void ConstraintsEditor_AvailableRowsDroppedOnTheAvailableList_MoveNoRows()
        {
            var list = ConsoleTestFixture.LogOn();
            string[] names = { "Drag model A", "Drag model B", "Drag model C" };
            foreach (string name in names)
                ConsoleTestFixture.Act(list, DatabaseAction.Create, new ChargingModelCreate { Name = name });
            DataObject.Cache.RepopulateList(typeof(ChargingModel));

            using (var form = new Form())
            using (var editor = new ContextViews.UITypeEditors.ConstraintsEditorControl(null))
            {
                form.Controls.Add(editor);
                form.Show();
                Func<string, object> field = name => typeof(ContextViews.UITypeEditors.ConstraintsEditorControl).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
                Action<string, object[]> handler = (name, args) => typeof(ContextViews.UITypeEditors.ConstraintsEditorControl).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, args);
                var available = (DataObjectGrid)field("availableGridControl");
                var selected = (DataObjectGrid)field("selectedGridControl");
                available.AddItem(DataObject.Cache.FindObjects<ChargingModel>().Single(m => m.Name == "Drag model A"));
                available.AddItem(DataObject.Cache.FindObjects<ChargingModel>().Single(m => m.Name == "Drag model B"));
                selected.AddItem(DataObject.Cache.FindObjects<ChargingModel>().Single(m => m.Name == "Drag model C"));
                var grid = available.GridView;
                grid.ClearSelection();
                grid.SelectRow(Enumerable.Range(0, grid.RowCount).Single(h => ((ChargingModel)grid.GetRow(h)).Name == "Drag model A"));

                // pressed in the Available list, dragged, and released over it
                handler("OnAvailableGridMouseDown", new object[] { grid, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                handler("OnAvailableGridDragDrop", new object[] { available, new DragEventArgs(new System.Windows.Forms.DataObject(grid.GetSelectedRows()), 0, 5, 5, DragDropEffects.Move, DragDropEffects.Move) });

                Assert.Equal(new[] { "Drag model A", "Drag model B" }, available.AsBindingList.Cast<ChargingModel>().Select(m => m.Name).OrderBy(n => n));
                Assert.Equal(new[] { "Drag model C" }, selected.AsBindingList.Cast<ChargingModel>().Select(m => m.Name));
            }
        }

        /// <summary>A cost centre's child constraint lists: Selected lists the cost centres chosen in its temporary table, Available the others.</summary>
        [Fact]
        public void ChildConstraintLists_SelectedListsTheChosenCostCenterAndAvailableTheOthers()
        {
            var list = ConsoleTestFixture.LogOn();
            ConsoleTestFixture.Act(list, DatabaseAction.Create, new CostCenterCreate { Name = "Child chosen" });
            ConsoleTestFixture.Act(list, DatabaseAction.Create, new CostCenterCreate { Name = "Child left" });
            var key = new ConstraintIdOf<ConstraintCostCenter<AvailableChildTraits>, ConstraintCostCenter<SelectedChildTraits>>(0, false);
            ConstraintHelper.CreateConstraintStoredProcedure(AdminGlobal.DBClient, key.GetTempTableId(AdminGlobal.DBClient), 0, 0, new CostCenter(Row("Child chosen")).Id);

            Func<DataTable, string[]> names = table => table.Rows.Cast<DataRow>().Select(r => (string)r["cost_centers.name"]).Where(n => n.StartsWith("Child ")).ToArray();
            Assert.Equal(new[] { "Child chosen" }, names(ConstraintCostCenter<SelectedChildTraits>.Populate(AdminGlobal.DBClient, key, "1 = 1")));
            Assert.Equal(new[] { "Child left" }, names(ConstraintCostCenter<AvailableChildTraits>.Populate(AdminGlobal.DBClient, key, "1 = 1")));
        }
    }
}
