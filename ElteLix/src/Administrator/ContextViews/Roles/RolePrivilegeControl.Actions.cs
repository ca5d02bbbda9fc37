/*
 * The actions of the roles view: new/delete role, new/delete zone, grant privileges, merge roles,
 * summary report, swap view (between the basic privilege view and the detailed editor), restore default
 * permissions and reassign zones. Each writes through the data objects of this folder.
 */
namespace ElteLix.Administrator.ContextViews.Roles
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;
    using Microsoft.ManagementConsole;
    using ElteLix.Administrator.Security.UI;
    using ElteLix.Uniprint.BaseComClient;

    public partial class RolePrivilegeControl
    {
        private Microsoft.ManagementConsole.Action InsertAction { get { return insertAction; } set { insertAction = value; } }
        private Microsoft.ManagementConsole.Action DeleteAction { get { return deleteAction; } set { deleteAction = value; } }
        private Microsoft.ManagementConsole.Action InsertZoneAction { get { return insertZoneAction; } set { insertZoneAction = value; } }
        private Microsoft.ManagementConsole.Action DeleteZoneAction { get { return deleteZoneAction; } set { deleteZoneAction = value; } }
        private Microsoft.ManagementConsole.Action GrantPrivilegesAction { get { return grantPrivilegesAction; } set { grantPrivilegesAction = value; } }
        private Microsoft.ManagementConsole.Action MergeRoleAction { get { return mergeRoleAction; } set { mergeRoleAction = value; } }
        private Microsoft.ManagementConsole.Action SummaryAction { get { return summaryAction; } set { summaryAction = value; } }
        private Microsoft.ManagementConsole.Action SwapPrivilegeEditorViewAction { get { return swapPrivilegeEditorViewAction; } set { swapPrivilegeEditorViewAction = value; } }
        private Microsoft.ManagementConsole.Action RestoreDefaultPermissionsAction { get { return restoreDefaultPermissionsAction; } set { restoreDefaultPermissionsAction = value; } }
        private Microsoft.ManagementConsole.Action ReassignZoneAction { get { return reassignZoneAction; } set { reassignZoneAction = value; } }

        public override void Initialize(FormView formView)
        {
            base.Initialize(formView);
            foreach (ActionsPaneItem action in new ActionsPaneItem[] {
                insertAction, deleteAction, insertZoneAction, deleteZoneAction, grantPrivilegesAction,
                mergeRoleAction, summaryAction, swapPrivilegeEditorViewAction, restoreDefaultPermissionsAction, reassignZoneAction })
            {
                formView.ActionsPaneItems.Add(action);
            }
            LoadRoles();
        }

        private void LoadRoles()
        {
            rolePrivilegesEditor1.SetupRoles(ReadRoles());
            // The roles' list in the object cache (a user's access level list) takes the roles made or deleted here.
            ObjectPopulation.Instance.RepopulateList(typeof(Role));
            // The selected role's privileges again: they may name a zone or a role created since.
            if (rolePrivilegesEditor1.SelectedRole != null)
                rolePrivilegesEditor1.SetupResourcePrivileges(rolePrivilegesEditor1.SelectedRole.RolePrivileges);
            rolePrivilegesEditor1.Visible = true;
            intialViewSet = true;
        }

        private static List<Role> ReadRoles()
        {
            List<Role> roles = new List<Role>();
            AdminGlobal.dbConnectionManager.RunAction(dbClient =>
                roles.AddRange(Role.Populate(dbClient).Rows.Cast<DataRow>().Select(row => new Role(row))));
            return roles;
        }

        private void rolePrivilegesEditor1_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (refreshOnViewSwap)
            {
                return;
            }
            deleteAction.Enabled = mergeRoleAction.Enabled = rolePrivilegesEditor1.SelectedRole != null && canGrantPrivileges;
            if (e.PropertyName == "SelectedRowChange" && rolePrivilegesEditor1.SelectedRole != null)
                rolePrivilegesEditor1.SetupResourcePrivileges(rolePrivilegesEditor1.SelectedRole.RolePrivileges);
        }

        private void InsertRole(object sender, ActionEventArgs e)
        {
            Insert(new RoleCreate());
        }

        private void InsertZone(object sender, ActionEventArgs e)
        {
            Insert(new ManagementZoneCreate());
        }

        /// <summary>Lets the user fill in the new object, then creates it and reloads the roles.</summary>
        private void Insert(ElteLix.Administrator.ContextViews.DataObject createDataObject)
        {
            // The insert dialog needs the view the new object is listed in: this one.
            ElteLix.Administrator.ContextViews.DataObject.SetMainContextView(createDataObject.GetType(), this);
            using (InsertPropertyGrid dialog = new InsertPropertyGrid(createDataObject))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    AdminGlobal.dbConnectionManager.RunAction(dbClient => ((IDatabaseCreateAction)dialog.CreateDataObject).Create(dbClient));
                    LoadRoles();
                }
            }
        }

        private void DeleteRole(object sender, ActionEventArgs e)
        {
            Role role = rolePrivilegesEditor1.SelectedRole;
            if (role != null && Confirm(role.Name))
            {
                AdminGlobal.dbConnectionManager.RunAction(dbClient => role.Delete(dbClient));
                LoadRoles();
            }
        }

        private void DeleteZone(object sender, ActionEventArgs e)
        {
            IList<ManagementZone> zones = rolePrivilegesEditor1.GetSelectedManagementZones();
            if (zones.Count > 0 && Confirm(string.Join(", ", zones.Select(zone => zone.Name).ToArray())))
            {
                AdminGlobal.dbConnectionManager.RunAction(dbClient => { foreach (ManagementZone zone in zones) zone.Delete(dbClient); });
                LoadRoles();
            }
        }

        private bool Confirm(string names)
        {
            return MessageBox.Show(this, names, DeleteAction.DisplayName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        private void GrantPrivileges(object sender, ActionEventArgs e)
        {
            rolePrivilegesEditor1.GrantPrivileges();
            rolePrivilegesEditor1.AddPrivileges(ShowSaveError);
        }

        /// <summary>Adds the privileges of the roles the user picks to the selected role and stores them.</summary>
        private void MergeRole(object sender, ActionEventArgs e)
        {
            Role role = rolePrivilegesEditor1.SelectedRole;
            if (role == null)
            {
                return;
            }
            using (MergeRoleDialog dialog = new MergeRoleDialog(MergeRoleAction.DisplayName, MergeRoleAction.Description, ReadRoles().Where(other => other.Id != role.Id)))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK && dialog.SelectedObjects.Any())
                {
                    foreach (Role other in dialog.SelectedObjects)
                        role.MergePrivileges(other);
                    rolePrivilegesEditor1.SetupResourcePrivileges(role.RolePrivileges);
                    rolePrivilegesEditor1.AddPrivileges(ShowSaveError);
                }
            }
        }

        private void SummaryAction_Triggered(object sender, ActionEventArgs e)
        {
            using (SummaryReportForm report = new SummaryReportForm())
            {
                report.Text = SummaryAction.DisplayName;
                report.Shown += (s, a) => report.Content = rolePrivilegesEditor1.GetCurrentRolePrivilegeHtmlReport();
                report.ShowDialog(this);
            }
        }

        /// <summary>
        /// Swaps between the basic privilege view and the detailed editor, once the roles are loaded; the notifications
        /// the swap itself raises do not reload the role.
        /// </summary>
        private void SwapPrivilegeEditor(object sender, ActionEventArgs e)
        {
            if (!intialViewSet)
                return;
            refreshOnViewSwap = true;
            try
            {
                rolePrivilegesEditor1.SelectedViewIndex = rolePrivilegesEditor1.SelectedViewIndex < 0 ? 0 : -1;
            }
            finally
            {
                refreshOnViewSwap = false;
            }
        }

        private void RestoreDefaultPermissions(object sender, ActionEventArgs e)
        {
            rolePrivilegesEditor1.RevertPrivileges();
            rolePrivilegesEditor1.AddPrivileges(ShowSaveError);
        }

        private void ReassignZone(object sender, ActionEventArgs e)
        {
            ManagementZone zone = rolePrivilegesEditor1.GetSelectedManagementZones().FirstOrDefault();
            using (ReassignZoneForm form = new ReassignZoneForm())
            {
                form.ResourceZones = rolePrivilegesEditor1.ResourcePrivileges
                    .Select(privilege => new ResourceZone(privilege.ResourceObject, zone)).ToList();
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    ResourceZone.UpdateResourceZone(form.ModifiedResourceZones.ToList());
                }
            }
        }

        private void ShowSaveError()
        {
            MessageBox.Show(this, GrantPrivilegesAction.Description, GrantPrivilegesAction.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
