/*
 * Shows a checkbox tree of the object types a role may create, grouped under admin scope nodes,
 * and keeps a flat list of CreationPermission entries in step with the tree. SetupTree builds that
 * list from a scope node, and the tree links rows through each entry's Id and ParentId.
 * UpdatePrivileges then loads a role's privileges into each entry and re-raises their change
 * notifications as this control's PropertyChanged. When the user ticks a node, BeforeCheckNode may
 * veto it from the privilege flags, and AfterCheckNode pushes the new state to children and
 * recomputes every ancestor. SetupTree must run before UpdatePrivileges, because the latter does
 * nothing while the list is unset.
 */
namespace ElteLix.Administrator.ContextViews.Roles
{
    using DevExpress.LookAndFeel;
    using DevExpress.Utils;
    using DevExpress.XtraTreeList.StyleFormatConditions;
    using ElteLix.Administrator.ContextViews.UITypeEditors;
    using ElteLix.Administrator.Security;
    using ElteLix.Administrator.Security.UI;
    using ResourcePrivilege = ElteLix.Administrator.Security.UI.ResourcePrivilege;
    using ElteLix.Administrator.StringResources;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows.Forms;

    public partial class CreationPermissionEditor : UserControl, INotifyPropertyChanged
    {
        private DevExpress.Utils.ToolTipController toolTipController;
        private DevExpress.XtraEditors.LabelControl labelDescription;
        /// <summary>
        /// Backing delegate for PropertyChanged, kept as a field so Forward_PropertyChanged can
        /// invoke it directly.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;
        private IContainer components;
        private string RoleName;
        private StyleFormatCondition sfcQueues;
        private StyleFormatCondition sfcStations;
        /// <summary>
        /// Entries shown by the tree, one per row; null until SetupTree runs, and UpdatePrivileges
        /// and RefreshTreeData skip their work while it is null.
        /// </summary>
        private IList<CreationPermission> permissionData;
        private DevExpress.XtraTreeList.TreeList objectTreeList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ObjectColumn;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this.propertyChanged += value;
            }
            remove
            {
                this.propertyChanged -= value;
            }
        }

        public CreationPermissionEditor()
        {
            InitializeComponent();
            this.objectTreeList.Font = SR.FontAdministratorControls;
            this.objectTreeList.LookAndFeel.Style = LookAndFeelStyle.Flat;
            // Allows the third, partial state that SetCheckBasedOnChildren gives a parent when
            // only some of its children are checked.
            this.objectTreeList.OptionsBehavior.AllowIndeterminateCheckState = true;
            this.objectTreeList.OptionsView.ShowCheckBoxes = true;
            this.objectTreeList.OptionsView.ShowSummaryFooter = false;
            this.objectTreeList.OptionsView.ShowTotalSummary = false;
            this.objectTreeList.OptionsView.ShowRowFooterSummary = false;
            this.objectTreeList.OptionsView.ShowVertLines = false;
            this.objectTreeList.OptionsView.ShowHorzLines = false;
            // The tree nests rows through these two CreationPermission properties: a row whose
            // ParentId equals another row's Id is shown beneath that row.
            this.objectTreeList.KeyFieldName = "Id";
            this.objectTreeList.ParentFieldName = "ParentId";
            this.objectTreeList.ToolTipController = this.toolTipController;
            sfcQueues = new StyleFormatCondition(DevExpress.XtraGrid.FormatConditionEnum.Equal,
                ObjectColumn, null, SR.ObjectTypeQueue, null);
            sfcQueues.Appearance.Image = Properties.Resources.Queue;
            sfcStations = new StyleFormatCondition(DevExpress.XtraGrid.FormatConditionEnum.Equal,
                ObjectColumn, null, SR.ObjectTypeStation, null);
            sfcStations.Appearance.Image = Properties.Resources.StationGray;
            this.objectTreeList.FormatConditions.Add(sfcQueues);
            this.objectTreeList.FormatConditions.Add(sfcStations);
        }

        /// <summary>
        /// Re-raises a change from an entry with this control as the sender, so listeners see the
        /// editor rather than the inner entry; nothing happens when no one is subscribed.
        /// </summary>
        internal void Forward_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.propertyChanged != null)
            {
                this.propertyChanged(this, e);
            }
        }

        public bool ReadOnly { get; set; }
        public bool CanModifyServer { get; set; }
        public bool HasModifyPrivilege { get; set; }
        public bool HasAnyModifyPrivilege { get; set; }

        /// <summary>
        /// Picks the description text from CanModifyServer; in read-only mode the label keeps
        /// whatever text it already has.
        /// </summary>
        public void UpdateStatus()
        {
            if (!this.ReadOnly)
            {
                if (this.CanModifyServer)
                {
                    this.labelDescription.Text = SR.invariantRolePropertyDescription;
                }
                else
                {
                    this.labelDescription.Text = SR.invariantRoleAllDescription;
                }
            }
        }

        internal void SetupTree(AdminScopeNode node)
        {
            // Takes the property name from the lambda, so the single column shows each entry's
            // ContextName and stays bound if that property is renamed; this is set before the data
            // is built.
            this.ObjectColumn.FieldName = CriterionPropertyAttribute.GetPath(((Expression<Func<CreationPermission, string>>)(cp => cp.ContextName)));
            // Replaces the whole entry list; ids keep counting up from any earlier build because
            // the counter is static.
            this.permissionData = CreationPermission.BuildTreeList(node);
            this.objectTreeList.DataSource = this.permissionData;
            this.RefreshTreeData();
        }

        internal void UpdatePrivileges(Role role, IEnumerable<ResourcePrivilege> privileges)
        {
            this.RoleName = role.Name;
            this.labelDescription.Text = SR.Format("invariantRolePropertyDescription", role.Name);
            // Becomes true when at least one entry reports that loading the privileges changed it.
            bool flag = false;
            if (this.permissionData != null)
            {
                foreach (CreationPermission permission in this.permissionData)
                {
                    // Every entry gets the same forwarding handler, so a later change inside any
                    // entry surfaces as this control's PropertyChanged.
                    if (permission.UpdatePrivileges(privileges, new PropertyChangedEventHandler(this.Forward_PropertyChanged)))
                    {
                        flag = true;
                    }
                }
            }
            // The tree walk is skipped when no entry changed.
            if (flag)
            {
                this.RefreshTreeData();
            }
        }

        private void RefreshTreeData()
        {
            if (this.permissionData != null)
            {
                // Visits every tree node and copies its current check state into the entry at the
                // node's Id, which relies on node ids matching positions in the entry list.
                this.objectTreeList.NodesIterator.DoOperation(new SetCheckboxOperation(this.permissionData));
            }
        }

        private void PropagateChecksDownward(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            if ((node.CheckState != CheckState.Indeterminate) && (node.Nodes.Count > 0))
            {
                CheckState checkState = node.CheckState;
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node2 in node.Nodes)
                {
                    // An Indeterminate state leaves Unchecked children as they are; a Checked or
                    // Unchecked state overwrites each child and then recurses into it.
                    if ((checkState != CheckState.Indeterminate) || (((CreationPermission)node2.GetValue(0)).checkState != CheckState.Unchecked))
                    {
                        ((CreationPermission)node2.GetValue(0)).checkState = checkState;
                        this.PropagateChecksDownward(node2);
                    }
                }
            }
        }

        /// <summary>
        /// Climbs one level at a time to the root, so each parent is recomputed before the
        /// grandparent reads it; the root, which has no parent, ends the recursion.
        /// </summary>
        private void PropagateChecksUpward(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode parentNode = node.ParentNode;
            if (parentNode != null)
            {
                this.SetCheckBasedOnChildren((CreationPermission)parentNode.GetValue(0));
                this.PropagateChecksUpward(parentNode);
            }
        }

        /// <summary>
        /// Derives a parent's state from the entries whose ParentId is its Id: children Checked and
        /// Unchecked give Indeterminate, all Unchecked give Unchecked, all Checked give Checked.
        /// </summary>
        private void SetCheckBasedOnChildren(CreationPermission permission)
        {
            CheckState @checked;
            IEnumerable<CreationPermission> source = from cp in this.permissionData
                where cp.ParentId == permission.Id
                select cp;
            // All is true for an empty sequence, so an entry with no children comes out Checked.
            if (source.All<CreationPermission>(cp => cp.checkState == CheckState.Checked))
            {
                @checked = CheckState.Checked;
            }
            else if (source.Any<CreationPermission>(cp => ((cp.checkState == CheckState.Checked) || (cp.checkState == CheckState.Indeterminate))))
            {
                @checked = CheckState.Indeterminate;
            }
            else
            {
                @checked = CheckState.Unchecked;
            }
            permission.checkState = @checked;
        }

        /// <summary>
        /// Only a definite Checked or Unchecked state is pushed down to the children; ancestors are
        /// recomputed after every change, including to Indeterminate.
        /// </summary>
        private void objectTreeList_AfterCheckNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode node = e.Node;
            switch (node.CheckState)
            {
                case CheckState.Unchecked:
                    this.PropagateChecksDownward(node);
                    break;

                case CheckState.Checked:
                    this.PropagateChecksDownward(node);
                    break;
            }
            this.PropagateChecksUpward(node);
        }

        /// <summary>
        /// True when the permission's scope shift is wider than Zone and its name does not start
        /// with "Administer" (case-sensitive, ordinal); such nodes also need the server modify
        /// right.
        /// </summary>
        private bool NodeRequiresServer(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            ReferenceTypePermissionAttribute attribute = (ReferenceTypePermissionAttribute)((CreationPermission)node.GetValue(0)).Resource.Data;
            return ((attribute.ScopeShift > Policy.PrivilegePermissionScope.Zone) && !attribute.PermissionName.StartsWith("Administer", StringComparison.Ordinal));
        }

        private void objectTreeList_BeforeCheckNode(object sender, DevExpress.XtraTreeList.CheckNodeEventArgs e)
        {
            // Any missing privilege, read-only mode, or a server-level node without
            // CanModifyServer cancels the check change before the tree applies it.
            if (((this.ReadOnly || !this.HasAnyModifyPrivilege) || !this.HasModifyPrivilege) || (!this.CanModifyServer && this.NodeRequiresServer(e.Node)))
            {
                e.CanCheck = false;
            }
        }

        private void toolTipController_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // The controller may serve other controls, so only hits on the tree produce a tooltip.
            if (e.SelectedControl != this.objectTreeList)
            {
                return;
            }
            DevExpress.XtraTreeList.TreeListHitInfo hitInfo = this.objectTreeList.CalcHitInfo(e.ControlMousePosition);
            // Areas off a cell, such as empty space below the last row, have no node or column and
            // show no tooltip.
            if ((hitInfo.Node != null) && (hitInfo.Column != null))
            {
                e.Info = new ToolTipControlInfo(hitInfo.Node, hitInfo.Node.GetDisplayText(hitInfo.Column));
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The tooltip controller was created with this container, so disposing the container
            // disposes it too.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Panel panelContainer = new System.Windows.Forms.Panel();
            this.objectTreeList = new DevExpress.XtraTreeList.TreeList();
            this.ObjectColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.labelDescription = new DevExpress.XtraEditors.LabelControl();
            panelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) this.objectTreeList).BeginInit();
            base.SuspendLayout();
            panelContainer.Controls.Add(this.objectTreeList);
            panelContainer.Controls.Add(this.labelDescription);
            panelContainer.Location = new System.Drawing.Point(0, 0);
            panelContainer.Name = "panelContainer";
            panelContainer.Size = new System.Drawing.Size(0x19a, 0x9d);
            panelContainer.TabIndex = 0;
            this.objectTreeList.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.objectTreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { this.ObjectColumn });
            this.objectTreeList.LookAndFeel.SkinName = "Blue";
            this.objectTreeList.LookAndFeel.UseDefaultLookAndFeel = false;
            this.objectTreeList.LookAndFeel.UseWindowsXPTheme = false;
            this.objectTreeList.Location = new System.Drawing.Point(3, 20);
            this.objectTreeList.Name = "objectTreeList";
            this.objectTreeList.OptionsBehavior.AllowIndeterminateCheckState = true;
            this.objectTreeList.OptionsBehavior.PopulateServiceColumns = true;
            this.objectTreeList.OptionsView.ShowCheckBoxes = true;
            this.objectTreeList.OptionsView.ShowColumns = false;
            this.objectTreeList.OptionsView.ShowHorzLines = false;
            this.objectTreeList.OptionsView.ShowIndicator = false;
            this.objectTreeList.OptionsView.ShowRoot = false;
            this.objectTreeList.OptionsView.ShowVertLines = false;
            this.objectTreeList.Size = new System.Drawing.Size(0x197, 0x7c);
            this.objectTreeList.TabIndex = 0;
            this.objectTreeList.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.objectTreeList_AfterCheckNode);
            this.objectTreeList.BeforeCheckNode += new DevExpress.XtraTreeList.CheckNodeEventHandler(this.objectTreeList_BeforeCheckNode);
            this.ObjectColumn.BestFit = true;
            this.ObjectColumn.Caption = "Role Instances";
            this.ObjectColumn.Name = "ObjectColumn";
            this.ObjectColumn.OptionsColumn.AllowEdit = false;
            this.toolTipController.AllowHtmlText = true;
            this.toolTipController.Rounded = true;
            this.toolTipController.GetActiveObjectInfo += new ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController_GetActiveObjectInfo);
            this.labelDescription.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelDescription.Location = new System.Drawing.Point(3, 3);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(0x197, 0x11);
            this.labelDescription.TabIndex = 19;
            this.labelDescription.Text = "Select the instances of roles for which this role has permission to CREATE an object.";
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.Controls.Add(panelContainer);
            this.Font = SR.FontAdministratorControls;
            base.Name = "CreationPermissionEditor";
            base.Size = new System.Drawing.Size(0x19a, 0x9d);
            panelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) this.objectTreeList).EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// One tree row: a Create permission attribute for a scope node's object type, or the scope
        /// node itself, with an Id from a shared counter, the Id of its parent row and the check
        /// state the tree writes back.
        /// </summary>
        private partial class CreationPermission
        {
            #region Fields (5)

            /// <summary>
            /// Shared by all instances and never reset, so Ids stay unique across repeated tree
            /// builds.
            /// </summary>
            private static int nextId;
            private System.Windows.Forms.CheckState checkStateValue;
            private ElteLix.Administrator.Security.UI.ResourcePrivilege resource;
            private ElteLix.Administrator.Security.ReferenceTypePermissionAttribute permissionAttribute;
            private ElteLix.Administrator.AdminScopeNode scopeNode;

            #endregion Fields

            #region Constructors (2)

            public CreationPermission()
            {
            }

            /// <summary>
            /// Takes the next counter value as its Id; without a parent, ParentId is 0. Resource
            /// starts null.
            /// </summary>
            private CreationPermission(
                AdminScopeNode node, ReferenceTypePermissionAttribute attr, CreationPermission parent)
            {
                var creationPermission = this;
                var id = nextId;
                nextId = id + 1;
                creationPermission.Id = id;
                this.scopeNode = node;
                this.permissionAttribute = attr;
                this.Resource = null;
                this.ParentId = parent == null ? 0 : parent.Id;
            }

            #endregion Constructors

            #region Properties (5)

            public int Id { get; set; }

            public int ParentId { get; set; }

            /// <summary>
            /// Uses the permission attribute's context description when there is one, and otherwise
            /// the display name of the scope node's data object.
            /// </summary>
            public string ContextName
            {
                get
                {
                    if (this.permissionAttribute != null)
                    {
                        return this.permissionAttribute.ContextDescription;
                    }
                    return ((AdminDataObject) this.scopeNode.DataObject).UIDisplayName;
                }
            }

            public CheckState checkState
            {
                get
                {
                    return this.checkStateValue;
                }
                set
                {
                    this.checkStateValue = value;
                }
            }

            public ResourcePrivilege Resource
            {
                get
                {
                    return this.resource;
                }
                set
                {
                    this.resource = value;
                }
            }

            #endregion Properties

            #region Methods (4)

            // Public Methods (2) 

            public override string ToString()
            {
                return this.ContextName;
            }

            /// <summary>
            /// Walks the scope tree from the root in depth-first order and returns the entries in
            /// creation order.
            /// </summary>
            public static IList<CreationPermission> BuildTreeList(AdminScopeNode root)
            {
                var creationPermissions = new List<CreationPermission>();
                AddNodeToList(root, creationPermissions, null);
                return creationPermissions;
            }

            // Private Methods (2) 

            private bool IsPermittedMatch(ResourcePrivilege rp)
            {
                // Matches only a privilege that permits creation, covers this node's data row and
                // refers to the same resource as this entry.
                return (((rp.CreateNature == PrivilegeNature.Permit) && rp.Contains(((OsqlUpdatableDataRow)this.scopeNode.DataObject).OsqlUpdatableRow)) && PrivilegeResource.ReferenceMatch(this.Resource, rp));
            }

            /// <summary>
            /// Returns true when neither this node nor any descendant produced an entry; while that
            /// holds, the incoming parent is handed on to the child nodes.
            /// </summary>
            private static bool AddNodeToList(AdminScopeNode node, IList<CreationPermission> creationPermissions, CreationPermission parent)
            {
                bool flag = true;
                foreach (ReferenceTypePermissionAttribute attribute in ReferenceTypeMixin.GetPermissions(node.ObjectType))
                {
                    // Only Create permissions marked InstanceClassOnly become rows; every other
                    // attribute of the type is ignored.
                    if ((attribute.PermissionName == "Create") && attribute.InstanceClassOnly)
                    {
                        var permission = new CreationPermission(node, attribute, parent);
                        creationPermissions.Add(permission);
                        flag = false;
                    }
                }
                foreach (AdminScopeNode node2 in node.ChildNodes)
                {
                    if (!AddNodeToList(node2, creationPermissions, flag ? parent : null))
                    {
                        flag = false;
                    }
                }
                return flag;
            }

            #endregion Methods
        }

        /// <summary>
        /// Tree walk step that copies each node's check state into the entry list without changing
        /// the tree.
        /// </summary>
        private class SetCheckboxOperation : DevExpress.XtraTreeList.Nodes.Operations.TreeListOperation
        {
            #region Fields (1) 

            private IList<CreationPermissionEditor.CreationPermission> data;

            #endregion Fields

            #region Constructors (1) 

            public SetCheckboxOperation(IList<CreationPermissionEditor.CreationPermission> data)
            {
                this.data = data;
            }

            #endregion Constructors

            #region Methods (1) 

            // Public Methods (1) 

            public override void Execute(DevExpress.XtraTreeList.Nodes.TreeListNode node)
            {
                this.data[node.Id].checkState = node.CheckState;
            }

            #endregion Methods
        }
    }
}
