using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Alerts;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.PrinterDevices;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.ContextViews.SystemSettings;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Uniprint.BaseComClient;
using Xunit;
using static ElteLix.Administrator.Tests.ConsoleTestFixture;

namespace ElteLix.Administrator.Tests
{
    /// <summary>Data objects as the console lists them (its cached lists), then acted on through the grid's actions.</summary>
    public class ListedDataObjectsTests
    {
        [Fact]
        public void PrinterDevice_ListedFromThePrintService_IsDeletedThroughTheGridsAction()
        {
            var list = LogOn();
            using (var print = new PSComPClient("tests"))
                Assert.True(print.CreatePrinter("Laser", "Listed printer", "No driver", "LPT1:", "", ""));

            Act(list, DatabaseAction.Delete, BindingListCache.Cache.Populate<PrinterDevice>(true).Single(d => d.Name == "Listed printer"));
            Assert.DoesNotContain(PrinterDevice.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>(), r => (string)r["Name"] == "Listed printer");
        }

        [Fact]
        public void Alert_Listed_IsRefreshedThroughTheGridsAction()
        {
            var list = LogOn();
            using (var print = new PSComPClient("tests"))
                print.RaiseAlert(2, 1042, "Toner low", "refreshed alert", "print", "Tray 2");
            var alert = new Alert(Alert.Populate(AdminGlobal.DBClient, "a.username = 'refreshed alert'").Rows.Cast<DataRow>().Single());

            Act(list, DatabaseAction.Refresh, alert);
            Assert.Equal("Toner low", alert.DataRow["Message"]);
        }

        /// <summary>Saving a listed queue writes the print server its row names back.</summary>
        [Fact]
        public void Queue_ListedAndSaved_KeepsItsPrintServer()
        {
            var list = LogOn();
            Server server = BindingListCache.Cache.Populate<Server>().First();
            AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO Queue (name, description, server_id, timestamp) VALUES ('Served queue', '', @p0, randomblob(8))", server.Id);

            Queue queue = BindingListCache.Cache.Populate<Queue>(true).Single(q => q.Name == "Served queue");
            queue.Name = "Served queue 2";
            Act(list, DatabaseAction.Update, queue);
            Assert.Equal(server.Id, AdminGlobal.DBClient.ExecuteSingleColumnQuery<int>("SELECT server_id FROM Queue WHERE name = 'Served queue 2'").Single());
        }

        /// <summary>An edit of a listed print group is saved with the queues it holds (no refresh first).</summary>
        [Fact]
        public void PrintGroup_ListedAndEdited_IsSavedWithItsQueues()
        {
            var list = LogOn();
            AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO Queue (name, description) VALUES ('Grouped queue', '')");
            var created = new PrintGroupCreate();
            created.ResetValues();
            created.Name = "Listed group";
            created.RelatedQueues = new List<IListBoxItem> { BindingListCache.Cache.Populate<Queue>(true).Single(q => q.Name == "Grouped queue") };
            Act(list, DatabaseAction.Create, created);

            PrintGroup listed = BindingListCache.Cache.Populate<PrintGroup>(true).Single(g => g.Name == "Listed group");
            listed.Description = "edited";
            using (var answer = new DialogAnswer(System.Windows.Forms.DialogResult.OK))
            {
                Act(list, DatabaseAction.Update, listed);
                Assert.Empty(answer.Answered);
            }
            DataRow row = PrintGroup.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().Single(r => (string)r["Name"] == "Listed group");
            Assert.Equal(new object[] { "edited", created.RelatedQueues.Single().ListBoxId.ToString() }, new[] { row["Description"], ((string)row["Queues"]).Trim('#') });
        }

        /// <summary>The Mobile Print page lists the charging models on reload.</summary>
        [Fact]
        public void MobilePrintPage_ListsTheChargingModelsOnReload()
        {
            var list = LogOn();
            Act(list, DatabaseAction.Create, new ElteLix.Administrator.ContextViews.CostCenters.ChargingModelCreate { Name = "Mobile model" });
            using (var form = new System.Windows.Forms.Form())
            using (var page = new SysPropMobilePrint())
            {
                form.Controls.Add(page);
                form.Show();
                page.Reload();
                var models = (System.Windows.Forms.ComboBox)typeof(SysPropMobilePrint).GetField("PrintCenterChargingModel",
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page);
                Assert.Contains("Mobile model", models.Items.Cast<KeyValuePair<string, string>>().Select(m => m.Value));
            }
        }

        /// <summary>A listed queue shows its row's description and print group (read when asked: the print groups read their queues); the group's pane names its one queue.</summary>
        [Fact]
        public void Queue_Listed_ShowsItsDescriptionAndPrintGroup()
        {
            LogOn();
            AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO PrintGroup (Name, LastChange) VALUES ('Described group', randomblob(8))");
            int groupId = AdminGlobal.DBClient.ExecuteSingleColumnQuery<int>("SELECT PrintGroupID FROM PrintGroup WHERE Name = 'Described group'").Single();
            AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO Queue (name, description, print_group_id, timestamp) VALUES ('Described queue', 'front desk', @p0, randomblob(8))", groupId);
            AdminGlobal.DBClient.ExecuteNonQuery("UPDATE PrintGroup SET Queues = '#' || (SELECT id FROM Queue WHERE name = 'Described queue') || '#' WHERE PrintGroupID = @p0", groupId);

            BindingListCache.Cache.Populate<PrintGroup>(true);
            Queue queue = BindingListCache.Cache.Populate<Queue>(true).Single(q => q.Name == "Described queue");
            PrintGroup group = queue.PrintGroup;
            Assert.Equal(new[] { "front desk", "Described group", "-Described queue-" },
                         new[] { queue.QueueDescription, group.Name, TypeDescriptor.GetProperties(group)["RelatedQueues"].Converter.ConvertToString(group.RelatedQueues) });
        }
    }
}
