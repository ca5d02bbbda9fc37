// Stand-in for the DevExpress control library (DevExpress.XtraTreeList and its Nodes, Columns, Data and
// StyleFormatConditions namespaces): a bound tree with check boxes, drawn by a WinForms TreeView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList
{
    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; private set; }
    }
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class CheckNodeEventArgs : NodeEventArgs
    {
        public CheckNodeEventArgs(TreeListNode node, CheckState prevState, CheckState state) : base(node) { PrevState = prevState; State = state; CanCheck = true; }
        public CheckState PrevState { get; private set; }
        public CheckState State { get; set; }
        public bool CanCheck { get; set; }
    }
    public delegate void CheckNodeEventHandler(object sender, CheckNodeEventArgs e);

    public class FilterNodeEventArgs : NodeEventArgs
    {
        public FilterNodeEventArgs(TreeListNode node) : base(node) { }
        public bool Handled { get; set; }
    }
    public delegate void FilterNodeEventHandler(object sender, FilterNodeEventArgs e);

    public class CompareNodeValuesEventArgs : EventArgs
    {
        public CompareNodeValuesEventArgs(TreeListNode node1, TreeListNode node2, TreeListColumn column, object value1, object value2)
        { Node1 = node1; Node2 = node2; Column = column; NodeValue1 = value1; NodeValue2 = value2; }
        public TreeListNode Node1 { get; private set; }
        public TreeListNode Node2 { get; private set; }
        public TreeListColumn Column { get; private set; }
        public object NodeValue1 { get; private set; }
        public object NodeValue2 { get; private set; }
        public int Result { get; set; }
    }
    public delegate void CompareNodeValuesEventHandler(object sender, CompareNodeValuesEventArgs e);

    public class GetNodeDisplayValueEventArgs : NodeEventArgs
    {
        public GetNodeDisplayValueEventArgs(TreeListNode node, TreeListColumn column, object value) : base(node) { Column = column; Value = value; }
        public TreeListColumn Column { get; private set; }
        public object Value { get; set; }
    }
    public delegate void GetNodeDisplayValueEventHandler(object sender, GetNodeDisplayValueEventArgs e);

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; }
        public TreeListNode OldNode { get; private set; }
    }
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class TreeListHitInfo
    {
        public TreeListNode Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
        public Point MousePoint { get; internal set; }
    }

    public class TreeListOptionsBehavior
    {
        public bool AllowIndeterminateCheckState { get; set; }
        public bool PopulateServiceColumns { get; set; }
        public bool Editable { get; set; } = true;
        public bool EnableFiltering { get; set; }
        public bool ReadOnly { get; set; }
    }
    public class TreeListOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool InvertSelection { get; set; }
    }
    public class TreeListOptionsView
    {
        public bool ShowCheckBoxes { get; set; }
        public bool ShowColumns { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowRoot { get; set; } = true;
        public bool ShowButtons { get; set; } = true;
        public bool ShowSummaryFooter { get; set; }
        public bool ShowRowFooterSummary { get; set; }
        public bool ShowTotalSummary { get; set; }
        public bool AutoWidth { get; set; } = true;
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
    }
    public class TreeListAppearanceCollection
    {
        public AppearanceObject TreeLine { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject FocusedNode { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
    }

    public class TreeListNodesIterator
    {
        private readonly TreeList tree;
        internal TreeListNodesIterator(TreeList tree) { this.tree = tree; }
        /// <summary>Runs the operation on every node, depth first, while it asks for more.</summary>
        public void DoOperation(TreeListOperation operation)
        {
            foreach (TreeListNode n in tree.GetNodeList())
            {
                if (!operation.NeedsVisitNode(n)) continue;
                operation.Execute(n);
            }
            operation.FinalizeOperation();
        }
        public void DoOperation(TreeListNodes nodes, TreeListOperation operation) { foreach (TreeListNode n in TreeList.Flatten(nodes)) operation.Execute(n); operation.FinalizeOperation(); }
    }

    public class TreeListMultiSelection : List<TreeListNode>
    {
        public void Set(TreeListNode node) { Clear(); if (node != null) Add(node); }
    }

    /// <summary>A tree over DataSource rows (KeyFieldName / ParentFieldName) or added nodes, with optional check boxes.</summary>
    public class TreeList : Control, ISupportInitialize
    {
        internal readonly TreeView View = new TreeView { Dock = DockStyle.Fill, HideSelection = false, FullRowSelect = true };
        private readonly TreeListNodes nodes;
        private object dataSource;
        private int updateCount, nextId;
        private bool syncing;
        private ToolTipController toolTipController;

        public TreeList()
        {
            nodes = new TreeListNodes(this, null);
            Columns = new TreeListColumnCollection(this);
            Controls.Add(View);
            View.BeforeCheck += OnBeforeCheck;
            View.AfterCheck += OnAfterCheck;
            View.AfterSelect += (s, e) => { if (syncing) return; TreeListNode old = FocusedNode; FocusedNode = e.Node == null ? null : (TreeListNode)e.Node.Tag; if (FocusedNodeChanged != null) FocusedNodeChanged(this, new FocusedNodeChangedEventArgs(old, FocusedNode)); Selection.Set(FocusedNode); if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty); };
            View.AfterExpand += (s, e) => ((TreeListNode)e.Node.Tag).expanded = true;
            View.AfterCollapse += (s, e) => ((TreeListNode)e.Node.Tag).expanded = false;
            View.MouseDown += (s, e) => OnMouseDown(e);
            View.MouseUp += (s, e) => OnMouseUp(e);
            View.MouseMove += (s, e) => OnMouseMove(e);
            View.DoubleClick += (s, e) => OnDoubleClick(e);
            View.KeyDown += (s, e) => OnKeyDown(e);
            Selection = new TreeListMultiSelection();
            NodesIterator = new TreeListNodesIterator(this);
        }

        public event CheckNodeEventHandler BeforeCheckNode;
        public event NodeEventHandler AfterCheckNode;
        public event FilterNodeEventHandler FilterNode;
        public event CompareNodeValuesEventHandler CompareNodeValues;
        public event GetNodeDisplayValueEventHandler GetNodeDisplayValue;
        public event EventHandler SelectionChanged;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;

        public TreeListNodes Nodes { get { return nodes; } }
        public TreeListColumnCollection Columns { get; private set; }
        public TreeListMultiSelection Selection { get; private set; }
        public TreeListNodesIterator NodesIterator { get; private set; }
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
        public StyleFormatConditions.StyleFormatConditionCollection FormatConditions { get; } = new StyleFormatConditions.StyleFormatConditionCollection();
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public string KeyFieldName { get; set; } = "ID";
        public string ParentFieldName { get; set; } = "ParentID";
        /// <summary>The parent field value of the root records.</summary>
        public object RootValue { get; set; } = 0;
        public int TreeLevelWidth { get { return View.Indent; } set { View.Indent = Math.Max(value, 4); } }
        public ToolTipController ToolTipController { get { return toolTipController; } set { toolTipController = value; if (value != null) value.Attach(View); } }
        public TreeListNode FocusedNode { get; set; }
        public object DataSource { get { return dataSource; } set { dataSource = value; RefreshDataSource(); } }

        public void BeginInit() { updateCount++; }
        public void EndInit() { if (updateCount > 0) updateCount--; Rebuild(); }
        public void BeginUpdate() { updateCount++; View.BeginUpdate(); }
        public void EndUpdate() { if (updateCount > 0) updateCount--; View.EndUpdate(); Rebuild(); }
        public void BeginUnboundLoad() { BeginUpdate(); }
        public void EndUnboundLoad() { EndUpdate(); }

        /// <summary>Builds the nodes from DataSource: a row whose parent key is absent becomes a root.</summary>
        public void RefreshDataSource()
        {
            IList rows = dataSource == null ? null : ListBindingHelper.GetList(dataSource) as IList;
            if (rows == null && dataSource is IEnumerable) rows = ((IEnumerable)dataSource).Cast<object>().ToList();
            Dictionary<object, CheckState> states = GetNodeList().Where(n => n.DataRecord != null && n.Key != null).GroupBy(n => n.Key).ToDictionary(g => g.Key, g => g.First().CheckState);
            nodes.ClearCore();
            if (rows != null)
            {
                Dictionary<object, TreeListNode> byKey = new Dictionary<object, TreeListNode>();
                List<TreeListNode> all = new List<TreeListNode>();
                int index = 0;
                foreach (object row in rows)
                {
                    // A bound node's Id is the index of its record in the data source.
                    TreeListNode n = new TreeListNode(index++, this) { DataRecord = row };
                    n.Key = Field(row, KeyFieldName);
                    CheckState s; if (n.Key != null && states.TryGetValue(n.Key, out s)) n.checkState = s;
                    if (n.Key != null && !byKey.ContainsKey(n.Key)) byKey[n.Key] = n;
                    all.Add(n);
                }
                foreach (TreeListNode n in all)
                {
                    object parentKey = Field(n.DataRecord, ParentFieldName);
                    TreeListNode parent;
                    if (parentKey != null && !Equals(parentKey, RootValue) && !Equals(parentKey, n.Key) && byKey.TryGetValue(parentKey, out parent)) parent.Nodes.AddCore(n);
                    else nodes.AddCore(n);
                }
            }
            Rebuild();
        }
        internal int NextId() { return nextId++; }
        internal static object Field(object row, string name)
        {
            if (row == null || string.IsNullOrEmpty(name)) return null;
            PropertyDescriptor p = TypeDescriptor.GetProperties(row).Find(name, true);
            object v = p == null ? null : p.GetValue(row);
            return v is DBNull ? null : v;
        }
        public object GetDataRecordByNode(TreeListNode node) { return node == null ? null : node.DataRecord; }
        public TreeListNode FindNodeByKeyID(object key) { return GetNodeList().FirstOrDefault(n => Equals(n.Key, key)); }
        public TreeListNode FindNodeByID(int id) { return GetNodeList().FirstOrDefault(n => n.Id == id); }
        public List<TreeListNode> GetNodeList() { return Flatten(nodes).ToList(); }
        internal static IEnumerable<TreeListNode> Flatten(TreeListNodes list) { foreach (TreeListNode n in list) { yield return n; foreach (TreeListNode c in Flatten(n.Nodes)) yield return c; } }
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            TreeListNode n = new TreeListNode(NextId(), this) { DataRecord = nodeData, Values = nodeData as object[] };
            (parentNode == null ? nodes : parentNode.Nodes).AddCore(n);
            Rebuild();
            return n;
        }
        public TreeListNode AppendNode(object nodeData, int parentNodeId) { return AppendNode(nodeData, FindNodeByID(parentNodeId)); }
        public void ExpandAll() { foreach (TreeListNode n in GetNodeList()) n.expanded = true; Rebuild(); }
        public void CollapseAll() { foreach (TreeListNode n in GetNodeList()) n.expanded = false; Rebuild(); }
        public void RefreshNode(TreeListNode node) { if (node != null && node.TreeNode != null) { node.TreeNode.Text = GetDisplayText(node); node.TreeNode.Checked = node.CheckState == CheckState.Checked; } }
        public void FilterNodes() { Rebuild(); }
        public void ResizeCheckBoxColumn() { }
        public void BestFitColumns() { }
        public void SetNodeCheckState(TreeListNode node, CheckState state) { SetNodeCheckState(node, state, false); }
        public void SetNodeCheckState(TreeListNode node, CheckState state, bool recursive)
        {
            node.checkState = state;
            if (recursive) foreach (TreeListNode c in Flatten(node.Nodes)) c.checkState = state;
            RefreshChecks(node);
        }
        internal void RefreshChecks(TreeListNode node)
        {
            syncing = true;
            try { foreach (TreeListNode n in new[] { node }.Concat(Flatten(node.Nodes))) if (n.TreeNode != null) { n.TreeNode.Checked = n.checkState == CheckState.Checked; n.TreeNode.ForeColor = n.checkState == CheckState.Indeterminate ? SystemColors.GrayText : View.ForeColor; } }
            finally { syncing = false; }
        }
        public TreeListHitInfo CalcHitInfo(Point pt)
        {
            TreeViewHitTestInfo h = View.HitTest(pt);
            return new TreeListHitInfo { Node = h.Node == null ? null : (TreeListNode)h.Node.Tag, Column = Columns.Count > 0 ? Columns[0] : null, MousePoint = pt };
        }
        /// <summary>The text of a node: its first visible column's value, through GetNodeDisplayValue.</summary>
        /// <summary>The node's text: the texts of the visible columns in order (the TreeView draws one text a node).</summary>
        internal string GetDisplayText(TreeListNode node)
        {
            List<TreeListColumn> columns = Columns.Cast<TreeListColumn>().Where(c => c.Visible).OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex).ToList();
            if (columns.Count == 0) columns.Add(null);
            return string.Join("    ", columns.Select(column => GetDisplayText(node, column)).Where(text => text.Length > 0).ToArray());
        }
        private string GetDisplayText(TreeListNode node, TreeListColumn column)
        {
            object value = column != null ? node.GetValue(column) : node.DataRecord;
            if (GetNodeDisplayValue != null) { GetNodeDisplayValueEventArgs e = new GetNodeDisplayValueEventArgs(node, column, value); GetNodeDisplayValue(this, e); value = e.Value; }
            return Convert.ToString(value);
        }

        /// <summary>Redraws the TreeView from the nodes: filter, sort, texts, checks and expansion.</summary>
        internal void Rebuild()
        {
            if (updateCount > 0) return;
            syncing = true;
            try
            {
                View.BeginUpdate();
                View.Nodes.Clear();
                View.CheckBoxes = OptionsView.ShowCheckBoxes;
                View.ShowRootLines = OptionsView.ShowRoot;
                View.ShowPlusMinus = OptionsView.ShowButtons;
                if (Appearance.Row.Options.UseBackColor) View.BackColor = Appearance.Row.BackColor;
                Fill(View.Nodes, nodes);
                View.EndUpdate();
                if (FocusedNode != null && FocusedNode.TreeNode != null) View.SelectedNode = FocusedNode.TreeNode;
            }
            finally { syncing = false; }
        }
        private void Fill(TreeNodeCollection target, TreeListNodes source)
        {
            List<TreeListNode> list = source.Cast<TreeListNode>().ToList();
            TreeListColumn sortColumn = Columns.Cast<TreeListColumn>().FirstOrDefault(c => c.SortOrder != DevExpress.Data.ColumnSortOrder.None);
            if (sortColumn != null || CompareNodeValues != null)
            {
                TreeListColumn col = sortColumn ?? (Columns.Count > 0 ? Columns[0] : null);
                Comparison<TreeListNode> cmp = (a, b) =>
                {
                    object v1 = col == null ? null : a.GetValue(col), v2 = col == null ? null : b.GetValue(col);
                    CompareNodeValuesEventArgs e = new CompareNodeValuesEventArgs(a, b, col, v1, v2) { Result = string.Compare(Convert.ToString(v1), Convert.ToString(v2), StringComparison.CurrentCulture) };
                    if (CompareNodeValues != null) CompareNodeValues(this, e);
                    int r = sortColumn != null && sortColumn.SortOrder == DevExpress.Data.ColumnSortOrder.Descending ? -e.Result : e.Result;
                    return r != 0 ? r : a.Id.CompareTo(b.Id);
                };
                list.Sort(cmp);
            }
            foreach (TreeListNode n in list)
            {
                if (FilterNode != null && OptionsBehavior.EnableFiltering) { FilterNodeEventArgs fe = new FilterNodeEventArgs(n); FilterNode(this, fe); }
                n.TreeNode = null;
                if (!n.Visible) continue;
                TreeNode t = new TreeNode(GetDisplayText(n)) { Tag = n, Checked = n.checkState == CheckState.Checked, ImageIndex = Math.Max(0, n.ImageIndex), SelectedImageIndex = Math.Max(0, n.SelectImageIndex) };
                if (n.checkState == CheckState.Indeterminate) t.ForeColor = SystemColors.GrayText;
                n.TreeNode = t;
                target.Add(t);
                Fill(t.Nodes, n.Nodes);
                if (n.expanded) t.Expand();
            }
        }
        private void OnBeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            if (syncing) return;
            TreeListNode n = (TreeListNode)e.Node.Tag;
            CheckState prev = n.checkState;
            CheckState next = prev == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
            CheckNodeEventArgs ce = new CheckNodeEventArgs(n, prev, next);
            if (BeforeCheckNode != null) BeforeCheckNode(this, ce);
            if (!ce.CanCheck) { e.Cancel = true; return; }
            n.checkState = ce.State;
        }
        private void OnAfterCheck(object sender, TreeViewEventArgs e)
        {
            if (syncing) return;
            TreeListNode n = (TreeListNode)e.Node.Tag;
            RefreshChecks(n);
            if (AfterCheckNode != null) AfterCheckNode(this, new NodeEventArgs(n));
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A node of a TreeList: its data row (or values), check state, expansion and children.</summary>
    public class TreeListNode
    {
        internal CheckState checkState;
        internal bool expanded;
        internal TreeNode TreeNode;
        public TreeListNode(int id, TreeList owner) { Id = id; TreeList = owner; Nodes = new TreeListNodes(owner, this); Visible = true; ImageIndex = -1; SelectImageIndex = -1; }
        public int Id { get; private set; }
        public TreeList TreeList { get; private set; }
        public TreeListNodes Nodes { get; private set; }
        public TreeListNode ParentNode { get; internal set; }
        public object Tag { get; set; }
        public int ImageIndex { get; set; }
        public int SelectImageIndex { get; set; }
        public bool Visible { get; set; }
        public int Level { get { return ParentNode == null ? 0 : ParentNode.Level + 1; } }
        public bool HasChildren { get { return Nodes.Count > 0; } }
        internal object DataRecord;
        internal object Key;
        internal object[] Values;
        public CheckState CheckState { get { return checkState; } set { checkState = value; if (TreeList != null) TreeList.RefreshChecks(this); } }
        public bool Checked { get { return checkState == CheckState.Checked; } set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; } }
        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; if (TreeNode != null) { if (value) TreeNode.Expand(); else TreeNode.Collapse(); } }
        }
        public bool Selected { get { return TreeList != null && TreeList.FocusedNode == this; } set { if (value && TreeList != null) { TreeList.FocusedNode = this; if (TreeNode != null) TreeList.View.SelectedNode = TreeNode; } } }
        public object GetValue(TreeListColumn column) { return column == null ? null : GetValue(column.FieldName, column.AbsoluteIndex); }
        public object GetValue(string fieldName) { return GetValue(fieldName, -1); }
        public object GetValue(object column) { TreeListColumn c = column as TreeListColumn; return c != null ? GetValue(c) : column is int ? GetValue(null, (int)column) : GetValue(Convert.ToString(column)); }
        private object GetValue(string fieldName, int index)
        {
            if (Values != null && index >= 0 && index < Values.Length) return Values[index];
            return TreeList.Field(DataRecord, fieldName);
        }
        public string GetDisplayText(TreeListColumn column) { return Convert.ToString(GetValue(column)); }
        public void SetValue(object column, object value) { if (Values != null && column is int && (int)column < Values.Length) Values[(int)column] = value; }
        public void ExpandAll() { Expanded = true; foreach (TreeListNode n in Nodes) n.ExpandAll(); }
    }

    public class TreeListNodes : IEnumerable<TreeListNode>, IEnumerable
    {
        private readonly List<TreeListNode> items = new List<TreeListNode>();
        private readonly TreeList owner;
        private readonly TreeListNode parent;
        internal TreeListNodes(TreeList owner, TreeListNode parent) { this.owner = owner; this.parent = parent; }
        public int Count { get { return items.Count; } }
        public TreeListNode this[int index] { get { return items[index]; } }
        public TreeListNode ParentNode { get { return parent; } }
        public TreeList TreeList { get { return owner; } }
        internal void AddCore(TreeListNode n) { n.ParentNode = parent; items.Add(n); }
        internal void ClearCore() { items.Clear(); }
        public TreeListNode Add(object nodeData) { return owner.AppendNode(nodeData, parent); }
        public void Clear() { items.Clear(); if (owner != null) owner.Rebuild(); }
        public void Remove(TreeListNode node) { items.Remove(node); if (owner != null) owner.Rebuild(); }
        public IEnumerator<TreeListNode> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }
}

