// Stand-in for the DevExpress control library (DevExpress.XtraGrid.Columns): grid columns, their options,
// column filters and sort entries, written from the console's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
    public enum FilterPopupMode { Default, List, CheckedList, DateSmart, Date, Excel }
    public enum FixedStyle { None, Left, Right }
    public enum AutoFilterCondition { Default, Like, Equals, Contains, BeginsWith, EndsWith, DoesNotContain, DoesNotEqual, Greater, GreaterOrEqual, Less, LessOrEqual }
    public enum ColumnGroupInterval { Default, Value, Date, DateMonth, DateYear, DateRange, Alphabetical, DisplayText, DateWeek }
    public enum ColumnFilterType { None, Value, AutoFilter, Custom }

    public class OptionsColumn
    {
        public OptionsColumn() { AllowEdit = true; AllowFocus = true; AllowMove = true; AllowSize = true; ShowInCustomizationForm = true; ShowCaption = true; AllowGroup = DefaultBoolean.Default; AllowSort = true; AllowShowHide = true; AllowMoveToCustomizationForm = true; }
        public bool AllowEdit { get; set; }
        public bool AllowFocus { get; set; }
        public bool ReadOnly { get; set; }
        public bool AllowSort { get; set; }
        public bool AllowMoveToCustomizationForm { get; set; }
        public DefaultBoolean AllowGroup { get; set; }
        public bool AllowMove { get; set; }
        public bool AllowSize { get; set; }
        public bool AllowShowHide { get; set; }
        public bool FixedWidth { get; set; }
        public bool ShowCaption { get; set; }
        public bool ShowInCustomizationForm { get; set; }
        public bool AllowIncrementalSearch { get; set; }
        public DefaultBoolean AllowMerge { get; set; }
        public bool TabStop { get; set; } = true;
        public bool ImmediateUpdateRowPosition { get; set; }
    }

    public class OptionsColumnFilter
    {
        public OptionsColumnFilter() { AllowFilter = true; AllowAutoFilter = true; ImmediateUpdateAutoFilter = true; }
        public bool AllowFilter { get; set; }
        public bool AllowAutoFilter { get; set; }
        public bool ImmediateUpdateAutoFilter { get; set; }
        public FilterPopupMode FilterPopupMode { get; set; }
        public AutoFilterCondition AutoFilterCondition { get; set; }
    }

    public class GridSummaryItem
    {
        public GridSummaryItem() { SummaryType = SummaryItemType.None; }
        public SummaryItemType SummaryType { get; set; }
        public string FieldName { get; set; }
        public string DisplayFormat { get; set; }
        public object Tag { get; set; }
        public void SetSummary(SummaryItemType type, string displayFormat) { SummaryType = type; DisplayFormat = displayFormat; }
    }
    public class GridColumnSummaryItem : GridSummaryItem { }
    /// <summary>A group summary: what is summed over which field, shown under a column (groups are not drawn here).</summary>
    public class GridGroupSummaryItem : GridSummaryItem
    {
        public GridColumn ShowInGroupColumnFooter { get; set; }
    }
    public class GridGroupSummaryItemCollection : System.Collections.Generic.List<GridGroupSummaryItem>
    {
        public GridGroupSummaryItem Add(SummaryItemType type, string fieldName, GridColumn showInGroupColumnFooter, string displayFormat)
        {
            GridGroupSummaryItem item = new GridGroupSummaryItem { SummaryType = type, FieldName = fieldName, ShowInGroupColumnFooter = showInGroupColumnFooter, DisplayFormat = displayFormat };
            Add(item);
            return item;
        }
    }

    /// <summary>A column filter: its criteria (or its text form) and the text shown for it.</summary>
    public class ColumnFilterInfo
    {
        private CriteriaOperator criteria;
        public static readonly ColumnFilterInfo Empty = new ColumnFilterInfo();
        public ColumnFilterInfo() { DisplayText = ""; }
        public ColumnFilterInfo(CriteriaOperator filterCriteria) : this(filterCriteria, null) { }
        public ColumnFilterInfo(CriteriaOperator filterCriteria, string displayText) { criteria = filterCriteria; DisplayText = displayText ?? CriteriaOperator.ToString(filterCriteria); Type = ReferenceEquals(criteria, null) ? ColumnFilterType.None : ColumnFilterType.Custom; }
        public ColumnFilterInfo(string filterString) : this(filterString, null) { }
        public ColumnFilterInfo(string filterString, string displayText) : this(filterString, displayText, null) { }
        public ColumnFilterInfo(string filterString, string displayText, object mruValues) : this(CriteriaOperator.Parse(filterString), displayText ?? filterString) { MRUValues = mruValues; }
        public ColumnFilterInfo(GridColumn column, object value) : this(new BinaryOperator(column.FieldName, value), Convert.ToString(value)) { Value = value; Type = ColumnFilterType.Value; }
        public ColumnFilterInfo(ColumnFilterType type, object value, CriteriaOperator criteria, string displayText) : this(criteria, displayText) { Type = type; Value = value; }
        public ColumnFilterType Type { get; private set; }
        public CriteriaOperator FilterCriteria { get { return criteria; } }
        public string FilterString { get { return CriteriaOperator.ToString(criteria); } }
        public string DisplayText { get; set; }
        public object Value { get; private set; }
        public object MRUValues { get; private set; }
        public bool IsEmpty { get { return ReferenceEquals(criteria, null); } }
        public override string ToString() { return DisplayText; }
    }

    /// <summary>A column of a grid view: the field it shows, its caption, editor, width, filter and sort.</summary>
    [DesignTimeVisible(false), ToolboxItem(false)]
    public class GridColumn : Component
    {
        private string caption = "", fieldName = "";
        private bool visible;
        private int visibleIndex = -1, width = 75, minWidth = 20, maxWidth;
        private ColumnSortOrder sortOrder;
        private int sortIndex = -1, groupIndex = -1;
        private ColumnFilterInfo filterInfo = ColumnFilterInfo.Empty;
        private RepositoryItem columnEdit;

        public GridColumn()
        {
            OptionsColumn = new OptionsColumn(); OptionsFilter = new OptionsColumnFilter();
            DisplayFormat = new FormatInfo(); GroupFormat = new FormatInfo();
            AppearanceCell = new AppearanceObject(); AppearanceHeader = new AppearanceObject();
            SummaryItem = new GridColumnSummaryItem();
            AppearanceCell.Changed += (s, e) => Changed(false);
            DisplayFormat.Changed += (s, e) => Changed(false);
        }

        public ColumnView View { get; internal set; }
        public string Name { get; set; }
        public string Caption { get { return caption; } set { caption = value ?? ""; Changed(true); } }
        public string CustomizationCaption { get; set; }
        public string FieldName { get { return fieldName; } set { fieldName = value ?? ""; Changed(true); } }
        public string FieldNameSortGroup { get; set; }
        public bool Visible
        {
            get { return visible; }
            set { if (visible == value) return; visible = value; if (View != null) View.OnColumnVisibleChanged(this, value ? visibleIndex : -1); else if (value && visibleIndex < 0) visibleIndex = 0; else if (!value) visibleIndex = -1; }
        }
        public int VisibleIndex
        {
            get { return visible ? visibleIndex : -1; }
            set { if (View != null) View.OnColumnVisibleIndexChanged(this, value); else { visibleIndex = value; visible = value >= 0; } }
        }
        internal void SetVisibleIndex(int index) { visibleIndex = index; visible = index >= 0; }
        public int Width { get { return width; } set { width = Math.Max(value, minWidth > 0 ? Math.Min(minWidth, value) : value); Changed(true); } }
        public int MinWidth { get { return minWidth; } set { minWidth = value; } }
        public int MaxWidth { get { return maxWidth; } set { maxWidth = value; } }
        public int VisibleWidth { get { return visible ? width : 0; } }
        public int AbsoluteIndex { get { return View == null ? -1 : View.Columns.IndexOf(this); } }
        public RepositoryItem ColumnEdit { get { return columnEdit; } set { columnEdit = value; Changed(true); } }
        public FormatInfo DisplayFormat { get; private set; }
        public FormatInfo GroupFormat { get; private set; }
        public Image Image { get; set; }
        public AlignmentValue ImageAlignment { get; set; }
        public int ImageIndex { get; set; } = -1;
        public OptionsColumn OptionsColumn { get; private set; }
        public OptionsColumnFilter OptionsFilter { get; private set; }
        public AppearanceObject AppearanceCell { get; private set; }
        public AppearanceObject AppearanceHeader { get; private set; }
        public GridColumnSummaryItem SummaryItem { get; private set; }
        public FixedStyle Fixed { get; set; }
        public object Tag { get; set; }
        public string ToolTip { get; set; }
        public string HeaderStyleName { get; set; }
        public ColumnSortMode SortMode { get; set; }
        public ColumnFilterMode FilterMode { get; set; }
        public ColumnGroupInterval GroupInterval { get; set; }
        public UnboundColumnType UnboundType { get; set; }
        public bool SortedByAnotherColumn { get { return !string.IsNullOrEmpty(FieldNameSortGroup) && FieldNameSortGroup != fieldName; } }
        public bool ReadOnly { get { return OptionsColumn.ReadOnly; } }
        public ColumnSortOrder SortOrder
        {
            get { return sortOrder; }
            set { if (sortOrder == value) return; sortOrder = value; if (View != null) View.OnColumnSortChanged(this); }
        }
        public int SortIndex
        {
            get { return sortOrder == ColumnSortOrder.None ? -1 : sortIndex; }
            set { sortIndex = value; if (value < 0) sortOrder = ColumnSortOrder.None; else if (sortOrder == ColumnSortOrder.None) sortOrder = ColumnSortOrder.Ascending; if (View != null) View.OnColumnSortChanged(this); }
        }
        internal void SetSort(ColumnSortOrder order, int index) { sortOrder = order; sortIndex = index; }
        public int GroupIndex { get { return groupIndex; } set { groupIndex = value; } }
        public ColumnFilterInfo FilterInfo
        {
            get { return filterInfo; }
            set { filterInfo = value ?? ColumnFilterInfo.Empty; if (View != null) View.OnColumnFilterChanged(); }
        }
        /// <summary>The type of the field's values, as the data source describes it.</summary>
        public Type ColumnType
        {
            get
            {
                PropertyDescriptor p = View == null ? null : View.FindProperty(fieldName);
                if (p != null) return p.PropertyType;
                switch (UnboundType) { case UnboundColumnType.Boolean: return typeof(bool); case UnboundColumnType.String: return typeof(string); case UnboundColumnType.DateTime: return typeof(DateTime); case UnboundColumnType.Decimal: return typeof(decimal); case UnboundColumnType.Integer: return typeof(int); default: return typeof(object); }
            }
        }
        public string GetCaption() { return string.IsNullOrEmpty(caption) ? SplitName(fieldName) : caption; }
        public string GetTextCaption() { return GetCaption(); }
        public virtual object GetTag() { return Tag; }
        public void BestFit() { if (View != null) View.BestFitColumn(this); }
        public void ClearFilter() { FilterInfo = null; }
        internal void SetFilterSilently() { filterInfo = ColumnFilterInfo.Empty; }
        private static string SplitName(string name)
        {
            if (string.IsNullOrEmpty(name)) return "";
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < name.Length; i++) { if (i > 0 && char.IsUpper(name[i]) && !char.IsUpper(name[i - 1])) sb.Append(' '); sb.Append(name[i]); }
            return sb.ToString();
        }
        private void Changed(bool layout) { if (View != null) { if (layout) View.LayoutChanged(); else View.Invalidate(); } }
        public override string ToString() { return GetCaption(); }
    }

    /// <summary>The columns of a view, found by position, field name or name.</summary>
    public class GridColumnCollection : CollectionBase, IEnumerable<GridColumn>
    {
        public GridColumnCollection(ColumnView view) { View = view; }
        public ColumnView View { get; private set; }
        public GridColumn this[int index] { get { return (GridColumn)List[index]; } }
        public GridColumn this[string fieldName] { get { return ColumnByFieldName(fieldName) ?? ColumnByName(fieldName); } }
        public GridColumn ColumnByFieldName(string fieldName) { foreach (GridColumn c in List) if (c.FieldName == fieldName) return c; return null; }
        public GridColumn ColumnByFieldNameOrCaption(string text) { return ColumnByFieldName(text) ?? List.Cast<GridColumn>().FirstOrDefault(c => c.GetCaption() == text); }
        public GridColumn ColumnByName(string name) { foreach (GridColumn c in List) if (c.Name == name) return c; return null; }
        public int Add(GridColumn column) { return List.Contains(column) ? List.IndexOf(column) : List.Add(column); }
        public GridColumn Add() { GridColumn c = CreateColumn(); Add(c); return c; }
        public GridColumn AddField(string fieldName) { GridColumn c = CreateColumn(); c.FieldName = fieldName; c.Name = "col" + fieldName; Add(c); return c; }
        public GridColumn AddVisible(string fieldName) { GridColumn c = AddField(fieldName); c.Visible = true; return c; }
        public GridColumn AddVisible(string fieldName, string caption) { GridColumn c = AddVisible(fieldName); c.Caption = caption; return c; }
        public void AddRange(GridColumn[] columns) { foreach (GridColumn c in columns) Add(c); }
        public void Insert(int index, GridColumn column) { List.Insert(index, column); }
        public void Remove(GridColumn column) { if (List.Contains(column)) List.Remove(column); }
        public bool Contains(GridColumn column) { return List.Contains(column); }
        public int IndexOf(GridColumn column) { return List.IndexOf(column); }
        protected virtual GridColumn CreateColumn() { return new GridColumn(); }
        protected override void OnInsertComplete(int index, object value)
        {
            GridColumn c = (GridColumn)value;
            c.View = View;
            if (c.Visible && c.VisibleIndex < 0) c.SetVisibleIndex(int.MaxValue);
            View.OnColumnsChanged();
        }
        protected override void OnRemoveComplete(int index, object value) { ((GridColumn)value).View = null; View.OnColumnsChanged(); }
        protected override void OnClearComplete() { View.OnColumnsChanged(); }
        public new IEnumerator<GridColumn> GetEnumerator() { return InnerList.Cast<GridColumn>().GetEnumerator(); }
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; private set; }
        public ColumnSortOrder SortOrder { get; private set; }
    }

    /// <summary>The sorted columns of a view, first key first.</summary>
    public class GridColumnSortInfoCollection : CollectionBase
    {
        private readonly ColumnView view;
        internal GridColumnSortInfoCollection(ColumnView view) { this.view = view; }
        public GridColumnSortInfo this[int index] { get { return (GridColumnSortInfo)List[index]; } }
        public GridColumnSortInfo this[GridColumn column] { get { return List.Cast<GridColumnSortInfo>().FirstOrDefault(i => i.Column == column); } }
        public int GroupCount { get; set; }
        public void Add(GridColumnSortInfo info) { AddCore(info); Apply(); }
        public void Add(GridColumn column, ColumnSortOrder order) { Add(new GridColumnSortInfo(column, order)); }
        public void AddRange(GridColumnSortInfo[] infos) { foreach (GridColumnSortInfo i in infos) AddCore(i); Apply(); }
        public void ClearAndAddRange(GridColumnSortInfo[] infos) { ClearCore(); AddRange(infos); }
        public void ClearAndAddRange(GridColumnSortInfo[] infos, int groupCount) { GroupCount = groupCount; ClearAndAddRange(infos); }
        public new void Clear() { ClearCore(); Apply(); }
        public void Remove(GridColumn column) { GridColumnSortInfo i = this[column]; if (i != null) { InnerList.Remove(i); column.SetSort(ColumnSortOrder.None, -1); Apply(); } }
        internal void ClearCore() { foreach (GridColumnSortInfo i in InnerList) i.Column.SetSort(ColumnSortOrder.None, -1); InnerList.Clear(); }
        private void AddCore(GridColumnSortInfo info)
        {
            if (info == null || info.Column == null) return;
            GridColumnSortInfo old = this[info.Column];
            if (old != null) InnerList.Remove(old);
            if (info.SortOrder == ColumnSortOrder.None) { info.Column.SetSort(ColumnSortOrder.None, -1); return; }
            InnerList.Add(info);
            for (int i = 0; i < InnerList.Count; i++) ((GridColumnSortInfo)InnerList[i]).Column.SetSort(((GridColumnSortInfo)InnerList[i]).SortOrder, i);
        }
        internal void Sync(GridColumn column)
        {
            GridColumnSortInfo old = this[column];
            if (old != null) InnerList.Remove(old);
            if (column.SortOrder != ColumnSortOrder.None)
            {
                int at = column.SortIndex >= 0 && column.SortIndex <= InnerList.Count ? column.SortIndex : InnerList.Count;
                InnerList.Insert(at, new GridColumnSortInfo(column, column.SortOrder));
            }
            for (int i = 0; i < InnerList.Count; i++) ((GridColumnSortInfo)InnerList[i]).Column.SetSort(((GridColumnSortInfo)InnerList[i]).SortOrder, i);
        }
        private void Apply() { view.OnSortChanged(); }
    }
}
