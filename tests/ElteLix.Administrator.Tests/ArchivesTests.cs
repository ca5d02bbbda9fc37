using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Users;
using ElteLix.Administrator.Controls;
using ElteLix.Uniprint.BaseComClient;
using Xunit;
using static ElteLix.Administrator.Tests.ConsoleTestFixture;

namespace ElteLix.Administrator.Tests
{
    /// <summary>The archive dialog and the archives it starts.</summary>
    public class ArchivesTests
    {
        private static T Field<T>(object owner, string name)
        {
            return (T)typeof(ArchiveForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>The action box (purge, text and CSV file with their names and buttons) lies inside the dialog, each control inside the box.</summary>
        [Fact]
        public void ArchiveForm_ShowsItsActionBoxAndItsFileControlsInsideTheDialog()
        {
            using (var form = new RangeArchiveForm("All records"))
            {
                form.Show();
                var box = Field<GroupBox>(form, "actionGroupBox");
                Assert.True(form.ClientRectangle.Contains(form.RectangleToClient(box.RectangleToScreen(box.ClientRectangle))));
                Assert.All(box.Controls.Cast<Control>(), c => Assert.True(box.ClientRectangle.Contains(c.Bounds), c.Text + " " + c.Bounds));
            }
        }

        /// <summary>With both file outputs checked, a valid text file name and an empty CSV file name leave OK disabled.</summary>
        [Fact]
        public void ArchiveForm_BothFilesCheckedAndNoCsvName_KeepsOkDisabled()
        {
            using (var form = new RangeArchiveForm("All records"))
            {
                form.Show();
                Field<Control>(form, "textBoxTextFilename").Text = Path.Combine(Path.GetTempPath(), "archive.txt");
                typeof(ArchiveForm).GetMethod("ValidateAll", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, System.EventArgs.Empty });
                Assert.False(Field<Button>(form, "buttonOk").Enabled);
            }
        }

        /// <summary>Alerts > Archive of all records to a chosen CSV file writes the header and a line per alert.</summary>
        [Fact]
        public void AlertsArchive_WritesEveryAlertToTheChosenCsvFile()
        {
            LogOn();
            using (var print = new PSComPClient("tests"))
                print.RaiseAlert(2, 1043, "Archived alert", "archive user", "print", "Tray 2");
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
            using (var form = new RangeArchiveForm("All records"))
            {
                Field<CheckBox>(form, "checkBoxText").Checked = false;
                Field<Control>(form, "textBoxCSVFilename").Text = file;
                var view = System.Activator.CreateInstance(typeof(AdminSnapIn).Assembly.GetType("ElteLix.Administrator.ContextViews.Alerts.AlertDataView"), true);
                view.GetType().GetMethod("Archive", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(RangeArchiveForm), typeof(Microsoft.ManagementConsole.Advanced.WaitDialog) }, null)
                    .Invoke(view, new object[] { form, new Microsoft.ManagementConsole.Advanced.WaitDialog() });
            }
            string[] lines = File.ReadAllLines(file);
            Assert.StartsWith("datePrinted,alertId,received", lines[0]);
            Assert.Equal(System.Convert.ToInt32(AdminGlobal.DBClient.ExecuteScalar("SELECT count(*) FROM Alerts")), lines.Length - 1);
            File.Delete(file);
        }

        /// <summary>Users > Archive of the user selected in the grid, with a transaction, to a chosen CSV file writes that user's fields under the user header.</summary>
        [Fact]
        public void UsersArchive_WritesTheSelectedUsersFieldsToTheChosenCsvFile()
        {
            Act(LogOn(), DatabaseAction.Create, new UserCreate { LogonId = "archived", LastName = "Archer", CardId = "C-77", Email = "archer@example.org", AccessLevel = UsersTests.NewRole("Archivists") });
            AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO Transactions (TRN_USRID, TRN_TYPID, TRN_DATE, TRN_AMOUNT, TRN_DESCRIPTION, type, user) " +
                "SELECT PRI_ID, 6, datetime('now'), 1, 'Credit', 'Credit', PRI_Username FROM Users WHERE PRI_Username = @p0", "archived");
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
            using (var form = new Form())
            using (var view = new UserDataView())
            using (var answer = new DialogAnswer(DialogResult.OK, dialog => { if (dialog is ArchiveForm) Field<Control>(dialog, "textBoxCSVFilename").Text = file; }))
            {
                form.Controls.Add(view);
                form.Show();
                view.Grid.RefreshRecords(null);
                var grid = view.Grid.GridView;
                grid.ClearSelection();
                grid.SelectRow(Enumerable.Range(0, grid.RowCount).Single(h => (string)grid.GetRowCellValue(h, "LogonId") == "archived"));
                ((ContextViewMenuItem)typeof(UserDataView).GetProperty("ArchiveAction", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view)).OnMenuItemClick(null, System.EventArgs.Empty);
                for (var wait = System.Diagnostics.Stopwatch.StartNew(); answer.Answered.Count < 2 && wait.ElapsedMilliseconds < 20000; )
                    Application.DoEvents();
            }
            string[] lines = File.ReadAllLines(file), header = lines[lines.Length - 2].Split(','), user = lines.Last().Split(',');
            Assert.Equal(header.Length, user.Length);
            Assert.Contains("\"C-77\"", user);
            Assert.Contains("\"archer@example.org\"", user);
            File.Delete(file);
        }
    }
}