namespace DevExpress.XtraTreeList.Nodes.Operations
{
    /// <summary>An action run on each node by TreeList.NodesIterator.</summary>
    public abstract class TreeListOperation
    {
        public abstract void Execute(TreeListNode node);
        public virtual bool NeedsVisitNode(TreeListNode node) { return true; }
        public virtual bool NeedsFullIteration { get { return true; } }
        public virtual void FinalizeOperation() { }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool FixedWidth { get; set; }
        public bool ShowInCustomizationForm { get; set; } = true;
    }

    public class TreeListColumn : Component
    {
        private bool visible;
        private int visibleIndex = -1;
        public TreeListColumn() { OptionsColumn = new TreeListOptionsColumn(); AppearanceCell = new AppearanceObject(); AppearanceHeader = new AppearanceObject(); Width = 75; }
        public TreeList TreeList { get; internal set; }
        public string Name { get; set; }
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public int Width { get; set; }
        public int MinWidth { get; set; }
        public bool Visible { get { return visible; } set { visible = value; if (value && visibleIndex < 0) visibleIndex = 0; if (!value) visibleIndex = -1; } }
        public int VisibleIndex { get { return visibleIndex; } set { visibleIndex = value; visible = value >= 0; } }
        public int AbsoluteIndex { get { return TreeList == null ? -1 : TreeList.Columns.IndexOf(this); } }
        public TreeListOptionsColumn OptionsColumn { get; private set; }
        public AppearanceObject AppearanceCell { get; private set; }
        public AppearanceObject AppearanceHeader { get; private set; }
        public DevExpress.XtraTreeList.Data.UnboundColumnType UnboundType { get; set; }
        public DevExpress.Data.ColumnSortOrder SortOrder { get; set; }
        public FormatInfo Format { get; } = new FormatInfo();
        public XtraEditors.Repository.RepositoryItem ColumnEdit { get; set; }
        public bool BestFit { get; set; }
    }

