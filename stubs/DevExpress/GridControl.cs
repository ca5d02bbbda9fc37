// Stand-in for the DevExpress control library (DevExpress.XtraGrid, .Columns, .Registrator, .Localization,
// .Menu): the grid control (drawn by a DataGridView that its view drives), columns, view registration,
// menus and their captions, written from the console's calls.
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
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base.Handler;

namespace DevExpress.XtraGrid
{
    public enum ColumnSortMode { Default, Value, DisplayText, Custom }
    public enum ColumnFilterMode { Value, DisplayText }
    public enum FormatConditionEnum { None, Equal, NotEqual, Between, NotBetween, Less, Greater, GreaterOrEqual, LessOrEqual, Expression }

    public class GridLevelNode
    {
        public GridLevelNode() { Nodes = new List<GridLevelNode>(); }
        public string RelationName { get; set; }
        public BaseView LevelTemplate { get; set; }
        public List<GridLevelNode> Nodes { get; private set; }
    }
    public class GridLevelTree : GridLevelNode { }

    public class ViewCollection : List<BaseView>
    {
        private readonly GridControl owner;
        internal ViewCollection(GridControl owner) { this.owner = owner; }
        public new void Add(BaseView view) { if (Contains(view)) return; base.Add(view); if (view.GridControl != owner) view.GridControl = owner; }
        public void AddRange(BaseView[] views) { foreach (BaseView v in views) Add(v); }
    }

    public class NavigatorButton
    {
        public NavigatorButton() { Visible = true; Enabled = true; }
        public bool Visible { get; set; }
        public bool Enabled { get; set; }
        public string ToolTip { get; set; }
        public int ImageIndex { get; set; }
    }
    public class NavigatorButtons
    {
        public NavigatorButton First { get; } = new NavigatorButton();
        public NavigatorButton Next { get; } = new NavigatorButton();
        public NavigatorButton Last { get; } = new NavigatorButton();
        public NavigatorButton Append { get; } = new NavigatorButton();
        public NavigatorButton Remove { get; } = new NavigatorButton();
        public NavigatorButton Edit { get; } = new NavigatorButton();
        public NavigatorButton EndEdit { get; } = new NavigatorButton();
        public NavigatorButton CancelEdit { get; } = new NavigatorButton();
    }
    /// <summary>The record navigator under a grid (shown only when UseEmbeddedNavigator is set; it moves the focused row).</summary>
    public class ControlNavigator : FlowLayoutPanel
    {
        public ControlNavigator() { Buttons = new NavigatorButtons(); Height = 22; Dock = DockStyle.Bottom; Visible = false; }
        public NavigatorButtons Buttons { get; private set; }
        public XtraEditors.NavigatorButtonsTextLocation TextLocation { get; set; }
    }

    /// <summary>A data grid: its MainView (a GridView) binds DataSource and draws its rows on an inner DataGridView.</summary>
    [ToolboxItem(true)]
    public class GridControl : UserControl, ISupportInitialize
    {
        public const int InvalidRowHandle = -2147483648;
        public const int NewItemRowHandle = -2147483647;
        public const int AutoFilterRowHandle = -2147483646;

        internal readonly GridSurface Surface = new GridSurface();
        internal readonly Panel FilterRow = new Panel { Dock = DockStyle.Top, Height = 22, Visible = false };
        private readonly ViewCollection views;
        private readonly RepositoryItemCollection repositoryItems = new RepositoryItemCollection();
        private readonly ControlNavigator navigator = new ControlNavigator();
        private readonly GridLevelTree levelTree = new GridLevelTree();
        private readonly LookAndFeel.UserLookAndFeel lookAndFeel = new LookAndFeel.UserLookAndFeel();
        private BaseView mainView;
        private object dataSource;
        private string dataMember = "";
        private int updateCount;
        private int initCount;

        public GridControl()
        {
            views = new ViewCollection(this);
            Surface.Dock = DockStyle.Fill;
            Controls.Add(Surface);
            Controls.Add(FilterRow);
            Controls.Add(navigator);
            InfoCollection registered = new InfoCollection();
            RegisterAvailableViewsCore(registered);
            AvailableViews = registered;
            Surface.KeyDown += (s, e) => OnKeyDown(e);
            Surface.KeyUp += (s, e) => OnKeyUp(e);
            Surface.KeyPress += (s, e) => OnKeyPress(e);
            Surface.MouseDown += (s, e) => OnMouseDown(e);
            Surface.MouseUp += (s, e) => OnMouseUp(e);
            Surface.MouseMove += (s, e) => OnMouseMove(e);
            Surface.MouseWheel += (s, e) => OnMouseWheel(e);
            Surface.MouseLeave += (s, e) => OnMouseLeave(e);
            Surface.DoubleClick += (s, e) => OnDoubleClick(e);
            Surface.Click += (s, e) => OnClick(e);
            Surface.GotFocus += (s, e) => OnGotFocus(e);
        }

