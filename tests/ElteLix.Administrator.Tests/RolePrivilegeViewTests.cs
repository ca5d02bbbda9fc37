using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using ElteLix.Administrator.ContextViews.Roles;
using ElteLix.Administrator.Security.UI;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    /// <summary>The basic role privilege view inside the role privileges editor, as the Roles node opens it.</summary>
    public class RolePrivilegeViewTests
    {
        private static DataRow Stored(string role, string objectName)
        {
            return AdminGlobal.DBClient.ExecuteDataTable("SELECT * FROM [Security].[ResourceGrantedPrivilege]").Rows.Cast<DataRow>()
                .SingleOrDefault(r => (string)r["Role"] == role && (string)r["ObjectName"] == objectName);
        }

        /// <summary>The role in the basic view, as RolePrivilegeControl joins them: the basic view is the editor's selected view,
        /// and a role's selection sets up its privileges.</summary>
        private static RolePrivilegesEditor Open(Role role, out BasicPrivilegeView view)
        {
            var editor = new RolePrivilegesEditor();
            view = new BasicPrivilegeView();
            editor.Views.Add(view);
            editor.SelectedViewIndex = 0;
            MethodInfo setup = typeof(RolePrivilegesEditor).GetMethod("SetupResourcePrivileges", BindingFlags.Instance | BindingFlags.NonPublic);
            PropertyInfo rolePrivileges = typeof(Role).GetProperty("RolePrivileges", BindingFlags.Instance | BindingFlags.NonPublic);
            editor.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "SelectedRowChange" && editor.SelectedRole != null)
                    setup.Invoke(editor, new[] { rolePrivileges.GetValue(editor.SelectedRole, null) });
            };
            editor.SetupRoles(new[] { role }.ToList());
            return editor;
        }

        private static GridView Zones(BasicPrivilegeView view)
        {
            return (GridView)((DevExpress.XtraGrid.GridControl)view.Controls.Find("resourceObjectGridControl", true).First()).MainView;
        }

        [Fact]
        public void BasicView_DefaultZoneLevel_ReadsBackInTheNextView()
        {
            ConsoleTestFixture.LogOn();
            new RoleCreate { Name = "Zoners" }.Create(AdminGlobal.DBClient);
            Role role = new Role(Role.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().Single(r => (string)r["Name"] == "Zoners"));
            BasicPrivilegeView view;
            RolePrivilegesEditor editor = Open(role, out view);
            Zones(view).SetRowCellValue(0, Zones(view).Columns["PermissionLevel"], ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.Modify);
            editor.GrantPrivileges();
            editor.AddPrivileges(null);
            for (int i = 0; i < 50 && Stored("Zoners", "zonce") == null; i++)
                Thread.Sleep(100);
            Assert.Equal(1L, Convert.ToInt64(Stored("Zoners", "zonce")["Alter"]));

            Open(role, out view);
            Assert.Equal(ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.Modify, Zones(view).GetRowCellValue(0, "PermissionLevel"));
            Assert.NotEqual(string.Empty, ((DevExpress.XtraEditors.ComboBoxEdit)view.Controls.Find("applicationRoleComboBoxEdit", true).Single()).Text);
        }

        [Fact]
        public void BasicView_ZoneRowSetToFullControl_ReadsBackAsFullControl()
        {
            ConsoleTestFixture.LogOn();
            new RoleCreate { Name = "Zone controllers" }.Create(AdminGlobal.DBClient);
            Role role = new Role(Role.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().Single(r => (string)r["Name"] == "Zone controllers"));
            BasicPrivilegeView view;
            Open(role, out view);
            var editor = (ResourceObjectPrivilegeEditor)view.Controls.Find("managementZonePrivilegeEditor", true).Single();
            var rows = (System.Collections.IList)typeof(ResourceObjectPrivilegeEditor).GetField("resourceObjectPrivileges", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
            var row = (ResourceObjectPrivilegeEditor.ResourceObjectPrivilege)rows[0];

            row.PermissionLevel = ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.FullControl;
            Assert.Equal(ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.FullControl, row.PermissionLevel);
            Assert.Equal(ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.FullControl, Zones(view).GetRowCellValue(0, "PermissionLevel"));
        }

        [Fact]
        public void CreateCheckBox_TickedOnARoleWithoutPrivileges_StaysTicked()
        {
            ConsoleTestFixture.LogOn();
            var role = new Role { Name = "Makers" };
            using (var form = new Form())
            {
                var editor = new ResourceObjectPrivilegeEditor();
                form.Controls.Add(editor);
                form.Show();
                editor.Initialize("Role");
                Type entry = typeof(ResourceObjectPrivilegeEditor).Assembly.GetType("ElteLix.Administrator.Security.UI.ResourcePrivilege");
                Array none = Array.CreateInstance(entry, 0), created = Array.CreateInstance(entry, 1);
                created.SetValue(Activator.CreateInstance(entry, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { role }, null), 0);
                typeof(ResourceObjectPrivilegeEditor).GetMethod("SetupRoles", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { new[] { role } });
                typeof(ResourceObjectPrivilegeEditor).GetMethod("UpdatePrivileges", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { role, none, created });

                var create = (CheckBox)editor.Controls.Find("createCheckBox", true).Single();
                create.Checked = true;
                Assert.Equal(CheckState.Checked, create.CheckState);
            }
        }

        /// <summary>The privileges report of a role that may use and manage a printer says that it may manage it.</summary>
        [Fact]
        public void HtmlReport_OfAPrinterUsedAndManaged_GrantsManagePrinter()
        {
            const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            Type entry = typeof(RolePrivilegesEditor).Assembly.GetType("ElteLix.Administrator.Security.UI.ResourcePrivilege");
            Type writer = typeof(RolePrivilegesEditor).Assembly.GetType("ElteLix.Administrator.Security.UI.HtmlReportWriter");
            object printer = Activator.CreateInstance(entry, any, null, new object[] { new Security.ResourceObject("Context:Devices", "Printer1") }, null);
            entry.GetProperty("Privilege").SetValue(printer, (Privilege)(Privilege.BASIC | Privilege.MANAGE), null);
            var privileges = (System.Collections.IList)Activator.CreateInstance(typeof(BindingList<>).MakeGenericType(entry));
            privileges.Add(printer);

            object report = Activator.CreateInstance(writer, any, null, new object[] { "Operators", privileges }, null);
            writer.GetMethod("WriteRow").Invoke(report, new object[] { new DevExpress.XtraTreeList.Nodes.TreeListNode(0, null) });

            Assert.Contains("Grant Operators Manage Printer on", (string)writer.GetMethod("GetHtmlContent").Invoke(report, null));
        }

        [Fact]
        public void CreateCheckBox_UntickedOnAPrivilegeOnlyToBeCreated_RemovesIt()
        {
            ConsoleTestFixture.LogOn();
            var role = new Role { Name = "Unmakers" };
            using (var form = new Form())
            {
                var editor = new ResourceObjectPrivilegeEditor();
                form.Controls.Add(editor);
                form.Show();
                editor.Initialize("Role");
                Type entry = typeof(ResourceObjectPrivilegeEditor).Assembly.GetType("ElteLix.Administrator.Security.UI.ResourcePrivilege");
                Array none = Array.CreateInstance(entry, 0), created = Array.CreateInstance(entry, 1);
                created.SetValue(Activator.CreateInstance(entry, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { role }, null), 0);
                typeof(ResourceObjectPrivilegeEditor).GetMethod("SetupRoles", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { new[] { role } });
                typeof(ResourceObjectPrivilegeEditor).GetMethod("UpdatePrivileges", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { role, none, created });

                var create = (CheckBox)editor.Controls.Find("createCheckBox", true).Single();
                create.Checked = true;
                create.Checked = false;
                Assert.Equal(0, editor.Count);
                Assert.Empty((System.Collections.IList)typeof(ResourceObjectPrivilegeEditor).GetField("createResourcePrivileges", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor));
            }
        }

        [Fact]
        public void BasicView_GrantsZoneViewAndPrintJobRights_WhichAreStoredWhereTheDetailedEditorReadsThem()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            new RoleCreate { Name = "Dispatchers" }.Create(AdminGlobal.DBClient);
            new ManagementZoneCreate { Name = "East" }.Create(AdminGlobal.DBClient);
            Role role = new Role(Role.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().Single(r => (string)r["Name"] == "Dispatchers"));

            BasicPrivilegeView view;
            RolePrivilegesEditor editor = Open(role, out view);

            var zones = Zones(view);
            int east = Enumerable.Range(0, zones.RowCount).Single(h => (string)zones.GetRowCellValue(h, "ObjectName") == "East");
            zones.SetRowCellValue(east, zones.Columns["PermissionLevel"], ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.View);
            ((CheckBox)view.Controls.Find("movePrintJobCheckBox", true).Single()).Checked = true;
            ((CheckBox)view.Controls.Find("deletePrintJobsCheckBox", true).Single()).Checked = true;

            editor.GrantPrivileges();
            editor.AddPrivileges(null);
            for (int i = 0; i < 50 && Stored("Dispatchers", "DeleteJobs") == null; i++)
                Thread.Sleep(100);

            Assert.Equal(1L, Convert.ToInt64(Stored("Dispatchers", "East")["Read"]));
            Assert.Equal(1L, Convert.ToInt64(Stored("Dispatchers", "MoveQueuedJobs")["Use"]));
            Assert.Equal(1L, Convert.ToInt64(Stored("Dispatchers", "MovePrintedJobs")["Use"]));
            Assert.Equal(1L, Convert.ToInt64(Stored("Dispatchers", "DeleteJobs")["Use"]));
            Assert.Null(Stored("Dispatchers", "PrintWOPwd"));

        }
    }
}
