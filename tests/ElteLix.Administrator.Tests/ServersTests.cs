using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Servers;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class ServersTests
    {
        /// <summary>Servers enter themselves in the database when they start (the stand-in does): the console lists, edits and re-reads them.</summary>
        [Fact]
        public void Server_IsListedUpdatedAndRefreshedThroughTheGridsActions()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            DataRow row = Server.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().First();
            var listed = new Server(row);
            string description = listed.Description;
            var list = new BindingList<DataObject> { listed };

            listed.Description = "Print room server";
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Update, AdminGlobal.DBClient, null, listed);
            try
            {
                var read = new Server(row);
                read.Description = null;
                DataObjectGrid.dataObjectAction(list, DatabaseAction.Refresh, AdminGlobal.DBClient, null, read);
                Assert.Equal("Print room server", read.Description);
            }
            finally
            {
                listed.Description = description;
                DataObjectGrid.dataObjectAction(list, DatabaseAction.Update, AdminGlobal.DBClient, null, listed);
            }
        }

        /// <summary>An EDI service's test results, placed in a form, are disposed while the optional tests are shown without an error.</summary>
        [Fact]
        public void EdiServiceDetails_DisposedInAFormWhileOptionalTestsAreShown_LeaveTheForm()
        {
            var assembly = typeof(AdminSnapIn).Assembly;
            object service = System.Activator.CreateInstance(assembly.GetType("ElteLix.Administrator.ServersViewContext.EdiService"), new System.Uri("http://127.0.0.1:1/"));
            try
            {
                using (var form = new System.Windows.Forms.Form())
                {
                    var details = (System.Windows.Forms.Control)System.Activator.CreateInstance(assembly.GetType("ElteLix.Administrator.ServersViewContext.EdiServiceDetailContext"), service, null);
                    form.Controls.Add(details);
                    ServersViewContext.ServerServicesControl.ShowOptionalTests = true;

                    details.Dispose();

                    Assert.Empty(form.Controls);
                }
            }
            finally
            {
                ServersViewContext.ServerServicesControl.ShowOptionalTests = false;
            }
        }

        /// <summary>The device configuration assistant asks the server whether the administrator may create an object of a create class.</summary>
        [Fact]
        public void HasCreatePermission_ForTheSeededAdministratorOnACreateTypeItHolds_NotForAUserWithoutItsGrant()
        {
            ConsoleTestFixture.LogOn();
            Assert.True(AdminGlobal.PServer.HasCreatePermission(typeof(ContextViews.PrintGroups.PrintGroupCreate)));

            ConsoleTestFixture.ActAs("clerk", "privilege <> 'Apply'");

            Assert.False(AdminGlobal.PServer.HasCreatePermission(typeof(ContextViews.PrintGroups.PrintGroupCreate)));
        }

        /// <summary>The server picker, its selection given again (as each popup of the print server box gives it), tells of the next focus change once, from the server focused before.</summary>
        [Fact]
        public void ServerSelectionControl_SelectionGivenTwice_TellsOfTheNextFocusChangeOnce()
        {
            MigrationAssistantTests.LogOnWithWindowlessSnapIn();
            Server first = AdminGlobal.PServer, second = new Server(Server.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().First());
            AdminGlobal.adminSnapIn.ServerList.Add(second);
            try
            {
                using (var control = new ContextViews.UITypeEditors.ServerSelectionControl())
                {
                    control.SetServerList(new[] { first, second });
                    var told = new System.Collections.Generic.List<object[]>();
                    control.SelectedValueChanged += (sender, e) => told.Add(new[] { e.OldValue, e.NewValue });
                    control.SelectedItem = first;
                    control.SelectedItem = first;

                    control.SelectedServer = second;

                    Assert.Equal(new[] { new object[] { first, second } }, told);
                }
            }
            finally
            {
                AdminGlobal.adminSnapIn = null;
            }
        }
    }
}