        public event EventHandler DataSourceChanged;
        /// <summary>Raised for key presses in a cell editor.</summary>
        public event KeyPressEventHandler EditorKeyPress;
        internal void RaiseEditorKeyPress(object sender, KeyPressEventArgs e) { if (EditorKeyPress != null) EditorKeyPress(sender, e); }
        public object ColumnsDragController { get; set; }

        /// <summary>The view kinds that can be shown; a subclass adds its own in RegisterAvailableViewsCore.</summary>
        public InfoCollection AvailableViews { get; private set; }
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                if (ReferenceEquals(dataSource, value)) return;
                dataSource = value;
                OnDataSourceChanged();
            }
        }
        public string DataMember { get { return dataMember; } set { dataMember = value ?? ""; OnDataSourceChanged(); } }
        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                if (mainView == value) return;
                if (mainView != null) mainView.Detach();
                mainView = value;
                if (value == null) return;
                views.Add(value);
                if (value.GridControl != this) value.GridControl = this;
                if (mainView == value) value.Attach();
            }
        }
        public BaseView DefaultView { get { return mainView; } }
        public ViewCollection ViewCollection { get { return views; } }
        public ViewCollection Views { get { return views; } }
        public RepositoryItemCollection RepositoryItems { get { return repositoryItems; } }
        public ControlNavigator EmbeddedNavigator { get { return navigator; } }
        public bool UseEmbeddedNavigator { get { return navigator.Visible; } set { navigator.Visible = value; } }
        public GridLevelTree LevelTree { get { return levelTree; } }
        public bool ShowOnlyPredefinedDetails { get; set; }
        public bool IsUpdateLocked { get { return updateCount > 0; } }
        public bool IsLoading { get { return initCount > 0; } }
        public virtual LookAndFeel.UserLookAndFeel LookAndFeel { get { return lookAndFeel; } }
        public ToolTipController ToolTipController { get; set; }

        protected virtual void RegisterAvailableViewsCore(InfoCollection collection) { collection.Add(new GridInfoRegistrator()); }

        protected virtual void OnDataSourceChanged()
        {
            foreach (BaseView v in views.ToArray()) v.OnGridDataSourceChanged();
            if (DataSourceChanged != null) DataSourceChanged(this, EventArgs.Empty);
        }
        public void BeginUpdate() { updateCount++; Surface.SuspendLayout(); }
        public void EndUpdate()
        {
            if (updateCount > 0) updateCount--;
            Surface.ResumeLayout();
            if (updateCount == 0 && mainView != null) { if (mainView.PendingRefresh) mainView.RefreshData(); mainView.LayoutChanged(); }
        }
        public void RefreshDataSource() { foreach (BaseView v in views.ToArray()) v.RefreshData(); }
        public void BeginInit() { initCount++; }
        public void EndInit() { if (initCount > 0) initCount--; if (initCount == 0 && mainView != null) { if (mainView.PendingRefresh) mainView.RefreshData(); mainView.LayoutChanged(); } }
        public BaseView GetViewAt(Point p) { return mainView; }
        public void ForceInitialize() { if (mainView != null) mainView.LayoutChanged(); }
        protected override void Dispose(bool disposing)
        {
            if (disposing) foreach (BaseView v in views.ToArray()) v.Dispose();
            base.Dispose(disposing);
        }
        internal void RaiseKeyDown(KeyEventArgs e) { OnKeyDown(e); }
    }

    /// <summary>The DataGridView that a view draws its columns and rows on.</summary>
    internal class GridSurface : DataGridView
    {
        public GridSurface()
        {
            DoubleBuffered = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            AllowUserToOrderColumns = true;
            RowHeadersWidth = 20;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            BackgroundColor = SystemColors.Window;
            BorderStyle = BorderStyle.None;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            ColumnHeadersHeight = 22;
            RowTemplate.Height = 20;
        }
        public BaseView View { get; set; }
        protected override bool ProcessDialogKey(Keys keyData)
        {
            GridView v = View as GridView;
            if (v != null && (keyData & Keys.KeyCode) == Keys.Enter && !IsCurrentCellInEditMode && v.OptionsNavigation.EnterMoveNextColumn) return ProcessTabKey(keyData);
            if (v != null && (keyData & Keys.KeyCode) == Keys.Tab && !v.OptionsNavigation.UseTabKey) return false;
            if ((keyData & Keys.KeyCode) == Keys.Enter && IsCurrentCellInEditMode) { EndEdit(); return true; }
            return base.ProcessDialogKey(keyData);
        }
    }
}

