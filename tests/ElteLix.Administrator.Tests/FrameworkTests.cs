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

        /// <summary>Delete in the banks view: the grid's focus moves on to the next bank, and the pane shows it, not the deleted one.</summary>
        [Fact]
        public void Delete_InTheBanksView_ThePaneShowsTheFocusedRowNotTheDeletedOne()
        {
            ConsoleTestFixture.LogOn();
            foreach (string name in new[] { "Pane bank A", "Pane bank B" })
                DataObjectGrid.dataObjectAction(null, DatabaseAction.Create, AdminGlobal.DBClient, null, new ElteLix.Administrator.ContextViews.Banks.BankCreate { Name = name });
            using (var form = new Form())
            using (var view = (DataObjectView)System.Activator.CreateInstance(typeof(DataObjectView).Assembly.GetType("ElteLix.Administrator.ContextViews.Banks.BankDataView"), true))
            using (new DialogAnswer(DialogResult.OK))
            {
                form.Controls.Add(view);
                form.Show();
                view.Grid.RefreshRecords(null);
                var grid = view.Grid.GridView;
                grid.FocusedRowHandle = Enumerable.Range(0, grid.RowCount).Single(h => (string)grid.GetRowCellValue(h, "Name") == "Pane bank A");
                grid.ClearSelection();
                grid.SelectRow(grid.FocusedRowHandle);

                view.DeleteAction.OnMenuItemClick(null, System.EventArgs.Empty);
                var pane = Find<System.Windows.Forms.PropertyGrid>(view);
                Assert.Equal("Pane bank B", grid.GetRowCellValue(grid.FocusedRowHandle, "Name"));
                Assert.Same(grid.GetRow(grid.FocusedRowHandle), pane.SelectedObject);
            }
        }

        /// <summary>Focus moved by code (as Insert moves it to the new row) takes the pane with it.</summary>
        [Fact]
        public void FocusMovedByCode_InTheBanksView_IsWhatThePaneShows()
        {
            ConsoleTestFixture.LogOn();
            foreach (string name in new[] { "Focus bank A", "Focus bank B" })
                DataObjectGrid.dataObjectAction(null, DatabaseAction.Create, AdminGlobal.DBClient, null, new ElteLix.Administrator.ContextViews.Banks.BankCreate { Name = name });
            using (var form = new Form())
            using (var view = (DataObjectView)System.Activator.CreateInstance(typeof(DataObjectView).Assembly.GetType("ElteLix.Administrator.ContextViews.Banks.BankDataView"), true))
            {
                form.Controls.Add(view);
                form.Show();
                view.Grid.RefreshRecords(null);
                var grid = view.Grid.GridView;
                grid.FocusedRowHandle = Enumerable.Range(0, grid.RowCount).First(h => h != grid.FocusedRowHandle && ((string)grid.GetRowCellValue(h, "Name")).StartsWith("Focus bank"));
                Assert.Same(grid.GetRow(grid.FocusedRowHandle), Find<System.Windows.Forms.PropertyGrid>(view).SelectedObject);
            }
        }

        /// <summary>Insert in the banks view: the new bank, as read back, takes the focus and the pane, also from a bank selected before.</summary>
        [Fact]
        public void Insert_InTheBanksView_ThePaneShowsTheNewBank()
        {
            ConsoleTestFixture.LogOn();
            using (var form = new Form())
            using (var view = (DataObjectView)System.Activator.CreateInstance(typeof(DataObjectView).Assembly.GetType("ElteLix.Administrator.ContextViews.Banks.BankDataView"), true))
            {
                form.Controls.Add(view);
                form.Show();
                view.Grid.RefreshRecords(null);
                var grid = view.Grid.GridView;
                foreach (string name in new[] { "Insert bank A", "Insert bank B" })
                {
                    using (new DialogAnswer(DialogResult.OK, dialog => ((ElteLix.Administrator.ContextViews.Banks.Bank)((InsertPropertyGrid)dialog).CreateDataObject).Name = name))
                        view.InsertAction.OnMenuItemClick(null, System.EventArgs.Empty);
                    Assert.Equal(name, grid.GetRowCellValue(grid.FocusedRowHandle, "Name"));
                    Assert.Same(grid.GetRow(grid.FocusedRowHandle), Find<System.Windows.Forms.PropertyGrid>(view).SelectedObject);
                }
            }
        }

        /// <summary>A pane edit of an environment, once stored, is what the grid's row shows when it is painted next.</summary>
        [Fact]
        public void PaneEdit_InTheEnvironmentsView_IsShownInTheGridsRow()
        {
            ConsoleTestFixture.LogOn();
            DataObjectGrid.dataObjectAction(null, DatabaseAction.Create, AdminGlobal.DBClient, null, new EnvironmentCreate { Name = "Grid row pane", Description = "before" });
            using (var form = new Form())
            using (var view = (DataObjectView)System.Activator.CreateInstance(typeof(Environment).Assembly.GetType("ElteLix.Administrator.ContextViews.Environments.EnvironmentDataView"), true))
            {
                form.Controls.Add(view);
                form.Show();
                // the console's thread is the one its windows run on
                AdminGlobal.SynchronizationContext = System.Threading.SynchronizationContext.Current;
                view.Grid.RefreshRecords(null);
                var grid = view.Grid.GridView;
                int handle = Enumerable.Range(0, grid.RowCount).Single(h => (string)grid.GetRowCellValue(h, "Name") == "Grid row pane");
                grid.ClearSelection();
                grid.SelectRow(handle);
                var rows = Find<DataGridView>(view);
                System.Windows.Forms.Application.DoEvents();
                var painted = new System.Collections.Generic.List<object>();
                rows.CellFormatting += (sender, e) => painted.Add(e.Value);

                var pane = Find<System.Windows.Forms.PropertyGrid>(view);
                GridItem item = pane.SelectedGridItem;
                while (item.Parent != null)
                    item = item.Parent;
                item = item.GridItems.Cast<GridItem>().Single(i => i.PropertyDescriptor != null && i.PropertyDescriptor.Name == "Description");
                item.PropertyDescriptor.SetValue(pane.SelectedObject, "after");
                typeof(System.Windows.Forms.PropertyGrid).GetMethod("OnPropertyValueChanged", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(pane, new object[] { new PropertyValueChangedEventArgs(item, "before") });
                rows.Update();

                Assert.Contains(Environment.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>(), r => (string)r["Name"] == "Grid row pane" && (string)r["Description"] == "after");
                Assert.Contains("after", painted);
            }
        }

        /// <summary>
        /// A view picked in the ViewName drop-down of the data exports view's pane is saved and shown in the pane's cell,
        /// its row staying selected: the save reads the profile back, which sets another view object of that name.
        /// </summary>
        [Fact]
        public void PaneDropDownPick_InTheDataExportsView_IsShownInThePanesCell()
        {
            ConsoleTestFixture.LogOn();
            DataObjectGrid.dataObjectAction(null, DatabaseAction.Create, AdminGlobal.DBClient, null, new ContextViews.DataExports.DataExportCreate { Name = "Pane pick" });
            using (var form = new Form())
            using (var view = (DataObjectView)System.Activator.CreateInstance(typeof(DataObjectView).Assembly.GetType("ElteLix.Administrator.ContextViews.DataExports.DataExportDataView"), true))
            {
                form.Controls.Add(view);
                form.Show();
                AdminGlobal.SynchronizationContext = System.Threading.SynchronizationContext.Current;
                view.Grid.RefreshRecords(null);
                var grid = view.Grid.GridView;
                grid.ClearSelection();
                grid.SelectRow(Enumerable.Range(0, grid.RowCount).Single(h => ((ContextViews.DataExports.DataExport)grid.GetRow(h)).Name == "Pane pick"));
                System.Windows.Forms.Application.DoEvents();
                var pane = Find<System.Windows.Forms.PropertyGrid>(view);
                GridItem item = pane.SelectedGridItem.Parent.GridItems.Cast<GridItem>().Single(i => i.PropertyDescriptor.Name == "ViewName");
                item.Select();

                // the pane sets the value the drop-down gives, as it does when the drop-down closes
                var picked = new ContextViews.DataExports.ExportViewName(ContextViews.DataExports.ExportViewName.Populate(AdminGlobal.DBClient).Rows[0]);
                item.GetType().GetMethod("SetValue").Invoke(item, new object[] { picked, null });
                System.Windows.Forms.Application.DoEvents();

                var stored = new ContextViews.DataExports.DataExport(ContextViews.DataExports.DataExport.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().Single(r => (string)r["Name"] == "Pane pick"));
                DataObjectGrid.dataObjectAction(null, DatabaseAction.Refresh, AdminGlobal.DBClient, null, stored);
                Assert.Equal(picked.Name, stored.ViewName.Name);
                // the selected row's value is shown in the pane's text box
                Assert.Equal(new object[] { "ViewName", picked.ToString() }, new object[] { pane.SelectedGridItem.PropertyDescriptor.Name, Find<TextBox>(pane).Text });
            }
        }

        /// <summary>The multi select provider clears its controls, and disables them only when the caller allows it (a populate without selection does).</summary>
        [Fact]
        public void MultiSelectProvider_ClearControls_DisablesTheControlsOnlyWhenAllowed()
        {
            using (var provider = new MultiSelectProvider())
            using (var box = new TextBox())
            {
                provider.GetMultiSelectProviderInfo(box);
                provider.ClearControls();
                Assert.True(box.Enabled);
                provider.ClearControls(false);
                Assert.True(box.Enabled);
                provider.PopulateControls(new DataObjects.IDataObject[0]);
                Assert.False(box.Enabled);
                box.Enabled = true;
                provider.ClearControls(true);
                Assert.False(box.Enabled);
            }
        }

        /// <summary>A click on an entry of the collapsable panel's animation speed or hot track drop-down gives that entry.</summary>
        [Fact]
        public void CollapsablePanelDropDowns_AClickedEntryIsGiven()
        {
            using (var panel = new Controls.CollapsablePanel())
            {
                System.Func<System.Drawing.Design.UITypeEditor, string, object> click = (editor, property) =>
                {
                    var side = new JobCostEditorsTests.PropertyGridSide { Instance = panel, PropertyDescriptor = System.ComponentModel.TypeDescriptor.GetProperties(panel)[property] };
                    side.User = control =>
                    {
                        ((ListBox)control).SelectedIndex = 2;
                        typeof(Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                            .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                    };
                    return editor.EditValue(side, side, side.PropertyDescriptor.GetValue(panel));
                };
                Assert.Equal(Controls.AnimationSpeed.Medium, click(new Controls.AnimationSpeedEditor(), "ExpandAnimationSpeed"));
                Assert.Equal(Controls.HotTrackStyle.FillingOnly, click(new Controls.HotTrackStyleEditor(), "HotTrackStyle"));
            }
        }

        /// <summary>The job attribute list of two devices whose job attributes differ opens with none checked, not with the last device's.</summary>
        [Fact]
        public void CheckListBoxEditor_OfDevicesWhoseValuesDiffer_OpensWithNoneChecked()
        {
            MigrationAssistantTests.LogOnWithWindowlessSnapIn();
            var editor = new ContextViews.UITypeEditors.CheckListBoxEditor<ContextViews.Devices.JobAttribute>();
            ContextViews.Devices.ControlledDevice first = new ContextViews.Devices.ControlledDevice(AdminGlobal.DBClient), second = new ContextViews.Devices.ControlledDevice(AdminGlobal.DBClient);
            AdminGlobal.adminSnapIn = null;
            // the server stamps each job attribute it holds
            AdminGlobal.DBClient.ExecuteNonQuery("UPDATE JobAttribute SET Timestamp = randomblob(8) WHERE Timestamp IS NULL");
            var side = new JobCostEditorsTests.PropertyGridSide { Instance = new object[] { first, second }, PropertyDescriptor = System.ComponentModel.TypeDescriptor.GetProperties(first)["JobAttributes"] };
            var attributes = editor.Values(side);
            first.JobAttributes = new System.Collections.Generic.List<ContextViews.UITypeEditors.IListBoxItem> { attributes[0] };
            second.JobAttributes = new System.Collections.Generic.List<ContextViews.UITypeEditors.IListBoxItem> { attributes[1] };
            int checkedItems = -1;
            side.User = control => checkedItems = ((ContextViews.UITypeEditors.CheckListItemEditorControl)control).CheckedListBox1.CheckedItems.Count;

            editor.EditValue(side, side, null);

            Assert.Equal(0, checkedItems);
        }

        /// <summary>A data object's descriptor of a custom property gives the property's type and value and takes a new value.</summary>
        [Fact]
        public void CustomPropertyDescriptor_GivesAndTakesTheCustomPropertysValue()
        {
            var owner = new Environment();
            var property = new DataObjectCustomProperty("Site", "Lab");
            var descriptor = new DataObjectPropertyDescriptor(owner, ref property, new System.Attribute[0]);

            Assert.Equal(new object[] { typeof(string), "Lab" }, new[] { descriptor.PropertyType, descriptor.GetValue(owner) });
            descriptor.SetValue(owner, "Hall");
            Assert.Equal("Hall", property.Value);
        }

        /// <summary>A data object's descriptor of a shown, writable property is mandatory only while the property's behaviour is.</summary>
        [Fact]
        public void CustomPropertyDescriptor_IsMandatoryOnlyWhenItsPropertyIs()
        {
            var owner = new Environment();
            var property = new DataObjectCustomProperty("Site", "Lab");
            var descriptor = new DataObjectPropertyDescriptor(owner, ref property, new System.Attribute[0]);

            Assert.False(descriptor.IsMandatory);
            property.IsMandatory = true;
            Assert.True(descriptor.IsMandatory);
        }

        /// <summary>An empty, unfocused text box with a watermark shows the watermark once painted.</summary>
        [Fact]
        public void TextBox_EmptyAndUnfocused_ShowsItsWatermark()
        {
            using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = new System.Drawing.Point(10, 10), Size = new System.Drawing.Size(300, 120) })
            using (var box = new Controls.TextBox { WaterMarkText = "WWWWWWWW", Font = new System.Drawing.Font("Arial", 20), Width = 280 })
            using (var focus = new Button { Top = 60 })
            {
                form.Controls.Add(box);
                form.Controls.Add(focus);
                form.Show();
                focus.Focus();
                box.Refresh();
                Application.DoEvents();
                using (var shot = new System.Drawing.Bitmap(box.Width, box.Height))
                {
                    using (var graphics = System.Drawing.Graphics.FromImage(shot))
                        graphics.CopyFromScreen(box.PointToScreen(System.Drawing.Point.Empty), System.Drawing.Point.Empty, shot.Size);
                    Assert.Contains(Enumerable.Range(0, shot.Width).SelectMany(x => Enumerable.Range(0, shot.Height).Select(y => shot.GetPixel(x, y))),
                        pixel => pixel.R < 200 && pixel.R == pixel.G && pixel.G == pixel.B);
                }
            }
        }
    }
}
