/*
 * A WinForms user control for editing a role's basic privileges: management-zone privileges,
 * creation of print queues, user accounts, an application role, and four check boxes for print
 * jobs and account charging. The host drives it through the IRolePrivilegesEditor members.
 * RequiredResourceObjects gathers the resource objects it needs and, the first time, fills the
 * static application-role list from the database. Update loads a role's privilege list into the
 * controls, and GrantPrivileges writes the control state back as Grant, Revoke or None operations
 * on that same list. Update stores the role and six ResourcePrivilege entries in fields that the
 * check-box logic reads later, so it must run before GrantPrivileges. Handlers for the check boxes
 * and for zone names ask for confirmation when the focused zone references "(server)", and they
 * undo the change if it is refused.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using ElteLix.Uniprint;
using ElteLix.Uniprint.BaseComClient;
using System.Drawing;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.Security.UI;
using ResourcePrivilege = ElteLix.Administrator.Security.UI.ResourcePrivilege;
using ComboBox = System.Windows.Forms.ComboBox;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using ElteLix.Administrator.Library;
using ElteLix.Administrator.Managers;
using ElteLix.Administrator.Security.DB;
using ElteLix.Administrator.Library.Lib;
using ElteLix.Administrator.Library.Enums;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.Library.DB;
using DevExpress.XtraEditors.DXErrorProvider;

namespace ElteLix.Administrator.ContextViews.Roles
{
    /// <summary>
    /// Besides editing, the view raises PropertyChanged for privilege rows it adds to the caller's
    /// list, re-sending each row's own event with this view as sender.
    /// </summary>
    public class BasicPrivilegeView : UserControl, IRolePrivilegesEditor, INotifyPropertyChanged
    {
        /// <summary>
        /// Container for designer-created components; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private UserAccountsResourcePrivilegesEditor userAccountsResourcePrivilegesEditor1;
        private System.Windows.Forms.CheckBox movePrintJobCheckBox;
        private System.Windows.Forms.CheckBox deletePrintJobsCheckBox;
        private System.Windows.Forms.CheckBox printWithoutPasswordCheckBox;
        private System.Windows.Forms.CheckBox chargeUsersCheckBox;
        private System.Windows.Forms.Label applicationRoleLabel;
        private DevExpress.XtraEditors.ComboBoxEdit applicationRoleComboBoxEdit;
        private System.Windows.Forms.Label labelDefaultZone;
        private System.Windows.Forms.ComboBox comboBoxZones;
        private CreationPermissionEditor creationPermissionEditor1;
        private ResourceObjectPrivilegeEditor managementZonePrivilegeEditor;
        private ElteLix.Administrator.Controls.VerticalCollapsablePanelGroup ContentPanel;
        private System.Windows.Forms.Panel creationPermissionPanel;
        private System.Windows.Forms.Panel applicationAccessPanel;
        private System.Windows.Forms.Panel printJobsPanel;
        /// <summary>
        /// Its icon is replaced in the constructor by a 12x12 copy of the Warning24 resource.
        /// </summary>
        private ElteLix.Administrator.Controls.ErrorProviderFixed warningProvider;

        /// <summary>
        /// A list of all the application roles
        /// that can be applied to a role.
        /// The first resourceobject of this list
        /// is a dummy (empty) role to be able to selecting no role.
        /// </summary>
        public static List<ResourceObject> applicationRoles = new List<ResourceObject>();

        /// <summary>
        /// Wires the zone editor's callbacks and then moves the five designer-built sections into
        /// ContentPanel. Each section gets a title that serves as both its panel name and its label
        /// text.
        /// </summary>
        public BasicPrivilegeView()
        {
            InitializeComponent();
        
            // The zone editor calls this delegate to ask whether a permission level may be chosen
            // for a row; CanChangeServerPrivilegeLevel gives the answer.
            managementZonePrivilegeEditor.CanChangeSelection += new Func<ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel, ResourcePrivilege, bool>(CanChangeServerPrivilegeLevel);
            managementZonePrivilegeEditor.Initialize();
            managementZonePrivilegeEditor.AllowDragDrop = false;
            // Validation (MZNameChanging) and follow-up (MZNameChanged) for renames typed into the
            // zone editor's name cell.
            managementZonePrivilegeEditor.NameEditValueChangingHandler += MZNameChanging;
            managementZonePrivilegeEditor.NameEditValueChangedHandler += MZNameChanged;
            //Some own controls
            createCollapsablePanel("ManagementZonePrivileges", managementZonePrivilegeEditor);
            // Sections are added in this order: zones, creation permissions, user accounts,
            // application access, then print jobs.
            createCollapsablePanel("CreationPermissions", creationPermissionPanel);
            createCollapsablePanel("UserAccounts", userAccountsResourcePrivilegesEditor1);
            createCollapsablePanel("ApplicationAccess", applicationAccessPanel);
            createCollapsablePanel("MoveDelete", printJobsPanel);
            ContentPanel.IsTitleVisible = true;
            // The 24-pixel image is scaled to 12x12 and turned into an icon. The icon is cloned
            // before the temporary Icon wrapping the handle is disposed. Icon.FromHandle does not
            // own the GetHicon handle, so that handle is released with DestroyIcon on Windows NT
            // platforms.
            using (Bitmap b = new Bitmap(Properties.Resources.Warning24, new System.Drawing.Size(12, 12)))
            {
                IntPtr Hicon = b.GetHicon();
                using (Icon tempIcon = Icon.FromHandle(Hicon))
                    warningProvider.Icon = (Icon)tempIcon.Clone();
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    DestroyIcon(Hicon);
            }
        }

        /// <summary>
        /// Native call that frees the icon handle created by Bitmap.GetHicon in the constructor.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr handle);


        /// <summary>
        /// The role last passed to Update, which may be null. CanEdit reads it through CheckedState
        /// and GrantRevokePrivilege, and a null role makes every check-box privilege non-editable.
        /// </summary>
        Role currentRole;
        internal Role CurrentRole
        {
            get { return currentRole; }
            set { currentRole = value; }
        }



        /// <summary>
        /// Set by Update from PrivilegeResource.Global. GrantPrivileges compares its permission
        /// level with Use, and MZNameChanged sets its HasError flag, so both need Update to have
        /// run first.
        /// </summary>
        ResourcePrivilege globalResourcePrivilege;
        internal ResourcePrivilege GlobalResourcePrivilege
        {
            get
            {
                return globalResourcePrivilege;
            }
            set
            {
                globalResourcePrivilege = value;
            }
        }


        /// <summary>
        /// This entry and MovePrintedJobs are both driven by the single move check box, so they are
        /// read and written together.
        /// </summary>
        ResourcePrivilege moveQueuedJobs;
        internal ResourcePrivilege MoveQueuedJobs
        {
            get { return moveQueuedJobs; }
            private set { moveQueuedJobs = value; }
        }


        ResourcePrivilege movePrintedJobs;
        internal ResourcePrivilege MovePrintedJobs
        {
            get { return movePrintedJobs; }
            private set { movePrintedJobs = value; }
        }


        ResourcePrivilege deleteJobs;
        internal ResourcePrivilege DeleteJobs
        {
            get { return deleteJobs; }
            private set { deleteJobs = value; }
        }


        /// <summary>
        /// This field and the other Find results are only replaced inside the class, by Update
        /// through the private setters.
        /// </summary>
        ResourcePrivilege printWithoutPassword;
        internal ResourcePrivilege PrintWithoutPassword
        {
            get { return printWithoutPassword; }
            private set { printWithoutPassword = value; }
        }



        ResourcePrivilege chargeUserAccounts;
        internal ResourcePrivilege ChargeUserAccounts
        {
            get { return chargeUserAccounts; }
            private set { chargeUserAccounts = value; }
        }


        /// <summary>
        /// Starts null. RequiredResourceObjects or Update sets it to an empty Application entry,
        /// and a combo selection other than index 0 replaces it. It is not reset between roles in
        /// Update.
        /// </summary>
        ResourcePrivilege applicationRole;
        internal ResourcePrivilege ApplicationRole
        {
            get { return applicationRole; }
            private set { applicationRole = value; }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged when anyone is subscribed; Forward_PropertyChanged routes row
        /// events here.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        /// <summary>
        /// Attached to rows created in GrantPrivileges, so changes on those rows reach this view's
        /// listeners.
        /// </summary>
        void Forward_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e);
        }


        #region IRolePrivilegesEditor Members

        /// <summary>
        /// Builds the result in three steps: the zone editor's required objects, then each user
        /// account (with full path) that is not already contained, then every entry of
        /// applicationRoles including the empty first one. It also switches the user-accounts
        /// editor to user selection and, as a side effect, fills this view's application-role box.
        /// </summary>
        IEnumerable<ResourceObject> IRolePrivilegesEditor.RequiredResourceObjects()
        {
            List<ResourceObject> resourceObjects = managementZonePrivilegeEditor.RequiredResourceObjects.ToList();
            
            UsersList usersList = new UsersList();
            userAccountsResourcePrivilegesEditor1.UserAccountSelection = UserAccountsResourcePrivilegesEditor.AccountSelectionType.User;
            // When the static list is empty, the roles are read from the "EvritroRoles" table. An
            // empty placeholder goes first so that combo index i matches applicationRoles[i]:
            // index 0 is the localized "None", and index 1 is the first row of the table.
            if (applicationRoles.Count < 1)
            {
                IDBClientManager manager = BaseClientFactory.NewClient();
                manager.DoCommand(delegate(PSComDBClient client)
                {
                    #region Get Roles
                    DataTable dt = client.GetAllRolesTags().Tables["EvritroRoles"];
                    // Each data row is copied into a new ResourceObject through
                    // MemberCloningUtilities.
                    List<ResourceObject> resourceObjects_Local = dt.ToList((DataRow p) => MemberCloningUtilities.CloneObject<ResourceObject>(p));
                    ApplicationRole = new ResourcePrivilege(new ResourceObject(), PrivilegeTypes.Application);
                    List<string> roleNames = new List<string>();
                    roleNames.Add(CustomStrings.Localization("None"));
                    applicationRoles.Add(ApplicationRole.ResourceObject);
                    applicationRoles.AddRange(resourceObjects_Local);
                    foreach(ResourceObject r in resourceObjects_Local) roleNames.Add(r.Name);
                    // With no role rows, the label and the box are hidden and only "None" is
                    // listed.
                    applicationRoleLabel.Visible = applicationRoleComboBoxEdit.Visible = dt.Rows.Count != 0;
                    applicationRoleComboBoxEdit.Properties.Items.Clear();
                    applicationRoleComboBoxEdit.Properties.Items.AddRange(roleNames);
                    applicationRoleComboBoxEdit.SelectedIndex = 0;
                    #endregion
                });
                
            }
            else if (applicationRoleComboBoxEdit.Properties.Items.Count == 0)
            {
                // another view has read the roles into the shared list: this view's box lists them too
                applicationRoleLabel.Visible = applicationRoleComboBoxEdit.Visible = applicationRoles.Count > 1;
                applicationRoleComboBoxEdit.Properties.Items.Add(CustomStrings.Localization("None"));
                // Skip(1) leaves out the placeholder so the item positions still match the list;
                // Count > 1 means there is at least one real role.
                applicationRoleComboBoxEdit.Properties.Items.AddRange(applicationRoles.Skip(1).Select(r => r.Name).ToList());
            }

            // Contains relies on ResourceObject equality, so accounts already supplied by the zone
            // editor are not listed twice.
            foreach(ResourceObject r in usersList.GetAllUserAccounts(returnFullPath: true))
                if(!resourceObjects.Contains(r))
                    resourceObjects.Add(r);

            // The placeholder with its empty ResourceObject is part of the returned sequence.
            resourceObjects.AddRange(applicationRoles);
            return resourceObjects;
        }

        /// <summary>
        /// Two tests must both give exactly one match. First, among the globally available zones, a
        /// current zone whose root key equals the role's ManagementZoneReference must have
        /// FullAccess. Second, in the zone editor, a current zone whose root key equals the focused
        /// zone's root key (null when nothing is focused) must have FullAccess, ModifyRoles,
        /// ReadOnly or ReadWrite. Two matching zones in either test give false.
        /// </summary>
        bool CanEditPrivileges(Role role)
        {
            return (StaticHelper.IAvailableManagementZones.ManagementZones.Where(m => m.Zone.IsCurrent && m.Zone.RootKey == role.ManagementZoneReference && m.Permission == (int)AccessPermissions.FullAccess).Count() == 1 &&
                         managementZonePrivilegeEditor.ManagementZones.Where(m => m.Zone.IsCurrent && m.Zone.RootKey == (GetFocusedManagementZone() == null ? null : GetFocusedManagementZone().Zone.RootKey) && 
                             (m.Permission == (int)AccessPermissions.FullAccess || m.Permission == (int)AccessPermissions.ModifyRoles || m.Permission == (int)AccessPermissions.ReadOnly || m.Permission == (int)AccessPermissions.ReadWrite)).Count() == 1);
        }

        void UpdateErrors()
        {
        }

        /// <summary>
        /// Loads the role into the controls in this order: privilege fields, the zone editor with a
        /// placeholder row, the creation editor, the zone combo, the default zone, the check boxes,
        /// and finally the application-role selection.
        /// </summary>
        void IRolePrivilegesEditor.Update(Role role, IEnumerable<Role> roles, BindingList<ResourcePrivilege> resourcePrivileges)
        {
            // The role is stored before the null replacement. A null role therefore stays null in
            // CurrentRole, CanEdit refuses every entry, and all four check boxes show Unchecked.
            CurrentRole = role;
            if (role == null) role = new Role();
            // The entries the check boxes show and the grant sets (added to the role's list while it has none).
            MoveQueuedJobs = PrivilegeResource.Find(resourcePrivileges, new ResourceObject("Context:Print Jobs", "MoveQueuedJobs"), PrivilegeTypes.Application);
            MovePrintedJobs = PrivilegeResource.Find(resourcePrivileges, new ResourceObject("Context:Print Jobs", "MovePrintedJobs"), PrivilegeTypes.Application);
            DeleteJobs = PrivilegeResource.Find(resourcePrivileges, new ResourceObject("Context:Print Jobs", "DeleteJobs"), PrivilegeTypes.Application);
            PrintWithoutPassword = PrivilegeResource.Find(resourcePrivileges, new ResourceObject("Context:Print Jobs", "PrintWOPwd"), PrivilegeTypes.Application);
            ChargeUserAccounts = PrivilegeResource.Find(resourcePrivileges, new ResourceObject("Context:User Accounts", "ChargeUserAccounts"), PrivilegeTypes.Application);
            GlobalResourcePrivilege = PrivilegeResource.Global(resourcePrivileges);
            // An application role chosen earlier is kept; a new empty entry is only made when none
            // exists yet.
            if (ApplicationRole == null) ApplicationRole = new ResourcePrivilege(new ResourceObject(), PrivilegeTypes.Application);
            managementZonePrivilegeEditor.Initialize();
            bool hasEditPrivileges = CanEditPrivileges(role);
            NegationPermission negationPermission;
            // The placeholder zone row takes its negation permission from the first privilege that
            // grants "ManagementZone", or an empty one if there is none.
            ResourcePrivilege m = resourcePrivileges.Where(rp => rp.NegationPermission.HasGrantedPermission("ManagementZone")).FirstOrDefault();
            if (m != null)
                negationPermission = m.NegationPermission;
            else negationPermission = new NegationPermission();

            // The placeholder row is named "zonce", shows the localized Default_Zone text, and has
            // level 0. SetDefaultZone finds it by that name and renames it to the chosen zone.
            ResourcePrivilege zonce = new ResourcePrivilege(new ResourceObject("zonce", ResourceTypes.Zone, CustomStrings.Localization("Default_Zone")), PrivilegeTypes.ManagementZone, 0, negationPermission);
            managementZonePrivilegeEditor.Add(zonce, true);
            managementZonePrivilegeEditor.Update(resourcePrivileges, hasEditPrivileges);
            // Creating queues can only be edited when editing is allowed and the zone editor has
            // more than one row, for example the placeholder plus one real zone.
            creationPermissionEditor1.Update(resourcePrivileges, role.PrintQueues, hasEditPrivileges && managementZonePrivilegeEditor.Count > 1);
            // Rebinding the grid shows the rows added by Add and Update above.
            managementZonePrivilegeEditor.gridControl2.DataSource = managementZonePrivilegeEditor.Privileges;

            List<ManagementZone> mzForCmEditor = new List<ManagementZone>();

            // The zones combo is refilled from the database on every Update; its items are
            // ManagementZone objects.
            IDBClientManager dbManager = BaseClientFactory.NewClient();
            dbManager.DoCommand(delegate(PSComDBClient dbClient)
            {
                comboBoxZones.Items.Clear();
                Array.ForEach(dbClient.GetAllManagementZoneInfo(), z => comboBoxZones.Items.Add(z));
            });
            // With no focused zone the argument is null, because the local list is empty, and
            // SetDefaultZone returns at once.
            SetDefaultZone(GetFocusedManagementZone() == null ? mzForCmEditor.FirstOrDefault() : GetFocusedManagementZone());

            movePrintJobCheckBox.Enabled = chargeUsersCheckBox.Enabled = deletePrintJobsCheckBox.Enabled = printWithoutPasswordCheckBox.Enabled = applicationRoleComboBoxEdit.Enabled = hasEditPrivileges;
            

            // The move box reflects two privileges: if both are editable and one is checked while
            // the other is not, the box shows Indeterminate.
            movePrintJobCheckBox.CheckState = CheckedState("MovePrintJob", MoveQueuedJobs, MovePrintedJobs);
            deletePrintJobsCheckBox.CheckState = CheckedState("DeleteJob", DeleteJobs);
            printWithoutPasswordCheckBox.CheckState = CheckedState("PrintWithoutPassword", PrintWithoutPassword);
            chargeUsersCheckBox.CheckState = CheckedState("ChargeUserAccount", ChargeUserAccounts);
            
            if (resourcePrivileges == null) return;

            bool found = false;

            // Only the first entry referencing an AppRole decides the selection, since both
            // branches set found and end the loop. If its name is not in the shared list, "None"
            // is shown. If no such entry exists, index 0 is selected after the loop.
            foreach (ResourcePrivilege rp in resourcePrivileges)
            {
                if (rp.Privilege is ResourceObjectPrivilege && (rp.Privilege as ResourceObjectPrivilege).ResourceObject.ReferenceType == ResourceTypes.AppRole)
                {
                    ResourceObjectPrivilege r = rp.Privilege as ResourceObjectPrivilege;
                    if (applicationRoles.Where(ar => ar.Name == r.ResourceObject.Name).ToList().Count == 0)
                    {
                        applicationRoleComboBoxEdit.SelectedIndex = 0;
                        found = true;
                    }
                    else
                    {
                        // The fixed role-name literal is shown as the localized Super_Admin_Role
                        // text, the same mapping the display and draw handlers apply.
                        applicationRoleComboBoxEdit.SelectedItem = r.ResourceObject.Name == "7IT 8[l6P2i rolD c3w/3Q A-d$m:I-n3}($r4H}toÃç{" ? CustomStrings.Localization("Super_Admin_Role") : r.ResourceObject.Name;
                        found = true;
                    }
                    if (found) break;
                }
            }
            if (!found) applicationRoleComboBoxEdit.SelectedIndex = 0;

        }


        #endregion


        private void managementZonePrivilegeEditor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }



        //Manchmal will ich den Ersteller von neuen Queues nicht ändern dürfen. Z.B. zonce.
        void UpdateCreationPermissionEditorStatus(bool CanEdit)
        {
            // The property is only assigned when the value actually changes.
            if (creationPermissionEditor1.CreationAllowed != CanEdit)
                creationPermissionEditor1.CreationAllowed = CanEdit;
        }

        /// <summary>
        /// Returns without touching the list when editing is not allowed or the zone editor reports
        /// an error. Otherwise the zone editor and the creation editor write their changes first,
        /// then the four check boxes write theirs. Last, when the global level is at least Use,
        /// missing entries for the selected creation object and the application role are appended.
        /// </summary>
        void IRolePrivilegesEditor.GrantPrivileges(Role role, BindingList<ResourcePrivilege> resourcePrivileges)
        {
            if (!CanEditPrivileges(role) || managementZonePrivilegeEditor.HasError) return;
            managementZonePrivilegeEditor.GrantPrivileges(resourcePrivileges);
            creationPermissionEditor1.UpdateResourcePrivileges(resourcePrivileges);

            // Any state other than Unchecked counts as a grant. An Indeterminate move box
            // therefore sets Grant on both move entries that CanEdit accepts.
            GrantRevokePrivilege("MovePrintJob", movePrintJobCheckBox.CheckState != CheckState.Unchecked, MoveQueuedJobs, MovePrintedJobs);
            GrantRevokePrivilege("DeleteJob", deletePrintJobsCheckBox.CheckState != CheckState.Unchecked, DeleteJobs);
            GrantRevokePrivilege("PrintWithoutPassword", printWithoutPasswordCheckBox.CheckState != CheckState.Unchecked, PrintWithoutPassword);
            GrantRevokePrivilege("ChargeUserAccount", chargeUsersCheckBox.CheckState != CheckState.Unchecked, ChargeUserAccounts);


            // Depends on Update having set the global entry to one whose Privilege is a
            // ResourceObjectPrivilege.
            if ((globalResourcePrivilege.Privilege as ResourceObjectPrivilege).PermissionLevel >= (int)ResourceObjectPermissionLevel.Use)
            {

                //Grant Created Queue Permission
                ResourceObject resourceObject = creationPermissionEditor1.SelectedResourceObject;
                if (resourceObject != null)
                {
                    // The match is by name only, whatever the type. A queue privilege at Use level
                    // with a Grant operation is added only when no entry carries that name.
                    IEnumerable<ResourcePrivilege> r = resourcePrivileges.Where(rp => rp.ResourceObject.Name == resourceObject.Name).ToList();
                    if (r.Count() < 1)
                    {
                        ResourcePrivilege newResourcePrivilege = new ResourcePrivilege(new ResourceObject(resourceObject.Name, resourceObject.ReferenceType), PrivilegeTypes.Queue, (Int32)ResourceObjectPermissionLevel.Use);
                        newResourcePrivilege.Privilege.PrivilegeOperation = ResourcePrivilege.PrivilegeOperation_TypeToString(PrivilegeOperator.Grant);
                        resourcePrivileges.Add(newResourcePrivilege);
                        newResourcePrivilege.PropertyChanged += Forward_PropertyChanged;
                    }
                }

                //Create Application Role
                if (((ResourceObjectPrivilege)ApplicationRole.Privilege).PermissionLevel != (Int32)ResourceObjectPermissionLevel.None)
                {
                    ResourceObjectPrivilege r;
                    if ((r = resourcePrivileges.Where(rp => rp.Privilege is ResourceObjectPrivilege 
                                                                && ((rp.Privilege as ResourceObjectPrivilege).ResourceObject.ReferenceType == ResourceTypes.AppRole)).Select(rp => rp.Privilege as ResourceObjectPrivilege).FirstOrDefault()) == null)
                    {
                        // The entry appended here has an empty name and the AppRole reference
                        // type.
                        ResourceObject nonRo = new ResourceObject("", ResourceTypes.AppRole, "");
                        ResourcePrivilege newResourcePrivilege = new ResourcePrivilege(nonRo, PrivilegeTypes.Application);
                        newResourcePrivilege.Privilege.PrivilegeOperation = ResourcePrivilege.PrivilegeOperation_TypeToString(PrivilegeOperator.Grant);
                        resourcePrivileges.Add(newResourcePrivilege);
                        newResourcePrivilege.PropertyChanged += Forward_PropertyChanged;
                    }
                }
            }
        }


        /// <summary>
        /// Docks the control at the top of a new fill-docked panel, adds a label with the title,
        /// and appends the panel to ContentPanel. Panels therefore appear in call order.
        /// </summary>
        private void createCollapsablePanel(string title, Control control)
        {
            control.Dock = DockStyle.Top;
            control.Location = new Point(0, 0);
            Panel panel1 = new Panel();
            Label label1 = new Label();
            panel1.SuspendLayout();
            //
            // panel1
            // 
            panel1.Controls.Add(control);
            panel1.Controls.Add(label1);
            panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(3, 3);
            panel1.Name = title;
            panel1.Size = new System.Drawing.Size(200, 50);
            panel1.Text = title;
            panel1.TabIndex = 1;
            //
            // label1
            //             
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 10);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(53, 13);
            label1.TabIndex = 0;
            label1.Text = title; 
                        
            panel1.ResumeLayout(false);
            ContentPanel.Controls.Add(panel1);
        }

        /// <summary>
        /// The focused zone is stored in the zone editor's own field. SetDefaultZone and
        /// MZNameChanged also write it directly, and CanEditPrivileges and the check-box handlers
        /// read it.
        /// </summary>
        public void SetFocusedManagementZone(ManagementZone zone)
        {
            this.managementZonePrivilegeEditor.focusedManagementZone = zone;
        }
        public ManagementZone GetFocusedManagementZone()
        {
            return this.managementZonePrivilegeEditor.focusedManagementZone;
        }

        /// <summary>
        /// True only when several conditions all hold. The privilege and the role must be present,
        /// the privilege must be a ResourceObjectPrivilege, and the role must have editable
        /// privileges. Exactly one current available zone rooted at the role's zone must have
        /// ModifyRoles, matched exactly, unlike the FullAccess test in CanEditPrivileges. Finally,
        /// the level must not be None.
        /// </summary>
        bool CanEdit(Role role, ResourcePrivilege resourcePrivilege, string privilege)
        {
            return resourcePrivilege != null && role != null &&
                resourcePrivilege.Privilege is ResourceObjectPrivilege &&
                role.PrivilegesAreEditable &&
                StaticHelper.IAvailableManagementZones.ManagementZones.Where(m => m.Zone.IsCurrent && m.Zone.RootKey == role.ManagementZoneReference && m.Permission == (int)AccessPermissions.ModifyRoles).Count() == 1 &&
                ((ResourceObjectPrivilege)resourcePrivilege.Privilege).PermissionLevel != (int)ResourceObjectPermissionLevel.None;
        }

        /// <summary>
        /// Combines several entries into one box state, skipping those CanEdit rejects. The first
        /// accepted entry sets Checked or Unchecked, and a later accepted entry that disagrees
        /// returns Indeterminate at once. For example, queued jobs checked and printed jobs
        /// unchecked gives Checked, then Indeterminate. When no entry is accepted the result is
        /// Unchecked.
        /// </summary>
        CheckState CheckedState(string privilege, params ResourcePrivilege[] resourcePrivileges)
        {
            CheckState? checkState = null;

            foreach (ResourcePrivilege rp in resourcePrivileges)
            {
                if (!CanEdit(CurrentRole, rp, privilege)) continue;

                bool privilegeIsChecked = rp.Privilege.Status == PrivilegeStatus.Checked;

                if (checkState == null)
                {
                    if (privilegeIsChecked)
                        checkState = CheckState.Checked;
                    else
                        checkState = CheckState.Unchecked;
                    continue;
                }
                if (privilegeIsChecked && checkState == CheckState.Unchecked || !privilegeIsChecked && checkState == CheckState.Checked)
                    return CheckState.Indeterminate;
            }

            if (checkState == null)
                checkState = CheckState.Unchecked;
            return (CheckState)checkState;
        }
        /// <summary>
        /// Sets the operation on each entry that CanEdit accepts: None for entries at level None,
        /// otherwise Grant or Revoke depending on grant. Any exception ends the loop and is
        /// discarded, so later entries keep their previous operation.
        /// </summary>
        void GrantRevokePrivilege(string privilege, bool grant, params ResourcePrivilege[] resourcePrivileges)
        {
            try
            {
                foreach (ResourcePrivilege resourcePrivilege in resourcePrivileges)
                {
                    if (!CanEdit(CurrentRole, resourcePrivilege, privilege)) continue;
                    if ((resourcePrivilege.Privilege as ResourceObjectPrivilege).PermissionLevel == (int)ResourceObjectPermissionLevel.None)
                    {
                        resourcePrivilege.Privilege.PrivilegeOperation = ResourcePrivilege.PrivilegeOperation_TypeToString(PrivilegeOperator.None);
                        continue;
                    }
                    resourcePrivilege.Privilege.PrivilegeOperation = ResourcePrivilege.PrivilegeOperation_TypeToString(grant ? PrivilegeOperator.Grant : PrivilegeOperator.Revoke);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Refuses a level change only when the current user lacks admin privileges and the row
        /// holds admin privileges. An admin may change any row, and a non-admin may change
        /// non-admin rows.
        /// </summary>
        bool CanChangeServerPrivilegeLevel(ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel privilegeLevel, ResourcePrivilege resourcePrivilege)
        {
                var isCurrentUserAdmin = managementZonePrivilegeEditor.ReferencedUserPrivilegesValidator().ContainsAdminPrivileges();
            var isAdmin = resourcePrivilege.ContainsAdminPrivileges();
            return isCurrentUserAdmin || (!isCurrentUserAdmin && !isAdmin);
        }

        /// <summary>
        /// Runs only when the box becomes checked. If the focused zone references "(server)", the
        /// MovePrintedJobs notice is shown first. If that is refused, the MoveQueuedJobs notice
        /// follows, and the box is unchecked only when that is refused too. Unchecking raises
        /// CheckStateChanged again, which returns at the first test.
        /// </summary>
        private void movePrintJobCheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            if (!movePrintJobCheckBox.Checked) return;
            var focusedZone = GetFocusedManagementZone();
            HashSet<string> affectedZoneNames = new HashSet<string>();
            GetFocusedManagementZone().ZoneReferenceList.ForEach(z => affectedZoneNames.Add(z.Name));
            // A focused zone with no referenced zones needs no confirmation.
            if (affectedZoneNames.Count < 1) return;
            if (affectedZoneNames.Contains("(server)"))
                if (ResourcePrivilege.ShowExtendedPrivilegeNotice("MovePrintedJobs") != DialogResult.OK)
                {
                    if (ResourcePrivilege.ShowExtendedPrivilegeNotice("MoveQueuedJobs") != DialogResult.OK)
                        movePrintJobCheckBox.Checked = false;
                    return;
                }
                else
                    return;
            if (affectedZoneNames.Contains("(server)") && ResourcePrivilege.ShowExtendedPrivilegeNotice("MoveQueuedJobs") != DialogResult.OK)
                movePrintJobCheckBox.Checked = false;
        }
        /// <summary>
        /// Same pattern with the DeleteJobs notice: when "(server)" is referenced and the notice is
        /// not confirmed, the box is unchecked again.
        /// </summary>
        private void deletePrintJobsCheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            if (!deletePrintJobsCheckBox.Checked) return;
            var focusedZone = GetFocusedManagementZone();
            HashSet<string> affectedZoneNames = new HashSet<string>();
            GetFocusedManagementZone().ZoneReferenceList.ForEach(z => affectedZoneNames.Add(z.Name));
            if (affectedZoneNames.Count < 1) return;
                if (affectedZoneNames.Contains("(server)") && ResourcePrivilege.ShowExtendedPrivilegeNotice("DeleteJobs") != DialogResult.OK)
                    deletePrintJobsCheckBox.Checked = false;
                else
                    return;
        }
        /// <summary>
        /// Asks with the PrintWOPwd notice when "(server)" is among the referenced zones, and
        /// unchecks the box on refusal.
        /// </summary>
        private void printWithoutPasswordCheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            if (!printWithoutPasswordCheckBox.Checked) return;
            var focusedZone = GetFocusedManagementZone();
            HashSet<string> affectedZoneNames = new HashSet<string>();
            GetFocusedManagementZone().ZoneReferenceList.ForEach(z => affectedZoneNames.Add(z.Name));
            if (affectedZoneNames.Count < 1) return;          
            if (affectedZoneNames.Contains("(server)"))
                if (ResourcePrivilege.ShowExtendedPrivilegeNotice("PrintWOPwd") != DialogResult.OK)
                    printWithoutPasswordCheckBox.Checked = false;
                else
                    return;
        }
        /// <summary>
        /// Unlike the other three handlers there is no early return for an empty set, but an empty
        /// set cannot contain "(server)", so no notice is shown.
        /// </summary>
        private void chargeUsersCheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            if (!chargeUsersCheckBox.Checked) return;
            var focusedZone = GetFocusedManagementZone();
            HashSet<string> affectedZoneNames = new HashSet<string>();
            GetFocusedManagementZone().ZoneReferenceList.ForEach(z => affectedZoneNames.Add(z.Name));
            if (affectedZoneNames.Contains("(server)"))
                if (ResourcePrivilege.ShowExtendedPrivilegeNotice("ChargeUserAccounts") != DialogResult.OK)
                    chargeUsersCheckBox.Checked = false;
        }

        
        /// <summary>
        /// Null shows the localized "None", the fixed role-name literal shows the localized
        /// Super_Admin_Role text, and any other value shows its own text.
        /// </summary>
        private void applicationRoleComboBoxEdit_Properties_CustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
        {
            e.DisplayText = e.Value == null ? CustomStrings.Localization("None") :
                                    e.Value.ToString() == "7IT 8[l6P2i rolD c3w/3Q A-d$m:I-n3}($r4H}toÃç{" ? CustomStrings.Localization("Super_Admin_Role") :
                                                                                                    e.Value.ToString();
        }

        /// <summary>
        /// Draws each list item with the same name mapping as the display text. Handled is set to
        /// true so the default drawing is skipped.
        /// </summary>
        private void applicationRoleComboBoxEdit_Properties_DrawItem(object sender, ListBoxDrawItemEventArgs e)
        {
            int count = applicationRoleComboBoxEdit.Properties.Items.Count;
            if (count == 0) return;
            string draw = e.Item.ToString() == "7IT 8[l6P2i rolD c3w/3Q A-d$m:I-n3}($r4H}toÃç{" ? CustomStrings.Localization("Super_Admin_Role") :
                                                    e.Item.ToString();
            e.Appearance.DrawBackground(e.Cache, e.Bounds);
            e.Appearance.DrawString(e.Cache, draw, e.Bounds);
            e.Handled = true;
        }

        /// <summary>
        /// Index 0 turns the current application role into an empty AppRole entry at level None,
        /// which GrantPrivileges then ignores. Any other index i takes applicationRoles[i], where
        /// the placeholder occupies index 0. The name is parsed through NameUtility.ParseName, and
        /// ApplicationRole is replaced by a new Application entry whose level is copied from the
        /// freshly built privilege.
        /// </summary>
        private void applicationRoleComboBoxEdit_Properties_EditValueChanged(object sender, EventArgs e)
        {
            int selectedIndex = applicationRoleComboBoxEdit.SelectedIndex;
            if (selectedIndex == 0)
            {
                ((ResourceObjectPrivilege)ApplicationRole.Privilege).PermissionLevel = (Int32)ResourceObjectPermissionLevel.None;
                ApplicationRole.ResourceObject.Name = "";
                ApplicationRole.ResourceObject.ReferenceType = ResourceTypes.AppRole;
                return;
            }

            if (applicationRole == null) applicationRole = new ResourcePrivilege(new ResourceObject(applicationRoles[selectedIndex].Name, ResourceTypes.AppRole), PrivilegeTypes.Application);
            string selectedText = applicationRoleComboBoxEdit.SelectedText = applicationRoleComboBoxEdit.Text;
            ResourceObjectPrivilege newValue = new ResourceObjectPrivilege(new ResourceObject(NameUtility.ParseName(applicationRoles[selectedIndex].Name), applicationRoles[selectedIndex].ReferenceType), PrivilegeTypes.Application);
            ApplicationRole = new ResourcePrivilege(newValue.ResourceObject, PrivilegeTypes.Application);

            ((ResourceObjectPrivilege)ApplicationRole.Privilege).PermissionLevel = newValue.PermissionLevel;
        }

        /// <summary>
        /// The combo items are the ManagementZone objects added in Update, so the selection can be
        /// cast back directly.
        /// </summary>
        private void comboBoxZones_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox selectedCB = (sender as ComboBox);
            ManagementZone selectedMZ = (ManagementZone)(selectedCB.SelectedItem);

            SetDefaultZone(selectedMZ);
        }

        /// <summary>
        /// Null leaves everything unchanged. The placeholder "zonce" row takes the zone's name, or
        /// keeps "zonce" when that name is null, and its parent name is read from the database. It
        /// then becomes the creation editor's selected row, and the zone becomes the focused one.
        /// Once renamed, the row no longer matches "zonce" in a later call.
        /// </summary>
        private void SetDefaultZone(ManagementZone selectedMZ)
        {
            if (selectedMZ == null) return;
            ResourcePrivilege rp = managementZonePrivilegeEditor.Privileges.Where(p => p.Privilege is ManagementZonePrivilege && p.ResourceObject.Name == "zonce").FirstOrDefault();
            if (rp != null)
            {
                rp.ResourceObject.Name = selectedMZ.Name ?? "zonce";
                IDBClientManager manager = BaseClientFactory.NewClient();
                manager.DoCommand(dbClient =>
                {
                    rp.ResourceObject.ParentName = dbClient.GetManagementZoneInfo(rp.ResourceObject.Name).Parent;
                });
                creationPermissionEditor1.selectedRow = rp;
                managementZonePrivilegeEditor.focusedManagementZone = selectedMZ;
            }
        }

        /// <summary>
        /// Returns null when the name is acceptable, otherwise an ErrorInfo. A null or blank value
        /// gives a Critical error. If exactly one editor row matches a zone referenced by the
        /// focused zone, the result is a User1 error with the localized UserRoleDialog_1 text. For
        /// example, rows A and B with references to A give a count of 1. Otherwise a name the
        /// database already knows gives a Critical error.
        /// </summary>
        private DevExpress.XtraEditors.DXErrorProvider.ErrorInfo MZNameChanging(System.Object Object, System.Object newValue)
        {
            ErrorInfo errInfo = null;

            // An explicit cast, so the new value must be a string or null.
            string strVal = (String)newValue;
    
            if(string.IsNullOrWhiteSpace(strVal))
            {
                errInfo = new DevExpress.XtraEditors.DXErrorProvider.ErrorInfo();
                errInfo.ErrorType = ErrorType.Critical;
                errInfo.ErrorText = "ManagementZone name cannot be empty.";
            }
            else if(managementZonePrivilegeEditor.focusedManagementZone != null && managementZonePrivilegeEditor.Privileges.Count(rp => managementZonePrivilegeEditor.focusedManagementZone.ZoneReferenceList.Where(z => z.Name == rp.ResourceObject.Name).Count() == 1) == 1)
            {
                errInfo = new DevExpress.XtraEditors.DXErrorProvider.ErrorInfo();
                errInfo.ErrorType = ErrorType.User1;
                errInfo.ErrorText = CustomStrings.Localization("UserRoleDialog_1");
                return errInfo;
            }
            else
            {
                bool er = false;
                IDBClientManager dbManager = BaseClientFactory.NewClient();
                dbManager.DoCommand((dbClient) => 
                    er = dbClient.GetManagementZoneInfo(strVal) != null);
                if(er)
                {
                    errInfo = new DevExpress.XtraEditors.DXErrorProvider.ErrorInfo();
                    errInfo.ErrorType = ErrorType.Critical;
                    errInfo.ErrorText = "This name already exists!";
                }
            }
            return errInfo;
            
            
        }
        
        /// <summary>
        /// Runs after a zone rename. It records the error state on the global privilege and stops
        /// when there is an error or the zone is already in the list. If "(server)" is referenced,
        /// the Create notice is shown, and the method returns whether it is accepted or refused;
        /// refusal also rolls the name back. Otherwise the IncludeSubZones notice may roll it back.
        /// If the name survives and differs from the popped old name, the zone is written to the
        /// database.
        /// </summary>
        private void MZNameChanged(System.Object Object, System.Object newValue, bool hasError)
        {
            var managementZone = Object as ManagementZone;
            if (managementZone.inList) return;
            GlobalResourcePrivilege.HasError = hasError;
            if (hasError) return;
            
            if(managementZone != null && !managementZone.inList)
            {
                string affectedZoneName = managementZone.Name;
                string newValueText = (string)newValue;
                HashSet<string> affectedZoneNames = new HashSet<string>();
                managementZone.ZoneReferenceList.ForEach(z => affectedZoneNames.Add(z.Name));

                if(affectedZoneNames.Count > 0)
                {
                    if (affectedZoneNames.Contains("(server)"))
                        if (ResourcePrivilege.ShowExtendedPrivilegeNotice("Create") != DialogResult.OK)
                        {
                            string s = managementZone.Name;
                            // The rollback removes every occurrence of the typed text: "EastEast"
                            // with new text "East" becomes "", and the lookup then falls back to
                            // "zonce".
                            managementZone.Name = managementZone.Name.Replace(newValueText, "");
                            s = managementZone.Name;

                            IDBClientManager manager1 = BaseClientFactory.NewClient();
            manager1.DoCommand(dbClient =>
                                                        
                                                                                managementZonePrivilegeEditor.focusedManagementZone = dbClient.GetManagementZoneInfo(s.Length > 0 ? s : "zonce"));
                            creationPermissionEditor1.selectedRow.ResourceObject.Name = managementZone.Name;
                            return;
                        }
                        else return;

                    // Asks only when some row whose name ends with the zone name has non-zero
                    // privilege flags. The referenced zone names are passed to the notice.
                    if ( managementZonePrivilegeEditor.Privileges.Where(r => r.ResourceObject.Name.EndsWith(affectedZoneName)).Count(r => r.Privilege.PrivilegeFlags != 0) > 0 && ResourcePrivilege.ShowExtendedPrivilegeNotice("IncludeSubZones", affectedZoneNames) != DialogResult.OK)
                    {
                                string s = managementZone.Name;
                                s = managementZone.Name;
                                managementZone.Name = managementZone.Name.Replace(newValueText, "");
                                s = managementZone.Name;

                                IDBClientManager manager1 = BaseClientFactory.NewClient();
                                manager1.DoCommand(dbClient =>
                                    managementZonePrivilegeEditor.focusedManagementZone = dbClient.GetManagementZoneInfo(s.Length > 0 ? s : "zonce"));
                                creationPermissionEditor1.selectedRow.ResourceObject.Name = managementZone.Name;
                                return;
                    }
                }
                
                managementZone.SelectedResourceName = "";
                // Takes the previous name from NameTaskUtility.OldStrings; an unchanged name ends
                // here without touching the database.
                string oldName = NameTaskUtility.OldStrings.Pop();
                if (oldName == managementZone.Name) return;

                #region Aktualisiere DB und Zone Updates
                string newName = managementZone.Name;
                string zoneName = managementZone.Name;
                ManagementZone focusedMz = null;

                IDBClientManager manager = BaseClientFactory.NewClient();
                manager.DoCommand(dbClient =>
                {
                    // An empty name is looked up as "zonce". If nothing is found, the zone's keys
                    // are cleared and it is written once before the second lookup.
                    focusedMz = dbClient.GetManagementZoneInfo(zoneName == "" ? "zonce" : zoneName);

                    if (focusedMz == null)
                    {
                        managementZone.RootKey = managementZone.ParentKey = managementZone.ThreadKey = null;
                        int r = dbClient.UpdateManagementZoneInfo(managementZone);
                    }
                    managementZone.Name = managementZone.Name.Replace(newValueText, "");
                    // Re-reads either "zonce" or the found zone, makes it the focused zone, and
                    // then gives both objects the new name before the final write. The creation
                    // editor's selected row also takes the new name.
                    focusedMz = dbClient.GetManagementZoneInfo(focusedMz == null ? "zonce" : focusedMz.Name);

                    managementZonePrivilegeEditor.focusedManagementZone = focusedMz;

                    focusedMz.Name = newName;
                    managementZone.Name = newName;

                    int i = dbClient.UpdateManagementZoneInfo(managementZone);

                    creationPermissionEditor1.selectedRow.ResourceObject.Name = focusedMz.Name;
                });
                #endregion
                
            }
        }

        /// <summary>
        /// Disposes the designer container's components before the base class disposes the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the sections that the constructor later moves into ContentPanel, and wires the
        /// combo and check-box handlers. Layout is suspended while the controls are set up, and
        /// BeginInit and EndInit bracket the DevExpress editor's properties.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ContentPanel = new ElteLix.Administrator.Controls.VerticalCollapsablePanelGroup();
            this.managementZonePrivilegeEditor = new ResourceObjectPrivilegeEditor();
            this.creationPermissionPanel = new System.Windows.Forms.Panel();
            this.creationPermissionEditor1 = new CreationPermissionEditor();
            this.labelDefaultZone = new System.Windows.Forms.Label();
            this.comboBoxZones = new System.Windows.Forms.ComboBox();
            this.userAccountsResourcePrivilegesEditor1 = new UserAccountsResourcePrivilegesEditor();
            this.applicationAccessPanel = new System.Windows.Forms.Panel();
            this.applicationRoleLabel = new System.Windows.Forms.Label();
            this.applicationRoleComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.printJobsPanel = new System.Windows.Forms.Panel();
            this.movePrintJobCheckBox = new System.Windows.Forms.CheckBox();
            this.deletePrintJobsCheckBox = new System.Windows.Forms.CheckBox();
            this.printWithoutPasswordCheckBox = new System.Windows.Forms.CheckBox();
            this.chargeUsersCheckBox = new System.Windows.Forms.CheckBox();
            this.warningProvider = new ElteLix.Administrator.Controls.ErrorProviderFixed();
            this.creationPermissionPanel.SuspendLayout();
            this.applicationAccessPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.applicationRoleComboBoxEdit.Properties)).BeginInit();
            this.printJobsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ContentPanel
            // 
            this.ContentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ContentPanel.Location = new System.Drawing.Point(0, 0);
            this.ContentPanel.Name = "ContentPanel";
            this.ContentPanel.Size = new System.Drawing.Size(600, 500);
            this.ContentPanel.TabIndex = 0;
            // 
            // managementZonePrivilegeEditor
            // 
            this.managementZonePrivilegeEditor.Name = "managementZonePrivilegeEditor";
            this.managementZonePrivilegeEditor.Size = new System.Drawing.Size(600, 200);
            this.managementZonePrivilegeEditor.TabIndex = 0;
            this.managementZonePrivilegeEditor.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.managementZonePrivilegeEditor_PropertyChanged);
            // 
            // creationPermissionPanel
            // 
            this.creationPermissionPanel.Controls.Add(this.comboBoxZones);
            this.creationPermissionPanel.Controls.Add(this.labelDefaultZone);
            this.creationPermissionPanel.Controls.Add(this.creationPermissionEditor1);
            this.creationPermissionPanel.Name = "creationPermissionPanel";
            this.creationPermissionPanel.Size = new System.Drawing.Size(600, 120);
            this.creationPermissionPanel.TabIndex = 1;
            // 
            // creationPermissionEditor1
            // 
            this.creationPermissionEditor1.Location = new System.Drawing.Point(3, 3);
            this.creationPermissionEditor1.Name = "creationPermissionEditor1";
            this.creationPermissionEditor1.Size = new System.Drawing.Size(594, 80);
            this.creationPermissionEditor1.TabIndex = 0;
            // 
            // labelDefaultZone
            // 
            this.labelDefaultZone.AutoSize = true;
            this.labelDefaultZone.Location = new System.Drawing.Point(3, 92);
            this.labelDefaultZone.Name = "labelDefaultZone";
            this.labelDefaultZone.Size = new System.Drawing.Size(70, 13);
            this.labelDefaultZone.TabIndex = 1;
            this.labelDefaultZone.Text = "Default zone:";
            // 
            // comboBoxZones
            // 
            this.comboBoxZones.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxZones.FormattingEnabled = true;
            this.comboBoxZones.Location = new System.Drawing.Point(100, 89);
            this.comboBoxZones.Name = "comboBoxZones";
            this.comboBoxZones.Size = new System.Drawing.Size(250, 21);
            this.comboBoxZones.TabIndex = 2;
            this.comboBoxZones.SelectedIndexChanged += new System.EventHandler(this.comboBoxZones_SelectedIndexChanged);
            // 
            // userAccountsResourcePrivilegesEditor1
            // 
            this.userAccountsResourcePrivilegesEditor1.Name = "userAccountsResourcePrivilegesEditor1";
            this.userAccountsResourcePrivilegesEditor1.Size = new System.Drawing.Size(600, 150);
            this.userAccountsResourcePrivilegesEditor1.TabIndex = 2;
            // 
            // applicationAccessPanel
            // 
            this.applicationAccessPanel.Controls.Add(this.applicationRoleComboBoxEdit);
            this.applicationAccessPanel.Controls.Add(this.applicationRoleLabel);
            this.applicationAccessPanel.Name = "applicationAccessPanel";
            this.applicationAccessPanel.Size = new System.Drawing.Size(600, 40);
            this.applicationAccessPanel.TabIndex = 3;
            // 
            // applicationRoleLabel
            // 
            this.applicationRoleLabel.AutoSize = true;
            this.applicationRoleLabel.Location = new System.Drawing.Point(3, 12);
            this.applicationRoleLabel.Name = "applicationRoleLabel";
            this.applicationRoleLabel.Size = new System.Drawing.Size(85, 13);
            this.applicationRoleLabel.TabIndex = 0;
            this.applicationRoleLabel.Text = "Application role:";
            // 
            // applicationRoleComboBoxEdit
            // 
            this.applicationRoleComboBoxEdit.Location = new System.Drawing.Point(100, 9);
            this.applicationRoleComboBoxEdit.Name = "applicationRoleComboBoxEdit";
            this.applicationRoleComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.applicationRoleComboBoxEdit.Properties.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(this.applicationRoleComboBoxEdit_Properties_CustomDisplayText);
            this.applicationRoleComboBoxEdit.Properties.DrawItem += new DevExpress.XtraEditors.ListBoxDrawItemEventHandler(this.applicationRoleComboBoxEdit_Properties_DrawItem);
            this.applicationRoleComboBoxEdit.Properties.EditValueChanged += new System.EventHandler(this.applicationRoleComboBoxEdit_Properties_EditValueChanged);
            this.applicationRoleComboBoxEdit.Size = new System.Drawing.Size(250, 20);
            this.applicationRoleComboBoxEdit.TabIndex = 1;
            // 
            // printJobsPanel
            // 
            this.printJobsPanel.Controls.Add(this.chargeUsersCheckBox);
            this.printJobsPanel.Controls.Add(this.printWithoutPasswordCheckBox);
            this.printJobsPanel.Controls.Add(this.deletePrintJobsCheckBox);
            this.printJobsPanel.Controls.Add(this.movePrintJobCheckBox);
            this.printJobsPanel.Name = "printJobsPanel";
            this.printJobsPanel.Size = new System.Drawing.Size(600, 104);
            this.printJobsPanel.TabIndex = 4;
            // 
            // movePrintJobCheckBox
            // 
            this.movePrintJobCheckBox.AutoSize = true;
            this.movePrintJobCheckBox.Location = new System.Drawing.Point(6, 6);
            this.movePrintJobCheckBox.Name = "movePrintJobCheckBox";
            this.movePrintJobCheckBox.Size = new System.Drawing.Size(100, 17);
            this.movePrintJobCheckBox.TabIndex = 0;
            this.movePrintJobCheckBox.Text = "Move print jobs";
            this.movePrintJobCheckBox.UseVisualStyleBackColor = true;
            this.movePrintJobCheckBox.CheckStateChanged += new System.EventHandler(this.movePrintJobCheckBox_CheckStateChanged);
            // 
            // deletePrintJobsCheckBox
            // 
            this.deletePrintJobsCheckBox.AutoSize = true;
            this.deletePrintJobsCheckBox.Location = new System.Drawing.Point(6, 29);
            this.deletePrintJobsCheckBox.Name = "deletePrintJobsCheckBox";
            this.deletePrintJobsCheckBox.Size = new System.Drawing.Size(104, 17);
            this.deletePrintJobsCheckBox.TabIndex = 1;
            this.deletePrintJobsCheckBox.Text = "Delete print jobs";
            this.deletePrintJobsCheckBox.UseVisualStyleBackColor = true;
            this.deletePrintJobsCheckBox.CheckStateChanged += new System.EventHandler(this.deletePrintJobsCheckBox_CheckStateChanged);
            // 
            // printWithoutPasswordCheckBox
            // 
            this.printWithoutPasswordCheckBox.AutoSize = true;
            this.printWithoutPasswordCheckBox.Location = new System.Drawing.Point(6, 52);
            this.printWithoutPasswordCheckBox.Name = "printWithoutPasswordCheckBox";
            this.printWithoutPasswordCheckBox.Size = new System.Drawing.Size(133, 17);
            this.printWithoutPasswordCheckBox.TabIndex = 2;
            this.printWithoutPasswordCheckBox.Text = "Print without password";
            this.printWithoutPasswordCheckBox.UseVisualStyleBackColor = true;
            this.printWithoutPasswordCheckBox.CheckStateChanged += new System.EventHandler(this.printWithoutPasswordCheckBox_CheckStateChanged);
            // 
            // chargeUsersCheckBox
            // 
            this.chargeUsersCheckBox.AutoSize = true;
            this.chargeUsersCheckBox.Location = new System.Drawing.Point(6, 75);
            this.chargeUsersCheckBox.Name = "chargeUsersCheckBox";
            this.chargeUsersCheckBox.Size = new System.Drawing.Size(128, 17);
            this.chargeUsersCheckBox.TabIndex = 3;
            this.chargeUsersCheckBox.Text = "Charge user accounts";
            this.chargeUsersCheckBox.UseVisualStyleBackColor = true;
            this.chargeUsersCheckBox.CheckStateChanged += new System.EventHandler(this.chargeUsersCheckBox_CheckStateChanged);
            // 
            // BasicPrivilegeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ContentPanel);
            this.Name = "BasicPrivilegeView";
            this.Size = new System.Drawing.Size(600, 500);
            this.creationPermissionPanel.ResumeLayout(false);
            this.creationPermissionPanel.PerformLayout();
            this.applicationAccessPanel.ResumeLayout(false);
            this.applicationAccessPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.applicationRoleComboBoxEdit.Properties)).EndInit();
            this.printJobsPanel.ResumeLayout(false);
            this.printJobsPanel.PerformLayout();
            this.ResumeLayout(false);
        }
        
    }
}
