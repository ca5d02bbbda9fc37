using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DataObject = ElteLix.Administrator.ContextViews.DataObject;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Scripts;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class ScriptsTests
    {
        private static DataRow Row(string name)
        {
            return Script.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().SingleOrDefault(r => (string)r["Name"] == name);
        }

        [Fact]
        public void Script_IsCreatedListedUpdatedAndDeletedThroughTheGridsActions()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var list = new BindingList<DataObject>();
            var created = (Script)System.Activator.CreateInstance(new Script().CreateDataObjectType);
            created.Name = "Greeting";
            created.Source = "print 1";

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, created);
            var listed = new Script(Row("Greeting"));
            Assert.Equal("print 1", listed.Source);

            listed.Source = "print 2";
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Update, AdminGlobal.DBClient, null, listed);
            Assert.Equal("print 2", new Script(Row("Greeting")).Source);

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Delete, AdminGlobal.DBClient, null, listed);
            Assert.Null(Row("Greeting"));
        }

        /// <summary>Types a name into the property pane's Name row, as a user does.</summary>
        private static void EditNameInThePane(DataObjectView view, string name)
        {
            var pane = (System.Windows.Forms.PropertyGrid)view.Controls.Find("propertyGrid1", true).Single();
            GridItem item = pane.SelectedGridItem;
            while (item.Parent != null)
                item = item.Parent;
            item = item.GridItems.Cast<GridItem>().Single(i => i.PropertyDescriptor != null && i.PropertyDescriptor.Name == "Name");
            item.PropertyDescriptor.SetValue(pane.SelectedObject, name);
            typeof(System.Windows.Forms.PropertyGrid).GetMethod("OnPropertyValueChanged", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(pane, new object[] { new PropertyValueChangedEventArgs(item, null) });
        }

        /// <summary>Insert in the scripts view lists the script as stored: a pane edit right after it is saved, a refused one is shown and the view goes on.</summary>
        [Fact]
        public void Insert_InTheScriptsView_ListsTheStoredScript_WhosePaneEditsAreSaved()
        {
            ConsoleTestFixture.LogOn();
            using (var form = new Form())
            using (var view = (DataObjectView)System.Activator.CreateInstance(typeof(ScriptCreate).Assembly.GetType("ElteLix.Administrator.ContextViews.Scripts.ScriptDataView"), true))
            using (var insert = new Timer { Interval = 100 })
            {
                form.Controls.Add(view);
                form.Show();
                // the console's thread is the one its windows run on
                AdminGlobal.SynchronizationContext = System.Threading.SynchronizationContext.Current;
                view.Grid.RefreshRecords(null);
                insert.Tick += (s, e) =>
                {
                    var dialog = System.Windows.Forms.Application.OpenForms.OfType<InsertPropertyGrid>().FirstOrDefault();
                    if (dialog == null)
                        return;
                    ((Script)dialog.CreateDataObject).Name = "Inserted";
                    dialog.DialogResult = DialogResult.OK;
                };
                insert.Start();
                view.InsertRecord(null, System.EventArgs.Empty);
                insert.Stop();

                var grid = view.Grid.GridView;
                int row = Enumerable.Range(0, grid.RowCount).Single(h => (string)grid.GetRowCellValue(h, "Name") == "Inserted");
                Assert.Equal(System.Convert.ToInt32(Row("Inserted")["Id"]), Assert.IsType<Script>(grid.GetRow(row)).Id);
                grid.SelectRow(row);
                EditNameInThePane(view, "Renamed");
                Assert.NotNull(Row("Renamed"));

                AdminGlobal.DBClient.ExecuteNonQuery("UPDATE Script SET TimeStamp = randomblob(8) WHERE Name = 'Renamed'");
                using (var answer = new DialogAnswer(DialogResult.OK))
                {
                    EditNameInThePane(view, "Refused");
                    Assert.StartsWith("Error", Assert.Single(answer.Answered));
                }
                Assert.Null(Row("Refused"));
            }
        }

        /// <summary>A name typed into a script's grid cell is saved and shown in the property pane too.</summary>
        [Fact]
        public void CellEdit_InTheScriptsView_IsShownInThePane()
        {
            ConsoleTestFixture.LogOn();
            DataObjectGrid.dataObjectAction(null, DatabaseAction.Create, AdminGlobal.DBClient, null, new ScriptCreate { Name = "S1", Source = "a" });
            using (var form = new Form())
            using (var view = (DataObjectView)System.Activator.CreateInstance(typeof(ScriptCreate).Assembly.GetType("ElteLix.Administrator.ContextViews.Scripts.ScriptDataView"), true))
            {
                form.Controls.Add(view);
                form.Show();
                // the console's thread is the one its windows run on
                AdminGlobal.SynchronizationContext = System.Threading.SynchronizationContext.Current;
                view.Grid.RefreshRecords(null);
                var grid = view.Grid.GridView;
                int row = Enumerable.Range(0, grid.RowCount).Single(h => (string)grid.GetRowCellValue(h, "Name") == "S1");
                grid.ClearSelection();
                grid.SelectRow(row);
                var pane = (System.Windows.Forms.PropertyGrid)view.Controls.Find("propertyGrid1", true).Single();
                System.Windows.Forms.Application.DoEvents();
                // the pane draws each row's value as it paints
                var painted = new System.Collections.Generic.List<object>();
                pane.Paint += (sender, e) => painted.Add(TypeDescriptor.GetProperties(pane.SelectedObject)["Name"].GetValue(pane.SelectedObject));

                grid.SetRowCellValue(row, "Name", "S2");
                pane.Update();

                Assert.NotNull(Row("S2"));
                Assert.Contains("S2", painted);
            }
        }

        [Fact]
        public void ScriptCreate_ANameThatIsTaken_IsRefused()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var first = new ScriptCreate { Name = "Twice", Source = "a" };
            DataObjectGrid.dataObjectAction(null, DatabaseAction.Create, AdminGlobal.DBClient, null, first);
            try
            {
                var list = new BindingList<DataObject>();
                Assert.Throws<System.ArgumentException>(() =>
                    DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, new ScriptCreate { Name = "Twice", Source = "b" }));
                Assert.Empty(list);
            }
            finally
            {
                DataObjectGrid.dataObjectAction(null, DatabaseAction.Delete, AdminGlobal.DBClient, null, new Script(Row("Twice")));
            }
        }
    }
}
