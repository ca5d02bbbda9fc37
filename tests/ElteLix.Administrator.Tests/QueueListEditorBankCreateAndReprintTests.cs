using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Banks;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Uniprint.BaseComClient.Tests;
using Xunit;
using static ElteLix.Administrator.Tests.ConsoleTestFixture;

namespace ElteLix.Administrator.Tests
{
    /// <summary>The print group's queue editor, the bank's creation policies, reprint.</summary>
    public class QueueListEditorBankCreateAndReprintTests
    {
        [Fact]
        public void QueueListEditor_TicksTheServersOfTheGroupsQueues_AndATickedServerAddsItsQueueOnce()
        {
            LogOn();
            AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO Server (Name, Status, Timestamp) VALUES (@p0, 2, randomblob(8)), (@p1, 2, randomblob(8))", "QleA", "QleB");
            AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO Queue (name, description, server_id, timestamp) SELECT 'Qle' || Name, '', Id, randomblob(8) FROM Server WHERE Name IN (@p0, @p1)", "QleA", "QleB");
            BindingListCache.Cache.Populate<Server>(true);
            Queue queueA = BindingListCache.Cache.Populate<Queue>(true).Single(q => q.Name == "QleQleA");
            var original = new List<IListBoxItem> { queueA };
            var editor = new PrintGroup.QueueListEditor();
            var control = new SimpleListControl();

            // the console's property grid serves the list of servers to the editor
            editor.SetupEntryControl(control, null, new ContextViews.PropertyGrid().Site, original);
            Assert.True(control.Items.Single(i => ((Server)i.Value).Name == "QleA").Checked);
            SimpleListViewItem serverB = control.Items.Single(i => ((Server)i.Value).Name == "QleB");
            Assert.False(serverB.Checked);

            serverB.Checked = true;
            var value = (List<IListBoxItem>)editor.Value(control, original);
            Assert.Equal(new[] { "QleQleA", "QleQleB" }, value.Cast<Queue>().Select(q => q.Name).OrderBy(n => n));
        }

        [Fact]
        public void BankCreate_HidesItsSourcesWhileNew_AndShowsThemOnceStored()
        {
            LogOn();
            var bank = new BankCreate();
            PropertyDescriptorCollection properties = ((ICustomTypeDescriptor)bank).GetProperties(new System.Attribute[0]);
            Assert.Null(properties.Find("SourceOfIdentification", false));
            Assert.Null(properties.Find("SourceOfPayment", false));
            Assert.NotNull(properties.Find("Name", false));

            bank.Id = 42;
            Assert.NotNull(((ICustomTypeDescriptor)bank).GetProperties(new System.Attribute[0]).Find("SourceOfIdentification", false));
        }

        [Fact]
        public void Reprint_ChargesTheUserOnlyWhenChargeUserIsTicked()
        {
            ConsoleTestFixture.Start();
            PSComServer.PrintService print = ServerTestFixture.Server.Print;
            var job = print.AddJob("ReprintQ", "reprinter", "Slides", "P1", "Group1", 2);
            double before = print.GetUser("reprinter").Balance;
            var client = new PSComPClient("tests");

            client.ReprintJob(null, job.Id, "admin", false, "direct");
            Assert.Equal(before, print.GetUser("reprinter").Balance);

            client.ReprintJob(null, job.Id, "admin", true, "direct");
            Assert.Equal(before - print.Cost(job), print.GetUser("reprinter").Balance, 6);
        }
    }
}
