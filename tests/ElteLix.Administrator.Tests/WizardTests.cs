using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ElteLix.Administrator.ConfigurationAssistant;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Banks;
using ElteLix.Administrator.ContextViews.JobCostMethods;
using ElteLix.Administrator.Controls.Wizard;
using ElteLix.Administrator.Wizards.DeviceConfigurationAssistant;
using ElteLix.Administrator.Wizards.UserBatchLoad;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    /// <summary>The console's two wizards, walked page by page through their own Next and Finish (they make windows: run under xvfb).</summary>
    public class WizardTests
    {
        private class InTurnContext : System.Threading.SynchronizationContext
        {
            public override void Post(System.Threading.SendOrPostCallback d, object state) { d(state); }
        }

        private static void Logon()
        {
            ConsoleTestFixture.Start();
            AdminGlobal.SynchronizationContext = AdminGlobal.SynchronizationContext ?? new System.Threading.SynchronizationContext();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
        }

        private static WizardWorkFlowForm Open(string typeName)
        {
            var wizard = (WizardWorkFlowForm)Activator.CreateInstance(typeof(WizardPage).Assembly.GetType(typeName), true);
            wizard.Show();
            return wizard;
        }

        private static void Next(WizardWorkFlowForm wizard)
        {
            typeof(WizardWorkFlowForm).GetMethod("Next", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(wizard, null);
        }

        private static void Finish(WizardWorkFlowForm wizard)
        {
            wizard.GetType().GetMethod("okButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(wizard, new object[] { null, EventArgs.Empty });
        }

        /// <summary>Checks the button as a click does: its bound value is written when it loses the focus to Next.</summary>
        private static void Check(WizardWorkFlowForm wizard, string name)
        {
            var button = Find<RadioButton>(wizard, name);
            button.Checked = true;
            foreach (Binding binding in button.DataBindings)
                binding.WriteValue();
        }

        private static T Find<T>(WizardWorkFlowForm wizard, string name) where T : Control
        {
            return (T)wizard.ActivePage.Controls.Find(name, true).Single();
        }

        private static WizardWorkFlowForm OpenAssistant(string deviceName, string networkAddress)
        {
            Logon();
            var list = new System.ComponentModel.BindingList<ContextViews.DataObject>();
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, new JobCostMethodCreate { Name = "Assistant costs " + deviceName });
            BindingListCache.Cache.Populate<JobCostMethod>(true);
            var wizard = Open("ElteLix.Administrator.Wizards.DeviceConfigurationAssistant.DeviceConfigurationAssistant");
            Find<TextBox>(wizard, "textBoxDeviceName").Text = deviceName;
            Find<TextBox>(wizard, "textBoxNetworkAddress").Text = networkAddress;
            Next(wizard);
            return wizard;
        }

        private static void GoToNewPrintGroupName(WizardWorkFlowForm wizard)
        {
            Next(wizard);
            Find<RadioButton>(wizard, "newPrintGroup").Checked = true;
            Next(wizard);
            Next(wizard);
            Next(wizard);
        }

        /// <summary>Walks the assistant from the device (through the new print group and its queue, or the direct print
        /// page) to a valid new release station, its last page.</summary>
        private static WizardWorkFlowForm WalkToTheNewReleaseStation(string deviceName = "Assistant device", bool directPrint = false)
        {
            Logon();
            AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO Drivers (Name, SupportsDirectPrint, SupportsVistaDriver, ModelName, Server) SELECT @p0, 1, 1, @p0, @p1 WHERE NOT EXISTS (SELECT 1 FROM Drivers WHERE Name = @p0)", "Assistant driver", AdminGlobal.ServerName);
            var bank = (Bank)Activator.CreateInstance(new Bank().CreateDataObjectType);
            bank.Name = "Assistant bank " + deviceName;
            // The bank identifies users by a login plug-in the server lists; the assistant reads the bank back from the server.
            bank.SourceOfIdentification = BindingListCache.Cache.Populate<LoginDllDataObject>(false).First(dll => dll.HasId);
            DataObjectGrid.dataObjectAction(new System.ComponentModel.BindingList<ContextViews.DataObject>(), DatabaseAction.Create, AdminGlobal.DBClient, null, bank);
            BindingListCache.Cache.Populate<Bank>(true);

            WizardWorkFlowForm wizard = OpenAssistant(deviceName, "10.1.2.3");
            var data = (DataObjectDCA)wizard.WizardDataObject;
            if (directPrint)
            {
                Check(wizard, "directPrint");
                Next(wizard);
                Next(wizard);
                Assert.IsType<DirectPrint>(wizard.ActivePage);
                // What the page's server and driver lists write; the queue name typed.
                data.ServerName = AdminGlobal.ServerName;
                data.DriverName = "Assistant driver";
                Find<TextBox>(wizard, "textBoxQueueName").Text = "Direct queue";
            }
            else
            {
                GoToNewPrintGroupName(wizard);
                Assert.IsType<PrintGroupOptionNew>(wizard.ActivePage);
                Find<TextBox>(wizard, "textBoxPrintGroupName").Text = "Assistant group";
                Next(wizard);
                Assert.IsType<QueueDetails>(wizard.ActivePage);
                data.SelectedQueues.Add(new QueueObject { Name = deviceName + " queue", Server = BindingListCache.Cache.Populate<ContextViews.Servers.Server>(false).First(s => s.Name == AdminGlobal.ServerName), Driver = BindingListCache.Cache.Populate<ContextViews.PrinterDrivers.PrinterDriver>(true).First() });
            }
            Next(wizard);
            Assert.IsType<ReleaseStationOption>(wizard.ActivePage);
            Next(wizard);
            Assert.IsType<ReleaseStationDetails>(wizard.ActivePage);
            // What the page's server and station type lists and name box write (under Mono the page's bound combo boxes fail when drawn).
            data.StationServerName = AdminGlobal.ServerName;
            data.StationTypeName = "Payment";
            data.ReleaseStationName = deviceName + " station";
            Next(wizard);
            Assert.IsType<ReleaseStationDetails>(wizard.ActivePage);

            Assert.True(wizard.ActivePage.IsValid(data));
            Assert.Null(wizard.Controller.NextWizardPageType(typeof(ReleaseStationDetails)));
            return wizard;
        }

        [Fact]
        public void DeviceConfigurationAssistant_IsWalkedToFinish_WhichMakesTheQueueGroupStationAndDevice()
        {
            WizardWorkFlowForm wizard = WalkToTheNewReleaseStation();
            // The station list read before Finish, as the Release Stations view or an earlier run reads it.
            BindingListCache.Cache.Populate<ContextViews.EvritroStations.PCEvritroStation>(true);
            BindingListCache.Cache.Populate<ContextViews.EvritroStations.EDIEvritroStation>(true);
            FinishInTheSnapIn(wizard);

            Assert.Equal(DialogResult.OK, wizard.DialogResult);
            var db = AdminGlobal.DBClient;
            object device = db.ExecuteScalar("SELECT Id FROM ControlledDevice WHERE Name = @p0 AND NetworkAddress = @p1", "Assistant device", "10.1.2.3");
            object group = db.ExecuteScalar("SELECT PrintGroupID FROM PrintGroup WHERE Name = @p0", "Assistant group");
            object station = db.ExecuteScalar("SELECT r.Id FROM ReleaseStation r JOIN EvritroStation s ON s.Id = r.StationId JOIN StationTerminalType t ON t.StationId = s.Id WHERE s.Name = @p0 AND t.StationIdentifier = @p1", "Assistant device station", "Payment");
            Assert.Equal(1, Convert.ToInt32(db.ExecuteScalar("SELECT count(*) FROM Queue WHERE name = @p0", "Assistant device queue")));
            Assert.Equal(1, Convert.ToInt32(db.ExecuteScalar("SELECT count(*) FROM Group_to_station WHERE Station_id = @p0 AND Group_id = @p1", device, group)));
            Assert.Equal(1, Convert.ToInt32(db.ExecuteScalar("SELECT count(*) FROM Term_to_station WHERE Station_id = @p0 AND Term_id = @p1", device, station)));
            Assert.Equal("1 1 9100", Convert.ToString(db.ExecuteScalar("SELECT Active || ' ' || Weight || ' ' || TCPPort FROM ControlledDevice WHERE Id = @p0", device)));
            // The new station keeps the server picked on its page: stored, and listed as its print server.
            Assert.Equal(BindingListCache.Cache.Populate<ContextViews.Servers.Server>(false).First(s => s.Name == AdminGlobal.ServerName).Id, Convert.ToInt32(db.ExecuteScalar("SELECT s.PrintServerId FROM ReleaseStation r JOIN EvritroStation s ON s.Id = r.StationId WHERE r.Id = @p0", station)));
            var listed = BindingListCache.Cache.Populate<ContextViews.EvritroStations.ReleaseStation>(false).Single(r => r.Id == Convert.ToInt32(station));
            Assert.Equal("Assistant device station", listed.Name);
            Assert.Equal(AdminGlobal.ServerName, listed.PrintServer.Name);
        }

        [Fact]
        public void DeviceConfigurationAssistant_DirectPrint_StoresTheQueueTypedOnItsPageWithTheDriverPicked()
        {
            FinishInTheSnapIn(WalkToTheNewReleaseStation("Direct device", true));

            object server = AdminGlobal.DBClient.ExecuteScalar("SELECT Id FROM Server WHERE Name = @p0", AdminGlobal.ServerName);
            Assert.Equal(1, Convert.ToInt32(AdminGlobal.DBClient.ExecuteScalar("SELECT count(*) FROM Queue WHERE name = @p0 AND server_id = @p1", "Direct queue", server)));
            Assert.Equal("Assistant driver", BindingListCache.Cache.Populate<ContextViews.Queues.Queue>(true).Single(q => q.Name == "Direct queue").Driver.Name);
        }

        [Fact]
        public void DeviceConfigurationAssistant_FinishWithNoStationName_ShowsTheErrorOnThePage()
        {
            WizardWorkFlowForm wizard = WalkToTheNewReleaseStation("Nameless device");
            ((DataObjectDCA)wizard.WizardDataObject).ReleaseStationName = string.Empty;
            wizard.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "Finish").PerformClick();

            WizardPage page = wizard.ActivePage;
            Assert.IsType<ReleaseStationDetails>(page);
            Assert.NotEmpty(page.ErrorText);
            Assert.Contains(page.Controls.Cast<Control>(), c => c.Visible && c.Text == page.ErrorText && page.ClientRectangle.Contains(c.Bounds));
        }

        /// <summary>Finish in the snap-in without its window, which has read no licence (a new device asks it), and on its
        /// UI thread, on which what Finish posts (a queue's list refresh) runs in turn.</summary>
        private static void FinishInTheSnapIn(WizardWorkFlowForm wizard)
        {
            AdminGlobal.adminSnapIn = (AdminSnapIn)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(AdminSnapIn));
            System.Threading.SynchronizationContext before = AdminGlobal.SynchronizationContext;
            AdminGlobal.SynchronizationContext = new InTurnContext();
            try
            {
                Finish(wizard);
            }
            finally
            {
                AdminGlobal.SynchronizationContext = before;
                AdminGlobal.adminSnapIn = null;
            }
        }

        [Fact]
        public void DeviceConfigurationAssistant_RefusesABadNetworkAddressAndAPrintGroupNameInUse()
        {
            WizardWorkFlowForm wizard = OpenAssistant("Refused device", "bad address!");
            Assert.IsType<DeviceDetails>(wizard.ActivePage);
            Find<TextBox>(wizard, "textBoxNetworkAddress").Text = "10.1.2.4";
            Next(wizard);
            GoToNewPrintGroupName(wizard);
            AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO PrintGroup (Name, Description, PurgeTime, JobCostMethodId, LastChange) VALUES (@p0, @p1, 0, 1, @p2)", "Group in use", "", new byte[8]);
            BindingListCache.Cache.Populate<ContextViews.PrintGroups.PrintGroup>(true);
            Find<TextBox>(wizard, "textBoxPrintGroupName").Text = "Group in use";
            Next(wizard);
            Assert.IsType<PrintGroupOptionNew>(wizard.ActivePage);
        }

        [Fact]
        public void DeviceConfigurationAssistant_RefusesAQueueNameInUseOnItsServer()
        {
            WizardWorkFlowForm wizard = OpenAssistant("Queue name device", "10.1.2.5");
            GoToNewPrintGroupName(wizard);
            Find<TextBox>(wizard, "textBoxPrintGroupName").Text = "Queue name group";
            Next(wizard);
            Assert.IsType<QueueDetails>(wizard.ActivePage);
            var db = AdminGlobal.DBClient;
            db.ExecuteNonQuery("INSERT INTO Drivers (Name, SupportsDirectPrint, SupportsVistaDriver, ModelName, Server) SELECT @p0, 1, 1, @p0, @p1 WHERE NOT EXISTS (SELECT 1 FROM Drivers WHERE Name = @p0)", "Assistant driver", AdminGlobal.ServerName);
            db.ExecuteNonQuery("INSERT INTO Queue (name, server_id) SELECT @p0, Id FROM Server WHERE Name = @p1", "Queue in use", AdminGlobal.ServerName);
            BindingListCache.Cache.Populate<ContextViews.Queues.Queue>(true);
            ((DataObjectDCA)wizard.WizardDataObject).SelectedQueues.Add(new QueueObject { Name = "Queue in use", Server = BindingListCache.Cache.Populate<ContextViews.Servers.Server>(false).First(s => s.Name == AdminGlobal.ServerName), Driver = BindingListCache.Cache.Populate<ContextViews.PrinterDrivers.PrinterDriver>(true).First() });
            Next(wizard);
            Assert.IsType<QueueDetails>(wizard.ActivePage);
        }

        [Fact]
        public void DeviceConfigurationAssistant_QueuePageRemove_TakesOutTheSelectedQueueOnly()
        {
            WizardWorkFlowForm wizard = OpenAssistant("Remove device", "10.1.2.6");
            GoToNewPrintGroupName(wizard);
            Find<TextBox>(wizard, "textBoxPrintGroupName").Text = "Remove group";
            Next(wizard);
            Assert.IsType<QueueDetails>(wizard.ActivePage);
            var queues = ((DataObjectDCA)wizard.WizardDataObject).SelectedQueues;
            foreach (string name in new[] { "First", "Second", "Third" })
                queues.Add(new QueueObject { Name = name });
            var grid = (DevExpress.XtraGrid.Views.Grid.GridView)typeof(QueueDetails).GetField("gridView1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wizard.ActivePage);
            grid.ClearSelection();
            grid.SelectRow(1);

            Find<Button>(wizard, "removeQueueButton").PerformClick();
            Assert.Equal(new[] { "First", "Third" }, queues.Select(q => q.Name));
        }

        /// <summary>A print group option ticked puts back the pages the assistant opened with, its print environment and release station pages among them.</summary>
        [Fact]
        public void DeviceConfigurationAssistant_PrintGroupOptionTicked_KeepsThePrintEnvironmentAndReleaseStationPages()
        {
            var wizard = (ConfigurationAssistantWiz)OpenAssistant("Option device", "10.1.2.7");
            Next(wizard);
            Assert.IsType<PrintGroupOption>(wizard.ActivePage);
            Find<RadioButton>(wizard, "newPrintGroup").Checked = true;

            var listed = (System.Collections.Generic.List<WizardPage>)typeof(WizardWorkFlowForm).GetField("pages", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wizard);
            Assert.Equal(new WizardPage[] { wizard.introPage, wizard.printEnvironmentTypePage }.Concat(wizard.printGroupsPages).Concat(wizard.queuesPages).Concat(wizard.releaseStationsPages).Concat(new[] { wizard.finalPage }), listed);
        }

        /// <summary>The batch load's password page on its own, shown and bound to the answers given.</summary>
        private static UserPassword ShowPasswordPage(Form form, UserBatchLoadDataObject data)
        {
            var page = new UserPassword();
            form.Controls.Add(page);
            form.Show();
            page.DataBinding(data);
            return page;
        }

        [Fact]
        public void UserBatchLoad_PasswordPage_TheUserIdChosenIsTheOptionTaken()
        {
            Logon();
            var data = new UserBatchLoadDataObject();
            using (var form = new Form())
            {
                UserPassword page = ShowPasswordPage(form, data);
                var button = (RadioButton)page.Controls.Find("passwordIsId", true).Single();
                button.Checked = true;
                foreach (Binding binding in button.DataBindings)
                    binding.WriteValue();

                Assert.Equal(PasswordOption.User_ID, data.Password);
            }
        }

        [Fact]
        public void UserBatchLoad_PasswordPage_SetPasswordOpensTheBoxForThePassword()
        {
            Logon();
            var data = new UserBatchLoadDataObject();
            using (var form = new Form())
            {
                UserPassword page = ShowPasswordPage(form, data);
                ((RadioButton)page.Controls.Find("setPassword", true).Single()).Checked = true;

                var password = (TextBox)page.Controls.Find("password", true).Single();
                Assert.True(password.Visible);
                Assert.False(password.ReadOnly);
            }
        }

        [Fact]
        public void UserBatchLoad_WalkedFromAnAsciiFile_FinishesWithTheOptionsOfThePagesTaken()
        {
            string file = System.IO.Path.GetTempFileName();
            Logon();
            WizardWorkFlowForm wizard = Open("ElteLix.Administrator.Wizards.UserBatchLoad.UserBatchLoadWizard");
            Assert.IsType<OperationPage>(wizard.ActivePage);
            Next(wizard);
            Assert.IsType<UserList>(wizard.ActivePage);
            Check(wizard, "asciiTextFile");
            Next(wizard);
            Assert.IsType<AliasGeneration>(wizard.ActivePage);
            Next(wizard);
            Assert.IsType<UserListAsciiTextFile>(wizard.ActivePage);
            Next(wizard);
            Assert.IsType<UserListAsciiTextFile>(wizard.ActivePage);
            Find<TextBox>(wizard, "fileName").Text = file;
            Next(wizard);
            Assert.IsType<BillingOption>(wizard.ActivePage);
            Check(wizard, "advance");
            Next(wizard);
            Assert.IsType<UserBalance>(wizard.ActivePage);
            Next(wizard);
            Assert.IsType<UserGroupCreate>(wizard.ActivePage);
            Next(wizard);
            Assert.IsType<ArchiveLogFile>(wizard.ActivePage);
            Next(wizard);
            Assert.IsType<Wizards.UserBatchLoad.Logging>(wizard.ActivePage);

            Finish(wizard);

            Assert.Equal(DialogResult.OK, wizard.DialogResult);
            Assert.StartsWith("-o1 -aliasflag 1 -billing 1 -user admin -password", CommandLineInterface.ExCommandLine);
        }
    }
}
