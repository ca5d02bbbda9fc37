using System.ComponentModel;
using ElteLix.Administrator.ContextViews;
using Xunit;
using ElteLix.Uniprint.BaseComClient.Tests;

namespace ElteLix.Administrator.Tests
{
    /// <summary>
    /// The server stand-in of the client tests (ServerTestFixture, shared with them), and what the snap-in's start
    /// makes: the synchronization context, the connection manager, the system properties and the server.
    /// </summary>
    public static class ConsoleTestFixture
    {
        public static void Start()
        {
            ServerTestFixture.PointRegistryAt(ServerTestFixture.Server.Port);
            AdminGlobal.SynchronizationContext = AdminGlobal.SynchronizationContext ?? new System.Threading.SynchronizationContext();
            if (AdminGlobal.dbConnectionManager == null)
            {
                AdminGlobal.dbConnectionManager = new ElteLix.Administrator.ConnectionPool.DBConnectionManager(string.Empty);
                var server = new ElteLix.Administrator.ContextViews.Servers.Server(AdminGlobal.ServerName);
                ElteLix.Administrator.ContextViews.SystemSettings.SystemSettings.SetSystemProperties(server, null);
                AdminGlobal.PServer = server;
                // the print server's paper sizes, which no console view creates and the console reads once
                using (var dbClient = ElteLix.Administrator.DB.GetClient())
                    dbClient.ExecuteNonQuery("INSERT OR IGNORE INTO JobAttribute (JobAttributeId, DisplayName, JobAttributeFlags, PerJob) VALUES (901, 'Editor A4', 2, 0), (902, 'Editor A3', 2, 0)");
            }
        }

        /// <summary>Starts as above and logs the seeded administrator on; the list is the one a view's grid acts on.</summary>
        public static BindingList<DataObject> LogOn()
        {
            Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            return new BindingList<DataObject>();
        }

        /// <summary>
        /// Makes another user the current principal: the seeded roles, and of the seeded privileges those the filter
        /// (a DataView row filter) keeps.
        /// </summary>
        public static void ActAs(string user, string privilegeFilter)
        {
            System.Data.DataTable roles = AdminGlobal.DBClient.GetRoles(), privileges = AdminGlobal.DBClient.GetPrivileges();
            var principal = new Security.Principal(new Security.Identity(user, true, false)) {
                GetRoles = () => roles,
                GetPrivileges = () => new System.Data.DataView(privileges, privilegeFilter, null, System.Data.DataViewRowState.CurrentRows).ToTable()
            };
            principal.ChangeIdentity(principal.Identity);
            System.Threading.Thread.CurrentPrincipal = principal;
        }

        /// <summary>Runs a grid action on the item, as a data view runs it.</summary>
        public static void Act(BindingList<DataObject> list, DatabaseAction action, DataObject item)
        {
            DataObjectGrid.dataObjectAction(list, action, AdminGlobal.DBClient, null, item);
        }
    }
}
