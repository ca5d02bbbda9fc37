using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.PrinterDevices;
using ElteLix.Administrator.ContextViews.SystemSettings;
using ElteLix.Uniprint.BaseComClient;
using Xunit;
using static ElteLix.Administrator.Tests.ConsoleTestFixture;

namespace ElteLix.Administrator.Tests
{
    /// <summary>
    /// Data objects of the console through the grid's actions, as their views run them.
    /// </summary>
    public class RecordViewsTests
    {
        /// <summary>A new regular expression takes the place its order asks for, the ones from there on moving down.</summary>
        [Fact]
        public void RegularExpression_IsInsertedAtItsPlaceUpdatedAndDeletedThroughTheGridsActions()
        {
            var list = LogOn();
            Act(list, DatabaseAction.Create, new RegularExpression { OrderBy = 1, Match = "re first", PreMatch = "", PostMatch = "" });
            Act(list, DatabaseAction.Create, new RegularExpression { OrderBy = 1, Match = "re second", PreMatch = "", PostMatch = "" });
            System.Func<RegularExpression[]> listed = () => RegularExpression.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>()
                .Select(r => new RegularExpression(r)).Where(e => e.Match.StartsWith("re ")).OrderBy(e => e.OrderBy).ToArray();
            Assert.Equal(new[] { "re second", "re first" }, listed().Select(e => e.Match));

            RegularExpression read = listed()[1];
            read.Match = "re third";
            Act(list, DatabaseAction.Update, read);
            Assert.Equal(new[] { "re second", "re third" }, listed().Select(e => e.Match));

            foreach (RegularExpression expression in listed())
                Act(list, DatabaseAction.Delete, expression);
            Assert.Empty(listed());
        }

        /// <summary>The printers of the print service are listed with their description, driver and kind.</summary>
        [Fact]
        public void PrinterDevice_OfThePrintService_IsListedWithItsDescriptionDriverAndKind()
        {
            LogOn();
            using (var print = new PSComPClient("tests"))
                Assert.True(print.CreatePrinter("Laser", "Hall printer", "Hall driver", "LPT1:", "", "second floor"));
            // the console lists one driver a driver file
            AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO Drivers (Name, DriverPath) VALUES ('Hall driver', @p0)", @"\\print01\hall.dll");

            DataRow row = PrinterDevice.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().Single(r => (string)r["Name"] == "Hall printer");
            try
            {
                var device = new PrinterDevice(row);
                Assert.Equal(new[] { "second floor", "Hall driver", "Laser" }, new[] { device.Description, device.Driver.Name, device.DeviceType });
            }
            finally
            {
                // the other tests' views (the device assistant's among them) list the printers the service holds
                AdminGlobal.DBClient.Execute("[dbo].[PrinterDeviceDelete]", new PSComDBParameter("@Id", row["Id"]));
                AdminGlobal.DBClient.ExecuteNonQuery("DELETE FROM Drivers WHERE Name = 'Hall driver'");
            }
        }

        /// <summary>An alert the print service raises is listed by the alerts view's filter with its server, message, user and item.</summary>
        [Fact]
        public void Alert_RaisedByThePrintService_IsListedByItsFilterWithItsServerAndMessage()
        {
            LogOn();
            using (var print = new PSComPClient("tests"))
                print.RaiseAlert(2, 1042, "Out of paper", "alerted user", "print", "Tray 1");

            var alert = new ElteLix.Administrator.ContextViews.Alerts.Alert(ElteLix.Administrator.ContextViews.Alerts.Alert.Populate(AdminGlobal.DBClient, "a.username = 'alerted user'").Rows.Cast<DataRow>().Single());
            Assert.Equal(new object[] { "Out of paper", "alerted user", "Tray 1", 1042, System.Environment.MachineName },
                         new object[] { alert.Message, alert.User, alert.Item, alert.ErrorCode, alert.Server.Name });
            Assert.Empty(ElteLix.Administrator.ContextViews.Alerts.Alert.Populate(AdminGlobal.DBClient, "a.username = 'someone else'").Rows);

        }