namespace DevExpress.XtraGrid.Registrator
{
    /// <summary>Names a kind of view and makes its key handler.</summary>
    public abstract class BaseInfoRegistrator
    {
        public abstract string ViewName { get; }
        public virtual BaseViewHandler CreateHandler(BaseView view) { return new BaseViewHandler(view); }
    }
    public class GridInfoRegistrator : BaseInfoRegistrator
    {
        public override string ViewName { get { return "GridView"; } }
        public override BaseViewHandler CreateHandler(BaseView view) { return new Views.Grid.Handler.GridHandler((GridView)view); }
    }
    public class InfoCollection : List<BaseInfoRegistrator>
    {
        public BaseInfoRegistrator this[string viewName] { get { return Find(r => r.ViewName == viewName); } }
    }
}

namespace DevExpress.XtraGrid.Views.Base.Handler
{
    /// <summary>Handles keys for a view.</summary>
    public class BaseViewHandler
    {
        public BaseViewHandler(BaseView view) { View = view; }
        public BaseView View { get; private set; }
        public GridControl GridControl { get { return View.GridControl; } }
        /// <summary>True while the grid cannot take focus (hidden, disabled or without a parent).</summary>
        protected bool NoFocus { get { GridControl g = GridControl; return g == null || !g.Visible || !g.Enabled; } }
        public virtual bool NeedKey(Utils.Controls.NeedKeyType keyType) { return false; }
        protected virtual void OnKeyDown(KeyEventArgs e) { }
        public bool ProcessKeyDown(KeyEventArgs e) { OnKeyDown(e); return e.Handled; }
    }
}

namespace DevExpress.Utils.Controls
{
    /// <summary>Which key an owner asks a view handler about.</summary>
    public class NeedKeyType
    {
        public static readonly NeedKeyType Enter = new NeedKeyType(), Escape = new NeedKeyType(), Tab = new NeedKeyType(), Dialog = new NeedKeyType();
    }
}

namespace DevExpress.XtraGrid.Localization
{
    public enum GridStringId
    {
        MenuColumnSortAscending, MenuColumnSortDescending, MenuColumnClearSorting, MenuColumnGroup, MenuColumnUnGroup,
        MenuColumnColumnCustomization, MenuColumnBestFit, MenuColumnBestFitAllColumns, MenuColumnFilterEditor, MenuColumnFilter,
        MenuColumnClearFilter, MenuColumnShowColumnHeader, MenuColumnShowAutoFilterRow, MenuColumnAutoFilterCondition,
        MenuGroupPanelShow, MenuGroupPanelHide, MenuGroupPanelFullExpand, MenuGroupPanelFullCollapse, MenuGroupPanelClearGrouping,
        MenuColumnSelectColumnsCustomisation, MenuColumnRemoveColumn, MenuColumnFindFilterShow, MenuColumnFindFilterHide
    }

    /// <summary>Captions of the grid's own menu items.</summary>
    public class GridLocalizer
    {
        private static GridLocalizer active = new GridLocalizer();
        public static GridLocalizer Active { get { return active; } set { active = value ?? new GridLocalizer(); } }
        public virtual string GetLocalizedString(GridStringId id)
        {
            switch (id)
            {
                case GridStringId.MenuColumnSortAscending: return "Sort Ascending";
                case GridStringId.MenuColumnSortDescending: return "Sort Descending";
                case GridStringId.MenuColumnClearSorting: return "Clear Sorting";
                case GridStringId.MenuColumnColumnCustomization: return "Column Chooser";
                case GridStringId.MenuColumnSelectColumnsCustomisation: return "Select Columns";
                case GridStringId.MenuColumnBestFit: return "Best Fit";
                case GridStringId.MenuColumnBestFitAllColumns: return "Best Fit (all columns)";
                case GridStringId.MenuColumnFilterEditor: return "Filter Editor...";
                case GridStringId.MenuColumnClearFilter: return "Clear Filter";
                case GridStringId.MenuColumnFilter: return "Filter...";
                case GridStringId.MenuColumnShowColumnHeader: return "Show Column Headers";
                case GridStringId.MenuColumnShowAutoFilterRow: return "Show Auto Filter Row";
                case GridStringId.MenuColumnGroup: return "Group By This Column";
                case GridStringId.MenuGroupPanelShow: return "Show Group By Box";
                case GridStringId.MenuGroupPanelHide: return "Hide Group By Box";
                default: return id.ToString();
            }
        }
    }
}

