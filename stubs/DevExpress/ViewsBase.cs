// Stand-in for the DevExpress control library (DevExpress.XtraGrid.Views.Base): the view that binds a grid's
// data source and keeps its rows filtered, sorted, focused and selected, with the events the console handles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ScrollVisibility { Never, Always, Auto }
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }
    public enum FilterPanelMode { Default, AlwaysShow, Hidden }

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
        public int PrevFocusedRowHandle { get; private set; }
        public int FocusedRowHandle { get; private set; }
    }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class FocusedColumnChangedEventArgs : EventArgs
    {
        public FocusedColumnChangedEventArgs(GridColumn prev, GridColumn focused) { PrevFocusedColumn = prev; FocusedColumn = focused; }
        public GridColumn PrevFocusedColumn { get; private set; }
        public GridColumn FocusedColumn { get; private set; }
    }
    public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);

    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; private set; }
    }
    public delegate void RowEventHandler(object sender, RowEventArgs e);

    public class CellValueChangedEventArgs : RowEventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) : base(rowHandle) { Column = column; Value = value; }
        public GridColumn Column { get; private set; }
        public object Value { get; private set; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(GridColumn column, object value1, object value2, ColumnSortOrder order, int row1, int row2)
        { Column = column; Value1 = value1; Value2 = value2; SortOrder = order; ListSourceRowIndex1 = row1; ListSourceRowIndex2 = row2; }
        public GridColumn Column { get; private set; }
        public object Value1 { get; private set; }
        public object Value2 { get; private set; }
        public ColumnSortOrder SortOrder { get; private set; }
        public int ListSourceRowIndex1 { get; private set; }
        public int ListSourceRowIndex2 { get; private set; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    public class RowFilterEventArgs : EventArgs
    {
        public RowFilterEventArgs(int listSourceRow, bool visible) { ListSourceRow = listSourceRow; Visible = visible; }
        public int ListSourceRow { get; private set; }
        public int ListSourceRowIndex { get { return ListSourceRow; } }
        public bool Visible { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void RowFilterEventHandler(object sender, RowFilterEventArgs e);

    public class RowCellAlignmentEventArgs : EventArgs
    {
        public RowCellAlignmentEventArgs(int rowHandle, GridColumn column, HorzAlignment alignment) { RowHandle = rowHandle; Column = column; HorzAlignment = alignment; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public HorzAlignment HorzAlignment { get; set; }
    }
    public delegate void RowCellAlignmentEventHandler(object sender, RowCellAlignmentEventArgs e);

    public class CustomDrawEventArgs : EventArgs
    {
        public CustomDrawEventArgs(Graphics graphics, Rectangle bounds, AppearanceObject appearance)
        { Graphics = graphics; Cache = new Utils.Drawing.GraphicsCache(graphics); Bounds = bounds; Appearance = appearance; }
        public Graphics Graphics { get; private set; }
        public Utils.Drawing.GraphicsCache Cache { get; private set; }
        public Rectangle Bounds { get; private set; }
        public AppearanceObject Appearance { get; private set; }
        public bool Handled { get; set; }
        internal Action DefaultDrawAction;
        public void DefaultDraw() { if (DefaultDrawAction != null && !Handled) { DefaultDrawAction(); Handled = true; } }
    }

    public class RowCellCustomDrawEventArgs : CustomDrawEventArgs
    {
        public RowCellCustomDrawEventArgs(Graphics graphics, Rectangle bounds, AppearanceObject appearance, int rowHandle, GridColumn column, object cellValue, string displayText, object cell)
            : base(graphics, bounds, appearance) { RowHandle = rowHandle; Column = column; CellValue = cellValue; DisplayText = displayText; Cell = cell; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object CellValue { get; private set; }
        public string DisplayText { get; set; }
        public object Cell { get; private set; }
    }
    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    public class RowObjectCustomDrawEventArgs : CustomDrawEventArgs
    {
        public RowObjectCustomDrawEventArgs(Graphics graphics, Rectangle bounds, AppearanceObject appearance, int rowHandle) : base(graphics, bounds, appearance) { RowHandle = rowHandle; }
        public int RowHandle { get; private set; }
        public object Info { get; set; }
    }
    public delegate void RowObjectCustomDrawEventHandler(object sender, RowObjectCustomDrawEventArgs e);

    public class DragObjectDropEventArgs : EventArgs
    {
        public DragObjectDropEventArgs(object dragObject, DevExpress.XtraGrid.Dragging.PositionInfo dropInfo) { DragObject = dragObject; DropInfo = dropInfo; }
        public object DragObject { get; private set; }
        public DevExpress.XtraGrid.Dragging.PositionInfo DropInfo { get; private set; }
    }
    public delegate void DragObjectDropEventHandler(object sender, DragObjectDropEventArgs e);
    public class DragObjectOverEventArgs : DragObjectDropEventArgs
    {
        public DragObjectOverEventArgs(object dragObject, DevExpress.XtraGrid.Dragging.PositionInfo dropInfo) : base(dragObject, dropInfo) { }
        public bool Allow { get; set; } = true;
    }
    public delegate void DragObjectOverEventHandler(object sender, DragObjectOverEventArgs e);

    public class ColumnViewOptionsFilter
    {
        public ColumnViewOptionsFilter() { AllowFilterEditor = true; AllowColumnMRUFilterList = true; AllowMRUFilterList = true; }
        public bool AllowFilterEditor { get; set; }
        public bool AllowColumnMRUFilterList { get; set; }
        public bool AllowMRUFilterList { get; set; }
        public FilterPopupMode ColumnFilterPopupMode { get; set; }
    }

    /// <summary>Base of every grid view: owner control, update locks, names and input events.</summary>
    [DesignTimeVisible(false), ToolboxItem(false)]
    public class BaseView : Component, ISupportInitialize
    {
        private GridControl gridControl;
        private int updateCount, initCount, dataUpdateCount;
        internal bool attached;

        public event EventHandler DataSourceChanged;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event KeyPressEventHandler KeyPress;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseMove;
        public event MouseEventHandler MouseWheel;
        public event EventHandler MouseLeave;
        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event EventHandler GotFocus;
        public event EventHandler LostFocus;
        public event LayoutUpgadeEventHandler LayoutUpgrade;
        public event EventHandler Layout;

        public string Name { get; set; }
        public string ViewCaption { get; set; }
        public string PaintStyleName { get; set; }
        public object Tag { get; set; }
        protected virtual string ViewName { get { return "BaseView"; } }
        public bool IsDesignMode { get { return DesignMode; } }
        public bool IsLoading { get { return initCount > 0; } }
        public bool IsLockUpdate { get { return updateCount > 0 || initCount > 0; } }
        public virtual object DataSource { get { return gridControl == null ? null : gridControl.DataSource; } }

        public GridControl GridControl
        {
            get { return gridControl; }
            set
            {
                if (gridControl == value) return;
                if (gridControl != null && gridControl.MainView == this) gridControl.MainView = null;
                gridControl = value;
                if (value != null)
                {
                    value.ViewCollection.Add(this);
                    if (value.MainView == null) value.MainView = this;
                    else if (value.MainView == this) Attach();
                }
            }
        }

        internal virtual void Attach() { attached = true; }
        internal virtual void Detach() { attached = false; }
        internal virtual void OnGridDataSourceChanged() { }

        public virtual void BeginInit() { initCount++; }
        public virtual void EndInit() { if (initCount > 0) initCount--; if (initCount == 0 && updateCount == 0) EndUpdateCore(false); }
        public virtual void BeginUpdate() { updateCount++; }
        public virtual void EndUpdate() { if (updateCount > 0) updateCount--; if (updateCount == 0) EndUpdateCore(false); }
        public void CancelUpdate() { if (updateCount > 0) updateCount--; }
        public void EndSelection() { }
        public virtual void BeginDataUpdate() { dataUpdateCount++; BeginUpdate(); }
        public virtual void EndDataUpdate() { if (dataUpdateCount > 0) dataUpdateCount--; if (updateCount > 0) updateCount--; if (updateCount == 0) EndUpdateCore(true); }
        /// <summary>Called when the last update lock ends: reloads the rows (synchronized) or redraws.</summary>
        protected virtual void EndUpdateCore(bool synchronized) { if (synchronized || PendingRefresh) RefreshData(); LayoutChanged(); }
        /// <summary>Set when rows were to be reloaded while updates were locked.</summary>
        internal bool PendingRefresh;
        public virtual void RefreshData() { }
        public virtual void LayoutChanged() { }
        public virtual void Invalidate() { if (gridControl != null) gridControl.Surface.Invalidate(); }
        public void Focus() { if (gridControl != null) gridControl.Surface.Focus(); }
        public virtual void ShowCustomization() { }
        public virtual void PopulateColumns() { }
        public virtual void HideCustomization() { }
        protected void RaiseDataSourceChanged() { if (DataSourceChanged != null) DataSourceChanged(this, EventArgs.Empty); }
        protected void RaiseLayout() { if (Layout != null) Layout(this, EventArgs.Empty); }
        internal void RaiseKeyDown(KeyEventArgs e) { if (KeyDown != null) KeyDown(this, e); }
        internal void RaiseKeyUp(KeyEventArgs e) { if (KeyUp != null) KeyUp(this, e); }
        internal void RaiseKeyPress(KeyPressEventArgs e) { if (KeyPress != null) KeyPress(this, e); }
        internal void RaiseMouseDown(MouseEventArgs e) { if (MouseDown != null) MouseDown(this, e); }
        internal void RaiseMouseUp(MouseEventArgs e) { if (MouseUp != null) MouseUp(this, e); }
        internal void RaiseMouseMove(MouseEventArgs e) { if (MouseMove != null) MouseMove(this, e); }
        internal void RaiseMouseWheel(MouseEventArgs e) { if (MouseWheel != null) MouseWheel(this, e); }
        internal void RaiseMouseLeave() { if (MouseLeave != null) MouseLeave(this, EventArgs.Empty); }
        internal void RaiseClick() { if (Click != null) Click(this, EventArgs.Empty); }
        internal void RaiseDoubleClick() { if (DoubleClick != null) DoubleClick(this, EventArgs.Empty); }
        internal void RaiseGotFocus() { if (GotFocus != null) GotFocus(this, EventArgs.Empty); }
        internal void RaiseLostFocus() { if (LostFocus != null) LostFocus(this, EventArgs.Empty); }
        protected void RaiseLayoutUpgrade(LayoutUpgadeEventArgs e) { if (LayoutUpgrade != null) LayoutUpgrade(this, e); }
        protected override void Dispose(bool disposing) { if (disposing && gridControl != null && gridControl.MainView == this) Detach(); base.Dispose(disposing); }
    }

    /// <summary>A view with columns over the rows of the grid's data source. Row handles are positions among
    /// the rows left by the filter, in sort order; list source rows are positions in the data source.</summary>
    public class ColumnView : BaseView
    {
        private readonly GridColumnCollection columns;
        private readonly GridColumnSortInfoCollection sortInfo;
        private IList list;
        private PropertyDescriptorCollection properties = new PropertyDescriptorCollection(null);
        private List<int> rows = new List<int>();
        private readonly HashSet<int> selected = new HashSet<int>();
        private int focusedRowHandle = GridControl.InvalidRowHandle;
        private GridColumn focusedColumn;
        private string activeFilterString;
        private CriteriaOperator activeFilterCriteria;
        private IBindingList boundList;
        private bool activeFilterEnabled = true;
        private ViewFilter activeFilter;

        public ColumnView()
        {
            columns = CreateColumnCollection();
            sortInfo = new GridColumnSortInfoCollection(this);
            OptionsFilter = new ColumnViewOptionsFilter();
        }

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event FocusedColumnChangedEventHandler FocusedColumnChanged;
        public event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event CustomColumnSortEventHandler CustomColumnSort;
        public event RowFilterEventHandler CustomRowFilter;
        public event SelectionChangedEventHandler SelectionChanged;
        public event EventHandler ColumnFilterChanged;
        public event EventHandler RowCountChanged;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor;
        public event EventHandler HiddenEditor;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event EventHandler ColumnPositionChanged;
        public event EventHandler EndSorting;
        public event DragObjectDropEventHandler DragObjectDrop;
        public event DragObjectOverEventHandler DragObjectOver;

        public GridColumnCollection Columns { get { return columns; } }
        public GridColumnSortInfoCollection SortInfo { get { return sortInfo; } }
        public ColumnViewOptionsFilter OptionsFilter { get; private set; }
        public IList DataList { get { return list; } }
        public override object DataSource { get { return list; } }
        public int RowCount { get { return rows.Count; } }
        public int DataRowCount { get { return rows.Count; } }
        public int SourceRowCount { get { return list == null ? 0 : list.Count; } }
        public int SelectedRowsCount { get { return selected.Count; } }
        public virtual bool IsMultiSelect { get { return false; } }
        public bool IsEditing { get { return GridControl != null && GridControl.Surface.IsCurrentCellInEditMode; } }
        public object EditingValue { get { return IsEditing ? GridControl.Surface.EditingControl == null ? null : ((IDataGridViewEditingControl)GridControl.Surface.EditingControl).GetEditingControlFormattedValue(DataGridViewDataErrorContexts.Formatting) : null; } }
        public Control ActiveEditor { get { return GridControl == null ? null : GridControl.Surface.EditingControl; } }
        public IDataController DataController { get { return new ViewDataController(this); } }
        public string ActiveFilterString
        {
            get { return CriteriaOperator.ToString(ActiveFilterCriteria); }
            set { activeFilterString = value; activeFilterCriteria = CriteriaOperator.Parse(value); OnColumnFilterChanged(); }
        }
        public CriteriaOperator ActiveFilterCriteria
        {
            get
            {
                List<CriteriaOperator> all = columns.Where(c => !c.FilterInfo.IsEmpty).Select(c => c.FilterInfo.FilterCriteria).ToList();
                if (!ReferenceEquals(activeFilterCriteria, null)) all.Insert(0, activeFilterCriteria);
                return CriteriaOperator.And(all);
            }
            set { activeFilterCriteria = value; OnColumnFilterChanged(); }
        }
        public bool ActiveFilterEnabled { get { return activeFilterEnabled; } set { activeFilterEnabled = value; OnColumnFilterChanged(); } }
        public ViewFilter ActiveFilter { get { return activeFilter ?? (activeFilter = new ViewFilter(this)); } }
        public bool Modified { get; set; }

        protected virtual GridColumnCollection CreateColumnCollection() { return new GridColumnCollection(this); }

        // ---- data binding ----
        internal override void OnGridDataSourceChanged() { if (GridControl != null && GridControl.MainView == this) Bind(); }
        internal override void Attach() { base.Attach(); Bind(); }

        /// <summary>Reads the grid's DataSource (list, BindingList, DataTable, DataView, DataSet + DataMember) and reloads.</summary>
        private void Bind()
        {
            // the rows shown so far are looked for by record in the new source
            object focusedRow = GetRow(focusedRowHandle);
            List<object> selectedRows = selected.Select(h => GetRow(h)).ToList();
            if (boundList != null) boundList.ListChanged -= OnListChanged;
            boundList = null;
            object source = GridControl == null ? null : GridControl.DataSource;
            string member = GridControl == null ? "" : GridControl.DataMember;
            list = source == null ? null : ListBindingHelper.GetList(source, member) as IList;
            if (list == null && source is IEnumerable && !(source is string)) list = ((IEnumerable)source).Cast<object>().ToList();
            properties = list == null ? new PropertyDescriptorCollection(null) : ListBindingHelper.GetListItemProperties(list);
            if (list is ITypedList) properties = ((ITypedList)list).GetItemProperties(null);
            if ((properties == null || properties.Count == 0) && list != null && list.Count > 0 && list[0] != null) properties = TypeDescriptor.GetProperties(list[0]);
            boundList = list as IBindingList;
            if (boundList != null) boundList.ListChanged += OnListChanged;
            OnDataBound();
            RefreshData(focusedRow, selectedRows);
            RaiseDataSourceChanged();
        }
        protected virtual void OnDataBound() { }
        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
                properties = ListBindingHelper.GetListItemProperties(list);
            if (e.ListChangedType != ListChangedType.ItemDeleted) { RefreshData(); return; }
            // the rows shown so far are looked for by record: the removed one (a record no row holds) is gone, those after it moved up one place
            object removed = new object();
            Func<int, object> shown = h => !IsValidRowHandle(h) ? null : rows[h] == e.NewIndex ? removed : GetListSourceRow(rows[h] > e.NewIndex ? rows[h] - 1 : rows[h]);
            RefreshData(shown(focusedRowHandle), selected.Select(shown).ToList());
        }
        internal PropertyDescriptor FindProperty(string fieldName)
        {
            if (string.IsNullOrEmpty(fieldName) || properties == null) return null;
            return properties.Find(fieldName, false) ?? properties.Find(fieldName, true);
        }
        public PropertyDescriptorCollection GetItemProperties() { return properties; }

        /// <summary>Rebuilds the visible rows: filter, then sort; keeps the focused row on the same record.</summary>
        public override void RefreshData() { RefreshData(GetRow(focusedRowHandle), selected.Select(h => GetRow(h)).ToList()); }
        private void RefreshData(object focusedRow, List<object> selectedRows)
        {
            if (IsLockUpdate || (GridControl != null && GridControl.IsLoading)) { PendingRefresh = true; return; }
            PendingRefresh = false;
            int oldCount = rows.Count;
            rows = new List<int>();
            if (list != null)
            {
                CriteriaOperator criteria = activeFilterEnabled ? ActiveFilterCriteria : null;
                for (int i = 0; i < list.Count; i++)
                {
                    bool visible = true;
                    if (!ReferenceEquals(criteria, null))
                    {
                        int row = i;
                        try { visible = CriteriaOperator.Fit(criteria, f => GetListSourceRowCellValue(row, f)); }
                        catch (Exception) { visible = false; }
                    }
                    if (CustomRowFilter != null)
                    {
                        RowFilterEventArgs e = new RowFilterEventArgs(i, visible);
                        CustomRowFilter(this, e);
                        if (e.Handled) visible = e.Visible;
                    }
                    if (visible) rows.Add(i);
                }
                Sort();
            }
            selected.Clear();
            Dictionary<object, int> handles = new Dictionary<object, int>();
            if (list != null && (selectedRows.Count > 0 || focusedRow != null))
                for (int h = 0; h < rows.Count; h++) { object r = RowKey(list[rows[h]]); if (r != null && !handles.ContainsKey(r)) handles[r] = h; }
            int found;
            foreach (object r in selectedRows) if (r != null && handles.TryGetValue(RowKey(r), out found)) selected.Add(found);
            int newFocus = focusedRow != null && handles.TryGetValue(RowKey(focusedRow), out found) ? found : GridControl.InvalidRowHandle;
            if (newFocus < 0 && rows.Count > 0) newFocus = Math.Max(0, Math.Min(focusedRowHandle < 0 ? 0 : focusedRowHandle, rows.Count - 1));
            if (newFocus < 0) newFocus = GridControl.InvalidRowHandle;
            OnRowsChanged();
            if (oldCount != rows.Count && RowCountChanged != null) RowCountChanged(this, EventArgs.Empty);
            SetFocusedRowHandleCore(newFocus, !Equals(RowKey(GetRow(newFocus)), RowKey(focusedRow)), true);
            // when the selected rows are all gone, the focused row is selected
            if (selected.Count == 0 && selectedRows.Count > 0 && IsValidRowHandle(focusedRowHandle)) selected.Add(focusedRowHandle);
            // a selected row that is gone, or one selected anew, changes the selection
            if (!new HashSet<object>(selectedRows.Where(r => r != null).Select(RowKey)).SetEquals(selected.Select(h => RowKey(GetRow(h)))))
                OnSelectionChanged(CollectionChangeAction.Refresh, GridControl.InvalidRowHandle);
        }
        /// <summary>What identifies a row across reloads: the DataRow behind a DataRowView, else the row object.</summary>
        private static object RowKey(object row) { DataRowView v = row as DataRowView; return v != null ? v.Row : row; }
        private int FindRowHandle(object row)
        {
            if (row == null || list == null) return -1;
            for (int h = 0; h < rows.Count; h++) if (ReferenceEquals(list[rows[h]], row) || Equals(list[rows[h]], row)) return h;
            return -1;
        }
        private void Sort()
        {
            List<GridColumnSortInfo> keys = sortInfo.Cast<GridColumnSortInfo>().Where(k => k.SortOrder != ColumnSortOrder.None).ToList();
            if (keys.Count == 0) return;
            // Each key's values are read once per row before sorting.
            Dictionary<GridColumnSortInfo, object[]> cache = keys.ToDictionary(k => k, k => { object[] a = new object[list.Count]; foreach (int r in rows) a[r] = GetListSourceRowCellValue(r, k.Column.FieldName); return a; });
            Comparison<int> cmp = (a, b) =>
            {
                foreach (GridColumnSortInfo k in keys)
                {
                    object v1 = cache[k][a], v2 = cache[k][b];
                    int r;
                    CustomColumnSortEventArgs ce = null;
                    if (k.Column.SortMode == ColumnSortMode.Custom && CustomColumnSort != null)
                    {
                        ce = new CustomColumnSortEventArgs(k.Column, v1, v2, k.SortOrder, a, b);
                        CustomColumnSort(this, ce);
                    }
                    if (ce != null && ce.Handled) r = ce.Result;
                    else if (k.Column.SortMode == ColumnSortMode.DisplayText) r = string.Compare(GetListSourceDisplayText(a, k.Column), GetListSourceDisplayText(b, k.Column), StringComparison.CurrentCultureIgnoreCase);
                    else r = CriteriaOperator.Compare(v1, v2) ?? (v1 == null || v1 is DBNull ? -1 : 1);
                    if (k.SortOrder == ColumnSortOrder.Descending && !(ce != null && ce.Handled)) r = -r;
                    if (r != 0) return r;
                }
                return a.CompareTo(b);
            };
            rows.Sort(cmp);
            if (EndSorting != null) EndSorting(this, EventArgs.Empty);
        }
        internal void OnSortChanged() { RefreshData(); }
        internal void OnColumnSortChanged(GridColumn column) { sortInfo.Sync(column); RefreshData(); }
        internal void OnColumnFilterChanged() { RefreshData(); if (activeFilter != null) activeFilter.RaiseChanged(); if (ColumnFilterChanged != null) ColumnFilterChanged(this, EventArgs.Empty); }
        internal void OnColumnsChanged() { LayoutChanged(); }
        internal void OnColumnVisibleChanged(GridColumn column, int index)
        {
            if (!column.Visible) { OnColumnVisibleIndexChanged(column, -1); return; }
            List<GridColumn> v = VisibleColumnsList();
            v.Remove(column);
            OnColumnVisibleIndexChanged(column, index < 0 || index > v.Count ? v.Count : index);
        }
        internal void OnColumnVisibleIndexChanged(GridColumn column, int index)
        {
            List<GridColumn> v = VisibleColumnsList();
            v.Remove(column);
            if (index >= 0) v.Insert(Math.Min(index, v.Count), column);
            else column.SetVisibleIndex(-1);
            for (int i = 0; i < v.Count; i++) v[i].SetVisibleIndex(i);
            LayoutChanged();
            if (ColumnPositionChanged != null) ColumnPositionChanged(column, EventArgs.Empty);
        }
        internal List<GridColumn> VisibleColumnsList() { return columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ThenBy(c => c.AbsoluteIndex).ToList(); }
        public IList<GridColumn> VisibleColumns { get { return VisibleColumnsList(); } }
        protected virtual void OnRowsChanged() { }

        /// <summary>Adds a column for each field of the data source; a property of a collection type (a list) makes none.</summary>
        public override void PopulateColumns()
        {
            BeginUpdate();
            try
            {
                columns.Clear();
                foreach (PropertyDescriptor p in properties)
                {
                    if (!p.IsBrowsable || (typeof(IList).IsAssignableFrom(p.PropertyType) && !p.PropertyType.IsArray)) continue;
                    GridColumn c = columns.AddVisible(p.Name);
                    if (p.IsReadOnly) c.OptionsColumn.ReadOnly = true;
                }
            }
            finally { EndUpdate(); }
        }
        public void PopulateColumns(object dataSource) { PopulateColumns(); }

        // ---- rows and values ----
        public bool IsValidRowHandle(int rowHandle) { return rowHandle >= 0 && rowHandle < rows.Count; }
        public bool IsDataRow(int rowHandle) { return IsValidRowHandle(rowHandle); }
        public bool IsGroupRow(int rowHandle) { return false; }
        public bool IsNewItemRow(int rowHandle) { return rowHandle == GridControl.NewItemRowHandle; }
        public bool IsFilterRow(int rowHandle) { return rowHandle == GridControl.AutoFilterRowHandle; }
        public int GetDataSourceRowIndex(int rowHandle) { return IsValidRowHandle(rowHandle) ? rows[rowHandle] : -1; }
        public int GetRowHandle(int listSourceRowIndex) { int h = rows.IndexOf(listSourceRowIndex); return h < 0 ? GridControl.InvalidRowHandle : h; }
        public int GetVisibleRowHandle(int visibleIndex) { return IsValidRowHandle(visibleIndex) ? visibleIndex : GridControl.InvalidRowHandle; }
        public int GetVisibleIndex(int rowHandle) { return IsValidRowHandle(rowHandle) ? rowHandle : -1; }
        public int GetRowLevel(int rowHandle) { return 0; }
        public int GetChildRowCount(int rowHandle) { return 0; }
        public int GetChildRowHandle(int rowHandle, int index) { return GridControl.InvalidRowHandle; }
        public int GetParentRowHandle(int rowHandle) { return GridControl.InvalidRowHandle; }
        public object GetGroupRowValue(int rowHandle) { return null; }
        public object GetGroupRowValue(int rowHandle, GridColumn column) { return null; }
        public bool GetRowExpanded(int rowHandle) { return true; }
        public void SetRowExpanded(int rowHandle, bool expanded) { }
        public void SetRowExpanded(int rowHandle, bool expanded, bool recursive) { }
        public void ExpandAllGroups() { }
        public void CollapseAllGroups() { }
        public object GetRow(int rowHandle) { return IsValidRowHandle(rowHandle) && rows[rowHandle] < list.Count ? list[rows[rowHandle]] : null; }
        public DataRow GetDataRow(int rowHandle) { DataRowView v = GetRow(rowHandle) as DataRowView; return v == null ? null : v.Row; }
        public object GetFocusedRow() { return GetRow(focusedRowHandle); }
        public DataRow GetFocusedDataRow() { return GetDataRow(focusedRowHandle); }
        public object GetListSourceRow(int listSourceRowIndex) { return list != null && listSourceRowIndex >= 0 && listSourceRowIndex < list.Count ? list[listSourceRowIndex] : null; }

        /// <summary>The value of a field in a list source row; "This" is the row itself.</summary>
        public object GetListSourceRowCellValue(int listSourceRowIndex, string fieldName)
        {
            object row = GetListSourceRow(listSourceRowIndex);
            if (row == null) return null;
            if (fieldName == "This") return row;
            PropertyDescriptor p = FindProperty(fieldName);
            if (p == null && row != null) p = TypeDescriptor.GetProperties(row).Find(fieldName, true);
            if (p == null) return GetUnboundValue(listSourceRowIndex, fieldName);
            object v = p.GetValue(row);
            return v is DBNull ? null : v;
        }
        public object GetListSourceRowCellValue(int listSourceRowIndex, GridColumn column) { return GetListSourceRowCellValue(listSourceRowIndex, column.FieldName); }
        protected virtual object GetUnboundValue(int listSourceRowIndex, string fieldName) { return null; }
        public object GetRowCellValue(int rowHandle, string fieldName) { return IsValidRowHandle(rowHandle) ? GetListSourceRowCellValue(rows[rowHandle], fieldName) : null; }
        public object GetRowCellValue(int rowHandle, GridColumn column) { return column == null ? null : GetRowCellValue(rowHandle, column.FieldName); }
        public object GetFocusedRowCellValue(string fieldName) { return GetRowCellValue(focusedRowHandle, fieldName); }
        public object GetFocusedRowCellValue(GridColumn column) { return GetRowCellValue(focusedRowHandle, column); }
        public string GetRowCellDisplayText(int rowHandle, string fieldName) { GridColumn c = columns.ColumnByFieldName(fieldName); return c != null ? GetRowCellDisplayText(rowHandle, c) : Convert.ToString(GetRowCellValue(rowHandle, fieldName)); }
        public string GetRowCellDisplayText(int rowHandle, GridColumn column) { return IsValidRowHandle(rowHandle) ? GetListSourceDisplayText(rows[rowHandle], column) : ""; }
        public string GetFocusedRowCellDisplayText(GridColumn column) { return GetRowCellDisplayText(focusedRowHandle, column); }
        public string GetFocusedDisplayText() { return focusedColumn == null ? "" : GetRowCellDisplayText(focusedRowHandle, focusedColumn); }
        /// <summary>The text shown for a value: the column's editor, else its display format, then CustomColumnDisplayText.</summary>
        internal string GetListSourceDisplayText(int listSourceRow, GridColumn column)
        {
            object value = GetListSourceRowCellValue(listSourceRow, column.FieldName);
            return GetDisplayText(column, value, listSourceRow);
        }
        internal string GetDisplayText(GridColumn column, object value, int listSourceRow)
        {
            string text;
            if (column.ColumnEdit != null && !(column.ColumnEdit is RepositoryItemCheckEdit) && column.DisplayFormat.IsEmpty) text = column.ColumnEdit.GetDisplayText(value);
            else if (value is bool && column.ColumnEdit == null) text = (bool)value ? "Checked" : "Unchecked";
            else text = column.DisplayFormat.GetDisplayText(value);
            return text;
        }
        public string GetColumnDisplayText(object value, GridColumn column) { return GetDisplayText(column, value, -1); }

        /// <summary>Writes a value into the data source row and raises CellValueChanged.</summary>
        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            object row = GetRow(rowHandle);
            if (row == null || column == null) return;
            PropertyDescriptor p = FindProperty(column.FieldName) ?? TypeDescriptor.GetProperties(row).Find(column.FieldName, true);
            if (p == null || p.IsReadOnly) return;
            if (CellValueChanging != null) CellValueChanging(this, new CellValueChangedEventArgs(rowHandle, column, value));
            object v = value;
            Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
            if (v == null && row is DataRowView) v = DBNull.Value;
            else if (v != null && !(v is DBNull) && !t.IsInstanceOfType(v))
            {
                try { v = t.IsEnum ? Enum.Parse(t, Convert.ToString(v)) : Convert.ChangeType(v, t, System.Globalization.CultureInfo.CurrentCulture); }
                catch (Exception) { TypeConverter tc = p.Converter; if (tc != null && tc.CanConvertFrom(v.GetType())) v = tc.ConvertFrom(v); }
            }
            p.SetValue(row, v);
            Modified = true;
            DataRowView drv = row as DataRowView;
            if (drv != null && drv.IsEdit) drv.EndEdit();
            if (CellValueChanged != null) CellValueChanged(this, new CellValueChangedEventArgs(rowHandle, column, value));
            Invalidate();
        }
        public void SetRowCellValue(int rowHandle, string fieldName, object value) { GridColumn c = columns.ColumnByFieldName(fieldName); if (c != null) SetRowCellValue(rowHandle, c, value); }
        public void SetFocusedRowCellValue(GridColumn column, object value) { SetRowCellValue(focusedRowHandle, column, value); }
        public void SetFocusedRowCellValue(string fieldName, object value) { SetRowCellValue(focusedRowHandle, fieldName, value); }
        public void SetFocusedValue(object value) { SetRowCellValue(focusedRowHandle, focusedColumn, value); }

        public virtual void DeleteRow(int rowHandle)
        {
            int index = GetDataSourceRowIndex(rowHandle);
            if (index < 0) return;
            list.RemoveAt(index);
            if (boundList == null) RefreshData();
        }
        public void DeleteSelectedRows() { foreach (int i in GetSelectedRows().Select(GetDataSourceRowIndex).OrderByDescending(i => i).ToList()) if (i >= 0) list.RemoveAt(i); if (boundList == null) RefreshData(); }
        public void AddNewRow()
        {
            if (boundList != null && boundList.AllowNew) { object r = boundList.AddNew(); if (r is IEditableObject) ((IEditableObject)r).EndEdit(); RefreshData(); FocusedRowHandle = FindRowHandle(r); }
        }
        public virtual bool UpdateCurrentRow() { return PostEditor(); }
        public virtual bool PostEditor() { if (GridControl != null && GridControl.Surface.IsCurrentCellInEditMode) return GridControl.Surface.EndEdit(); return true; }
        public virtual void CloseEditor() { PostEditor(); HideEditor(); }
        public virtual void HideEditor() { if (GridControl != null && GridControl.Surface.IsCurrentCellInEditMode) GridControl.Surface.CancelEdit(); }
        public virtual void ShowEditor() { if (GridControl != null && GridControl.Surface.CurrentCell != null) GridControl.Surface.BeginEdit(true); }
        public virtual void RefreshEditor(bool updateEditorValue) { Invalidate(); }
        public void RefreshRow(int rowHandle) { Invalidate(); }
        public void RefreshRowCell(int rowHandle, GridColumn column) { Invalidate(); }
        public void InvalidateRow(int rowHandle) { Invalidate(); }
        public void InvalidateRowCell(int rowHandle, GridColumn column) { Invalidate(); }
        public void UpdateTotalSummary() { Invalidate(); }
        internal bool RaiseShowingEditor() { CancelEventArgs e = new CancelEventArgs(); if (ShowingEditor != null) ShowingEditor(this, e); return !e.Cancel; }
        internal void RaiseShownEditor() { if (ShownEditor != null) ShownEditor(this, EventArgs.Empty); }
        internal void RaiseHiddenEditor() { if (HiddenEditor != null) HiddenEditor(this, EventArgs.Empty); }
        internal BaseContainerValidateEditorEventArgs RaiseValidatingEditor(object value) { BaseContainerValidateEditorEventArgs e = new BaseContainerValidateEditorEventArgs(value); if (ValidatingEditor != null) ValidatingEditor(this, e); return e; }
        internal void RaiseDragObjectDrop(object dragObject) { if (DragObjectDrop != null) DragObjectDrop(this, new DragObjectDropEventArgs(dragObject, new DevExpress.XtraGrid.Dragging.PositionInfo { Valid = true })); }
        internal bool RaiseDragObjectOver(object dragObject) { DragObjectOverEventArgs e = new DragObjectOverEventArgs(dragObject, new DevExpress.XtraGrid.Dragging.PositionInfo { Valid = true }); if (DragObjectOver != null) DragObjectOver(this, e); return e.Allow; }

        // ---- focus ----
        public int FocusedRowHandle
        {
            get { return focusedRowHandle; }
            set { DoChangeFocusedRowInternal(value, true); }
        }
        public GridColumn FocusedColumn
        {
            get { return focusedColumn; }
            set { if (focusedColumn == value) return; GridColumn prev = focusedColumn; focusedColumn = value; OnFocusedCellChanged(); if (FocusedColumnChanged != null) FocusedColumnChanged(this, new FocusedColumnChangedEventArgs(prev, value)); }
        }
        protected virtual void DoChangeFocusedRowInternal(int newRowHandle, bool updateCurrentRow)
        {
            if (newRowHandle != GridControl.InvalidRowHandle && !IsValidRowHandle(newRowHandle) && newRowHandle != GridControl.NewItemRowHandle && newRowHandle != GridControl.AutoFilterRowHandle)
                newRowHandle = rows.Count == 0 ? GridControl.InvalidRowHandle : Math.Max(0, Math.Min(newRowHandle, rows.Count - 1));
            SetFocusedRowHandleCore(newRowHandle, false, IsMultiSelect && FocusFromUser);
        }
        /// <summary>True while the focus change comes from the user's click or key on the grid (the grid then keeps its own selection).</summary>
        internal bool FocusFromUser;
        private void SetFocusedRowHandleCore(int newRowHandle, bool force, bool keepSelection)
        {
            int prev = focusedRowHandle;
            focusedRowHandle = newRowHandle;
            int[] before = selected.ToArray();
            if (!IsMultiSelect || (!keepSelection && prev != newRowHandle)) { selected.Clear(); if (IsValidRowHandle(newRowHandle)) selected.Add(newRowHandle); }
            OnFocusedCellChanged();
            if (prev != newRowHandle || force) RaiseFocusedRowChanged(prev, newRowHandle);
            // focus moved by code selects the focused row, which changes the selection
            if (!keepSelection && !FocusFromUser && !selected.SetEquals(before)) OnSelectionChanged(CollectionChangeAction.Refresh, GridControl.InvalidRowHandle);
        }
        protected virtual void RaiseFocusedRowChanged(int prevFocused, int focusedRowHandle)
        {
            if (FocusedRowChanged != null) FocusedRowChanged(this, new FocusedRowChangedEventArgs(prevFocused, focusedRowHandle));
        }
        protected virtual void OnFocusedCellChanged() { }
        public void MoveFirst() { FocusedRowHandle = 0; }
        public void MoveLast() { FocusedRowHandle = rows.Count - 1; }
        public void MoveNext() { FocusedRowHandle = focusedRowHandle + 1; }
        public void MovePrev() { FocusedRowHandle = focusedRowHandle - 1; }
        public void MoveBy(int delta) { FocusedRowHandle = focusedRowHandle + delta; }

        // ---- selection ----
        public int[] GetSelectedRows() { return selected.Where(IsValidRowHandle).OrderBy(h => h).ToArray(); }
        public bool IsRowSelected(int rowHandle) { return selected.Contains(rowHandle); }
        public virtual void SelectRow(int rowHandle) { if (IsValidRowHandle(rowHandle) && selected.Add(rowHandle)) OnSelectionChanged(CollectionChangeAction.Add, rowHandle); }
        public virtual void UnselectRow(int rowHandle) { if (selected.Remove(rowHandle)) OnSelectionChanged(CollectionChangeAction.Remove, rowHandle); }
        public void SelectRows(int startRowHandle, int endRowHandle) { for (int h = Math.Min(startRowHandle, endRowHandle); h <= Math.Max(startRowHandle, endRowHandle); h++) if (IsValidRowHandle(h)) selected.Add(h); OnSelectionChanged(CollectionChangeAction.Refresh, GridControl.InvalidRowHandle); }
        public void SelectRange(int startRowHandle, int endRowHandle) { SelectRows(startRowHandle, endRowHandle); }
        public virtual void SelectAll() { if (!IsMultiSelect) return; for (int h = 0; h < rows.Count; h++) selected.Add(h); OnSelectionChanged(CollectionChangeAction.Refresh, GridControl.InvalidRowHandle); }
        public virtual void ClearSelection() { if (selected.Count == 0) return; selected.Clear(); OnSelectionChanged(CollectionChangeAction.Refresh, GridControl.InvalidRowHandle); }
        internal void SetSelection(IEnumerable<int> handles)
        {
            HashSet<int> n = new HashSet<int>(handles);
            if (n.SetEquals(selected)) return;
            selected.Clear(); selected.UnionWith(n);
            if (SelectionChanged != null) SelectionChanged(this, new SelectionChangedEventArgs(CollectionChangeAction.Refresh, GridControl.InvalidRowHandle));
        }
        protected virtual void OnSelectionChanged(CollectionChangeAction action, int rowHandle)
        {
            if (SelectionChanged != null) SelectionChanged(this, new SelectionChangedEventArgs(action, rowHandle));
        }
        public object[] GetSelectedObjects() { return GetSelectedRows().Select(GetRow).ToArray(); }

        // ---- filters ----
        public void ClearColumnsFilter() { foreach (GridColumn c in columns) c.SetFilterSilently(); OnColumnFilterChanged(); }
        public virtual void ClearFilter() { activeFilterCriteria = null; activeFilterString = null; ClearColumnsFilter(); }
        public void ClearSorting() { sortInfo.ClearCore(); RefreshData(); }
        public void ClearGrouping() { foreach (GridColumn c in columns) c.GroupIndex = -1; }
        public virtual void BestFitColumn(GridColumn column) { }
        /// <summary>Finds the first row whose column value equals the value, from a start handle.</summary>
        public int LocateByValue(int startRowHandle, GridColumn column, object value)
        {
            for (int h = Math.Max(0, startRowHandle); h < rows.Count; h++) if (CriteriaOperator.Compare(GetRowCellValue(h, column), value) == 0) return h;
            return GridControl.InvalidRowHandle;
        }
        public int LocateByValue(string fieldName, object value) { GridColumn c = columns.ColumnByFieldName(fieldName); return c == null ? GridControl.InvalidRowHandle : LocateByValue(0, c, value); }
        public int LocateByDisplayText(int startRowHandle, GridColumn column, string text)
        {
            for (int h = Math.Max(0, startRowHandle); h < rows.Count; h++) if (GetRowCellDisplayText(h, column) == text) return h;
            return GridControl.InvalidRowHandle;
        }
    }

    /// <summary>The view's active filter as a whole.</summary>
    public class ViewFilter
    {
        private readonly ColumnView view;
        internal ViewFilter(ColumnView view) { this.view = view; }
        public event EventHandler Changed;
        internal void RaiseChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }
        public string Expression { get { return view.ActiveFilterString; } }
        public CriteriaOperator Criteria { get { return view.ActiveFilterCriteria; } set { view.ActiveFilterCriteria = value; } }
        public bool IsEmpty { get { return ReferenceEquals(view.ActiveFilterCriteria, null); } }
        public void Clear() { view.ClearFilter(); }
        public void Add(GridColumn column, ColumnFilterInfo info) { column.FilterInfo = info; }
        public void NonColumnFilter(string filter) { view.ActiveFilterString = filter; }
        public override string ToString() { return Expression; }
    }

    /// <summary>Reads values and display texts of the view's list source rows.</summary>
    internal class ViewDataController : IDataController, ITypedList
    {
        private readonly ColumnView view;
        public ViewDataController(ColumnView view) { this.view = view; }
        public int ListSourceRowCount { get { return view.SourceRowCount; } }
        public object GetListSourceRowValue(int listSourceRow, string fieldName) { return view.GetListSourceRowCellValue(listSourceRow, fieldName); }
        public string GetDisplayValue(object value, PropertyDescriptor descriptor)
        {
            GridColumn c = descriptor == null ? null : view.Columns.ColumnByFieldName(descriptor.Name);
            return c != null ? view.GetDisplayText(c, value, -1) : Convert.ToString(value);
        }
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) { return view.GetItemProperties(); }
        public string GetListName(PropertyDescriptor[] listAccessors) { return ""; }
    }

    /// <summary>The drop-down of a column's filter button: a list of its values to pick one from.</summary>
    public class ColumnFilterPopup : Form
    {
        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        public ColumnFilterPopup(ColumnView view, GridColumn column, Control owner, object creator)
        {
            View = view; Column = column; OwnerControl = owner; Creator = creator;
            FormBorderStyle = FormBorderStyle.SizableToolWindow; ShowInTaskbar = false; StartPosition = FormStartPosition.Manual; Text = column.GetCaption();
            Controls.Add(list);
            list.MouseClick += (s, e) => { if (list.SelectedItem != null) Apply(list.SelectedItem); Close(); };
        }
        public ColumnView View { get; private set; }
        public GridColumn Column { get; private set; }
        public Control OwnerControl { get; private set; }
        public object Creator { get; private set; }
        public virtual void InitData(object[] values)
        {
            list.Items.Clear();
            list.Items.Add(new FilterItem("(All)", null));
            foreach (object v in values) list.Items.Add(v is FilterItem ? v : new FilterItem(View.GetColumnDisplayText(v, Column), new ColumnFilterInfo(Column, v)));
        }
        private void Apply(object item)
        {
            FilterItem fi = item as FilterItem;
            Column.FilterInfo = fi == null ? null : fi.Value as ColumnFilterInfo;
        }
    }

    /// <summary>The checked-list variant: several values may be checked; OK applies them joined with Or.</summary>
    public class CheckedColumnFilterPopup : Form
    {
        protected readonly XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEdit1 = new XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
        protected readonly XtraEditors.Repository.RepositoryItemPopupBase repositoryItemPopupBase1 = new XtraEditors.Repository.RepositoryItemPopupBase();
        private readonly XtraEditors.CheckedListBoxControl list = new XtraEditors.CheckedListBoxControl { Dock = DockStyle.Fill, CheckOnClick = true };
        public CheckedColumnFilterPopup(ColumnView view, GridColumn column, Control owner, object creator)
        {
            View = view; Column = column; OwnerControl = owner; Creator = creator; Operator = GroupOperatorType.Or;
            FormBorderStyle = FormBorderStyle.SizableToolWindow; ShowInTaskbar = false; StartPosition = FormStartPosition.Manual; Text = column.GetCaption();
            Panel bottom = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            XtraEditors.SimpleButton ok = new XtraEditors.SimpleButton { Text = "OK", Left = 4, Top = 3 };
            XtraEditors.SimpleButton cancel = new XtraEditors.SimpleButton { Text = "Cancel", Left = 84, Top = 3 };
            ok.Click += (s, e) => { OnActivator_CloseUp(this, new CloseUpEventArgs(GetFilter(Operator), true)); Close(); };
            cancel.Click += (s, e) => Close();
            bottom.Controls.Add(ok); bottom.Controls.Add(cancel);
            Controls.Add(list); Controls.Add(bottom);
        }
        public ColumnView View { get; private set; }
        public GridColumn Column { get; private set; }
        public Control OwnerControl { get; private set; }
        public object Creator { get; private set; }
        public GroupOperatorType Operator { get; set; }
        public virtual void AddItems(object[] values)
        {
            repositoryItemCheckedComboBoxEdit1.Items.Clear();
            foreach (object v in values)
            {
                FilterItem fi = v as FilterItem;
                repositoryItemCheckedComboBoxEdit1.Items.Add(new CheckedListBoxItem(fi != null ? fi.Value : v, fi != null ? fi.Text : View.GetColumnDisplayText(v, Column)));
            }
            repositoryItemCheckedComboBoxEdit1.DataSource = values;
            list.Items.Clear();
            foreach (CheckedListBoxItem i in repositoryItemCheckedComboBoxEdit1.Items) list.Items.Add(i);
        }
        /// <summary>The criteria of the checked values joined with the operator.</summary>
        protected CriteriaOperator GetFilter(GroupOperatorType op)
        {
            List<CriteriaOperator> parts = new List<CriteriaOperator>();
            foreach (CheckedListBoxItem i in repositoryItemCheckedComboBoxEdit1.Items)
            {
                if (i.CheckState != CheckState.Checked) continue;
                ColumnFilterInfo info = i.Value as ColumnFilterInfo;
                parts.Add(info != null ? info.FilterCriteria : new BinaryOperator(Column.FieldName, i.Value));
            }
            return op == GroupOperatorType.Or ? CriteriaOperator.Or(parts) : CriteriaOperator.And(parts);
        }
        protected virtual void OnActivator_CloseUp(object sender, CloseUpEventArgs e)
        {
            if (!e.AcceptValue) return;
            CriteriaOperator c = e.Value as CriteriaOperator;
            Column.FilterInfo = ReferenceEquals(c, null) ? null : new ColumnFilterInfo(c);
        }
    }
}

namespace DevExpress.XtraGrid.Dragging
{
    /// <summary>Where a dragged column would land, and the cursor shown over it.</summary>
    public class PositionInfo
    {
        public bool Valid { get; set; }
        public System.Windows.Forms.Cursor Cursor { get; set; }
    }
}