        /// <summary>The user groups a new computer group admits reach the server in a temporary list, which its procedure applies to the group; the group read back admits them.</summary>
        [Fact]
        public void ComputerGroup_IsCreatedWithTheUserGroupsItAdmits()
        {
            var list = LogOn();
            var admitted = new[] { "Admitted A", "Admitted B" }.Select(name =>
            {
                var group = new ElteLix.Administrator.ContextViews.Groups.Group { Name = name };
                Act(list, DatabaseAction.Create, group);
                return group;
            }).ToList();

            var created = new ElteLix.Administrator.ContextViews.ComputerGroups.ComputerGroupCreate(new DataObject[0])
            {
                Name = "Admitting PCs",
                UserGroupPermissions = admitted.Cast<ElteLix.Administrator.ContextViews.UITypeEditors.IListBoxItem>().ToList()
            };
            Act(list, DatabaseAction.Create, created);
            var read = new ElteLix.Administrator.ContextViews.ComputerGroups.ComputerGroup(ElteLix.Administrator.ContextViews.ComputerGroups.ComputerGroup
                .Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().Single(r => (string)r["COMPUTERGROUP"] == "Admitting PCs"));
            Assert.Equal(admitted.Select(g => g.Id).OrderBy(id => id), read.UserGroupPermissions.Select(g => g.Id).OrderBy(id => id));
        }

        /// <summary>The prompts view lists the server's prompts grouped by their class, then by their text, as its query asks.</summary>
        [Fact]
        public void Prompts_AreListedInTheOrderOfTheirClassThenTheirText()
        {
            LogOn();
            AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO Prompts (Name, Class, Prompt) VALUES ('Listed 1', 'sort b', 'a'), ('Listed 2', 'sort a', 'z'), ('Listed 3', 'sort a', 'm')");

            var prompts = ElteLix.Administrator.ContextViews.Prompts.Prompt.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>()
                .Select(r => new ElteLix.Administrator.ContextViews.Prompts.Prompt(r)).Where(p => p.Name.StartsWith("Listed ")).ToList();
            Assert.Equal(new[] { "Listed 3", "Listed 2", "Listed 1" }, prompts.Select(p => p.Name));
            Assert.Equal(new[] { "m", "z", "a" }, prompts.Select(p => p.PromptText));
        }

        private static DataTable Jobs(string kind, string where)
        {
            var type = typeof(ElteLix.Administrator.ContextViews.PrintJobs.PrintJob).Assembly.GetType("ElteLix.Administrator.ContextViews.PrintJobs." + kind);
            return (DataTable)type.GetMethod("Populate", new[] { typeof(PSComDBClient), typeof(string) }).Invoke(null, new object[] { AdminGlobal.DBClient, where });
        }

        /// <summary>A queued job shows its name, spool time, page count and protection; printed, also the printer it printed on.</summary>
        [Fact]
        public void PrintJobs_ShowTheirNameSpoolTimePagesAndProtection_AndAPrintedOneItsDevice()
        {
            LogOn();
            var job = ElteLix.Uniprint.BaseComClient.Tests.ServerTestFixture.Server.Print.AddJob("Columns queue", "carol", "Report.pdf", "P7", "Group1", 3);
            var queued = new ElteLix.Administrator.ContextViews.PrintJobs.PrintJob(Jobs("QueuedPrintJob", "Queue = 'Columns queue'").Rows.Cast<DataRow>().Single());
            Assert.Equal(new object[] { "Report.pdf", 3, true }, new object[] { queued.JobName, queued.PageCount, queued.IsProtected });
            Assert.Equal(job.Submitted, queued.SpoolTime, System.TimeSpan.FromSeconds(1));

            using (var print = new PSComPClient("tests"))
                print.PrintJobCommit(System.Convert.ToUInt32(((DataTable)print.PrintJobBegin("Columns queue", job.Id, "", "station", "carol", "", 0, null)).Rows[0]["sequence_token"]));
            var type = typeof(ElteLix.Administrator.ContextViews.PrintJobs.PrintJob).Assembly.GetType("ElteLix.Administrator.ContextViews.PrintJobs.PrintedPrintJob");
            var printed = (ElteLix.Administrator.ContextViews.PrintJobs.PrintJob)System.Activator.CreateInstance(type, Jobs("PrintedPrintJob", "Queue = 'Columns queue'").Rows.Cast<DataRow>().Single());
            Assert.Equal(new object[] { "Report.pdf", 3, "P7" }, new object[] { printed.JobName, printed.PageCount, type.GetProperty("DevicePrintedOn").GetValue(printed) });
        }

