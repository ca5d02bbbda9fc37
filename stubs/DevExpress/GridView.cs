// Stand-in for the DevExpress control library (DevExpress.XtraGrid.Views.Grid and its ViewInfo, Handler and
// Customization namespaces): the grid view, which draws its columns and rows on the grid control's
// DataGridView and raises the custom-draw, style, editor, menu and focus events the console handles.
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
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>An entry of a filter drop-down: a caption and the filter it applies.</summary>
    public class FilterItem
    {
        public FilterItem(string text, object value) { Text = text; Value = value; }
        public string Text { get; set; }
        public object Value { get; set; }
        public override string ToString() { return Text; }
    }

    /// <summary>Whether GetVisibleValues returns the raw values or their display texts.</summary>
    public enum ResolveBeforeUnbound { Raw, DisplayText }
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    public enum GridMenuType { User, Summary, Column, Group, Row }
    public enum NewItemRowPosition { None, Top, Bottom }
    public enum GridNavigationStyle { Cell, Row }

    /// <summary>Options that lay the view out again when changed.</summary>
    public abstract class ViewOptionsBase
    {
        internal Action OnChanged;
        protected void Changed() { if (OnChanged != null) OnChanged(); }
        protected void Set<T>(ref T field, T value) { if (Equals(field, value)) return; field = value; Changed(); }
    }

    public class GridOptionsView : ViewOptionsBase
    {
        private bool showColumnHeaders = true, showIndicator = true, columnAutoWidth = true, showHorzLines = true, showVertLines = true, showAutoFilterRow, enableEven, enableOdd, rowAutoHeight;
        private ShowFilterPanelMode showFilterPanelMode;
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowColumnHeaders { get { return showColumnHeaders; } set { Set(ref showColumnHeaders, value); } }
        public bool ShowIndicator { get { return showIndicator; } set { Set(ref showIndicator, value); } }
        public bool ColumnAutoWidth { get { return columnAutoWidth; } set { Set(ref columnAutoWidth, value); } }
        public bool ShowHorzLines { get { return showHorzLines; } set { Set(ref showHorzLines, value); } }
        public bool ShowVertLines { get { return showVertLines; } set { Set(ref showVertLines, value); } }
        public DefaultBoolean ShowHorizontalLines { get { return showHorzLines ? DefaultBoolean.True : DefaultBoolean.False; } set { ShowHorzLines = value != DefaultBoolean.False; } }
        public DefaultBoolean ShowVerticalLines { get { return showVertLines ? DefaultBoolean.True : DefaultBoolean.False; } set { ShowVertLines = value != DefaultBoolean.False; } }
        public bool ShowAutoFilterRow { get { return showAutoFilterRow; } set { Set(ref showAutoFilterRow, value); } }
        public bool EnableAppearanceEvenRow { get { return enableEven; } set { Set(ref enableEven, value); } }
        public bool EnableAppearanceOddRow { get { return enableOdd; } set { Set(ref enableOdd, value); } }
        public bool RowAutoHeight { get { return rowAutoHeight; } set { Set(ref rowAutoHeight, value); } }
        public ShowFilterPanelMode ShowFilterPanelMode { get { return showFilterPanelMode; } set { Set(ref showFilterPanelMode, value); } }
        public bool ShowDetailButtons { get; set; } = true;
        public bool ShowGroupExpandCollapseButtons { get; set; } = true;
        public bool ShowGroupedColumns { get; set; }
        public bool ShowFooter { get; set; }
        public bool ShowPreview { get; set; }
        public bool ShowPreviewLines { get; set; }
        public bool AutoCalcPreviewLineHeight { get; set; }
        public bool AutoCalcPreviewLineCount { get; set; }
        public DefaultBoolean ColumnHeaderAutoHeight { get; set; }
        public int BestFitMaxRowCount { get; set; } = -1;
        public NewItemRowPosition NewItemRowPosition { get; set; }
        public bool ShowBands { get; set; } = true;
        public bool ShowCheckBoxes { get; set; }
        public bool ShowSummaryFooter { get; set; }
        public bool ShowTotalSummary { get; set; }
        public bool ShowRowFooterSummary { get; set; }
        public bool ShowButtons { get; set; } = true;
    }

    public class GridOptionsBehavior : ViewOptionsBase
    {
        private bool editable = true, readOnly;
        public bool Editable { get { return editable; } set { Set(ref editable, value); } }
        public bool ReadOnly { get { return readOnly; } set { Set(ref readOnly, value); } }
        public DefaultBoolean AllowAddRows { get; set; }
        public DefaultBoolean AllowDeleteRows { get; set; }
        public DefaultBoolean AllowRemoveColumns { get; set; }
        public bool AutoPopulateColumns { get; set; } = true;
        public bool PopulateColumns { get { return AutoPopulateColumns; } set { AutoPopulateColumns = value; } }
        public bool AutoSelectAllInEditor { get; set; } = true;
        public DefaultBoolean AlignGroupSummaryInGroupRow { get; set; }
        public EditorShowMode EditorShowMode { get; set; }
        public bool FocusLeaveOnTab { get; set; }
        public bool KeepFocusedRowOnUpdate { get; set; } = true;
        public bool ImmediateUpdateRowPosition { get; set; } = true;
        public bool AllowIncrementalSearch { get; set; }
    }

    public class GridOptionsSelection : ViewOptionsBase
    {
        private bool multiSelect;
        public bool MultiSelect { get { return multiSelect; } set { Set(ref multiSelect, value); } }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool InvertSelection { get; set; }
        public bool UseIndicatorForSelection { get; set; } = true;
    }

    public class GridOptionsNavigation
    {
        public bool EnterMoveNextColumn { get; set; }
        public bool UseTabKey { get; set; } = true;
    }

    public class GridOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowColumnResizing { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
        public bool AllowShowHiddenItems { get; set; } = true;
    }

    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
        public DefaultBoolean ShowAddNewSummaryItem { get; set; }
        public bool ShowAutoFilterRowItem { get; set; } = true;
        public bool ShowGroupSortSummaryItems { get; set; } = true;
        public bool ShowSortedByColumnsItem { get; set; }
    }

    public class GridOptionsFind { public bool ShowFindButton { get; set; } = true; }
    public class GridOptionsHint { public bool ShowFooterHints { get; set; } = true; }
    public class GridOptionsLayout { public bool StoreAppearance { get; set; } }
    public class GridOptionsDetail { }

    public class GridViewAppearances
    {
        private readonly Dictionary<string, AppearanceObject> items = new Dictionary<string, AppearanceObject>();
        private AppearanceObject Get(string name) { AppearanceObject a; if (!items.TryGetValue(name, out a)) items[name] = a = new AppearanceObject(); return a; }
        public AppearanceObject Row { get { return Get("Row"); } }
        public AppearanceObject EvenRow { get { return Get("EvenRow"); } }
        public AppearanceObject OddRow { get { return Get("OddRow"); } }
        public AppearanceObject FocusedRow { get { return Get("FocusedRow"); } }
        public AppearanceObject FocusedCell { get { return Get("FocusedCell"); } }
        public AppearanceObject SelectedRow { get { return Get("SelectedRow"); } }
        public AppearanceObject HideSelectionRow { get { return Get("HideSelectionRow"); } }
        public AppearanceObject HeaderPanel { get { return Get("HeaderPanel"); } }
        public AppearanceObject FooterPanel { get { return Get("FooterPanel"); } }
        public AppearanceObject RowSeparator { get { return Get("RowSeparator"); } }
        public AppearanceObject GroupRow { get { return Get("GroupRow"); } }
        public AppearanceObject GroupPanel { get { return Get("GroupPanel"); } }
        public AppearanceObject Empty { get { return Get("Empty"); } }
        public AppearanceObject HorzLine { get { return Get("HorzLine"); } }
        public AppearanceObject VertLine { get { return Get("VertLine"); } }
        public AppearanceObject Preview { get { return Get("Preview"); } }
        public AppearanceObject ViewCaption { get { return Get("ViewCaption"); } }
        public AppearanceObject FilterPanel { get { return Get("FilterPanel"); } }
        public AppearanceObject ColumnFilterButton { get { return Get("ColumnFilterButton"); } }
        public AppearanceObject GroupFooter { get { return Get("GroupFooter"); } }
        public AppearanceObject DetailTip { get { return Get("DetailTip"); } }
        public AppearanceObject TopNewRow { get { return Get("TopNewRow"); } }
        public AppearanceObject BandPanel { get { return Get("BandPanel"); } }
    }

    public class GridMenuEventArgs : EventArgs
    {
        public GridMenuEventArgs(GridView view, GridMenuType menuType, DXPopupMenu menu, Point point, GridHitInfo hitInfo)
        { View = view; MenuType = menuType; Menu = menu; Point = point; HitInfo = hitInfo; Allow = true; }
        public GridView View { get; private set; }
        public GridMenuType MenuType { get; private set; }
        public DXPopupMenu Menu { get; set; }
        public Point Point { get; private set; }
        public GridHitInfo HitInfo { get; private set; }
        public GridColumn Column { get { return HitInfo == null ? null : HitInfo.Column; } }
        public bool Allow { get; set; }
    }
    public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);

    public class CustomRowCellEditEventArgs : EventArgs
    {
        public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem item, object row) { RowHandle = rowHandle; Column = column; RepositoryItem = item; Row = row; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public RepositoryItem RepositoryItem { get; set; }
        public object Row { get; private set; }
    }
    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance, object cellValue) { RowHandle = rowHandle; Column = column; Appearance = appearance; CellValue = cellValue; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public AppearanceObject Appearance { get; private set; }
        public object CellValue { get; private set; }
        public bool HighPriority { get; set; }
    }
    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    public class RowAllowEventArgs : RowEventArgs
    {
        public RowAllowEventArgs(int rowHandle, bool allow) : base(rowHandle) { Allow = allow; }
        public bool Allow { get; set; }
    }
    public delegate void RowAllowEventHandler(object sender, RowAllowEventArgs e);

    public class FilterPopupListBoxEventArgs : EventArgs
    {
        public FilterPopupListBoxEventArgs(GridColumn column, XtraEditors.ComboBoxEdit comboBox) { Column = column; ComboBox = comboBox; }
        public GridColumn Column { get; private set; }
        public XtraEditors.ComboBoxEdit ComboBox { get; private set; }
    }
    public delegate void FilterPopupListBoxEventHandler(object sender, FilterPopupListBoxEventArgs e);

    public class FilterPopupCheckedListBoxEventArgs : EventArgs
    {
        public FilterPopupCheckedListBoxEventArgs(GridColumn column, RepositoryItemCheckedComboBoxEdit checkedComboBox) { Column = column; CheckedComboBox = checkedComboBox; }
        public GridColumn Column { get; private set; }
        public RepositoryItemCheckedComboBoxEdit CheckedComboBox { get; private set; }
    }
    public delegate void FilterPopupCheckedListBoxEventHandler(object sender, FilterPopupCheckedListBoxEventArgs e);

    public class CustomFilterDialogEventArgs : EventArgs
    {
        public CustomFilterDialogEventArgs(GridColumn column, ColumnFilterInfo filterInfo) { Column = column; FilterInfo = filterInfo; }
        public GridColumn Column { get; private set; }
        public ColumnFilterInfo FilterInfo { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void CustomFilterDialogEventHandler(object sender, CustomFilterDialogEventArgs e);

    /// <summary>The column-view base of GridView, as the console names it under this namespace.</summary>
    public class ColumnView : Base.ColumnView { }

    /// <summary>A table view: rows and columns drawn on the grid control's DataGridView.</summary>
    public class GridView : ColumnView
    {
        private readonly GridViewAppearances appearance = new GridViewAppearances();
        private GridSurface surface;
        private bool syncing;
        private ScrollVisibility vertScroll = ScrollVisibility.Auto, horzScroll = ScrollVisibility.Auto;
        private int rowHeight = -1, indicatorWidth = -1;
        private readonly HashSet<GridColumn> noLayout = new HashSet<GridColumn>();
        private Customization.CustomizationForm customizationForm;

        public GridView()
        {
            OptionsView = new GridOptionsView(); OptionsBehavior = new GridOptionsBehavior(); OptionsSelection = new GridOptionsSelection();
            OptionsNavigation = new GridOptionsNavigation(); OptionsCustomization = new GridOptionsCustomization(); OptionsMenu = new GridOptionsMenu();
            OptionsFind = new GridOptionsFind(); OptionsHint = new GridOptionsHint(); OptionsLayout = new GridOptionsLayout(); OptionsDetail = new GridOptionsDetail();
            OptionsView.OnChanged = LayoutChanged; OptionsBehavior.OnChanged = LayoutChanged; OptionsSelection.OnChanged = LayoutChanged;
            FocusRectStyle = DrawFocusRectStyle.CellFocus;
        }
        public GridView(GridControl grid) : this() { GridControl = grid; }
        public GridGroupSummaryItemCollection GroupSummary { get; } = new GridGroupSummaryItemCollection();

        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event RowObjectCustomDrawEventHandler CustomDrawGroupRow;
        public event RowCellStyleEventHandler RowCellStyle;
        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        public event CustomRowCellEditEventHandler CustomRowCellEditForEditing;
        public event RowCellAlignmentEventHandler RowCellDefaultAlignment;
        public event GridMenuEventHandler ShowGridMenu;
        public event GridMenuEventHandler PopupMenuShowing;
        public event RowEventHandler GroupRowCollapsed;
        public event RowEventHandler GroupRowExpanded;
        public event RowAllowEventHandler GroupRowExpanding;
        public event RowAllowEventHandler GroupRowCollapsing;
        public event FilterPopupListBoxEventHandler ShowFilterPopupListBox;
        public event FilterPopupCheckedListBoxEventHandler ShowFilterPopupCheckedListBox;
        public event CustomFilterDialogEventHandler CustomFilterDialog;
        public event EventHandler ShowCustomizationForm;
        public event EventHandler HideCustomizationForm;
        public event EventHandler TopRowChanged;

        public GridViewAppearances Appearance { get { return appearance; } }
        public GridOptionsView OptionsView { get; private set; }
        public GridOptionsBehavior OptionsBehavior { get; private set; }
        public GridOptionsSelection OptionsSelection { get; private set; }
        public GridOptionsNavigation OptionsNavigation { get; private set; }
        public GridOptionsCustomization OptionsCustomization { get; private set; }
        public GridOptionsMenu OptionsMenu { get; private set; }
        public GridOptionsFind OptionsFind { get; private set; }
        public GridOptionsHint OptionsHint { get; private set; }
        public GridOptionsLayout OptionsLayout { get; private set; }
        public GridOptionsDetail OptionsDetail { get; private set; }
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public ScrollVisibility VertScrollVisibility { get { return vertScroll; } set { vertScroll = value; LayoutChanged(); } }
        public ScrollVisibility HorzScrollVisibility { get { return horzScroll; } set { horzScroll = value; LayoutChanged(); } }
        public FilterPanelMode FilterPanelMode { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public GridNavigationStyle NavigationStyle { get; set; }
        public string NewItemRowText { get; set; }
        public string GroupFormat { get; set; }
        public bool AlternativeRowColoring { get; set; }
        public string EmptyViewText { get; set; }
        public int LeftCoord
        {
            get { return surface == null ? 0 : surface.HorizontalScrollingOffset; }
            set { if (surface != null) surface.HorizontalScrollingOffset = Math.Max(0, value); }
        }
        public int BestFitMaxRowCount { get { return OptionsView.BestFitMaxRowCount; } set { OptionsView.BestFitMaxRowCount = value; } }
        /// <summary>The client height that shows every row without scrolling.</summary>
        public int PreferredFirstLevelClientHeight
        {
            get
            {
                if (surface == null) return 0;
                int rows = RowCount * (rowHeight > 3 ? rowHeight : surface.RowTemplate.Height);
                return rows + (OptionsView.ShowColumnHeaders ? surface.ColumnHeadersHeight : 0) + 2;
            }
        }
        /// <summary>The height a row needs: the tallest text of its visible cells, or the standard row height.</summary>
        public int CalcRowHeight(GridViewInfo.GViewInfoArgs args)
        {
            int h = rowHeight > 3 ? rowHeight : surface == null ? 20 : surface.RowTemplate.Height;
            if (surface == null || !IsValidRowHandle(args.RowHandle)) return h;
            using (Graphics g = surface.CreateGraphics())
                foreach (GridColumn c in VisibleColumnsList())
                    h = Math.Max(h, TextRenderer.MeasureText(g, GetRowCellDisplayText(args.RowHandle, c), surface.Font, new Size(Math.Max(10, c.Width), 0), TextFormatFlags.WordBreak).Height + 4);
            return h;
        }
        /// <summary>The values of a column in the rows that pass the filter, in row order.</summary>
        public object[] GetVisibleValues(GridColumn column, bool includeNull, ResolveBeforeUnbound resolve, bool distinct, bool sorted)
        {
            if (column == null) return null;
            IEnumerable<object> values = Enumerable.Range(0, RowCount).Select(h => resolve == ResolveBeforeUnbound.DisplayText ? GetRowCellDisplayText(h, column) : GetRowCellValue(h, column));
            if (!includeNull) values = values.Where(v => v != null);
            if (distinct) values = values.Distinct();
            if (sorted) values = values.OrderBy(v => v, Comparer<object>.Create((a, b) => CriteriaOperator.Compare(a, b) ?? 0));
            return values.ToArray();
        }
        public object[] GetVisibleValues(int visibleColumnIndex, bool includeNull, ResolveBeforeUnbound resolve, bool distinct, bool sorted)
        {
            List<GridColumn> visible = VisibleColumnsList();
            return visibleColumnIndex >= 0 && visibleColumnIndex < visible.Count ? GetVisibleValues(visible[visibleColumnIndex], includeNull, resolve, distinct, sorted) : null;
        }
        public void SetDefaultBestFitColumns() { OptionsView.BestFitMaxRowCount = -1; BestFitColumns(); }
        public void Initialise(ScrollVisibility vertScrollVisibility) { VertScrollVisibility = vertScrollVisibility; }
        public int RowHeight { get { return rowHeight; } set { rowHeight = value; LayoutChanged(); } }
        public int IndicatorWidth { get { return indicatorWidth; } set { indicatorWidth = value; LayoutChanged(); } }
        public int ColumnPanelRowHeight { get; set; } = -1;
        public int FooterPanelHeight { get; set; }
        public int FixedLineWidth { get; set; } = 2;
        public override bool IsMultiSelect { get { return OptionsSelection.MultiSelect; } }
        public int GroupCount { get { return 0; } }
        public int TopRowIndex
        {
            get { return surface == null || surface.RowCount == 0 ? 0 : surface.FirstDisplayedScrollingRowIndex; }
            set { if (surface != null && value >= 0 && value < surface.RowCount) { surface.FirstDisplayedScrollingRowIndex = value; if (TopRowChanged != null) TopRowChanged(this, EventArgs.Empty); } }
        }
        public int BottomRowIndex { get { return surface == null ? 0 : Math.Min(RowCount - 1, TopRowIndex + surface.DisplayedRowCount(true) - 1); } }
        public Rectangle ViewRect { get { return surface == null ? Rectangle.Empty : surface.ClientRectangle; } }
        public BaseViewInfo ViewInfo { get { return surface == null ? null : new GridViewInfo(this, surface); } }
        public BaseViewInfo GetViewInfo() { return ViewInfo; }
        protected override string ViewName { get { return "GridView"; } }

        // ---- attaching to the control ----
        internal override void Attach()
        {
            if (surface != null) Detach();
            surface = GridControl.Surface;
            surface.View = this;
            surface.VirtualMode = true;
            surface.CellValueNeeded += OnCellValueNeeded;
            surface.CellValuePushed += OnCellValuePushed;
            surface.CellFormatting += OnCellFormatting;
            surface.CellPainting += OnCellPainting;
            surface.CurrentCellChanged += OnCurrentCellChanged;
            surface.SelectionChanged += OnSurfaceSelectionChanged;
            surface.CellBeginEdit += OnCellBeginEdit;
            surface.CellEndEdit += OnCellEndEdit;
            surface.CellValidating += OnCellValidating;
            surface.CurrentCellDirtyStateChanged += OnDirtyStateChanged;
            surface.ColumnHeaderMouseClick += OnColumnHeaderMouseClick;
            surface.ColumnWidthChanged += OnColumnWidthChanged;
            surface.ColumnDisplayIndexChanged += OnColumnDisplayIndexChanged;
            surface.DataError += OnDataError;
            surface.EditingControlShowing += OnEditingControlShowing;
            surface.MouseDown += OnSurfaceMouseDown;
            surface.MouseUp += OnSurfaceMouseUp;
            surface.MouseMove += OnSurfaceMouseMove;
            surface.MouseWheel += OnSurfaceMouseWheel;
            surface.MouseLeave += OnSurfaceMouseLeave;
            surface.DoubleClick += OnSurfaceDoubleClick;
            surface.Click += OnSurfaceClick;
            surface.KeyDown += OnSurfaceKeyDown;
            surface.KeyUp += OnSurfaceKeyUp;
            surface.KeyPress += OnSurfaceKeyPress;
            surface.Enter += OnSurfaceEnter;
            surface.Leave += OnSurfaceLeave;
            surface.Scroll += OnSurfaceScroll;
            surface.Paint += OnSurfacePaint;
            surface.CellErrorTextNeeded += OnCellErrorTextNeeded;
            surface.SizeChanged += OnSurfaceSizeChanged;
            base.Attach();
        }
        internal override void Detach()
        {
            if (surface != null)
            {
                surface.CellValueNeeded -= OnCellValueNeeded;
                surface.CellValuePushed -= OnCellValuePushed;
                surface.CellFormatting -= OnCellFormatting;
                surface.CellPainting -= OnCellPainting;
                surface.CurrentCellChanged -= OnCurrentCellChanged;
                surface.SelectionChanged -= OnSurfaceSelectionChanged;
                surface.CellBeginEdit -= OnCellBeginEdit;
                surface.CellEndEdit -= OnCellEndEdit;
                surface.CellValidating -= OnCellValidating;
                surface.CurrentCellDirtyStateChanged -= OnDirtyStateChanged;
                surface.ColumnHeaderMouseClick -= OnColumnHeaderMouseClick;
                surface.ColumnWidthChanged -= OnColumnWidthChanged;
                surface.ColumnDisplayIndexChanged -= OnColumnDisplayIndexChanged;
                surface.DataError -= OnDataError;
                surface.EditingControlShowing -= OnEditingControlShowing;
                surface.MouseDown -= OnSurfaceMouseDown;
                surface.MouseUp -= OnSurfaceMouseUp;
                surface.MouseMove -= OnSurfaceMouseMove;
                surface.MouseWheel -= OnSurfaceMouseWheel;
                surface.MouseLeave -= OnSurfaceMouseLeave;
                surface.DoubleClick -= OnSurfaceDoubleClick;
                surface.Click -= OnSurfaceClick;
                surface.KeyDown -= OnSurfaceKeyDown;
                surface.KeyUp -= OnSurfaceKeyUp;
                surface.KeyPress -= OnSurfaceKeyPress;
                surface.Enter -= OnSurfaceEnter;
                surface.Leave -= OnSurfaceLeave;
                surface.Scroll -= OnSurfaceScroll;
                surface.Paint -= OnSurfacePaint;
                surface.CellErrorTextNeeded -= OnCellErrorTextNeeded;
                surface.SizeChanged -= OnSurfaceSizeChanged;
                if (GridControl != null) { GridControl.FilterRow.Visible = false; GridControl.FilterRow.Controls.Clear(); }
                if (surface.View == this) surface.View = null;
            }
            surface = null;
            base.Detach();
        }
        public void DisconnectFromGridControl() { if (GridControl != null && GridControl.MainView == this) GridControl.MainView = null; }

        protected override void OnDataBound()
        {
            if (Columns.Count == 0 && OptionsBehavior.AutoPopulateColumns && !IsLoading) PopulateColumns();
        }

        /// <summary>Rebuilds the DataGridView's columns and settings from the view's columns and options.</summary>
        public override void LayoutChanged()
        {
            if (surface == null || IsLockUpdate || syncing || (GridControl != null && (GridControl.IsUpdateLocked || GridControl.IsLoading))) return;
            syncing = true;
            try
            {
                surface.SuspendLayout();
                List<GridColumn> visible = VisibleColumnsList();
                bool same = surface.Columns.Count == visible.Count && visible.Select((c, i) => surface.Columns[i].Tag == c && IsCheckColumn(c) == (surface.Columns[i] is DataGridViewCheckBoxColumn)).All(b => b);
                if (!same)
                {
                    surface.Columns.Clear();
                    foreach (GridColumn c in visible)
                    {
                        DataGridViewColumn dc = IsCheckColumn(c) ? (DataGridViewColumn)new DataGridViewCheckBoxColumn { ThreeState = ((RepositoryItemCheckEdit)c.ColumnEdit ?? new RepositoryItemCheckEdit()).AllowGrayed } : new DataGridViewTextBoxColumn();
                        dc.Tag = c;
                        dc.Name = c.Name ?? c.FieldName;
                        surface.Columns.Add(dc);
                    }
                }
                bool gridEditable = OptionsBehavior.Editable && !OptionsBehavior.ReadOnly;
                for (int i = 0; i < visible.Count; i++)
                {
                    GridColumn c = visible[i];
                    DataGridViewColumn dc = surface.Columns[i];
                    dc.HeaderText = c.OptionsColumn.ShowCaption ? c.GetCaption() : "";
                    dc.ToolTipText = c.ToolTip ?? "";
                    dc.SortMode = DataGridViewColumnSortMode.Programmatic;
                    dc.ReadOnly = !gridEditable || !c.OptionsColumn.AllowEdit || c.OptionsColumn.ReadOnly || (c.ColumnEdit != null && c.ColumnEdit.ReadOnly);
                    dc.AutoSizeMode = OptionsView.ColumnAutoWidth && !c.OptionsColumn.FixedWidth ? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.None;
                    if (dc.AutoSizeMode == DataGridViewAutoSizeColumnMode.Fill) dc.FillWeight = Math.Max(1, c.Width);
                    else dc.Width = Math.Max(Math.Max(c.Width, 5), dc.MinimumWidth);
                    dc.MinimumWidth = Math.Max(2, c.MinWidth);
                    dc.Resizable = c.OptionsColumn.AllowSize && OptionsCustomization.AllowColumnResizing ? DataGridViewTriState.True : DataGridViewTriState.False;
                    dc.Frozen = c.Fixed == FixedStyle.Left;
                    dc.HeaderCell.SortGlyphDirection = c.SortOrder == ColumnSortOrder.Ascending ? SortOrder.Ascending : c.SortOrder == ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.None;
                }
                surface.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
                surface.RowHeadersVisible = OptionsView.ShowIndicator;
                if (indicatorWidth > 3) surface.RowHeadersWidth = indicatorWidth;
                if (ColumnPanelRowHeight > 3) surface.ColumnHeadersHeight = ColumnPanelRowHeight;
                if (rowHeight > 3) surface.RowTemplate.Height = rowHeight;
                else surface.RowTemplate.Height = Math.Max(20, appearance.Row.Font.Height + 6);
                surface.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
                surface.MultiSelect = OptionsSelection.MultiSelect;
                surface.ReadOnly = !gridEditable;
                surface.EditMode = OptionsBehavior.EditorShowMode == EditorShowMode.MouseDown || OptionsBehavior.EditorShowMode == EditorShowMode.Click ? DataGridViewEditMode.EditOnEnter : DataGridViewEditMode.EditOnKeystrokeOrF2;
                surface.CellBorderStyle = OptionsView.ShowHorzLines && OptionsView.ShowVertLines ? DataGridViewCellBorderStyle.Single : OptionsView.ShowHorzLines ? DataGridViewCellBorderStyle.SingleHorizontal : OptionsView.ShowVertLines ? DataGridViewCellBorderStyle.SingleVertical : DataGridViewCellBorderStyle.None;
                surface.ScrollBars = (vertScroll == ScrollVisibility.Never ? ScrollBars.None : ScrollBars.Vertical) | (horzScroll == ScrollVisibility.Never || OptionsView.ColumnAutoWidth ? ScrollBars.None : ScrollBars.Horizontal);
                if (OptionsView.RowAutoHeight) surface.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
                SetSurfaceRowCount();
                surface.ResumeLayout();
            }
            finally { syncing = false; }
            SyncFilterRow();
            SyncFocus();
            surface.Invalidate();
            RaiseLayout();
        }
        private bool IsCheckColumn(GridColumn c)
        {
            if (c.ColumnEdit != null) return c.ColumnEdit is RepositoryItemCheckEdit;
            Type t = c.ColumnType;
            return t == typeof(bool) || t == typeof(bool?);
        }
        protected override void OnRowsChanged()
        {
            if (surface == null || IsLockUpdate) return;
            syncing = true;
            try
            {
                if (surface.IsCurrentCellInEditMode) surface.CancelEdit();
                if (surface.Columns.Count == 0 && VisibleColumnsList().Count > 0) { syncing = false; LayoutChanged(); syncing = true; }
                SetSurfaceRowCount();
            }
            finally { syncing = false; }
            surface.Invalidate();
        }
        protected override void OnFocusedCellChanged() { SyncFocus(); }
        /// <summary>Moves the DataGridView's current cell and selection to the view's focused row.</summary>
        /// <summary>Gives the DataGridView as many (virtual) rows as the view has, dropping the old rows at once.</summary>
        private void SetSurfaceRowCount()
        {
            if (surface.RowCount == RowCount) return;
            if (surface.RowCount > 0) surface.Rows.Clear();
            if (RowCount > 0 && surface.ColumnCount > 0) surface.RowCount = RowCount;
            mirrored = null;
        }
        private int[] mirrored;
        private void SyncFocus()
        {
            if (surface == null || syncing || surface.Columns.Count == 0 || IsLockUpdate) return;
            syncing = true;
            try
            {
                int h = FocusedRowHandle;
                if (h >= 0 && h < surface.RowCount)
                {
                    int col = FocusedColumn != null ? Math.Max(0, VisibleColumnsList().IndexOf(FocusedColumn)) : (surface.CurrentCell != null ? surface.CurrentCell.ColumnIndex : 0);
                    if (col >= surface.Columns.Count) col = 0;
                    if (surface.CurrentCell == null || surface.CurrentCell.RowIndex != h || surface.CurrentCell.ColumnIndex != col)
                    {
                        try { surface.CurrentCell = surface.Rows[h].Cells[col]; } catch (InvalidOperationException) { }
                    }
                    // The grid paints the view's selection itself; the DataGridView's own selection is
                    // mirrored (for shift/ctrl clicks) only when it changed and is of a moderate size.
                    int[] sel = IsMultiSelect ? GetSelectedRows() : new[] { h };
                    if (mirrored == null || !sel.SequenceEqual(mirrored))
                    {
                        mirrored = sel;
                        surface.ClearSelection();
                        if (sel.Length <= 1000) foreach (int s in sel) if (s < surface.RowCount) surface.Rows[s].Selected = true;
                    }
                }
                else if (surface.RowCount == 0) surface.ClearSelection();
            }
            finally { syncing = false; }
        }

        // ---- cells ----
        private GridColumn ColumnAt(int index) { return index >= 0 && surface != null && index < surface.Columns.Count ? surface.Columns[index].Tag as GridColumn : null; }
        /// <summary>The editor a cell uses: the column's, or the one CustomRowCellEdit hands out.</summary>
        public RepositoryItem GetRowCellRepositoryItem(int rowHandle, GridColumn column)
        {
            RepositoryItem item = column.ColumnEdit;
            if (CustomRowCellEdit != null)
            {
                CustomRowCellEditEventArgs e = new CustomRowCellEditEventArgs(rowHandle, column, item, GetRow(rowHandle));
                CustomRowCellEdit(this, e);
                item = e.RepositoryItem;
            }
            return item;
        }
        private void OnCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            GridColumn c = ColumnAt(e.ColumnIndex);
            if (c == null || !IsValidRowHandle(e.RowIndex)) return;
            object value = GetRowCellValue(e.RowIndex, c);
            if (surface.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
            {
                RepositoryItemCheckEdit ce = GetRowCellRepositoryItem(e.RowIndex, c) as RepositoryItemCheckEdit ?? new RepositoryItemCheckEdit();
                CheckState s = ce.GetCheckState(value);
                e.Value = ce.AllowGrayed ? (object)s : s == CheckState.Checked;
                return;
            }
            RepositoryItem item = CustomRowCellEdit != null ? GetRowCellRepositoryItem(e.RowIndex, c) : c.ColumnEdit;
            e.Value = item != null && item != c.ColumnEdit && c.DisplayFormat.IsEmpty ? item.GetDisplayText(value) : GetRowCellDisplayText(e.RowIndex, c);
        }
        private void OnCellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            GridColumn c = ColumnAt(e.ColumnIndex);
            if (c == null || !IsValidRowHandle(e.RowIndex)) return;
            object value = e.Value;
            if (surface.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
            {
                RepositoryItemCheckEdit ce = GetRowCellRepositoryItem(e.RowIndex, c) as RepositoryItemCheckEdit ?? new RepositoryItemCheckEdit();
                CheckState s = value is CheckState ? (CheckState)value : (value is bool && (bool)value) ? CheckState.Checked : CheckState.Unchecked;
                value = ce.GetValue(s);
                // a handler that posts the editor (PostEditor) pushes the value again: it is told once
                if (!pushingCheck) { pushingCheck = true; try { ce.RaiseEditValueChanged(this); } finally { pushingCheck = false; } }
            }
            else
            {
                RepositoryItem item = GetEditItem(e.RowIndex, c);
                if (item != null) value = item.Parse(value);
                if (value is string && ((string)value).Length == 0 && c.ColumnType != typeof(string)) value = null;
            }
            // A value the ValidatingEditor handlers refuse, or one they or the data source throw on, is not kept: the
            // DataGridView keeps the cell in edit and OnDataError shows the error on it.
            BaseContainerValidateEditorEventArgs v = RaiseValidatingEditor(value);
            if (!v.Valid) throw new InvalidOperationException(v.ErrorText ?? "Invalid value");
            SetRowCellValue(e.RowIndex, c, v.Value);
        }
        private bool pushingCheck;
        private RepositoryItem GetEditItem(int rowHandle, GridColumn c)
        {
            RepositoryItem item = GetRowCellRepositoryItem(rowHandle, c);
            if (CustomRowCellEditForEditing != null)
            {
                CustomRowCellEditEventArgs e = new CustomRowCellEditEventArgs(rowHandle, c, item, GetRow(rowHandle));
                CustomRowCellEditForEditing(this, e);
                item = e.RepositoryItem;
            }
            return item;
        }
        private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e) { }
        private void OnDirtyStateChanged(object sender, EventArgs e)
        {
            if (surface.IsCurrentCellDirty && surface.CurrentCell is DataGridViewCheckBoxCell) surface.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
        private void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // A click edits the cell before the DataGridView tells of it as current: the view focuses it first, as the library does.
            if (FocusedRowHandle != e.RowIndex || FocusedColumn != ColumnAt(e.ColumnIndex)) OnCurrentCellChanged(sender, EventArgs.Empty);
            GridColumn c = ColumnAt(e.ColumnIndex);
            if (c == null || !OptionsBehavior.Editable || OptionsBehavior.ReadOnly || !c.OptionsColumn.AllowEdit || !RaiseShowingEditor()) { e.Cancel = true; return; }
            RepositoryItem item = GetEditItem(e.RowIndex, c);
            if (item != null && item.ReadOnly) { e.Cancel = true; return; }
            if (!(surface.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn))
            {
                object value = GetRowCellValue(e.RowIndex, c);
                editText = value == null ? "" : value is IFormattable && item is RepositoryItemTextEdit && !string.IsNullOrEmpty(((RepositoryItemTextEdit)item).Mask.EditMask) ? ((IFormattable)value).ToString(((RepositoryItemTextEdit)item).Mask.EditMask, null) : Convert.ToString(value);
            }
        }
        private string editText;
        private void OnEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            TextBox box = e.Control as TextBox;
            if (box != null && editText != null) box.Text = editText;
            editText = null;
            GridColumn c = surface.CurrentCell == null ? null : ColumnAt(surface.CurrentCell.ColumnIndex);
            RepositoryItemTextEdit te = c == null ? null : GetEditItem(FocusedRowHandle, c) as RepositoryItemTextEdit;
            if (box != null) box.MaxLength = te != null && te.MaxLength > 0 ? te.MaxLength : 32767;
            if (box != null && OptionsBehavior.AutoSelectAllInEditor) box.SelectAll();
            RepositoryItemComboBox combo = c == null ? null : GetEditItem(FocusedRowHandle, c) as RepositoryItemComboBox;
            if (box != null && combo != null && combo.Items.Count > 0) ShowPickList(box, combo);
            e.Control.KeyPress -= OnEditorKeyPress;
            e.Control.KeyPress += OnEditorKeyPress;
            RaiseShownEditor();
        }
        private ContextMenuStrip pickList;
        /// <summary>A combo editor drops its items down below the cell, as the library's combo box does: one picked is posted.</summary>
        private void ShowPickList(TextBox box, RepositoryItemComboBox combo)
        {
            if (pickList != null) pickList.Dispose();
            pickList = new ContextMenuStrip();
            foreach (object item in combo.Items)
            {
                string text = combo.GetDisplayText(item);
                pickList.Items.Add(text, null, (sender, e) => { box.Text = text; if (surface.IsCurrentCellInEditMode) surface.EndEdit(); });
            }
            pickList.Show(box.PointToScreen(new Point(0, box.Height)));
        }
        private void OnEditorKeyPress(object sender, KeyPressEventArgs e)
        {
            if (GridControl != null) GridControl.RaiseEditorKeyPress(sender, e);
            // Enter posts the value, as the library's editors do, also where a host's message loop (a property grid's
            // drop-down under Mono) passes keys on without ProcessDialogKey.
            if (e.KeyChar == '\r' && !e.Handled && surface.IsCurrentCellInEditMode) { surface.EndEdit(); e.Handled = true; }
        }
        private void OnCellEndEdit(object sender, DataGridViewCellEventArgs e) { RaiseHiddenEditor(); surface.InvalidateCell(e.ColumnIndex, e.RowIndex); }
        private ToolTip editorError;
        private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
            // As the library displays an invalid value's error: in a tooltip at the editor, while the editor is open,
            if ((e.Context & DataGridViewDataErrorContexts.Commit) == 0 || surface.EditingControl == null) return;
            (editorError ?? (editorError = new ToolTip())).Show(e.Exception.Message, surface.EditingControl, 0, surface.EditingControl.Height, 5000);
            // which goes with the editor: the value posted or the edit cancelled, or the editor gone with its view or drop-down
            if (editorErrorWatch == null)
            {
                editorErrorWatch = new System.Windows.Forms.Timer { Interval = 200 };
                editorErrorWatch.Tick += OnEditorErrorWatch;
            }
            errorEditor = surface.EditingControl;
            editorErrorWatch.Start();
        }
        private System.Windows.Forms.Timer editorErrorWatch;
        private Control errorEditor;
        private void OnEditorErrorWatch(object sender, EventArgs e)
        {
            Control shown = errorEditor;
            while (shown != null && shown.Visible && !shown.IsDisposed && !(shown is Form))
                shown = shown.Parent;
            if (shown is Form && shown.Visible && !shown.IsDisposed && errorEditor == surface.EditingControl && surface.IsCurrentCellInEditMode)
                return;
            editorErrorWatch.Stop();
            if (editorError != null) editorError.Dispose();
            editorError = null;
        }

        /// <summary>The appearance a cell is painted with: row, even/odd, column, selection, then RowStyle and RowCellStyle.</summary>
        private AppearanceObject CellAppearance(int rowHandle, GridColumn c, bool selected)
        {
            AppearanceObject a = new AppearanceObject();
            a.Assign(appearance.Row);
            if (OptionsView.EnableAppearanceEvenRow && rowHandle % 2 == 1) Merge(a, appearance.EvenRow);
            if (OptionsView.EnableAppearanceOddRow && rowHandle % 2 == 0) Merge(a, appearance.OddRow);
            Merge(a, c.AppearanceCell);
            if (selected)
            {
                bool focused = rowHandle == FocusedRowHandle;
                if (focused && OptionsSelection.EnableAppearanceFocusedRow) { a.BackColor = SystemColors.Highlight; a.ForeColor = SystemColors.HighlightText; Merge(a, appearance.FocusedRow); }
                else if (!focused || IsMultiSelect) { a.BackColor = SystemColors.Highlight; a.ForeColor = SystemColors.HighlightText; Merge(a, appearance.SelectedRow); }
            }
            if (RowCellStyle != null) RowCellStyle(this, new RowCellStyleEventArgs(rowHandle, c, a, GetRowCellValue(rowHandle, c)));
            return a;
        }
        private static void Merge(AppearanceObject to, AppearanceObject from)
        {
            if (from.Options.UseBackColor && !from.BackColor.IsEmpty) to.BackColor = from.BackColor;
            if (from.Options.UseForeColor && !from.ForeColor.IsEmpty) to.ForeColor = from.ForeColor;
            if (from.Options.UseFont) to.Font = from.Font;
            if (from.Options.UseTextOptions || from.TextOptions.HAlignment != HorzAlignment.Default) to.TextOptions.Assign(from.TextOptions);
        }
        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            GridColumn c = ColumnAt(e.ColumnIndex);
            if (c == null || !IsValidRowHandle(e.RowIndex)) return;
            bool selected = surface.Rows[e.RowIndex].Selected || IsRowSelected(e.RowIndex);
            AppearanceObject a = CellAppearance(e.RowIndex, c, selected);
            Color back = a.BackColor.IsEmpty || a.BackColor.A == 0 ? surface.DefaultCellStyle.BackColor : a.BackColor;
            Color fore = a.ForeColor.IsEmpty ? surface.DefaultCellStyle.ForeColor : a.ForeColor;
            if (back.IsEmpty) back = SystemColors.Window;
            if (fore.IsEmpty) fore = SystemColors.WindowText;
            e.CellStyle.BackColor = back; e.CellStyle.ForeColor = fore;
            e.CellStyle.SelectionBackColor = selected ? back : back; e.CellStyle.SelectionForeColor = fore;
            if (a.Options.UseFont) e.CellStyle.Font = a.Font;
            HorzAlignment h = a.TextOptions.HAlignment;
            if (h == HorzAlignment.Default && RowCellDefaultAlignment != null) { RowCellAlignmentEventArgs ae = new RowCellAlignmentEventArgs(e.RowIndex, c, h); RowCellDefaultAlignment(this, ae); h = ae.HorzAlignment; }
            if (h == HorzAlignment.Default) { Type t = Nullable.GetUnderlyingType(c.ColumnType) ?? c.ColumnType; if (t.IsPrimitive && t != typeof(bool) || t == typeof(decimal)) h = HorzAlignment.Far; }
            e.CellStyle.Alignment = h == HorzAlignment.Center ? DataGridViewContentAlignment.MiddleCenter : h == HorzAlignment.Far ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.MiddleLeft;
            e.CellStyle.WrapMode = OptionsView.RowAutoHeight ? DataGridViewTriState.True : DataGridViewTriState.False;
        }
        private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || CustomDrawCell == null) return;
            GridColumn c = ColumnAt(e.ColumnIndex);
            if (c == null || !IsValidRowHandle(e.RowIndex)) return;
            bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
            AppearanceObject a = new AppearanceObject();
            a.BackColor = e.CellStyle.BackColor; a.ForeColor = e.CellStyle.ForeColor; a.Font = e.CellStyle.Font;
            a.TextOptions.HAlignment = e.CellStyle.Alignment == DataGridViewContentAlignment.MiddleRight ? HorzAlignment.Far : e.CellStyle.Alignment == DataGridViewContentAlignment.MiddleCenter ? HorzAlignment.Center : HorzAlignment.Near;
            string text = Convert.ToString(e.FormattedValue);
            if (e.FormattedValue is bool || e.FormattedValue is CheckState) text = GetRowCellDisplayText(e.RowIndex, c);
            Rectangle bounds = e.CellBounds;
            RowCellCustomDrawEventArgs args = new RowCellCustomDrawEventArgs(e.Graphics, bounds, a, e.RowIndex, c, GetRowCellValue(e.RowIndex, c), text, new GridCellInfo(c, e.RowIndex, bounds, GetRowCellValue(e.RowIndex, c), selected));
            DataGridViewCellPaintingEventArgs pe = e;
            args.DefaultDrawAction = () => pe.Paint(pe.ClipBounds, DataGridViewPaintParts.All);
            CustomDrawCell(this, args);
            if (args.Handled) { e.Handled = true; return; }
            if (args.DisplayText != text || a.BackColor != e.CellStyle.BackColor || a.ForeColor != e.CellStyle.ForeColor)
            {
                e.Paint(e.ClipBounds, DataGridViewPaintParts.Border);
                Rectangle inner = new Rectangle(bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                a.DrawBackground(args.Cache, inner);
                if (e.FormattedValue is bool || e.FormattedValue is CheckState) e.Paint(e.ClipBounds, DataGridViewPaintParts.ContentForeground);
                else a.DrawString(args.Cache, args.DisplayText, new Rectangle(inner.X + 2, inner.Y, inner.Width - 4, inner.Height));
                e.Handled = true;
            }
        }

        // ---- focus, selection and sorting from the DataGridView ----
        private void OnCurrentCellChanged(object sender, EventArgs e)
        {
            if (syncing || surface.CurrentCell == null) return;
            int row = surface.CurrentCell.RowIndex;
            GridColumn c = ColumnAt(surface.CurrentCell.ColumnIndex);
            syncing = true;
            try { FocusFromUser = true; FocusedColumn = c; DoChangeFocusedRowInternal(row, true); }
            finally { syncing = false; FocusFromUser = false; }
            if (FocusedRowHandle != row) SyncFocus();
        }
        private void OnSurfaceSelectionChanged(object sender, EventArgs e)
        {
            if (syncing) return;
            if (!IsMultiSelect) return;
            mirrored = null;
            SetSelection(surface.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).Concat(surface.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex)).Distinct().ToList());
        }
        private void OnColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            GridColumn c = ColumnAt(e.ColumnIndex);
            if (c == null || e.Button != MouseButtons.Left || !OptionsCustomization.AllowSort || !c.OptionsColumn.AllowSort) return;
            ColumnSortOrder next = c.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
            if ((Control.ModifierKeys & Keys.Control) != 0) next = ColumnSortOrder.None;
            if ((Control.ModifierKeys & Keys.Shift) != 0) SortInfo.Add(new GridColumnSortInfo(c, next));
            else SortInfo.ClearAndAddRange(new[] { new GridColumnSortInfo(c, next) });
            LayoutChanged();
        }
        private void OnColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            GridColumn c = e.Column.Tag as GridColumn;
            if (c != null && !syncing && e.Column.AutoSizeMode != DataGridViewAutoSizeColumnMode.Fill) { syncing = true; try { c.Width = e.Column.Width; } finally { syncing = false; } }
            if (!syncing && GridControl != null) SyncFilterRow();
        }
        private void OnColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (syncing) return;
            GridColumn c = e.Column.Tag as GridColumn;
            if (c == null) return;
            syncing = true;
            try { c.VisibleIndex = e.Column.DisplayIndex; } finally { syncing = false; }
            RaiseDragObjectDrop(c);
        }
        /// <summary>Shows the error a row object reports for a field (IDXDataErrorInfo or IDataErrorInfo) as the cell's error icon.</summary>
        private void OnCellErrorTextNeeded(object sender, DataGridViewCellErrorTextNeededEventArgs e)
        {
            GridColumn c = ColumnAt(e.ColumnIndex);
            object row = GetRow(e.RowIndex);
            if (c == null || row == null || !string.IsNullOrEmpty(e.ErrorText)) return;
            XtraEditors.DXErrorProvider.IDXDataErrorInfo dx = row as XtraEditors.DXErrorProvider.IDXDataErrorInfo;
            if (dx != null)
            {
                XtraEditors.DXErrorProvider.ErrorInfo info = new XtraEditors.DXErrorProvider.ErrorInfo();
                dx.GetPropertyError(c.FieldName, info);
                if (info.ErrorType != XtraEditors.DXErrorProvider.ErrorType.None || !string.IsNullOrEmpty(info.ErrorText)) e.ErrorText = info.ErrorText;
                return;
            }
            IDataErrorInfo de = row as IDataErrorInfo;
            if (de != null) e.ErrorText = de[c.FieldName];
        }
        private void OnSurfaceSizeChanged(object sender, EventArgs e) { if (GridControl != null && OptionsView.ShowAutoFilterRow) SyncFilterRow(); }
        private void OnSurfacePaint(object sender, PaintEventArgs e)
        {
            if (RowCount > 0 || string.IsNullOrEmpty(EmptyViewText)) return;
            Rectangle r = surface.ClientRectangle;
            r.Y += surface.ColumnHeadersVisible ? surface.ColumnHeadersHeight + 8 : 8;
            TextRenderer.DrawText(e.Graphics, EmptyViewText, surface.Font, r, SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.Top | TextFormatFlags.WordBreak);
        }
        /// <summary>Lays out the auto-filter row: a text box over each visible column; typing filters that column.</summary>
        private void SyncFilterRow()
        {
            Panel row = GridControl.FilterRow;
            row.Visible = OptionsView.ShowAutoFilterRow;
            if (!row.Visible) return;
            List<GridColumn> visible = VisibleColumnsList();
            if (row.Controls.Count != visible.Count || visible.Where((c, i) => row.Controls[i].Tag != c).Any())
            {
                row.Controls.Clear();
                foreach (GridColumn c in visible)
                {
                    GridColumn col = c;
                    TextBox box = new TextBox { Tag = c, BorderStyle = BorderStyle.FixedSingle, Enabled = c.OptionsFilter.AllowAutoFilter && c.OptionsFilter.AllowFilter };
                    box.TextChanged += (s, e) => OnFilterRowValueChanging(col, box.Text.Length == 0 ? null : box.Text);
                    row.Controls.Add(box);
                }
            }
            for (int i = 0; i < visible.Count; i++)
            {
                Rectangle r = i < surface.ColumnCount ? surface.GetColumnDisplayRectangle(i, false) : Rectangle.Empty;
                Control box = row.Controls[i];
                box.Visible = r.Width > 0;
                box.SetBounds(r.X, 0, r.Width, row.Height);
            }
        }
        private void OnSurfaceScroll(object sender, ScrollEventArgs e) { if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll) SyncFilterRow(); if (e.ScrollOrientation == ScrollOrientation.VerticalScroll && TopRowChanged != null) TopRowChanged(this, EventArgs.Empty); }

        // ---- input ----
        private void OnSurfaceMouseDown(object sender, MouseEventArgs e) { RaiseMouseDown(DXMouseEventArgs.GetMouseArgs(e)); }
        private void OnSurfaceMouseUp(object sender, MouseEventArgs e)
        {
            RaiseMouseUp(DXMouseEventArgs.GetMouseArgs(e));
            if (e.Button == MouseButtons.Right) DoShowGridMenu(e.Location);
        }
        private void OnSurfaceMouseMove(object sender, MouseEventArgs e) { RaiseMouseMove(DXMouseEventArgs.GetMouseArgs(e)); }
        private void OnSurfaceMouseWheel(object sender, MouseEventArgs e) { RaiseMouseWheel(DXMouseEventArgs.GetMouseArgs(e)); }
        private void OnSurfaceMouseLeave(object sender, EventArgs e) { RaiseMouseLeave(); }
        private void OnSurfaceDoubleClick(object sender, EventArgs e) { RaiseDoubleClick(); }
        private void OnSurfaceClick(object sender, EventArgs e)
        {
            RaiseClick();
            // a click on a combo cell opens its editor, and so its pick list
            GridColumn c = surface.CurrentCell == null ? null : ColumnAt(surface.CurrentCell.ColumnIndex);
            if (c != null && !surface.IsCurrentCellInEditMode && GetEditItem(FocusedRowHandle, c) is RepositoryItemComboBox) surface.BeginEdit(true);
        }
        private void OnSurfaceKeyDown(object sender, KeyEventArgs e)
        {
            RaiseKeyDown(e);
            if (e.Handled || GridControl == null) return;
            Registrator.BaseInfoRegistrator r = GridControl.AvailableViews.FirstOrDefault(x => x.ViewName == ViewName) ?? GridControl.AvailableViews.FirstOrDefault();
            if (r != null) r.CreateHandler(this).ProcessKeyDown(e);
            if (!e.Handled && e.KeyCode == Keys.Delete && OptionsBehavior.AllowDeleteRows == DefaultBoolean.True && OptionsBehavior.Editable && !IsEditing) { DeleteRow(FocusedRowHandle); e.Handled = true; }
        }
        private void OnSurfaceKeyUp(object sender, KeyEventArgs e) { RaiseKeyUp(e); }
        private void OnSurfaceKeyPress(object sender, KeyPressEventArgs e) { RaiseKeyPress(e); }
        private void OnSurfaceEnter(object sender, EventArgs e) { RaiseGotFocus(); }
        private void OnSurfaceLeave(object sender, EventArgs e) { RaiseLostFocus(); }

        /// <summary>Raises PopupMenuShowing and ShowGridMenu for the spot right-clicked, then shows the menu they leave.</summary>
        private void DoShowGridMenu(Point p)
        {
            GridHitInfo hit = CalcHitInfo(p);
            GridMenuType type = hit.InColumn ? GridMenuType.Column : hit.InRow ? GridMenuType.Row : GridMenuType.User;
            DXPopupMenu menu = null;
            if (type == GridMenuType.Column && OptionsMenu.EnableColumnMenu) { GridViewColumnMenu m = new GridViewColumnMenu(this) { Column = hit.Column }; m.EnsureItems(); menu = m; }
            GridMenuEventArgs e = new GridMenuEventArgs(this, type, menu, p, hit);
            if (PopupMenuShowing != null) PopupMenuShowing(this, e);
            if (ShowGridMenu != null) ShowGridMenu(this, e);
            if (e.Allow && e.Menu != null && surface != null)
            {
                GridViewMenu gm = e.Menu as GridViewMenu;
                if (gm != null) gm.EnsureItems();
                e.Menu.ShowPopup(GridControl, GridControl.PointToClient(surface.PointToScreen(p)));
            }
        }

        // ---- hit test, view info, sizing ----
        public GridHitInfo CalcHitInfo(Point pt)
        {
            GridHitInfo info = new GridHitInfo { HitPoint = pt };
            if (surface == null) return info;
            DataGridView.HitTestInfo h = surface.HitTest(pt.X, pt.Y);
            info.Column = ColumnAt(h.ColumnIndex);
            switch (h.Type)
            {
                case DataGridViewHitTestType.Cell: info.RowHandle = h.RowIndex; info.HitTest = GridHitTest.RowCell; break;
                case DataGridViewHitTestType.RowHeader: info.RowHandle = h.RowIndex; info.HitTest = GridHitTest.RowIndicator; break;
                case DataGridViewHitTestType.ColumnHeader: info.HitTest = GridHitTest.Column; break;
                case DataGridViewHitTestType.TopLeftHeader: info.HitTest = GridHitTest.ColumnPanel; break;
                case DataGridViewHitTestType.VerticalScrollBar: info.HitTest = GridHitTest.VScrollBar; break;
                case DataGridViewHitTestType.HorizontalScrollBar: info.HitTest = GridHitTest.HScrollBar; break;
                default: info.HitTest = GridHitTest.EmptyRow; break;
            }
            return info;
        }
        public GridHitInfo CalcHitInfo(int x, int y) { return CalcHitInfo(new Point(x, y)); }
        public void BestFitColumns()
        {
            if (surface == null) return;
            foreach (GridColumn c in VisibleColumnsList()) BestFitColumn(c);
        }
        public void BestFitColumns(bool fitInGrid) { BestFitColumns(); }
        public override void BestFitColumn(GridColumn column)
        {
            if (surface == null) return;
            using (Graphics g = surface.CreateGraphics())
            {
                Font f = surface.DefaultCellStyle.Font ?? surface.Font;
                int max = TextRenderer.MeasureText(g, column.GetCaption(), surface.ColumnHeadersDefaultCellStyle.Font ?? f).Width + 24;
                int count = OptionsView.BestFitMaxRowCount > 0 ? Math.Min(OptionsView.BestFitMaxRowCount, RowCount) : RowCount;
                for (int h = 0; h < count; h++) max = Math.Max(max, TextRenderer.MeasureText(g, GetRowCellDisplayText(h, column), f).Width + 8);
                if (column.MaxWidth > 0) max = Math.Min(max, column.MaxWidth);
                column.Width = max;
            }
        }
        public virtual void MakeColumnVisible(GridColumn column)
        {
            if (surface == null || column == null) return;
            int i = VisibleColumnsList().IndexOf(column);
            if (i >= 0 && i < surface.Columns.Count && !surface.Columns[i].Frozen) try { surface.FirstDisplayedScrollingColumnIndex = i; } catch (InvalidOperationException) { }
        }
        public void MakeRowVisible(int rowHandle) { MakeRowVisibleCore(rowHandle, false); }
        public void MakeRowVisible(int rowHandle, bool invalidate) { MakeRowVisibleCore(rowHandle, invalidate); }
        protected virtual void MakeRowVisibleCore(int rowHandle, bool invalidate)
        {
            if (surface == null || rowHandle < 0 || rowHandle >= surface.RowCount) return;
            int shown = Math.Max(1, surface.DisplayedRowCount(false));
            int top = surface.FirstDisplayedScrollingRowIndex;
            try
            {
                if (rowHandle < top) surface.FirstDisplayedScrollingRowIndex = rowHandle;
                else if (rowHandle >= top + shown) surface.FirstDisplayedScrollingRowIndex = Math.Max(0, rowHandle - shown + 1);
            }
            catch (InvalidOperationException) { }
        }
        public override void Invalidate() { if (surface != null) surface.Invalidate(); }
        public override void RefreshData() { base.RefreshData(); }
        public override void SelectAll() { base.SelectAll(); SyncFocus(); if (surface != null) surface.Invalidate(); }
        public override void SelectRow(int rowHandle) { base.SelectRow(rowHandle); SyncFocus(); if (surface != null) surface.Invalidate(); }
        public override void UnselectRow(int rowHandle) { base.UnselectRow(rowHandle); SyncFocus(); if (surface != null) surface.Invalidate(); }
        public override void ClearSelection() { base.ClearSelection(); mirrored = null; if (surface != null && !syncing) { surface.ClearSelection(); surface.Invalidate(); } }
        public override void BeginDataUpdate() { base.BeginDataUpdate(); }
        public void ExpandGroupRow(int rowHandle) { }
        public void CollapseGroupRow(int rowHandle) { }

        // ---- filters ----
        /// <summary>The distinct values of a column among the data source rows, for a filter drop-down.</summary>
        protected virtual object[] GetFilterPopupValues(GridColumn column, bool showAll, OperationCompleted completed)
        {
            List<object> values = new List<object>();
            HashSet<string> seen = new HashSet<string>();
            for (int i = 0; i < SourceRowCount; i++)
            {
                object v = GetListSourceRowCellValue(i, column.FieldName);
                if (v != null && seen.Add(Convert.ToString(v))) values.Add(v);
            }
            values.Sort((a, b) => CriteriaOperator.Compare(a, b) ?? 0);
            return values.ToArray();
        }
        public object[] GetFilterPopupValues(GridColumn column) { return GetFilterPopupValues(column, true, null); }
        protected virtual ColumnFilterPopup CreateFilterPopup(GridColumn column, Control ownerControl, object creator) { return new ColumnFilterPopup(this, column, ownerControl, creator); }
        protected virtual CheckedColumnFilterPopup CreateCheckedFilterPopup(GridColumn column, Control ownerControl, object creator) { return new CheckedColumnFilterPopup(this, column, ownerControl, creator); }
        /// <summary>Opens the filter drop-down of a column: a checked list or a plain list of its values.</summary>
        public void ShowFilterPopup(GridColumn column)
        {
            if (GridControl == null) return;
            object[] values = GetFilterPopupValues(column, true, null);
            Point at = GridControl.PointToScreen(new Point(0, 0));
            bool check = column.OptionsFilter.FilterPopupMode == FilterPopupMode.CheckedList || (column.OptionsFilter.FilterPopupMode == FilterPopupMode.Default && OptionsFilter.ColumnFilterPopupMode == FilterPopupMode.CheckedList);
            if (check)
            {
                CheckedColumnFilterPopup popup = CreateCheckedFilterPopup(column, GridControl, this);
                if (ShowFilterPopupCheckedListBox != null)
                {
                    RepositoryItemCheckedComboBoxEdit items = new RepositoryItemCheckedComboBoxEdit();
                    foreach (object v in values) items.Items.Add(v);
                    ShowFilterPopupCheckedListBox(this, new FilterPopupCheckedListBoxEventArgs(column, items));
                    values = items.Items.Select(i => i.Value).ToArray();
                }
                popup.AddItems(values);
                popup.Location = at; popup.Size = new Size(220, 300); popup.Show(GridControl.FindForm());
            }
            else
            {
                ColumnFilterPopup popup = CreateFilterPopup(column, GridControl, this);
                if (ShowFilterPopupListBox != null)
                {
                    XtraEditors.ComboBoxEdit items = new XtraEditors.ComboBoxEdit();
                    foreach (object v in values) items.Properties.Items.Add(v);
                    ShowFilterPopupListBox(this, new FilterPopupListBoxEventArgs(column, items));
                    values = items.Properties.Items.Cast<object>().ToArray();
                }
                popup.InitData(values);
                popup.Location = at; popup.Size = new Size(220, 300); popup.Show(GridControl.FindForm());
            }
        }
        /// <summary>Sets a column's filter to the checked values (each a value or a ColumnFilterInfo) joined with Or.</summary>
        protected virtual void ApplyCheckedColumnFilter(GridColumn column, object stringValues, List<object> checkedValues)
        {
            if (checkedValues == null || checkedValues.Count == 0) { column.FilterInfo = null; return; }
            List<CriteriaOperator> parts = checkedValues.Select(v => v is ColumnFilterInfo ? ((ColumnFilterInfo)v).FilterCriteria : new BinaryOperator(column.FieldName, v)).ToList();
            column.FilterInfo = new ColumnFilterInfo(CriteriaOperator.Or(parts), Convert.ToString(stringValues));
        }
        /// <summary>The criteria the auto-filter row makes from a typed value.</summary>
        protected virtual CriteriaOperator CreateAutoFilterCriterion(GridColumn column, AutoFilterCondition condition, object _value, string strVal)
        {
            if (_value == null && string.IsNullOrEmpty(strVal)) return null;
            OperandProperty p = new OperandProperty(column.FieldName);
            switch (condition)
            {
                case AutoFilterCondition.Equals: return new BinaryOperator(p, new OperandValue(_value), BinaryOperatorType.Equal);
                case AutoFilterCondition.DoesNotEqual: return new BinaryOperator(p, new OperandValue(_value), BinaryOperatorType.NotEqual);
                case AutoFilterCondition.Greater: return new BinaryOperator(p, new OperandValue(_value), BinaryOperatorType.Greater);
                case AutoFilterCondition.Less: return new BinaryOperator(p, new OperandValue(_value), BinaryOperatorType.Less);
                case AutoFilterCondition.Contains: return new FunctionOperator(FunctionOperatorType.Contains, p, new OperandValue(strVal));
                case AutoFilterCondition.EndsWith: return new FunctionOperator(FunctionOperatorType.EndsWith, p, new OperandValue(strVal));
                case AutoFilterCondition.DoesNotContain: return new UnaryOperator(UnaryOperatorType.Not, new FunctionOperator(FunctionOperatorType.Contains, p, new OperandValue(strVal)));
                default: return new FunctionOperator(FunctionOperatorType.StartsWith, p, new OperandValue(strVal));
            }
        }
        /// <summary>Called when the auto-filter row's cell of a column changes: filters the column by the typed value.</summary>
        protected virtual void OnFilterRowValueChanging(GridColumn column, object _value)
        {
            CriteriaOperator c = CreateAutoFilterCriterion(column, column.OptionsFilter.AutoFilterCondition, _value, Convert.ToString(_value));
            column.FilterInfo = ReferenceEquals(c, null) ? null : new ColumnFilterInfo(c, Convert.ToString(_value));
        }
        public void SetAutoFilterValue(GridColumn column, object value, AutoFilterCondition condition)
        {
            CriteriaOperator c = CreateAutoFilterCriterion(column, condition, value, Convert.ToString(value));
            column.FilterInfo = ReferenceEquals(c, null) ? null : new ColumnFilterInfo(c, Convert.ToString(value));
        }
        public void ShowFilterEditor(GridColumn column) { if (CustomFilterDialog != null) CustomFilterDialog(this, new CustomFilterDialogEventArgs(column, column == null ? null : column.FilterInfo)); }

        // ---- customization form ----
        protected virtual Customization.CustomizationForm CreateCustomizationForm() { return new Customization.CustomizationForm(this); }
        public override void ShowCustomization()
        {
            if (customizationForm == null || customizationForm.IsDisposed)
            {
                customizationForm = CreateCustomizationForm();
                customizationForm.FormClosed += (s, e) => { customizationForm = null; RaiseHideCustomizationForm(EventArgs.Empty); };
            }
            customizationForm.ShowCustomization(Point.Empty);
            RaiseShowCustomizationForm(EventArgs.Empty);
        }
        public void ColumnsCustomization() { ShowCustomization(); }
        public void ColumnsCustomization(Point showPoint) { ShowCustomization(); if (customizationForm != null) customizationForm.ShowCustomization(showPoint); }
        public void ColumnsCustomization(Point showPoint, string caption) { ColumnsCustomization(showPoint); if (customizationForm != null) customizationForm.Text = caption; }
        public override void HideCustomization() { if (customizationForm != null) customizationForm.Close(); }
        public Customization.CustomizationForm CustomizationForm { get { return customizationForm; } }
        protected virtual void RaiseShowCustomizationForm(EventArgs e) { if (ShowCustomizationForm != null) ShowCustomizationForm(this, e); }
        protected virtual void RaiseHideCustomizationForm(EventArgs e) { if (HideCustomizationForm != null) HideCustomizationForm(this, e); }
        protected void RaiseGroupRowCollapsed(int rowHandle) { if (GroupRowCollapsed != null) GroupRowCollapsed(this, new RowEventArgs(rowHandle)); }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.Customization
{
    /// <summary>The column chooser: checks that show or hide the view's columns.</summary>
    public class CustomizationForm : Form
    {
        private readonly CheckedListBox list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
        private bool filling;
        public CustomizationForm(GridView view)
        {
            View = view;
            Text = "Customization"; FormBorderStyle = FormBorderStyle.SizableToolWindow; ShowInTaskbar = false; Size = new Size(200, 260); StartPosition = FormStartPosition.Manual;
            Controls.Add(list);
            list.ItemCheck += (s, e) =>
            {
                if (filling) return;
                GridColumn c = ((ColumnItem)list.Items[e.Index]).Column;
                c.Visible = e.NewValue == CheckState.Checked;
            };
            Fill();
        }
        public GridView View { get; private set; }
        public void ShowCustomization() { ShowCustomization(Point.Empty); }
        public virtual void ShowCustomization(Point location) { if (!Visible) Show(View.GridControl == null ? null : View.GridControl.FindForm()); if (!location.IsEmpty) Location = location; }
        private void Fill()
        {
            filling = true;
            list.Items.Clear();
            foreach (GridColumn c in View.Columns) if (c.OptionsColumn.ShowInCustomizationForm) list.Items.Add(new ColumnItem(c), c.Visible);
            filling = false;
        }
        private class ColumnItem
        {
            public ColumnItem(GridColumn c) { Column = c; }
            public GridColumn Column { get; private set; }
            public override string ToString() { return string.IsNullOrEmpty(Column.CustomizationCaption) ? Column.GetCaption() : Column.CustomizationCaption; }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.Handler
{
    /// <summary>Key handling of a GridView.</summary>
    public class GridHandler : Base.Handler.BaseViewHandler
    {
        public GridHandler(GridView gridView) : base(gridView) { }
        public new GridView View { get { return (GridView)base.View; } }
        public override bool NeedKey(Utils.Controls.NeedKeyType keyType)
        {
            return keyType == Utils.Controls.NeedKeyType.Enter ? View.IsEditing || View.OptionsNavigation.EnterMoveNextColumn : keyType == Utils.Controls.NeedKeyType.Tab && View.OptionsNavigation.UseTabKey;
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.A && View.IsMultiSelect) { View.SelectAll(); e.Handled = true; }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest { None, Column, ColumnEdge, ColumnFilterButton, ColumnPanel, ColumnButton, RowIndicator, Row, RowCell, RowEdge, EmptyRow, Footer, GroupPanel, VScrollBar, HScrollBar, FilterPanel }

    public class GridHitInfo
    {
        public GridHitInfo() { RowHandle = GridControl.InvalidRowHandle; }
        public Point HitPoint { get; set; }
        public GridHitTest HitTest { get; set; }
        public int RowHandle { get; set; }
        public GridColumn Column { get; set; }
        public bool InRow { get { return HitTest == GridHitTest.RowCell || HitTest == GridHitTest.Row || HitTest == GridHitTest.RowIndicator; } }
        public bool InRowCell { get { return HitTest == GridHitTest.RowCell; } }
        public bool InColumn { get { return HitTest == GridHitTest.Column; } }
        public bool IsValid { get { return HitTest != GridHitTest.None; } }
    }

    public class BaseViewInfo { }

    public class GridViewRects
    {
        public Rectangle Bounds { get; internal set; }
        public Rectangle Client { get; internal set; }
        public Rectangle ColumnPanel { get; internal set; }
        public Rectangle Rows { get; internal set; }
        public Rectangle IndicatorBounds { get; internal set; }
        public int ColumnTotalWidth { get; internal set; }
    }

    public class GridRowInfo
    {
        public int RowHandle { get; internal set; }
        public Rectangle Bounds { get; internal set; }
        public Rectangle DataBounds { get; internal set; }
    }

    public class GridCellInfo
    {
        public GridCellInfo(GridColumn column, int rowHandle, Rectangle bounds, object cellValue, bool selected) { Column = column; RowHandle = rowHandle; Bounds = bounds; CellValue = cellValue; Selected = selected; }
        public GridColumn Column { get; private set; }
        public int RowHandle { get; private set; }
        public Rectangle Bounds { get; private set; }
        public object CellValue { get; private set; }
        public bool Selected { get; private set; }
    }

    /// <summary>Where the view's parts lie on screen, read from the DataGridView.</summary>
    public class GridViewInfo : BaseViewInfo
    {
        private readonly GridView view;
        private readonly DataGridView surface;
        internal GridViewInfo(GridView view, DataGridView surface)
        {
            this.view = view; this.surface = surface;
            int header = surface.ColumnHeadersVisible ? surface.ColumnHeadersHeight : 0;
            int indicator = surface.RowHeadersVisible ? surface.RowHeadersWidth : 0;
            Rectangle client = surface.ClientRectangle;
            ViewRects = new GridViewRects
            {
                Bounds = surface.Bounds, Client = client,
                ColumnPanel = new Rectangle(client.X + indicator, client.Y, client.Width - indicator, header),
                Rows = new Rectangle(client.X, client.Y + header, client.Width, client.Height - header),
                IndicatorBounds = new Rectangle(client.X, client.Y, indicator, client.Height),
                ColumnTotalWidth = view.VisibleColumns.Sum(c => c.Width) + indicator
            };
        }
        public GridView View { get { return view; } }
        public GridViewRects ViewRects { get; private set; }
        public GridRowInfo GetGridRowInfo(int rowHandle)
        {
            if (rowHandle < 0 || rowHandle >= surface.RowCount) return null;
            Rectangle r = surface.GetRowDisplayRectangle(rowHandle, false);
            if (r.IsEmpty) return null;
            return new GridRowInfo { RowHandle = rowHandle, Bounds = r, DataBounds = r };
        }
        public GridCellInfo GetGridCellInfo(int rowHandle, GridColumn column)
        {
            int i = view.VisibleColumns.IndexOf(column);
            if (rowHandle < 0 || rowHandle >= surface.RowCount || i < 0 || i >= surface.ColumnCount) return null;
            return new GridCellInfo(column, rowHandle, surface.GetCellDisplayRectangle(i, rowHandle, false), view.GetRowCellValue(rowHandle, column), view.IsRowSelected(rowHandle));
        }
        public int CalcRowHeight() { return surface.RowTemplate.Height; }
        public class GViewInfoArgs
        {
            public GViewInfoArgs(int rowHandle) { RowHandle = rowHandle; }
            public int RowHandle { get; private set; }
        }
    }
}