    public class TreeListColumnCollection : CollectionBase
    {
        private readonly TreeList owner;
        internal TreeListColumnCollection(TreeList owner) { this.owner = owner; }
        public TreeListColumn this[int index] { get { return (TreeListColumn)List[index]; } }
        public TreeListColumn this[string fieldName] { get { return List.Cast<TreeListColumn>().FirstOrDefault(c => c.FieldName == fieldName || c.Name == fieldName); } }
        public TreeListColumn ColumnByFieldName(string fieldName) { return List.Cast<TreeListColumn>().FirstOrDefault(c => c.FieldName == fieldName); }
        public int Add(TreeListColumn column) { return List.Add(column); }
        public TreeListColumn Add() { TreeListColumn c = new TreeListColumn(); Add(c); return c; }
        public TreeListColumn AddField(string fieldName) { TreeListColumn c = new TreeListColumn { FieldName = fieldName, Caption = fieldName, Visible = true }; Add(c); return c; }
        public void AddRange(TreeListColumn[] columns) { foreach (TreeListColumn c in columns) Add(c); }
        public int IndexOf(TreeListColumn column) { return List.IndexOf(column); }
        protected override void OnInsertComplete(int index, object value) { ((TreeListColumn)value).TreeList = owner; }
    }
}

namespace DevExpress.XtraTreeList.Data
{
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
}