        /// <summary>The print service's jobs are listed as queued until printed, then as printed; a queued job's delete removes it from the service.</summary>
        [Fact]
        public void PrintJobs_AreListedAsQueuedOrPrinted_AndAQueuedOneIsDeletedFromThePrintService()
        {
            var list = LogOn();
            var server = ElteLix.Uniprint.BaseComClient.Tests.ServerTestFixture.Server;
            var queued = server.Print.AddJob("Jobs queue", "bob", "Queued", "P1", "Group1", 2);
            var printed = server.Print.AddJob("Jobs queue", "bob", "Printed", "P1", "Group1", 5);
            using (var print = new PSComPClient("tests"))
                print.PrintJobCommit(System.Convert.ToUInt32(((DataTable)print.PrintJobBegin("Jobs queue", printed.Id, "", "station", "bob", "", 0, null)).Rows[0]["sequence_token"]));

            DataRow row = Jobs("QueuedPrintJob", "Queue = 'Jobs queue'").Rows.Cast<DataRow>().Single();
            Assert.Equal(new[] { (int)printed.Id }, Jobs("PrintedPrintJob", "Queue = 'Jobs queue'").Rows.Cast<DataRow>().Select(r => System.Convert.ToInt32(r["Id"])));

            var job = new ElteLix.Administrator.ContextViews.PrintJobs.PrintJob(row);
            Assert.Equal((int)queued.Id, job.Id);
            list.Add(job);
            Act(list, DatabaseAction.Delete, job);
            Assert.Empty(Jobs("QueuedPrintJob", "Queue = 'Jobs queue'").Rows);
            using (var print = new PSComPClient("tests"))
                Assert.DoesNotContain(((DataTable)print.ListJobsQueue("Jobs queue")).Rows.Cast<DataRow>(), r => System.Convert.ToString(r["job_id"]) == queued.Id.ToString());
        }

        /// <summary>After the queued-jobs view reads its jobs again, its pane shows the grid's focused job, not the one printed meanwhile.</summary>
        [Fact]
        public void QueuedJobs_AfterRefreshDropsAPrintedJob_ThePaneShowsTheFocusedJob()
        {
            LogOn();
            var first = ElteLix.Uniprint.BaseComClient.Tests.ServerTestFixture.Server.Print.AddJob("Pane queue", "dave", "First", "P1", "Group1", 1);
            ElteLix.Uniprint.BaseComClient.Tests.ServerTestFixture.Server.Print.AddJob("Pane queue", "dave", "Second", "P1", "Group1", 1);
            using (var form = new System.Windows.Forms.Form())
            using (var view = (DataObjectView)System.Activator.CreateInstance(typeof(DataObjectView).Assembly.GetType("ElteLix.Administrator.ContextViews.PrintJobs.QueuedPrintJobDataView"), true))
            {
                ((Microsoft.ManagementConsole.IFormViewControl)view).Initialize(new Microsoft.ManagementConsole.FormView { Control = view });
                form.Controls.Add(view);
                form.Show();
                view.RefreshRecords(null);
                var grid = view.Grid.GridView;
                var pane = (System.Windows.Forms.PropertyGrid)view.Controls.Find("propertyGrid1", true).Single();
                grid.ClearSelection();
                grid.SelectRow(Enumerable.Range(0, grid.RowCount).Single(h => ((ElteLix.Administrator.ContextViews.PrintJobs.PrintJob)grid.GetRow(h)).Id == (int)first.Id));
                Assert.Equal("First", ((ElteLix.Administrator.ContextViews.PrintJobs.PrintJob)pane.SelectedObject).JobName);

                using (var print = new PSComPClient("tests"))
                    print.PrintJobCommit(System.Convert.ToUInt32(((DataTable)print.PrintJobBegin("Pane queue", first.Id, "", "station", "dave", "", 0, null)).Rows[0]["sequence_token"]));
                view.RefreshRecords(null);
                Assert.Same(grid.GetRow(grid.FocusedRowHandle), pane.SelectedObject);
            }
        }
    }
}
