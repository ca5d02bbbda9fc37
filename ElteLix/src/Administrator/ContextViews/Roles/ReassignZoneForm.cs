/*
 * Shows a list of resource zones as a checkable tree in a dialog and lets the user pick a target
 * zone for the checked entries. Setting ResourceZones marks some groups and zones unselectable by
 * name, binds the list to the tree through its parent and key id fields, and fills the combo box
 * with the resource of each zone entry. On load, zone nodes, group nodes and the children of
 * groups are expanded and shown with all their ancestors. Choosing a combo item writes that zone's
 * name into NewZone of every checked entry, and callers read SelectedZone, SelectedResourceZones
 * and ModifiedResourceZones once the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList.Nodes;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.Security.UI;
using System.Text.RegularExpressions;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.Roles
{   
    public class ReassignZoneForm : Form
    {
        #region Fields
        /// <summary>
        /// Backing list for ResourceZones; it stays null until the property is set, and the form
        /// closes itself on load while it is null.
        /// </summary>
        IList<ResourceZone> resourceZones;
        #endregion

        #region Constructors

        public ReassignZoneForm()
        {
            InitializeComponent();
            this.Text = "Reassign zone";
            this.labelReassignToZone.Text = "Reassign to zone:";
            this.buttonOk.Text = "OK";
            this.buttonCancel.Text = "Cancel";
            this.objectTreeList.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            this.objectTreeList.LookAndFeel.UseDefaultLookAndFeel = false;
            // Cell text comes from this handler, which takes each record's Name and NewZone
            // instead of the columns' bound field paths.
            this.objectTreeList.GetNodeDisplayValue += new GetNodeDisplayValueEventHandler(objectTreeList_GetNodeDisplayValue);
        }

        #endregion                

        void objectTreeList_GetNodeDisplayValue(object sender, GetNodeDisplayValueEventArgs e)
        {
            // Nodes whose record is not a ResourceZone keep the tree's default display value.
            ResourceZone resourceZone = objectTreeList.GetDataRecordByNode(e.Node) as ResourceZone;
            if (resourceZone == null)
                return;

            if (e.Column == ObjectColumn)
                e.Value = resourceZone.Name;
            else if (e.Column == zoneColumn)
                e.Value = resourceZone.NewZone;
        }

        private void ReassignZoneForm_Load(object sender, EventArgs e)
        {
            if (ResourceZones == null)
            {
                Close();
                return;
            }

            // Three passes over all nodes: zone entries, group entries, then entries whose Owner
            // is a group. The casts expect every record to be a ResourceZone.
            foreach (IEnumerable<DevExpress.XtraTreeList.Nodes.TreeListNode> nodes in new[]{
                this.objectTreeList.GetNodeList()
                .Where(node => ((ResourceZone)this.objectTreeList.GetDataRecordByNode(node)).IsEvritroZone),
                this.objectTreeList.GetNodeList()
                .Where(node => ((ResourceZone)this.objectTreeList.GetDataRecordByNode(node)).IsEvritroGroup),
                this.objectTreeList.GetNodeList()
                .Where(node => ((ResourceZone)this.objectTreeList.GetDataRecordByNode(node)).Owner != null && ((ResourceZone)this.objectTreeList.GetDataRecordByNode(node)).Owner.IsEvritroGroup)})
            {
                foreach (var treeListNode in nodes)
                {
                    treeListNode.Expanded = true;

                    TreeListNode parentNode = treeListNode;
                    // Walking up through ParentNode makes the whole chain to the root visible, so
                    // a matched node is never hidden under a hidden parent.
                    while (parentNode != null)
                    {
                        parentNode.Visible = true;
                        parentNode = parentNode.ParentNode;
                    }
                }
            }
        }

        public IList<ResourceZone> ResourceZones
        {
            get { return resourceZones; }
            set
            {
                // The value must not be null, because CheckUnselectable and the combo query
                // enumerate it directly; flags are set before the list is bound.
                resourceZones = value;
                CheckUnselectable();
                objectTreeList.DataSource = resourceZones;
                objectTreeList.ParentFieldName = "ParentResourceZoneId";
                objectTreeList.KeyFieldName = "ResourceZoneId";
                // BeginUpdate and EndUpdate batch the node reset and tree-line appearance changes
                // into a single repaint.
                objectTreeList.BeginUpdate();
                objectTreeList.Nodes.Clear();
                objectTreeList.Appearance.TreeLine.BackColor = Color.Transparent;
                objectTreeList.Appearance.TreeLine.Options.UseBackColor = true;
                objectTreeList.EndUpdate();

                // SelectedZone casts the chosen item to ManagementZone, so each zone entry's
                // Resource is expected to be of that type.
                this.comboBoxZones.DataSource =
                    resourceZones
                        .Where(rz => rz.IsEvritroZone)
                        .Select(z => z.Resource).ToList();

                this.comboBoxZones.DisplayMember = "Name";
            }
        }

        public ManagementZone SelectedZone
        {
            // Null while the combo box has no selection.
            get { return (ManagementZone)comboBoxZones.SelectedItem; }
        }

        public ResourceZone ResourceZoneFromNodeId(int nodeId)
        {
            // Returns null when no entry has the id and the first match if several do.
            return resourceZones.FirstOrDefault(rz => rz.ResourceZoneId == nodeId);
        }

        public IEnumerable<ResourceZone> SelectedResourceZones
        {
            get
            {
                // Only checked leaves count: a checked group with two checked child zones yields
                // just the two zones. The query runs anew on each enumeration.
                return from node in
                           this.objectTreeList.GetNodeList().Where(n => n.Checked
                                                                        &&
                                                                        (n.Nodes == null || n.Nodes.Count == 0))
                       select (ResourceZone)this.objectTreeList.GetDataRecordByNode(node);
            }
        }

        public IEnumerable<ResourceZone> ModifiedResourceZones
        {
            get { return ((IEnumerable<ResourceZone>)objectTreeList.DataSource).Where(m => m.ModifiedNewZone); }
        }
        
        void CheckUnselectable()
        {
            // The inline (?i) makes the whole-name match case-insensitive, so "unallocated" also
            // matches. Union drops repeats of entries that are both group and zone, and entries
            // that are neither keep their Selectable value.
            var unselectable = new Regex("^(?i)(All ManagementGroups|Unallocated|All Devices)$");

            resourceZones
                .Where(rz => rz.IsEvritroGroup)
                .Union(resourceZones.Where(rz => rz.IsEvritroZone))
                .ToList()
                .ForEach(rz => rz.Selectable = !unselectable.IsMatch(rz.Name));
        }

        private void objectTreeList_SelectionChanged(object sender, EventArgs e)
        {
            // Each selected node flips its check state: Unchecked becomes Checked, while Checked
            // or Indeterminate becomes Unchecked.
            foreach (TreeListNode treeListNode in objectTreeList.Selection)
            {
                try
                {
                    objectTreeList.SetNodeCheckState(treeListNode,
                                                     treeListNode.CheckState == CheckState.Unchecked
                                                         ? CheckState.Checked
                                                         : CheckState.Unchecked);
                    
                }
                catch { }
            }
        }

        private void comboBoxZones_SelectedIndexChanged(object sender, EventArgs e)
        {
            // All ModifiedNewZone flags are cleared before the new zone name is written.
            var modifiedNodes = ((IEnumerable<ResourceZone>)objectTreeList.DataSource).Where(m => m.ModifiedNewZone);

            foreach (ResourceZone m in modifiedNodes)
                m.ModifiedNewZone = false;
            // Unlike SelectedResourceZones, this includes checked parent nodes as well as leaves.
            foreach (ResourceZone m in from n in
                                           objectTreeList.GetNodeList().Where(n => n.Checked)
                                           select (ResourceZone)objectTreeList.GetDataRecordByNode(n))
                m.NewZone = SelectedZone.Name;
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer component container along with the form.
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelReassignToZone;
        private System.Windows.Forms.ComboBox comboBoxZones;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private DevExpress.XtraTreeList.TreeList objectTreeList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ObjectColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn zoneColumn;
        private ElteLix.Administrator.Controls.Line line1;
        private System.Windows.Forms.Label labelDescription;

        /// <summary>
        /// Both columns are declared unbound strings and get their text from the display-value
        /// handler; checkboxes are shown but cells are read-only, and OK and Cancel close the
        /// dialog with their DialogResult.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelDescription = new System.Windows.Forms.Label();
            this.objectTreeList = new DevExpress.XtraTreeList.TreeList();
            this.ObjectColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.zoneColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.line1 = new ElteLix.Administrator.Controls.Line();
            this.labelReassignToZone = new System.Windows.Forms.Label();
            this.comboBoxZones = new System.Windows.Forms.ComboBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.objectTreeList)).BeginInit();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            this.labelDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelDescription.Location = new System.Drawing.Point(12, 9);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(460, 30);
            this.labelDescription.TabIndex = 0;
            // 
            // objectTreeList
            // 
            this.objectTreeList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.objectTreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.ObjectColumn,
            this.zoneColumn});
            this.objectTreeList.Location = new System.Drawing.Point(12, 42);
            this.objectTreeList.Name = "objectTreeList";
            this.objectTreeList.OptionsBehavior.Editable = false;
            this.objectTreeList.OptionsView.EnableAppearanceEvenRow = true;
            this.objectTreeList.OptionsView.ShowCheckBoxes = true;
            this.objectTreeList.Size = new System.Drawing.Size(460, 280);
            this.objectTreeList.TabIndex = 1;
            this.objectTreeList.TreeLevelWidth = 0;
            this.objectTreeList.SelectionChanged += new System.EventHandler(this.objectTreeList_SelectionChanged);
            // 
            // ObjectColumn
            // 
            this.ObjectColumn.Caption = "Object";
            this.ObjectColumn.FieldName = "Resource.Name";
            this.ObjectColumn.MinWidth = 27;
            this.ObjectColumn.Name = "ObjectColumn";
            this.ObjectColumn.OptionsColumn.AllowMove = false;
            this.ObjectColumn.OptionsColumn.AllowSize = false;
            this.ObjectColumn.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.ObjectColumn.Visible = true;
            this.ObjectColumn.VisibleIndex = 0;
            // 
            // zoneColumn
            // 
            this.zoneColumn.Caption = "Zone";
            this.zoneColumn.FieldName = "NewZone";
            this.zoneColumn.MinWidth = 27;
            this.zoneColumn.Name = "zoneColumn";
            this.zoneColumn.OptionsColumn.AllowMove = false;
            this.zoneColumn.OptionsColumn.AllowSize = false;
            this.zoneColumn.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.zoneColumn.Visible = true;
            this.zoneColumn.VisibleIndex = 1;
            // 
            // line1
            // 
            this.line1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.line1.Location = new System.Drawing.Point(12, 330);
            this.line1.Name = "line1";
            this.line1.Size = new System.Drawing.Size(460, 2);
            this.line1.TabIndex = 2;
            // 
            // labelReassignToZone
            // 
            this.labelReassignToZone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelReassignToZone.AutoSize = true;
            this.labelReassignToZone.Location = new System.Drawing.Point(12, 345);
            this.labelReassignToZone.Name = "labelReassignToZone";
            this.labelReassignToZone.Size = new System.Drawing.Size(95, 13);
            this.labelReassignToZone.TabIndex = 3;
            // 
            // comboBoxZones
            // 
            this.comboBoxZones.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxZones.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxZones.FormattingEnabled = true;
            this.comboBoxZones.Location = new System.Drawing.Point(120, 342);
            this.comboBoxZones.Name = "comboBoxZones";
            this.comboBoxZones.Size = new System.Drawing.Size(352, 21);
            this.comboBoxZones.TabIndex = 4;
            this.comboBoxZones.SelectedIndexChanged += new System.EventHandler(this.comboBoxZones_SelectedIndexChanged);
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(316, 378);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 5;
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(397, 378);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // ReassignZoneForm
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(484, 413);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.comboBoxZones);
            this.Controls.Add(this.labelReassignToZone);
            this.Controls.Add(this.line1);
            this.Controls.Add(this.objectTreeList);
            this.Controls.Add(this.labelDescription);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReassignZoneForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.ReassignZoneForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.objectTreeList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