namespace DevExpress.XtraTreeList.StyleFormatConditions
{
    /// <summary>An appearance applied to nodes whose column value meets a condition.</summary>
    public class StyleFormatCondition
    {
        public StyleFormatCondition() { Appearance = new AppearanceObject(); }
        public StyleFormatCondition(XtraGrid.FormatConditionEnum condition, TreeListColumn column, object tag, object value1, object value2) : this()
        { Condition = condition; Column = column; Tag = tag; Value1 = value1; Value2 = value2; }
        public StyleFormatCondition(XtraGrid.FormatConditionEnum condition, TreeListColumn column, object tag, object value1) : this(condition, column, tag, value1, null) { }
        public XtraGrid.FormatConditionEnum Condition { get; set; }
        public TreeListColumn Column { get; set; }
        public object Tag { get; set; }
        public object Value1 { get; set; }
        public object Value2 { get; set; }
        public AppearanceObject Appearance { get; private set; }
        public bool Enabled { get; set; } = true;
    }

    /// <summary>The format conditions of a tree (kept; the stand-in draws no images from them).</summary>
    public class StyleFormatConditionCollection : CollectionBase
    {
        public StyleFormatCondition this[int index] { get { return (StyleFormatCondition)List[index]; } }
        public int Add(StyleFormatCondition condition) { return List.Add(condition); }
        public void AddRange(StyleFormatCondition[] conditions) { foreach (StyleFormatCondition c in conditions) Add(c); }
    }
}
