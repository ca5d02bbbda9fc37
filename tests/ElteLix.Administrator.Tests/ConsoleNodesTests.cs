using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.EvritroStations;
using ElteLix.Administrator.ContextViews.Prompts;
using Xunit;
using static ElteLix.Administrator.Tests.ConsoleTestFixture;

namespace ElteLix.Administrator.Tests
{
    /// <summary>The views of the scope tree's nodes, opened and used as the host opens them.</summary>
    public class ConsoleNodesTests
    {
        // The snap-in without its window (its start asks questions in message boxes), listing the server logged on to.
        private static AdminSnapIn WindowlessSnapIn()
        {
            var snapIn = (AdminSnapIn)FormatterServices.GetUninitializedObject(typeof(AdminSnapIn));
            typeof(AdminSnapIn).GetField("serverList", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(snapIn, new BindingList<ContextViews.Servers.Server> { AdminGlobal.PServer });
            typeof(AdminSnapIn).GetField("imageIndex", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(snapIn, new System.Collections.Generic.Dictionary<string, int>());
            return AdminGlobal.adminSnapIn = snapIn;
        }

        [Fact]
        public void Dashboard_OpensAgain_ReadingTheFeedSettingsItSaved()
        {
            LogOn();
            for (int opening = 0; opening < 2; opening++)
            {
                using (var dashboard = new Dashboard.DashBoardControl())
                {
                    Assert.NotEmpty(dashboard.Controls.Cast<System.Windows.Forms.Control>());
                }
            }
        }

        [Fact]
        public void SelfAssignSettings_AVisitorAccountDurationSavedOnItsPageIsReadBack()
        {
            LogOn();
            var page = new SignupGlobalAccounts();
            SignupGlobal.SignupGlobalData.InitPage(page);
            var period = (System.Windows.Forms.NumericUpDown)typeof(SignupGlobalAccounts).GetField("VisitorPeriod", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
            period.Value = 14;

            Assert.True(SignupGlobal.SignupGlobalData.SavePage(page));

            Assert.Equal(14L, System.Convert.ToInt64(AdminGlobal.DBClient.ExecuteScalar("SELECT visitor_account_duration FROM SIGNUPGLOBAL")));
            Assert.True(SignupGlobal.SignupGlobalData.LoadPage(page));
            Assert.Equal(14, SignupGlobal.SignupGlobalData.VisitorAccountDuration);
        }

        [Fact]
        public void EdiStationSchema_AcceptsTheEdiElementWithPropertiesAndNamedTasks_AndRefusesOneWithoutThem()
        {
            const string good = "<EDI><EDIProperty Name='Port' Section='EDI' Label='Port' Type='Integer'>9100</EDIProperty>" +
                                "<Modules><Tasks Name='Task/Copy' /></Modules></EDI>";
            Assert.True(new EvritroStation.IniSchemaValidation().ValidateFromString(good));

            Assert.False(new EvritroStation.IniSchemaValidation().ValidateFromString("<EDI><Modules><Tasks Name='Task/Copy' /></Modules></EDI>"));
            Assert.False(new EvritroStation.IniSchemaValidation().ValidateFromString("<EDI><EDIProperty Name='Port' /><Modules><Tasks /></Modules></EDI>"));
        }

        [Fact]
        public void Prompts_AnEditedPromptIsSavedToItsOwnRow()
        {
            LogOn();
            var db = AdminGlobal.DBClient;
            db.ExecuteNonQuery("INSERT INTO Prompts (Name, Class, Prompt, PromptDescription) VALUES ('AAA first', 'Logon', 'Hello', ''), ('ZZZ second', 'Logon', 'Bye', '')");
            DataRow row = Prompt.Populate(db).Rows.Cast<DataRow>().Single(r => (string)r["Name"] == "ZZZ second");
            var prompt = new Prompt(row);

            prompt.PromptText = "Goodbye";
            prompt.Update(db);

            Assert.Equal("Goodbye", db.ExecuteScalar("SELECT Prompt FROM Prompts WHERE Name = 'ZZZ second'"));
            Assert.Equal("Hello", db.ExecuteScalar("SELECT Prompt FROM Prompts WHERE Name = 'AAA first'"));
        }

        [Fact]
        public void Refresh_OnAFolderNodeWithNoViewOfItsOwn_KeepsItsChildren()
        {
            LogOn();
            AdminSnapIn snapIn = WindowlessSnapIn();
            try
            {
                var charging = new ChargingNode();
                snapIn.CurrentScopeNode = charging;
                charging.ExpandNode();
                int children = charging.Children.Count;

                typeof(Microsoft.ManagementConsole.ScopeNode).GetMethod("Refresh", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(charging, new object[] { new Microsoft.ManagementConsole.AsyncStatus() });

                Assert.Equal(children, charging.Children.Count);
            }
            finally
            {
                AdminGlobal.adminSnapIn = null;
            }
        }

        /// <summary>A node's Refresh verb reaches its view, as the host opens it: Alerts lists an alert raised since, the dashboard counts it.</summary>
        [Fact]
        public void Refresh_OfTheAlertsAndDashboardNodes_ReachesTheirViews()
        {
            LogOn();
            AdminSnapIn snapIn = WindowlessSnapIn();
            var nodes = new AdminScopeNode[] { new AlertsNode(), new DashboardNode() };
            var views = nodes.Select(node => (Microsoft.ManagementConsole.FormView)typeof(Microsoft.ManagementConsole.FormViewDescription)
                .GetMethod("CreateView", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(node.ViewDescriptions[0], new object[] { node })).ToList();
            try
            {
                using (var print = new ElteLix.Uniprint.BaseComClient.PSComPClient("tests"))
                    print.RaiseAlert(2, 1042, "Toner low", "raised since", "print", "Tray 1");
                foreach (AdminScopeNode node in nodes)
                {
                    snapIn.CurrentScopeNode = node;
                    typeof(Microsoft.ManagementConsole.ScopeNode).GetMethod("Refresh", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(node, new object[] { new Microsoft.ManagementConsole.AsyncStatus() });
                }

                Assert.Contains(((DataObjectViewBase)views[0].Control).Grid.List.Cast<ContextViews.Alerts.Alert>(), a => a.User == "raised since");
                int count = ContextViews.Alerts.Alert.Populate(AdminGlobal.DBClient, string.Empty).Rows.Count;
                Assert.EndsWith(count.ToString(), views[1].Control.Controls.Find("AlertStatusLabel", true).Single().Text);
            }
            finally
            {
                foreach (var view in views)
                    typeof(Microsoft.ManagementConsole.View).GetMethod("Shutdown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, null);
                AdminGlobal.adminSnapIn = null;
            }
        }

        /// <summary>The dashboard's transaction line, after three Refreshes of its node, reads as after one.</summary>
        [Fact]
        public void Refresh_OfTheDashboardNodeThreeTimes_LeavesTheTransactionLineAsAfterOne()
        {
            LogOn();
            AdminSnapIn snapIn = WindowlessSnapIn();
            var node = new DashboardNode();
            var view = (Microsoft.ManagementConsole.FormView)typeof(Microsoft.ManagementConsole.FormViewDescription)
                .GetMethod("CreateView", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(node.ViewDescriptions[0], new object[] { node });
            try
            {
                snapIn.CurrentScopeNode = node;
                var line = view.Control.Controls.Find("SystemStatusLabel", true).Single();
                var texts = Enumerable.Range(0, 3).Select(refresh =>
                {
                    typeof(Microsoft.ManagementConsole.ScopeNode).GetMethod("Refresh", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(node, new object[] { new Microsoft.ManagementConsole.AsyncStatus() });
                    return line.Text;
                }).ToList();

                Assert.Equal(texts[0], texts[2]);
            }
            finally
            {
                typeof(Microsoft.ManagementConsole.View).GetMethod("Shutdown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, null);
                AdminGlobal.adminSnapIn = null;
            }
        }

        /// <summary>A role made under Roles after the Users view read the roles is offered as a user's access level, picked and stored.</summary>
        [Fact]
        public void Roles_ARoleMadeAfterTheRolesWereRead_IsPickedAsAUsersAccessLevelAndStored()
        {
            var list = LogOn();
            WindowlessSnapIn();
            try
            {
                BindingListCache.Cache.Populate<ContextViews.Roles.Role>();
                using (var roles = new ContextViews.Roles.RolePrivilegeControl())
                using (new DialogAnswer(System.Windows.Forms.DialogResult.OK))
                    typeof(ContextViews.Roles.RolePrivilegeControl).GetMethod("Insert", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(roles, new object[] { new ContextViews.Roles.RoleCreate { Name = "Operators" } });
                var bob = new ContextViews.Users.UserCreate { LogonId = "bob", LastName = "Bob" };

                JobCostEditorsTests.PropertyGridSide.Edit(bob, "AccessLevel", control => JobCostEditorsTests.PropertyGridSide.Click(control, "Operators"));
                Act(list, DatabaseAction.Create, bob);

                Assert.Equal("Operators", AdminGlobal.DBClient.ExecuteScalar("SELECT r.Name FROM Role r JOIN Users u ON u.DBAccessLevel = r.Id WHERE u.PRI_Username = 'bob'"));
            }
            finally
            {
                AdminGlobal.adminSnapIn = null;
            }
        }

        [Fact]
        public void AccessPolicy_AddsANodeOnlyForAUserHoldingAccessContextOnItsContext()
        {
            LogOn();
            AdminSnapIn snapIn = WindowlessSnapIn();
            try
            {
                var parent = new ChargingNode();
                Security.AccessPolicyManager.AccessPolicy.CanViewContext(parent, typeof(AccessTimesNode));
                ActAs("clerk", "resource_type_name <> 'Context:Access Times'");

                Security.AccessPolicyManager.AccessPolicy.CanViewContext(parent, typeof(AccessTimesNode));

                Assert.Single(parent.Children.OfType<AccessTimesNode>());
            }
            finally
            {
                AdminGlobal.adminSnapIn = null;
            }
        }

        [Fact]
        public void ComputerGroups_AGroupAdmittingAUserGroupIsReadBack()
        {
            LogOn();
            var db = AdminGlobal.DBClient;
            db.ExecuteNonQuery("INSERT INTO USERGROUP (NAME) VALUES ('Admitted group')");
            db.ExecuteNonQuery("INSERT INTO COMPUTERGROUPS (COMPUTERGROUP) VALUES ('Admitting lab')");
            db.ExecuteNonQuery("INSERT INTO RELCOMPUTERGROUPSTOUSERGROUPS (COMPUTERGROUPID, USERGROUPID) SELECT c.ID, u.USERGROUP FROM COMPUTERGROUPS c, USERGROUP u " +
                               "WHERE c.COMPUTERGROUP = 'Admitting lab' AND u.NAME = 'Admitted group'");
            try
            {
                Assert.Contains(BindingListCache.Cache.Populate<ContextViews.ComputerGroups.ComputerGroup>(true), g => g.Name == "Admitting lab");
            }
            finally
            {
                db.ExecuteNonQuery("DELETE FROM RELCOMPUTERGROUPSTOUSERGROUPS");
                db.ExecuteNonQuery("DELETE FROM COMPUTERGROUPS WHERE COMPUTERGROUP = 'Admitting lab'");
                db.ExecuteNonQuery("DELETE FROM USERGROUP WHERE NAME = 'Admitted group'");
            }
        }

        [Fact]
        public void PackageDefinitions_APackageWithoutEulaIsListedWithItsModules()
        {
            LogOn();
            // As the package's create writes it: no EULA file.
            AdminGlobal.DBClient.ExecuteNonQuery("insert into package (name, description, baseName, supportedArchitectures, lastBuildTime, eulaFilename, packageGroup) " +
                                                 "values ('Listed package', '', '', 0, '2026-01-01 00:00:00', null, '')");

            var listed = BindingListCache.Cache.Populate<ContextViews.Packages.Package>(true).Single(p => p.Name == "Listed package");

            Assert.Empty(listed.EvritroModules);
        }

        [Fact]
        public void PackageDefinitions_APackageSavedWithACustomModuleIsReadBackWithIt()
        {
            LogOn();
            AdminGlobal.DBClient.ExecuteNonQuery("insert into package (name, description, baseName, supportedArchitectures, lastBuildTime, eulaFilename, packageGroup) " +
                                                 "values ('Module package', '', 'modules', 0, '2026-01-01 00:00:00', null, '')");
            AdminGlobal.DBClient.ExecuteNonQuery("insert into core_module (name, type) values ('Package module', 1)");
            int module = System.Convert.ToInt32(AdminGlobal.DBClient.ExecuteScalar("select max(id) from core_module"));
            var package = BindingListCache.Cache.Populate<ContextViews.Packages.Package>(true).Single(p => p.Name == "Module package");

            package.CustomModules.Add(new ContextViews.CustomModules.CustomModule { Id = module });
            package.Update(AdminGlobal.DBClient);

            var read = BindingListCache.Cache.Populate<ContextViews.Packages.Package>(true).Single(p => p.Name == "Module package");
            Assert.Equal(new[] { module }, read.CustomModules.Select(m => m.Id));
        }

        [Fact]
        public void PackageDefinitions_APackageUpdatedKeepsItsCoreModules()
        {
            LogOn();
            AdminGlobal.DBClient.ExecuteNonQuery("insert into core_module (name, type) values ('Kept core module', 2)");
            int core = System.Convert.ToInt32(AdminGlobal.DBClient.ExecuteScalar("select max(id) from core_module"));
            var created = new ContextViews.Packages.PackageCreate { Name = "Kept package", BaseName = "kept", Description = "", PackageGroup = "" };
            created.EvritroModules.Add(new ContextViews.CustomModules.EvritroCustomModule { Id = core });
            created.Create(AdminGlobal.DBClient);
            var package = BindingListCache.Cache.Populate<ContextViews.Packages.Package>(true).Single(p => p.Name == "Kept package");

            package.Description = "updated";
            package.Update(AdminGlobal.DBClient);

            var read = BindingListCache.Cache.Populate<ContextViews.Packages.Package>(true).Single(p => p.Name == "Kept package");
            Assert.Equal(new[] { core }, read.EvritroModules.Select(m => m.Id));
        }

        [Fact]
        public void PackageDefinitions_APackageCreatedWithModulesOfTwoListsIsReadBackWithBoth()
        {
            LogOn();
            // a package of a higher id than the module rows' own
            AdminGlobal.DBClient.ExecuteNonQuery("insert into package (id, name, description, baseName, supportedArchitectures, lastBuildTime, eulaFilename, packageGroup) " +
                                                 "values (100, 'Numbered package', '', 'numbered', 0, '2026-01-01 00:00:00', null, '')");
            AdminGlobal.DBClient.ExecuteNonQuery("insert into core_module (name, type) values ('Core module', 2)");
            int core = System.Convert.ToInt32(AdminGlobal.DBClient.ExecuteScalar("select max(id) from core_module"));
            AdminGlobal.DBClient.ExecuteNonQuery("insert into core_module (name, type) values ('Custom module', 1)");
            int custom = System.Convert.ToInt32(AdminGlobal.DBClient.ExecuteScalar("select max(id) from core_module"));
            var created = new ContextViews.Packages.PackageCreate { Name = "Two lists package", BaseName = "twolists", Description = "", PackageGroup = "" };
            created.EvritroModules.Add(new ContextViews.CustomModules.EvritroCustomModule { Id = core });
            created.CustomModules.Add(new ContextViews.CustomModules.CustomModule { Id = custom });

            created.Create(AdminGlobal.DBClient);

            var read = BindingListCache.Cache.Populate<ContextViews.Packages.Package>(true).Single(p => p.Name == "Two lists package");
            Assert.Equal(new[] { core }, read.EvritroModules.Select(m => m.Id));
            Assert.Equal(new[] { custom }, read.CustomModules.Select(m => m.Id));
        }

        [Fact]
        public void PackageDefinitions_MapBuilderPassesItsCheckForTheAdministrator()
        {
            LogOn();
            AdminGlobal.DBClient.ExecuteNonQuery("insert into package (name, description, baseName, supportedArchitectures, lastBuildTime, eulaFilename, packageGroup) " +
                                                 "values ('Mapped package', '', 'mapped', 0, '2026-01-01 00:00:00', null, '')");
            var package = BindingListCache.Cache.Populate<ContextViews.Packages.Package>(true).Single(p => p.Name == "Mapped package");
            var view = System.Activator.CreateInstance(typeof(DataObjectView).Assembly.GetType("ElteLix.Administrator.ContextViews.Packages.PackageDataView"), true);

            using (var dbClient = (Uniprint.BaseComClient.PSComDBClient)package.ActiveSession.ComputerDatabase.CreateConnection())
                Assert.True((bool)view.GetType().GetMethod("ValidatePackage").Invoke(view, new object[] { dbClient, package, false }));
        }
    }
}
