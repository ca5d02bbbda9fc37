/*
 * Sets up the MMC context view for editing role privileges: a privileges editor control plus the
 * console actions a user can trigger against roles and management zones. The constructor builds
 * the designer components first, then makes a BasicPrivilegeView one of the editor's views and
 * routes property-change notifications from both controls to one handler. It then creates each
 * action with its display text, an optional image and a Triggered handler. The actions that change
 * privileges are enabled only when the current security client reports administrator rights, and
 * that check is made once, here.
 */
namespace ElteLix.Administrator.ContextViews.Roles {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Microsoft.ManagementConsole;
    using Communications;
    using ElteLix.Administrator.Security.UI;
    using ResourcePrivilege = ElteLix.Administrator.Security.UI.ResourcePrivilege;
    using ElteLix.Administrator.Security;
    using ElteLix.Security.Utility;
    using ElteLix.Administrator.ContextViews.PrinterSettings.NetworkPrinting;
    using ElteLix.Library.Utility;
    using MMC.Controls;

    public partial class RolePrivilegeControl : ContextViewControl {
        /// <summary>
        /// Holds the administrator check made in the constructor; it also decides whether the merge
        /// and restore-default actions start enabled.
        /// </summary>
        private bool canGrantPrivileges;
        private bool refreshOnViewSwap;
        private bool intialViewSet;
        private BasicPrivilegeView basicPrivilegeView;
        private System.ComponentModel.IContainer components;
        private ElteLix.Administrator.Security.UI.RolePrivilegesEditor rolePrivilegesEditor1;
        private Microsoft.ManagementConsole.Action insertAction;
        private Microsoft.ManagementConsole.Action deleteAction;
        private Microsoft.ManagementConsole.Action insertZoneAction;
        private Microsoft.ManagementConsole.Action deleteZoneAction;
        private Microsoft.ManagementConsole.Action grantPrivilegesAction;
        private Microsoft.ManagementConsole.Action mergeRoleAction;
        private Microsoft.ManagementConsole.Action summaryAction;
        private Microsoft.ManagementConsole.Action swapPrivilegeEditorViewAction;
        private Microsoft.ManagementConsole.Action restoreDefaultPermissionsAction;
        private Microsoft.ManagementConsole.Action reassignZoneAction;

        /// <summary>
        /// Passes null to the ContextViewControl base, so nothing is handed to the base at
        /// construction.
        /// </summary>
        public RolePrivilegeControl()
            : base(null)
        {
            // Runs first because the steps below read and configure rolePrivilegesEditor1, which
            // this constructor never assigns.
            this.InitializeComponent();
            this.Dock = System.Windows.Forms.DockStyle.Fill;

            //
            // rolePrivilegesEditor1
            //
            this.rolePrivilegesEditor1.Visible = false;
            this.rolePrivilegesEditor1.SummaryMode = false;
            // The editor and basicPrivilegeView both use this same handler, so one method reacts
            // to property changes from either control.
            this.rolePrivilegesEditor1.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(rolePrivilegesEditor1_PropertyChanged);
            this.basicPrivilegeView = new ElteLix.Administrator.ContextViews.Roles.BasicPrivilegeView();
            this.basicPrivilegeView.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(rolePrivilegesEditor1_PropertyChanged);
            this.basicPrivilegeView.Visible = false;
            // The basic view belongs to the editor's Views collection and is not added to this
            // control directly.
            this.rolePrivilegesEditor1.Views.Add(this.basicPrivilegeView);

            // Selects the first entry of Views, which is basicPrivilegeView only if the editor
            // held no views before the Add above.
            this.rolePrivilegesEditor1.SelectedViewIndex = 0;

            // 
            // RolePrivilegeControl
            // 
            this.InsertAction = new Microsoft.ManagementConsole.Action("New Role", "Create a new role.");
            // Image indices are looked up by string key in the snap-in's image list; actions given
            // no ImageIndex keep whatever default the Action class has.
            this.InsertAction.ImageIndex = AdminGlobal.adminSnapIn.GetImageIndex("14115");
            this.InsertAction.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(InsertRole);
            this.DeleteAction = new Microsoft.ManagementConsole.Action("Delete Role", "Delete the selected role.");
            this.DeleteAction.ImageIndex = AdminGlobal.adminSnapIn.GetImageIndex("14128");
            this.DeleteAction.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(DeleteRole);
            this.InsertZoneAction = new Microsoft.ManagementConsole.Action("New Zone", "Create a new management zone.");
            this.InsertZoneAction.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(InsertZone);
            this.DeleteZoneAction = new Microsoft.ManagementConsole.Action("Delete Zone", "Delete the selected management zone.");
            this.DeleteZoneAction.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(DeleteZone);
            this.GrantPrivilegesAction = new Microsoft.ManagementConsole.Action("Grant Privileges", "Grant the selected role privileges over desired resources.");
            this.GrantPrivilegesAction.ImageIndex = AdminGlobal.adminSnapIn.GetImageIndex("12344");
            this.GrantPrivilegesAction.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(GrantPrivileges);
            // This chained assignment stores the administrator result in canGrantPrivileges and
            // enables the action from it. Because it runs only at construction, a later change in
            // the user's rights does not update any of the gated actions.
            this.GrantPrivilegesAction.Enabled = canGrantPrivileges = SecurityClient.Current.IsAdministrator();
            this.MergeRoleAction = new Microsoft.ManagementConsole.Action("Merge Role", "Merge the privileges of other roles into the selected role.");
            this.MergeRoleAction.ImageIndex = AdminGlobal.adminSnapIn.GetImageIndex("14776");
            this.MergeRoleAction.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(MergeRole);
            this.MergeRoleAction.Enabled = canGrantPrivileges;
            this.SummaryAction = new Microsoft.ManagementConsole.Action("Summery", "View the roles privillages in summary mode.");
            this.SummaryAction.ImageIndex = AdminGlobal.adminSnapIn.GetImageIndex("8686");
            this.SummaryAction.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(SummaryAction_Triggered);
            this.SwapPrivilegeEditorViewAction = new Microsoft.ManagementConsole.Action("Swap View", "View privilage details.");
            // This action gets a file name in Tag rather than an ImageIndex.
            this.SwapPrivilegeEditorViewAction.Tag = "add_32.png";
            this.SwapPrivilegeEditorViewAction.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(SwapPrivilegeEditor);
            this.RestoreDefaultPermissionsAction = new Microsoft.ManagementConsole.Action("Restore Default Permissions", "Revert the selected role to have default privileges.");
            this.RestoreDefaultPermissionsAction.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(RestoreDefaultPermissions);
            this.RestoreDefaultPermissionsAction.Enabled = canGrantPrivileges;
            this.ReassignZoneAction = new Microsoft.ManagementConsole.Action("Reassign Zone", "Reassign the selected role to the specified managment zone.");
            // Unlike grant, merge and restore, this action has no administrator gating here.
            this.ReassignZoneAction.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(ReassignZone);
        }

        private partial class ResourcePrivilegeTreeNode
        {
            /// <summary>
            /// Each node holds a parent privilege, its child privileges and the privilege it stands
            /// for.
            /// </summary>
            private ResourcePrivilege parent;
            private IList<ResourcePrivilege> children;
            private ResourcePrivilege current;
        }
    }
}
