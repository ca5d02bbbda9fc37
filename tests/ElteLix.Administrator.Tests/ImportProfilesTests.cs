using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.CostCenters;
using ElteLix.Administrator.ContextViews.ImportExportProfiles;
using Xunit;
using DataObject = ElteLix.Administrator.ContextViews.DataObject;
using PropertyGrid = System.Windows.Forms.PropertyGrid;

namespace ElteLix.Administrator.Tests
{
    public class ImportProfilesTests
    {
        /// <summary>The pane's row of the profile's own property (the pane lists them alphabetically).</summary>
        private static GridItem Find(GridItem root, string name)
        {
            return root.GridItems.Cast<GridItem>()
                .First(item => item.PropertyDescriptor != null && item.PropertyDescriptor.Name == name && !(item.PropertyDescriptor is DataObjectCustomPropertyDescriptor));
        }

        /// <summary>A unit's INI text that gives a key twice in a section is read, the later value winning.</summary>
        [Fact]
        public void IniParser_ReadsAKeyGivenTwiceInASection()
        {
            var parser = new IniParser("[General]\r\nFileName=first.txt\r\nFileName=second.txt\r\n");
            Assert.Equal("second.txt", parser.GetString("[General]", "FileName"));
        }

        /// <summary>A new profile named as a stored one (in any case) is a duplicate; the stored profile is no duplicate of itself.</summary>
        [Fact]
        public void DuplicateCheck_RejectsANewProfileNamedAsAStoredOne()
        {
            var list = ConsoleTestFixture.LogOn();
            ConsoleTestFixture.Act(list, DatabaseAction.Create, new ImportProfileCreate { Name = "Rates import" });
            var stored = new ImportProfile(ImportProfile.Populate(AdminGlobal.DBClient).Rows.Cast<System.Data.DataRow>().Single(r => r["ImportProfileName"] as string == "Rates import"));

            Assert.Throws<DuplicateDataObjectException>(() => ((IDuplicateDataObjectCheck)new ImportProfileCreate { Name = "rates import" }).IsDuplicateDataObject());
            ((IDuplicateDataObjectCheck)stored).IsDuplicateDataObject();
        }

        /// <summary>A unit made active stays active when made so again, and is inactive once made inactive.</summary>
        [Fact]
        public void ImportUnit_IsActiveAsLastSet()
        {
            ConsoleTestFixture.Start();
            ImportUnit unit = new ImportUnit(Unit.CostCenter);
            new ImportUnitCollection().Add(unit);
            unit.IsActive = true;
            unit.IsActive = true;
            Assert.True(unit.IsActive);
            unit.IsActive = false;
            Assert.False(unit.IsActive);
        }

        [Fact]
        public void TestRun_OfAProfileInsertedInTheNodesView_ShowsWhatTheToolReadFromTheActiveUnitsFile()
        {
            ConsoleTestFixture.Start();
            AdminGlobal.SynchronizationContext = AdminGlobal.SynchronizationContext ?? new System.Threading.SynchronizationContext();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            DataObjectGrid.dataObjectAction(new BindingList<DataObject>(), DatabaseAction.Create, AdminGlobal.DBClient, null, new ChargingModelCreate { Name = "Import model" });
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "CostCenterNumber\tName", "100\tSales", "200\tSupport" });

            // the view the Import Profiles node opens, in its form view
            var description = (Microsoft.ManagementConsole.FormViewDescription)new ImportProfilesNode().ViewDescriptions[0];
            using (var form = new Form())
            using (var view = (DataObjectView)Activator.CreateInstance(description.ControlType, true))
            using (var answer = new Timer { Interval = 200 })
            {
                var formView = new Microsoft.ManagementConsole.FormView { Control = view };
                ((Microsoft.ManagementConsole.IFormViewControl)view).Initialize(formView);
                form.Controls.Add(view);
                form.Show();
                // the console's thread is the one its windows run on
                AdminGlobal.SynchronizationContext = System.Threading.SynchronizationContext.Current;
                view.RefreshRecordsNoThrow();
                System.Windows.Forms.Application.DoEvents();

                // Insert: the insert form of the view's new profile is filled as a user would, one unit active with the file
                string name = "Cost centres " + Guid.NewGuid().ToString("N").Substring(0, 6);
                answer.Tick += (s, e) =>
                {
                    var insert = System.Windows.Forms.Application.OpenForms.OfType<InsertPropertyGrid>().FirstOrDefault();
                    if (insert == null)
                        return;
                    var profile = (ImportProfileCreate)insert.CreateDataObject;
                    profile.Name = name;
                    ImportUnit unit = profile.Units.Single(u => u.Unit == Unit.CostCenter);
                    unit.IsActive = true;
                    unit.GeneralDetail.FileName = file;
                    insert.DialogResult = DialogResult.OK;
                };
                answer.Start();
                view.InsertRecord(null, EventArgs.Empty);
                answer.Stop();

                // the new profile's row, as stored, is clicked
                var rows = view.Grid.GridView;
                int created = Enumerable.Range(0, rows.RowCount).Single(row => ((ImportProfile)rows.GetRow(row)).Name == name);
                rows.UnselectRow(created);
                rows.SelectRow(created);
                System.Windows.Forms.Application.DoEvents();

                // an edit of OverwriteRates in the property pane runs the profile's test
                var grid = (PropertyGrid)view.Controls.Find("propertyGrid1", true).Single();
                Assert.IsType<ImportProfile>(grid.SelectedObject);
                GridItem root = grid.SelectedGridItem;
                while (root.Parent != null)
                    root = root.Parent;
                GridItem overwriteRates = Find(root, "OverwriteRates");
                overwriteRates.PropertyDescriptor.SetValue(grid.SelectedObject, true);
                typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(grid, new object[] { new PropertyValueChangedEventArgs(overwriteRates, false) });

                TextBox dumpedData = (TextBox)view.Controls.Find("DumpedData", true).Single();
                TextBox result = (TextBox)view.Controls.Find("ProfileResult", true).Single();
                DateTime end = DateTime.Now.AddSeconds(20);
                while (result.Text.Length == 0 && DateTime.Now < end)
                {
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }

                Assert.Contains("200\tSupport", dumpedData.Text);
                Assert.Contains(file + ": 3 lines read", result.Text);
            }
            File.Delete(file);
        }
    }
}