namespace DevExpress.XtraGrid.Menu
{
    /// <summary>A grid's pop-up menu; CreateItems fills it and OnMenuItemClick carries out the standard items.</summary>
    public class GridViewMenu : DXPopupMenu
    {
        private bool created;
        public GridViewMenu(GridView view) { View = view; BeforePopup += (s, e) => { if (Opening != null) Opening(this, EventArgs.Empty); }; }
        public event EventHandler Opening;
        public GridView View { get; private set; }
        public void Init(object info) { EnsureItems(); }
        internal void EnsureItems() { if (created) return; created = true; CreateItems(); }
        protected virtual void CreateItems() { }
        public new DXMenuItemCollection Items { get { EnsureItems(); return base.Items; } }
        public int Count { get { return Items.Count; } }
        public void Add(DXMenuItem item) { base.Items.Add(item); }
        protected DXMenuItem AddMenuItem(GridStringId id, EventHandler click) { return AddMenuItem(GridLocalizer.Active.GetLocalizedString(id), click, id, null, id); }
        protected DXMenuItem AddMenuItem(GridStringId id, EventHandler click, bool beginGroup) { DXMenuItem i = AddMenuItem(id, click); i.BeginGroup = beginGroup; return i; }
        protected DXMenuItem AddMenuItem(string caption, EventHandler click, object tag, Image image) { return AddMenuItem(caption, click, tag, image, tag); }
        protected DXMenuItem AddMenuItem(string caption, EventHandler click, object tag, Image image, object id)
        {
            DXMenuItem item = new DXMenuItem(caption, click, image) { Tag = tag ?? id, Id = id };
            base.Items.Add(item);
            return item;
        }
        protected void AddSortMenuItems()
        {
            foreach (GridStringId id in new[] { GridStringId.MenuColumnSortAscending, GridStringId.MenuColumnSortDescending, GridStringId.MenuColumnClearSorting })
                base.Items.Add(new DXSortMenuItem(GridLocalizer.Active.GetLocalizedString(id), OnMenuItemClick) { Tag = id, Id = id });
        }
        protected Image GetColumnCustomisationImage() { return null; }
        protected void SetFont(DXMenuItemCollection items) { }
        protected virtual void OnMenuItemClick(object sender, EventArgs e) { }
        public void Show(Point p) { if (View != null && View.GridControl != null) ShowPopup(View.GridControl, p); }
    }

    /// <summary>A sorting item of a column header's menu.</summary>
    public class DXSortMenuItem : DXMenuItem
    {
        public DXSortMenuItem(string caption, EventHandler click) : base(caption, click) { }
    }

    /// <summary>The menu of a column header: sorting, column chooser, filter row and best fit.</summary>
    public class GridViewColumnMenu : GridViewMenu
    {
        public GridViewColumnMenu(GridView view) : base(view) { }
        public GridColumn Column { get; set; }
        protected override void CreateItems()
        {
            if (Column != null && Column.OptionsColumn.AllowSort) AddSortMenuItems();
            AddMenuItem(GridStringId.MenuColumnColumnCustomization, OnMenuItemClick, true);
            AddMenuItem(GridStringId.MenuColumnBestFit, OnMenuItemClick);
            AddMenuItem(GridStringId.MenuColumnShowAutoFilterRow, OnMenuItemClick);
            AddMenuItem(GridStringId.MenuColumnFilterEditor, OnMenuItemClick);
            if (Column != null && Column.OptionsFilter.AllowFilter && View.OptionsCustomization.AllowFilter) AddMenuItem(GridStringId.MenuColumnFilter, OnMenuItemClick);
            if (Column != null && !Column.FilterInfo.IsEmpty) AddMenuItem(GridStringId.MenuColumnClearFilter, OnMenuItemClick);
        }
        protected override void OnMenuItemClick(object sender, EventArgs e)
        {
            DXMenuItem item = sender as DXMenuItem;
            if (item == null || !(item.Tag is GridStringId) || View == null) return;
            switch ((GridStringId)item.Tag)
            {
                case GridStringId.MenuColumnSortAscending: if (Column != null) View.SortInfo.ClearAndAddRange(new[] { new GridColumnSortInfo(Column, ColumnSortOrder.Ascending) }); break;
                case GridStringId.MenuColumnSortDescending: if (Column != null) View.SortInfo.ClearAndAddRange(new[] { new GridColumnSortInfo(Column, ColumnSortOrder.Descending) }); break;
                case GridStringId.MenuColumnClearSorting: View.ClearSorting(); break;
                case GridStringId.MenuColumnColumnCustomization: View.ShowCustomization(); break;
                case GridStringId.MenuColumnBestFit: if (Column != null) Column.BestFit(); break;
                case GridStringId.MenuColumnShowAutoFilterRow: View.OptionsView.ShowAutoFilterRow = !View.OptionsView.ShowAutoFilterRow; break;
                case GridStringId.MenuColumnShowColumnHeader: View.OptionsView.ShowColumnHeaders = true; break;
                case GridStringId.MenuColumnClearFilter: if (Column != null) Column.ClearFilter(); break;
                case GridStringId.MenuColumnFilter: if (Column != null) View.ShowFilterPopup(Column); break;
                case GridStringId.MenuColumnFilterEditor: View.ShowFilterEditor(Column); break;
            }
        }
    }
}
