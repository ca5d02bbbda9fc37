/*
 * Shows a grid of roles beside a tree of resource privileges, with a side panel that edits the
 * privileges of the focused tree entry. SetupRoles binds the role grid, and focusing a row sets
 * SelectedRole. SetupResourceObjects and SetupResourcePrivileges bind a
 * BindingList<ResourcePrivilege> to the tree. Each list change raises PropertyChanged "Privilege"
 * unless the BatchPrivileges flag is set, so bulk edits set the flag, change many entries, clear
 * it and raise one notification. AddPrivileges passes SelectedRole to AddPrivilegesAsync, and
 * GetCurrentRolePrivilegeHtmlReport walks the tree nodes through HtmlReportWriter.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Roles;

#endregion

namespace ElteLix.Administrator.Security.UI
{
	public partial class RolePrivilegesEditor : UserControl, INotifyPropertyChanged
	{
		private IContainer components;
		private SplitContainer splitContainer1;
		private GridControl roleGridControl;
		private GridView roleGridView;
		private Button selectAllPrivileges;
		private Button revokeObjectPrivilegesButton;
		private ResourceObjectPrivileges resourceObjectPrivileges1;
		private TreeList objectTreeView;
		private DevExpress.XtraTreeList.Columns.TreeListColumn objectColumn;
		private DevExpress.XtraTreeList.Columns.TreeListColumn privilegesColumn;
		private Panel rolePrivilegesEditorPanel;

		/// <summary>
		/// The setup calls configure controls that InitializeComponent creates, so they must run
		/// after it.
		/// </summary>
		public RolePrivilegesEditor()
		{
			InitializeComponent();
			SetupRolesGrid();
			SetupObjectGrid();
			objectTreeView.ResizeCheckBoxColumn();
		}

		/// <summary>
		/// The same sequence is passed as both the full and the selected set, so every object
		/// counts as selected and ordering falls to resource type alone.
		/// </summary>
		public RolePrivilegesEditor(IEnumerable<ResourceObject> resourceObjects)
			: this()
		{
			SetupResourceObjects(resourceObjects, resourceObjects);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, e);
		}

		#region Properties

		[DefaultValue(false)]
		public bool FixedResourceObjectList { get; set; }

		/// <summary>
		/// Read by objectTreeView_FilterNode, so a change takes effect at the next FilterNodes
		/// call, which ResourcePrivileges_SetupTreeView makes.
		/// </summary>
		[DefaultValue(false)]
		public bool HideEmptyEntries { get; set; }

		/// <summary>
		/// While true, list_ListChanged raises no "Privilege" notification, so one bulk edit is
		/// reported once rather than once per changed entry.
		/// </summary>
		private bool batchPrivileges;

		private bool BatchPrivileges
		{
			get
			{
				return batchPrivileges;
			}
			set
			{
                batchPrivileges = value;
			}
		}

		/// <summary>
		/// The selected role for this control
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Role SelectedRole { get; set; }

		/// <summary>
		/// The privilege set at global level
		/// </summary>
		internal ResourcePrivilege GlobalResourcePrivilege { get; private set; }

		/// <summary>
		/// The privilege shown in the tree
		/// </summary>
		internal BindingList<ResourcePrivilege> ResourcePrivileges
		{
			get
			{
				// Stays null until a list has been bound, and callers return early on null.
				if (objectTreeView.DataSource == null)
					return null;

				// The cast holds because ResourcePrivileges_InitTreeView is the only place that
				// assigns this tree's DataSource, and it always passes a BindingList or null.
				return (BindingList<ResourcePrivilege>) objectTreeView.DataSource;
			}
		}

		#endregion

		#region Externally Callable Actions

		/// <summary>
		/// Adds a control to the privileges panel of the editor.
		/// </summary>
		/// <param name="rolePrivilegesEditor"></param>
		public void AddResourcePrivilegeView(Control rolePrivilegesEditor)
		{
			// Added controls share the panel with resourceObjectPrivileges1;
			// ChangeToResourcePrivilegeView chooses which of them lies on top.
			rolePrivilegesEditorPanel.Controls.Add(rolePrivilegesEditor);
		}

		/// <summary>
		/// Removes a control that was added to the privileges panel.
		/// </summary>
		/// <param name="rolePrivilegesEditor"></param>
		public void RemoveResourcePrivilegeView(Control rolePrivilegesEditor)
		{
			var index = rolePrivilegesEditorPanel.Controls.IndexOf(rolePrivilegesEditor);

			// A control that was never added is ignored rather than raising an error.
			if (index < 0)
				return;

			rolePrivilegesEditorPanel.Controls.RemoveAt(index);
		}

		/// <summary>
		/// Brings a control of the privileges panel to the front.
		/// </summary>
		/// <param name="rolePrivilegesEditor"></param>
		public void ChangeToResourcePrivilegeView(Control rolePrivilegesEditor)
		{
			var index = rolePrivilegesEditorPanel.Controls.IndexOf(rolePrivilegesEditor);

			if (index < 0)
				return;

			// BringToFront moves the control to the top of the panel's z-order so it overlays its
			// siblings.
			rolePrivilegesEditor.BringToFront();
		}

		/// <summary>
		/// Returns the user account resource objects the given roles hold privileges on
		/// </summary>
		/// <param name="roles"></param>
		public static IEnumerable<ResourceObject> UserAccountResourceObjects(BindingList<Role> roles)
		{
			if (roles == null)
				return Enumerable.Empty<ResourceObject>();

			// Null roles are skipped, and Distinct merges objects shared by several roles: two
			// roles that both hold privileges on one account yield that account once.
			return roles.Where(role => role != null)
			            .SelectMany(role => role.RolePrivileges)
			            .Select(rp => rp.ResourceObject)
			            .Where(r => r.IsUserAccount())
			            .Distinct();
		}

		/// <summary>
		/// Gives LIST to every user-group entry whose UseablePrivileges is empty. Callers set
		/// BatchPrivileges around it, so these assignments raise no "Privilege" notification and a
		/// fresh load does not look like a user edit.
		/// </summary>
		internal static void UserGroupsRequirement(Role role, BindingList<ResourcePrivilege> resourcePrivileges)
		{
			if (resourcePrivileges == null)
				return;

            // ToArray takes a snapshot before entries are modified inside the loop.
            var groups = resourcePrivileges.Where(o => o.ResourceObject.IsUserGroup()).ToArray();

            // user groups without usable privileges still get the list privilege
            foreach (var group in groups.Where(t => !t.UseablePrivileges.Any()))
            {
                group.Privilege = Privilege.LIST;
            }
		}

		public string GetCurrentRolePrivilegeHtmlReport()
		{
			var resourcePrivileges = ResourcePrivileges;

			// With no role or no bound list, the report is an empty string.
			if (SelectedRole == null || resourcePrivileges == null)
				return string.Empty;

			var writer = new HtmlReportWriter(SelectedRole.Name, resourcePrivileges);
			// TreeIterator visits every node in tree order, and the writer maps each node's Id to
			// an index in the list.
			objectTreeView.NodesIterator.DoOperation(new TreeIterator(node => writer.WriteRow(node)));

			return writer.GetHtmlContent();
		}

		#endregion

		public void SetupRoles()
		{
			// Only re-reads an existing binding; before any roles are set this does nothing.
			if (roleGridControl.DataSource != null)
				roleGridControl.RefreshDataSource();
		}

		public void SetupRoles(Role role)
		{
			SetupRoles(new List<Role> {role});
		}

		public void SetupRoles(IList<Role> roles)
		{
			// A null or empty list leaves the previous grid binding and focus as they were.
			if (roles == null || roles.Count == 0)
				return;

			var list = new BindingList<Role>(roles);
			// Changes to the role list also raise "Privilege", under the same batch rule as the
			// privilege list.
			list.ListChanged += list_ListChanged;

			roleGridControl.DataSource = list;
			BestFitRoleColumn();

			// Focusing row 0 fires roleGridView_FocusedRowChanged, which sets SelectedRole.
			if (roleGridView.RowCount > 0)
				roleGridView.FocusedRowHandle = 0;
		}

		private void list_ListChanged(object sender, ListChangedEventArgs e)
		{
			// During a batch the notification is suppressed; the batch owner raises one at the
			// end.
			if (!BatchPrivileges)
				OnPropertyChanged(new PropertyChangedEventArgs("Privilege"));
		}

		private void BestFitRoleColumn()
		{
			roleGridView.BestFitColumns();
		}

		public void SetupResourceObjects(ResourceObject resourceObject)
		{
			SetupResourcePrivileges(
				new BindingList<ResourcePrivilege>(
					new List<ResourcePrivilege>
						{
							new ResourcePrivilege(resourceObject)
						})
				);
		}

		public void SetupResourceObjects(IEnumerable<ResourceObject> resourceObjects,
										 IEnumerable<ResourceObject> selectedResourceObjects)
		{
			// A null selection counts as empty, so ordering falls to resource type alone.
			var selected = selectedResourceObjects == null
			               	? new List<ResourceObject>()
			               	: selectedResourceObjects.ToList();

			// OrderByDescending on a bool puts selected objects (true) first, then each group is
			// ordered by resource type. For example, with A and C selected and B not, A and C come
			// first in type order, then B.
			SetupResourcePrivileges(
				new BindingList<ResourcePrivilege>(resourceObjects.OrderByDescending(o => selected.Contains(o))
				                                                  .ThenBy(o => o.GetResourceType())
				                                                  .Select(o => new ResourcePrivilege(o))
				                                                  .ToList()));
		}

		internal void SetupResourcePrivileges(BindingList<ResourcePrivilege> resourcePrivileges)
		{
			// GlobalResourcePrivilege is the first any-object entry, or null when the list is null
			// or has no such entry.
			GlobalResourcePrivilege = resourcePrivileges == null
			                          	? null
			                          	: resourcePrivileges.FirstOrDefault(
			                          		o => o.ResourceObject.GetResourceType() == ResourceObject.TYPE_ANYOBJECT);

			// The flag is set before rebinding so that the LIST assignments in
			// UserGroupsRequirement, made after the new list is subscribed, raise no "Privilege"
			// and do not mark the editor as changed.
			BatchPrivileges = true;
			ResourcePrivileges_InitTreeView(resourcePrivileges);
			// Expands all nodes, applies the empty-entry filter and focuses the first root node.
			ResourcePrivileges_SetupTreeView();
			UserGroupsRequirement(SelectedRole, ResourcePrivileges);
			BatchPrivileges = false;
			UpdateSelectedView();
		}

        private void SetupRolesGrid()
        {
            // The grid stays empty until SetupRoles binds a list.
            roleGridControl.DataSource = null;

            roleGridView.OptionsBehavior.Editable = false;
            roleGridView.OptionsView.ShowGroupPanel = false;
        }

		private void SetupObjectGrid()
		{
			objectTreeView.OptionsBehavior.Editable = false;
			objectTreeView.OptionsBehavior.EnableFiltering = true;
			// Multi-select lets the select-all and revoke actions work on many entries at once.
			objectTreeView.OptionsSelection.MultiSelect = true;
		}

		private void roleGridControl_SizeChanged(object sender, EventArgs e)
		{
			BestFitRoleColumn();
		}

		public void RevertPrivileges()
		{
			var resourcePrivileges = ResourcePrivileges;

			if (resourcePrivileges == null)
				return;

			// The selected objects are captured before rebinding, because rebinding replaces the
			// nodes and clears the selection.
			var selectedResourceObjects = GetSelectedResourcePrivileges().Select(rp => rp.ResourceObject).ToList();

			objectTreeView.BeginUpdate();
			// Builds new ResourcePrivilege entries for the same objects, which replace the edited
			// entries; the previously selected objects are sorted first.
			SetupResourceObjects(resourcePrivileges.Select(rp => rp.ResourceObject).ToList(), selectedResourceObjects);
			objectTreeView.EndUpdate();

			Refresh(selectedResourceObjects);

			// "ResetPrivileges" tells the host that the edits have been discarded.
			OnPropertyChanged(new PropertyChangedEventArgs("ResetPrivileges"));
		}

		/// <summary>
		/// Refreshes the object tree and selects the nodes of the given resource objects.
		/// </summary>
		/// <param name="selectedResourceObjects"></param>
		public void Refresh(IEnumerable<ResourceObject> selectedResourceObjects)
		{
			if (ResourcePrivileges == null)
				return;

			// A null selection counts as empty, so every node ends up unselected.
			var selected = selectedResourceObjects == null
			               	? new List<ResourceObject>()
			               	: selectedResourceObjects.ToList();

			objectTreeView.BeginUpdate();
			// Rebuilds the nodes from the list before the selection is rebuilt.
			objectTreeView.RefreshDataSource();
			objectTreeView.Selection.Clear();

			objectTreeView.NodesIterator.DoOperation(new TreeIterator(node =>
				{
					var resourcePrivilege = (ResourcePrivilege) objectTreeView.GetDataRecordByNode(node);

					// Nodes are matched by ResourceObject rather than by record, because after a
					// revert the records are new instances.
					if (resourcePrivilege != null && selected.Contains(resourcePrivilege.ResourceObject))
						objectTreeView.Selection.Add(node);
				}));

			objectTreeView.EndUpdate();
		}

		public void AddPrivileges(Action onError)
		{
			if (SelectedRole == null)
				return;

            // Only a failure is handled; BeginInvoke posts onError to this control's UI thread.
            SelectedRole.AddPrivilegesAsync(delegate(bool success)
                {
                    if (!success && onError != null)
                    {
                        BeginInvoke(onError);
                    }
                }, null);
		}

		public void GrantPrivileges()
		{
			var resourcePrivileges = ResourcePrivileges;

			if (resourcePrivileges == null)
				return;

			if (GrantSelectedViewPrivileges())
				return;

			BatchPrivileges = true;

			// Entries without usable privileges are skipped; every other entry is set to ALL,
			// whatever it held before.
			foreach (var resourcePrivilege in resourcePrivileges.Where(o => o.UseablePrivileges.Any()))
				resourcePrivilege.Privilege = Privilege.ALL;

			BatchPrivileges = false;
			// One refresh and one notification after the batch, in place of one per entry.
			objectTreeView.RefreshDataSource();

			OnPropertyChanged(new PropertyChangedEventArgs("Privilege"));
		}

		public void HideRoleSelection()
		{
			splitContainer1.Panel1Collapsed = true;
		}

        /// <summary>
        /// Hides the object tree together with its select all and revoke buttons.
        /// </summary>
        public void HideObjectPrivileges()
        {
            selectAllPrivileges.Visible = false;
            revokeObjectPrivilegesButton.Visible = false;
            objectTreeView.Visible = false;
            
            // The panel fills the space left by the hidden tree and buttons.
            rolePrivilegesEditorPanel.Dock = DockStyle.Fill;
        }

		#region Event Handlers

		private void roleGridView_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			// SelectedRole follows whichever row the grid has focused.
			SelectedRole = (Role) ((GridView) sender).GetRow(e.FocusedRowHandle);

			BatchPrivileges = true;
            // The group rule is applied again, under the batch flag, so it raises no "Privilege".
            UserGroupsRequirement(SelectedRole, ResourcePrivileges);
			BatchPrivileges = false;

			objectTreeView.RefreshDataSource();

			// "SelectedRowChange" lets the host clear its changed state.
			OnPropertyChanged(new PropertyChangedEventArgs("SelectedRowChange"));
		}

		private void roleGridView_ColumnFilterChanged(object sender, EventArgs e)
		{
			// After a filter change the first visible row is focused again, which updates
			// SelectedRole.
			if (roleGridView.RowCount > 0)
				roleGridView.FocusedRowHandle = 0;
		}

		private void objectTreeView_SelectionChanged(object sender, EventArgs e)
		{
			resourceObjectPrivileges1.ResourcePrivilege = GetFocusedResourcePrivilege();
			// Revoke is enabled only while a selected entry has usable privileges.
			revokeObjectPrivilegesButton.Enabled = GetSelectedResourcePrivileges().Any();
		}

		private void resourceObjectPrivileges1_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The side panel edited the focused entry, so only that node is redrawn to show the
			// new value.
			if (objectTreeView.FocusedNode != null)
				objectTreeView.RefreshNode(objectTreeView.FocusedNode);

			OnPropertyChanged(new PropertyChangedEventArgs("Privilege"));
		}

		private void selectAllPrivileges_Click(object sender, EventArgs e)
		{
			objectTreeView.BeginUpdate();
			objectTreeView.NodesIterator.DoOperation(new TreeIterator(node => objectTreeView.Selection.Add(node)));
			objectTreeView.EndUpdate();
		}

		private void addObjectButton_Click(object sender, EventArgs e)
		{
            BatchPrivileges = true;

            foreach (var resourcePrivilege in GetSelectedResourcePrivileges().ToArray())
            {
                resourcePrivilege.AddPrivilege(Privilege.ALL);
            }

            BatchPrivileges = false;
            objectTreeView.RefreshDataSource();

            OnPropertyChanged(new PropertyChangedEventArgs("Privilege"));
		}

		private void revokeObjectPrivilegesButton_Click(object sender, EventArgs e)
		{
            BatchPrivileges = true;

            foreach (var resourcePrivilege in GetSelectedResourcePrivileges().ToArray())
            {
                // Removes ALL from each selected usable entry; entries without usable privileges
                // are excluded by GetSelectedResourcePrivileges.
                resourcePrivilege.RemovePrivilege(Privilege.ALL);
            }

            BatchPrivileges = false;
            objectTreeView.RefreshDataSource();

            OnPropertyChanged(new PropertyChangedEventArgs("Privilege"));
		}

		/// <summary>
		/// Highlights the cells of the focused role.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnCustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
			// Only the focused role row is painted with the highlight colours.
			if (e.RowHandle != roleGridView.FocusedRowHandle)
				return;

			e.Appearance.BackColor = SystemColors.Highlight;
			e.Appearance.ForeColor = SystemColors.HighlightText;
		}

		#endregion

		private void objectTreeView_GetNodeDisplayValue(object sender, GetNodeDisplayValueEventArgs e)
		{
			if (e.Column != privilegesColumn)
				return;

			var selectedResourcePrivilege = (ResourcePrivilege) objectTreeView.GetDataRecordByNode(e.Node);

			if (selectedResourcePrivilege == null)
				return;

			// Shows the LookUp text for the privilege value in place of the raw number.
			e.Value = Privilege.LookUp(selectedResourcePrivilege.Privilege);
		}

		private void objectTreeView_CompareNodeValues(object sender, CompareNodeValuesEventArgs e)
		{
			if (e.Column != privilegesColumn)
				return;

			var node1 = (ResourcePrivilege) objectTreeView.GetDataRecordByNode(e.Node1);
			var node2 = (ResourcePrivilege) objectTreeView.GetDataRecordByNode(e.Node2);

			if (node1 == null || node2 == null)
				return;

			// Sorting uses the numeric privilege value, not the displayed text.
			e.Result = node1.Privilege.CompareTo(node2.Privilege);
		}

		public IList<ManagementZone> GetSelectedManagementZones()
		{
			// The distinct, non-null zones of the selected usable entries.
			return GetSelectedResourcePrivileges().Select(rp => rp.Zone)
			                                      .Where(zone => zone != null)
			                                      .Distinct()
			                                      .ToList();
		}

		private IEnumerable<ResourcePrivilege> GetSelectedResourcePrivileges()
		{
			// Null records and entries without usable privileges are dropped, so every bulk action
			// and the revoke button ignore them.
			return from TreeListNode selectedNode in objectTreeView.Selection
			       select (ResourcePrivilege) objectTreeView.GetDataRecordByNode(selectedNode)
			       into selectedResourcePrivilege
			       where selectedResourcePrivilege != null && selectedResourcePrivilege.UseablePrivileges.Any()
			       select selectedResourcePrivilege;
		}

		private ResourcePrivilege GetFocusedResourcePrivilege()
		{
			TreeListNode focusedNode = objectTreeView.FocusedNode;

            if (focusedNode == null)
                return null;

			return (ResourcePrivilege) objectTreeView.GetDataRecordByNode(focusedNode);
		}

		private void ResourcePrivileges_SetupTreeView()
		{
			objectTreeView.ExpandAll();
			objectTreeView.FilterNodes();

			if (objectTreeView.Nodes.Count > 0)
				objectTreeView.FocusedNode = objectTreeView.Nodes[0];
		}

		private void ResourcePrivileges_InitTreeView(BindingList<ResourcePrivilege> resourcePrivileges)
		{
			// The old list is unsubscribed so that it no longer raises notifications after it is
			// replaced.
			var previousResourcePrivileges = ResourcePrivileges;

			if (previousResourcePrivileges != null)
				previousResourcePrivileges.ListChanged -= list_ListChanged;

			// Clearing the source first makes the tree drop its old nodes before the new list is
			// bound.
			objectTreeView.DataSource = null;
			objectTreeView.DataSource = resourcePrivileges;

			if (resourcePrivileges != null)
				resourcePrivileges.ListChanged += list_ListChanged;
		}

	    /// <summary>
	    /// Adapts an Action to a TreeListOperation so that any lambda can run on each node.
	    /// </summary>
	    private class TreeIterator : TreeListOperation
	    {
	    	private readonly Action<TreeListNode> action;

	        public TreeIterator(Action<TreeListNode> action )
		    {
	            this.action = action;
	        }

	    	public override bool NeedsFullIteration
	    	{
	    		// True makes the iterator also visit the children of collapsed nodes.
	    		get { return true; }
	    	}

	    	public override void Execute(TreeListNode node)
	    	{
	    		this.action(node);
	    	}
	    }

		#region XtraObjectView Filter

		private void objectTreeView_FilterNode(object sender, FilterNodeEventArgs e)
		{
			var resourcePrivilege = (ResourcePrivilege) objectTreeView.GetDataRecordByNode(e.Node);

			if (resourcePrivilege == null)
				return;

			// An entry is hidden only when HideEmptyEntries is on and its privilege is NONE;
			// Handled stops the tree's own filtering from overriding this.
			e.Node.Visible = !HideEmptyEntries || resourcePrivilege.Privilege != Privilege.NONE;
			e.Handled = true;
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.roleGridControl = new ElteLix.Administrator.ContextViews.GridControl();
			this.roleGridView = new ElteLix.Administrator.ContextViews.GridView();
			this.objectTreeView = new DevExpress.XtraTreeList.TreeList();
			this.objectColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.privilegesColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.selectAllPrivileges = new System.Windows.Forms.Button();
			this.revokeObjectPrivilegesButton = new System.Windows.Forms.Button();
			this.rolePrivilegesEditorPanel = new System.Windows.Forms.Panel();
			this.resourceObjectPrivileges1 = new ElteLix.Administrator.Security.UI.ResourceObjectPrivileges();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.roleGridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.roleGridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.objectTreeView)).BeginInit();
			this.rolePrivilegesEditorPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.roleGridControl);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.objectTreeView);
			this.splitContainer1.Panel2.Controls.Add(this.selectAllPrivileges);
			this.splitContainer1.Panel2.Controls.Add(this.revokeObjectPrivilegesButton);
			this.splitContainer1.Panel2.Controls.Add(this.rolePrivilegesEditorPanel);
			this.splitContainer1.Size = new System.Drawing.Size(948, 703);
			this.splitContainer1.SplitterDistance = 220;
			this.splitContainer1.TabIndex = 0;
			// 
			// roleGridControl
			// 
			this.roleGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.roleGridControl.Location = new System.Drawing.Point(0, 0);
			this.roleGridControl.MainView = this.roleGridView;
			this.roleGridControl.Name = "roleGridControl";
			this.roleGridControl.Size = new System.Drawing.Size(220, 703);
			this.roleGridControl.TabIndex = 0;
			this.roleGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.roleGridView});
			this.roleGridControl.SizeChanged += new System.EventHandler(this.roleGridControl_SizeChanged);
			// 
			// roleGridView
			// 
			this.roleGridView.GridControl = this.roleGridControl;
			this.roleGridView.Name = "roleGridView";
			this.roleGridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.roleGridView_FocusedRowChanged);
			this.roleGridView.ColumnFilterChanged += new System.EventHandler(this.roleGridView_ColumnFilterChanged);
			this.roleGridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.OnCustomDrawCell);
			// 
			// objectTreeView
			// 
			this.objectTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
			this.objectTreeView.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.objectColumn,
            this.privilegesColumn});
			this.objectTreeView.Location = new System.Drawing.Point(3, 3);
			this.objectTreeView.Name = "objectTreeView";
			this.objectTreeView.Size = new System.Drawing.Size(418, 665);
			this.objectTreeView.TabIndex = 0;
			this.objectTreeView.SelectionChanged += new System.EventHandler(this.objectTreeView_SelectionChanged);
			this.objectTreeView.GetNodeDisplayValue += new DevExpress.XtraTreeList.GetNodeDisplayValueEventHandler(this.objectTreeView_GetNodeDisplayValue);
			this.objectTreeView.CompareNodeValues += new DevExpress.XtraTreeList.CompareNodeValuesEventHandler(this.objectTreeView_CompareNodeValues);
			this.objectTreeView.FilterNode += new DevExpress.XtraTreeList.FilterNodeEventHandler(this.objectTreeView_FilterNode);
			// 
			// objectColumn
			// 
			this.objectColumn.Caption = "Object";
			this.objectColumn.FieldName = "ResourceObject";
			this.objectColumn.Name = "objectColumn";
			this.objectColumn.Visible = true;
			this.objectColumn.VisibleIndex = 0;
			// 
			// privilegesColumn
			// 
			this.privilegesColumn.Caption = "Privileges";
			this.privilegesColumn.FieldName = "Privilege";
			this.privilegesColumn.Name = "privilegesColumn";
			this.privilegesColumn.Visible = true;
			this.privilegesColumn.VisibleIndex = 1;
			// 
			// selectAllPrivileges
			// 
			this.selectAllPrivileges.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.selectAllPrivileges.Location = new System.Drawing.Point(3, 674);
			this.selectAllPrivileges.Name = "selectAllPrivileges";
			this.selectAllPrivileges.Size = new System.Drawing.Size(100, 23);
			this.selectAllPrivileges.TabIndex = 1;
			this.selectAllPrivileges.Text = "&Select All";
			this.selectAllPrivileges.UseVisualStyleBackColor = true;
			this.selectAllPrivileges.Click += new System.EventHandler(this.selectAllPrivileges_Click);
			// 
			// revokeObjectPrivilegesButton
			// 
			this.revokeObjectPrivilegesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.revokeObjectPrivilegesButton.Location = new System.Drawing.Point(109, 674);
			this.revokeObjectPrivilegesButton.Name = "revokeObjectPrivilegesButton";
			this.revokeObjectPrivilegesButton.Size = new System.Drawing.Size(100, 23);
			this.revokeObjectPrivilegesButton.TabIndex = 2;
			this.revokeObjectPrivilegesButton.Text = "&Revoke";
			this.revokeObjectPrivilegesButton.UseVisualStyleBackColor = true;
			this.revokeObjectPrivilegesButton.Click += new System.EventHandler(this.revokeObjectPrivilegesButton_Click);
			// 
			// rolePrivilegesEditorPanel
			// 
			this.rolePrivilegesEditorPanel.Controls.Add(this.resourceObjectPrivileges1);
			this.rolePrivilegesEditorPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.rolePrivilegesEditorPanel.Location = new System.Drawing.Point(424, 0);
			this.rolePrivilegesEditorPanel.Name = "rolePrivilegesEditorPanel";
			this.rolePrivilegesEditorPanel.Size = new System.Drawing.Size(300, 703);
			this.rolePrivilegesEditorPanel.TabIndex = 3;
			// 
			// resourceObjectPrivileges1
			// 
			this.resourceObjectPrivileges1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.resourceObjectPrivileges1.Location = new System.Drawing.Point(0, 0);
			this.resourceObjectPrivileges1.Name = "resourceObjectPrivileges1";
			this.resourceObjectPrivileges1.Size = new System.Drawing.Size(300, 703);
			this.resourceObjectPrivileges1.TabIndex = 0;
			this.resourceObjectPrivileges1.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.resourceObjectPrivileges1_PropertyChanged);
			// 
			// RolePrivilegesEditor
			// 
			this.Controls.Add(this.splitContainer1);
			this.Name = "RolePrivilegesEditor";
			this.Size = new System.Drawing.Size(948, 703);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.roleGridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.roleGridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.objectTreeView)).EndInit();
			this.rolePrivilegesEditorPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
