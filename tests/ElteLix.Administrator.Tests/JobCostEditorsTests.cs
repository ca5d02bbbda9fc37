using System;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DevExpress.XtraEditors;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.JobCostMethods;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class JobCostEditorsTests
    {
        /// <summary>The property grid's side of an editor: its context, its services and the drop-down, where the user acts.</summary>
        internal class PropertyGridSide : ITypeDescriptorContext, IWindowsFormsEditorService
        {
            public Action<Control> User;
            public bool Closed;
            public object Instance { get; set; }
            public IContainer Container { get { return null; } }
            public PropertyDescriptor PropertyDescriptor { get; set; }
            public object GetService(Type serviceType)
            {
                return serviceType == typeof(IWindowsFormsEditorService) ? (object)this
                    : serviceType == typeof(IListBoxItemServiceProvider) ? new ListBoxItemServiceProvider() : null;
            }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
            public void DropDownControl(Control control)
            {
                // the drop-down shows the control in a window of its own
                using (var dropDown = new Form { ShowInTaskbar = false })
                {
                    dropDown.Controls.Add(control);
                    dropDown.Show();
                    User(control);
                    dropDown.Controls.Remove(control);
                }
            }
            public void CloseDropDown() { Closed = true; }
            public DialogResult ShowDialog(Form dialog) { return DialogResult.None; }

            /// <summary>Opens the property's editor on the object as the property pane does, lets the user act, sets what it gives.</summary>
            public static PropertyGridSide Edit(object instance, string name, Action<Control> user)
            {
                PropertyDescriptor property = TypeDescriptor.GetProperties(instance)[name];
                var side = new PropertyGridSide { Instance = instance, PropertyDescriptor = property, User = user };
                property.SetValue(instance, ((UITypeEditor)property.GetEditor(typeof(UITypeEditor))).EditValue(side, side, property.GetValue(instance)));
                return side;
            }

            /// <summary>Clicks the entry of that name in a list drop-down.</summary>
            public static void Click(Control control, string name)
            {
                ListBox list = ((ListBoxEditorControl)control).ListBox;
                list.SelectedIndex = Enumerable.Range(0, list.Items.Count).Single(i => list.GetItemText(list.Items[i]) == name);
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { EventArgs.Empty });
            }
        }

        /// <summary>Opens the method's per-page cost editor as the property pane does, lets the user act, saves the method.</summary>
        private static void EditPerPageCosts(BindingList<ContextViews.DataObject> list, JobCostMethodCreate method, Action<Control> user)
        {
            PropertyGridSide.Edit(method, "PerPageAttributeCosts", user);
            ConsoleTestFixture.Act(list, DatabaseAction.Update, method);
        }

        /// <summary>Checks the named paper size in the editor's list; gives its state before.</summary>
        private static CheckState CheckPaperSize(Control control, string name)
        {
            var paperSizes = (CheckedListBoxControl)control.Controls.Find("PaperSizeCheckedList", true).Single();
            int index = Enumerable.Range(0, paperSizes.Items.Count).Single(i => paperSizes.GetItemText(i) == name);
            CheckState before = paperSizes.GetItemCheckState(index);
            paperSizes.SetItemChecked(index, true);
            return before;
        }

        [Fact]
        public void PerPageEditor_SavesTheCostOfTheCheckedPaperSizeAndTheMethodReadsItBack()
        {
            var list = ConsoleTestFixture.LogOn();
            var method = new JobCostMethodCreate { Name = "Per-page editor" };
            ConsoleTestFixture.Act(list, DatabaseAction.Create, method);

            EditPerPageCosts(list, method, control =>
            {
                Assert.Equal(CheckState.Unchecked, CheckPaperSize(control, "Editor A4"));
                var grid = (DevExpress.XtraGrid.Views.Base.ColumnView)((DevExpress.XtraGrid.GridControl)control.Controls.Find("PriceLineGridControl", true).Single()).MainView;
                Assert.Equal(1, grid.RowCount);
                grid.SetRowCellValue(0, "Cost", "0.25");
            });

            DataTable lines = AdminGlobal.DBClient.ExecuteDataTable("SELECT JobCostPaperSizeId, Cost FROM PerPageCostAttributeLine WHERE JobCostMethodId = @p0", method.Id);
            DataRow line = lines.Rows.Cast<DataRow>().Single();
            Assert.Equal(901, Convert.ToInt32(line["JobCostPaperSizeId"]));
            Assert.Equal(0.25, Convert.ToDouble(line["Cost"]));
            var readBack = new JobCostMethod(JobCostMethod.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().Single(r => (string)r["Name"] == "Per-page editor"));
            ConsoleTestFixture.Act(list, DatabaseAction.Refresh, readBack);
            Assert.Equal("0.25 / page", readBack.PerPageAttributeCosts.ToString());
            ConsoleTestFixture.Act(list, DatabaseAction.Delete, readBack);
        }

        [Fact]
        public void PerPageEditor_RefusesACostThatIsNoNumberAndSavesTheCheckedPaperSizeAlone()
        {
            var list = ConsoleTestFixture.LogOn();
            var method = new JobCostMethodCreate { Name = "Refused cost" };
            ConsoleTestFixture.Act(list, DatabaseAction.Create, method);

            EditPerPageCosts(list, method, control =>
            {
                CheckPaperSize(control, "Editor A3");
                using (var dropDown = new Form())
                {
                    dropDown.Controls.Add(control);
                    dropDown.Show();
                    var grid = (DevExpress.XtraGrid.Views.Base.ColumnView)((DevExpress.XtraGrid.GridControl)control.Controls.Find("PriceLineGridControl", true).Single()).MainView;
                    grid.FocusedRowHandle = 0;
                    grid.FocusedColumn = grid.Columns["Cost"];
                    grid.ShowEditor();
                    grid.ActiveEditor.Text = "abc";
                    Assert.False(grid.PostEditor());
                    Assert.True(grid.IsEditing);
                    Assert.Equal(0f, grid.GetRowCellValue(0, "Cost"));
                    grid.HideEditor();
                    dropDown.Controls.Remove(control);
                }
            });

            DataRow line = AdminGlobal.DBClient.ExecuteDataTable("SELECT JobCostPaperSizeId, Cost FROM PerPageCostAttributeLine WHERE JobCostMethodId = @p0", method.Id).Rows.Cast<DataRow>().Single();
            Assert.Equal(902, Convert.ToInt32(line["JobCostPaperSizeId"]));
            Assert.Equal(0.0, Convert.ToDouble(line["Cost"]));
            ConsoleTestFixture.Act(list, DatabaseAction.Delete, method);
        }

        /// <summary>An overridable copy-line attribute of the editor's table is listed, and disabled while the method has no copy-line configuration.</summary>
        [Fact]
        public void PerPageEditor_ListsAnOverridableCopyLineAttribute_DisabledWithoutACopyLineConfiguration()
        {
            var list = ConsoleTestFixture.LogOn();
            var method = new JobCostMethodCreate { Name = "Copy-line attribute" };
            ConsoleTestFixture.Act(list, DatabaseAction.Create, method);
            DataTable table = JobCostMethodDB.GetPerPageCostAttributeLineOverride(method.Id);
            DataRow attribute = table.NewRow();
            attribute[DataCostElement.JobCostPaperSizeId] = table.Rows[0][DataCostElement.JobCostPaperSizeId];
            attribute[DataCostElement.JobCostAttributeCombinationId] = new JobCostAttributeCombination { new JobCostAttribute(903, "Copy tray") };
            attribute[DataCostElement.Cost] = 0f;
            attribute[DataCostElement.Shared] = false;
            attribute[DataCostElement.JobCostAttributeUsage] = JobCostAttributeUsage.CopyLine.Value;
            attribute[DataCostElement.JobCostAttributeConfigurationUsage] = JobCostAttributeConfigurationUsage.Overridable.Value;
            attribute[DataCostElement.JobCostAttributeId] = 903;
            attribute[DataCostElement.JobCostAttributeName] = "Copy tray";
            table.Rows.Add(attribute);

            using (var control = new PerPageEditorControl())
            {
                control.PopulateData(table, false);
                var attributes = (CheckedListBoxControl)control.Controls.Find("AttributeCheckedList", true).Single();
                Assert.Equal(new[] { "Copy tray" }, Enumerable.Range(0, attributes.Items.Count).Select(attributes.GetItemText));
                Assert.False(attributes.Items[0].Enabled);
            }
            ConsoleTestFixture.Act(list, DatabaseAction.Delete, method);
        }
            [Fact]
        public void PerJobEditor_SavesACostTypedInItsGrid()
        {
            var list = ConsoleTestFixture.LogOn();
            var method = new JobCostMethodCreate { Name = "Per-job editor" };
            ConsoleTestFixture.Act(list, DatabaseAction.Create, method);

            PropertyGridSide.Edit(method, "PerJobAttributeCosts", control =>
            {
                var grid = (DevExpress.XtraGrid.Views.Base.ColumnView)((DevExpress.XtraGrid.GridControl)control.Controls.Find("gridControl1", true).Single()).MainView;
                grid.FocusedRowHandle = 0;
                grid.FocusedColumn = grid.Columns[PerJobAttributeCosts.ConfiguredDefaultPriceColumn];
                grid.ShowEditor();
                grid.ActiveEditor.Text = "0.75";
                Assert.True(grid.PostEditor());
            });
            ConsoleTestFixture.Act(list, DatabaseAction.Update, method);

            DataRow line = AdminGlobal.DBClient.ExecuteDataTable("SELECT Cost FROM JobCostAttributeCost WHERE JobCostMethodId = @p0", method.Id).Rows.Cast<DataRow>().Single();
            Assert.Equal(0.75, Convert.ToDouble(line["Cost"]));
            ConsoleTestFixture.Act(list, DatabaseAction.Delete, method);
        }
    }
}
