/*
 * Extends the styled grid view with single-cell clipboard copying, column sizing tied to the
 * control's width, and focus and selection that hold still while data is reloaded. It also adds
 * hooks into the checked-list column filter popups. A mouse-up records the hit cell and its
 * display text, and Ctrl+C or the Copy menu item puts that text on the clipboard. The key and
 * mouse handlers are attached only when the grid menu is first shown. BeginDataUpdate saves the
 * focused row and raises the updating flag, the focus override keeps focus pinned while the flag
 * is set, and EndUpdateCore clears the flag and reselects the saved row. One customization form is
 * tracked across all instances through a static field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using ElteLix.Administrator;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.OutputManagementOverview;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.Customization;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using ElteLix.Library.Utility;

namespace ElteLix.Administrator.ContextViews
{
    public class GridView : StyledGridView
    {
        /// <summary>
        /// Returned by the ViewName override, so the library identifies this view type by this name
        /// rather than the stock one.
        /// </summary>
        public const string GridViewName = "EvritroGridView";

        /// <summary>
        /// Raised from the grid menu handler before any menu items are hidden or read, so a
        /// subscriber sees the menu as the library built it.
        /// </summary>
        public EventHandler BeforeGridViewColumnMenuPopup;
        #region FilterPopupValuesDelegate
        public delegate object[] FilterPopupValuesDelegate(DevExpress.XtraGrid.Columns.GridColumn column);
        /// <summary>
        /// When set, GetFilterPopupValues returns whatever this delegate gives for the column, and
        /// the library's own list is skipped entirely. The library's showAll flag and completion
        /// callback are not passed on.
        /// </summary>
        public FilterPopupValuesDelegate FilterPopupValues;
        #endregion
        #region GetColumnValuesDelegate
        public delegate object[] GetColumnValuesDelegate(DevExpress.XtraGrid.Views.Grid.GridView gridView, DevExpress.XtraGrid.Columns.GridColumn column, int maxCount, bool roundDateTime, bool displayText);
        public GetColumnValuesDelegate GetColumnValues;
        #endregion

        /// <summary>
        /// True from BeginDataUpdate until EndUpdateCore, or between PreventChangeFocus and
        /// AllowChangeFocus. While it is set, DoChangeFocusedRowInternal keeps focus where it is,
        /// and the group-expanding handler refuses expansion.
        /// </summary>
        private bool UpdatingData;

        private bool acceptsReturn;
        /// <summary>
        /// Static, so it is shared by every instance. It is set when any view creates a
        /// customization form and cleared when a form is hidden. While it is non-null,
        /// ShowCustomizationFormEnabled reports false for all views.
        /// </summary>
        private static CustomizationForm activeCustomizationForm = null;
        private ContextViewMenu contextViewMenu;
        private ContextViewMenuItem copyMenuItem;
        private ContextViewMenuItem selectAllVisibleMenuItem;
        /// <summary>
        /// The default struct value has a null column, so IsValid is false and Copy does nothing
        /// until a mouse-up or context menu hits a copyable cell.
        /// </summary>
        private CellCopyInfo copyInfo;
        private System.ComponentModel.Container components;
        /// <summary>
        /// Display text captured at the last mouse-up on a copyable cell, or null otherwise.
        /// CanCopy and Copy depend on it, and CreateContextMenu never updates it.
        /// </summary>
        private string copyText;
        private string copyTextFormat;
        /// <summary>
        /// The hit result of the last mouse-up. CreateContextMenu prefers it over the menu
        /// location, so the cell under the last click decides what is copied.
        /// </summary>
        private GridHitInfo mouseUpHitInfo;
        private string selectColumnsMenuItemText;
        private bool showNoDataRow;
        /// <summary>
        /// Set while OnGridControlLayout is resizing columns, so a nested layout pass does not
        /// start another resize.
        /// </summary>
        private bool sizingColumns;
        private bool oneTimeResizeDone;
        private Image gridViewImage;
        /// <summary>
        /// The focused row saved by BeginDataUpdate and reselected by EndUpdateCore. It is reset
        /// once EndUpdateCore has used it.
        /// </summary>
        private int nextSelectedRowHandle = DevExpress.XtraGrid.GridControl.InvalidRowHandle;
        /// <summary>
        /// A re-entrancy counter for the layout handler. Calling PerformLayout from inside the
        /// handler raises Layout again, and the nested call returns at once.
        /// </summary>
        private int layoutHandlerCount;

        private static object syncLock = new object();
        /// <summary>
        /// True only while OnSelectAllMenuItemClick runs SelectAll, so code that reads
        /// IncludeDbInSelectAll during that call sees true.
        /// </summary>
        private bool includeDbInSelectAll;
        [System.ComponentModel.DefaultValue(false), Category(".Evritro GridView Behavior"), Description("Whether or not the GridView processes the ENTER key as input.")]
        public bool AcceptsReturn { get { return acceptsReturn; } set { acceptsReturn = value; } }
        /// <summary>
        /// Returns the shared static form, which may belong to a different GridView instance than
        /// this one.
        /// </summary>
        public Form ActiveCustomizationForm { get { return activeCustomizationForm; } }
        [Browsable(false)]
        public bool CanCopy { get { return copyText != null; } }
        internal string SelectColumnsMenuItemText { get { return selectColumnsMenuItemText; } }
        [Browsable(false)]
        public bool ShowCustomizationFormEnabled { get { return activeCustomizationForm == null; } }
        [DefaultValue(false), Category(".Evritro GridView Behavior"), Description("Determines whether the (None) row is to be shown.")]
        public bool ShowNoDataRow { get { return showNoDataRow; } set { showNoDataRow = value; } }

        [Browsable(false)]
        public DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo ViewInfo { get { return base.ViewInfo as DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo; } }

        protected override string ViewName { get { return GridViewName; } }
        public bool IncludeDbInSelectAll
        {
            get
            {
                return includeDbInSelectAll;
            }
        }

        /// <summary>
        /// The event subscriptions made here last for the lifetime of the view. The key and mouse
        /// handlers, by contrast, are attached later by ConfigureEvents.
        /// </summary>
        public GridView()
            : base()
        {
            this.DataSourceChanged += new EventHandler(GridView_DataSourceChanged);
            this.GroupRowCollapsed += new RowEventHandler(GridView_GroupRowCollapsed);
            this.GroupRowExpanding += new RowAllowEventHandler(GridView_GroupRowExpanding);
            this.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(GridView_FocusedRowChanged);
            this.DragObjectDrop += new DevExpress.XtraGrid.Views.Base.DragObjectDropEventHandler(GridView_DragObjectDrop);
            this.ShowGridMenu += new DevExpress.XtraGrid.Views.Grid.GridMenuEventHandler(GridView_ShowGridMenu);
        }

        void GridView_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
        }

        /// <summary>
        /// Reacts only when a column is dropped. It first sets auto-width from the current fit. It
        /// then sets the best-fit row limit to the current row count so best fit measures every row
        /// rather than a sample, and finally fits the columns.
        /// </summary>
        void GridView_DragObjectDrop(object sender, DevExpress.XtraGrid.Views.Base.DragObjectDropEventArgs e)
        {
            if ((e == null)
                    || (e.DragObject == null)
                    || (e.DragObject as GridColumn == null))
                return;
            this.PerformAutoColumnSizing();
            this.OptionsView.BestFitMaxRowCount = this.RowCount;
            this.BestFitColumns();
        }

        /// <summary>
        /// Runs only if AddGridLayoutHandler has attached it. When the columns together are wider
        /// than the control, PerformAutoColumnSizing turns auto-width off and the control is laid
        /// out again. For example, a 484-pixel column total in a 390-pixel control gives
        /// ColumnAutoWidth false.
        /// </summary>
        protected virtual void OnGridControlLayout(object sender, LayoutEventArgs e)
        {
            if ((GridControl == null)
                || (ViewInfo == null))
                return;
            // Blocks the nested Layout event raised by the PerformLayout call below. The finally
            // block still decrements the counter on the early returns inside the try.
            if (layoutHandlerCount > 0)
                return;
            layoutHandlerCount++;
            try
            {
                // Setting the option false and then true again makes the view apply the preview
                // line height setting anew on every layout pass.
                if (OptionsView.AutoCalcPreviewLineHeight)
                {
                    OptionsView.AutoCalcPreviewLineHeight = false;
                    this.OptionsView.AutoCalcPreviewLineHeight = true;
                }
                if (sizingColumns)
                    return;
                if (ViewInfo.ViewRects.ColumnTotalWidth > GridControl.Width)
                {
                    sizingColumns = true;
                    PerformAutoColumnSizing();
                    sizingColumns = false;
                    GridControl.PerformLayout();
                }
            }
            finally
            {
                layoutHandlerCount--;
            }
        }

        private void AddGridLayoutHandler()
        {
            if (GridControl == null)
                return;
            // Adding the handler twice subscribes it twice. Removal works because a delegate built
            // from the same target and method compares equal.
            GridControl.Layout += new LayoutEventHandler(OnGridControlLayout);
        }

        private void RemoveGridLayoutHandler()
        {
            if (GridControl == null)
                return;
            GridControl.Layout -= new LayoutEventHandler(OnGridControlLayout);
        }

        // Summary:
        //     To suspend initialization for an instance of the GridView, call this method.
        //     It means that a child component is still under initialization and will
        //     be painted when its initialization is complete.

        public override void BeginInit()
        {
            // The owning container is captured before the base call. If base.BeginInit leaves the
            // view with no container, the view is put back into the original one, so it remains
            // among that container's components and is disposed with them.
            IContainer parentComponent = Container;
            base.BeginInit();
            if (parentComponent != null && Container == null)
                parentComponent.Add(this);
        }

        // Summary:
        //     Completes initialization of the GridView set with the ISupportInitialize.BeginInit() method.

        public override void EndInit()
        {
            base.EndInit();
        }

        /// <summary>
        /// Closes whichever view's customization form is open, because the field is shared by all
        /// instances.
        /// </summary>
        public static void CloseCustomizationForm()
        {
            if (activeCustomizationForm != null)
                activeCustomizationForm.Close();
        }

        /// <summary>
        /// Only visible columns qualify; hidden or null columns never produce a copy target.
        /// </summary>
        private static bool ColumnSupportsCopy(DevExpress.XtraGrid.Columns.GridColumn column)
        {
            return (column != null) && column.Visible;
        }

        /// <summary>
        /// Uses the last mouse-up hit when there is one. Otherwise it converts the screen menu
        /// location to grid client coordinates and hit-tests there. It sets only copyInfo and
        /// leaves copyText from the last mouse-up. It returns the grid control's own context menu,
        /// or null when there is no control.
        /// </summary>
        internal ContextMenu CreateContextMenu(Point menuLocation)
        {
            GridHitInfo hitInfo = mouseUpHitInfo;
            if ((menuLocation != Point.Empty)
                    && (hitInfo == null)
                    && (this.GridControl != null))
            {
                Point point = this.GridControl.PointToClient(menuLocation);
                hitInfo = CalcHitInfo(point);
            }
            if ((hitInfo != null) && hitInfo.InRowCell && ColumnSupportsCopy(hitInfo.Column))
                copyInfo = new CellCopyInfo(hitInfo.Column, hitInfo.RowHandle);
            else copyInfo = CellCopyInfo.Invalid;
            return this.GridControl == null ? null : this.GridControl.ContextMenu;
        }

        /// <summary>
        /// Hides the group-by-column and group panel show and hide items, so users cannot start
        /// grouping from this menu. It also records the caption of the column customization item
        /// for SelectColumnsMenuItemText. Items whose Tag is not a GridStringId are left untouched.
        /// </summary>
        void GridView_ShowGridMenu(object sender, DevExpress.XtraGrid.Views.Grid.GridMenuEventArgs e)
        {
            if ((ViewInfo == null) || (e.Menu == null))
                return;
            if (BeforeGridViewColumnMenuPopup != null)
                BeforeGridViewColumnMenuPopup(this, EventArgs.Empty);
            foreach (DXMenuItem item in e.Menu.Items)
            {
                if (!(item.Tag is GridStringId))
                    continue;
                GridStringId id = (GridStringId)item.Tag;
                if ((id == GridStringId.MenuColumnGroup)
                        || (id == GridStringId.MenuGroupPanelShow)
                        || (id == GridStringId.MenuGroupPanelHide))
                    item.Visible = false;
                else if (id == GridStringId.MenuColumnColumnCustomization)
                    selectColumnsMenuItemText = item.Caption;
            }
            // Cell copying starts working from here: the mouse-up and Ctrl+C handlers are first
            // attached the first time a grid menu is shown.
            ConfigureEvents();
        }

        /// <summary>
        /// Removing before adding keeps exactly one subscription of each handler, however many
        /// times a menu is shown. Removing a handler that was never added does nothing.
        /// </summary>
        private void ConfigureEvents()
        {
            this.KeyDown -= new KeyEventHandler(OnViewKeyDown);
            this.KeyDown += new KeyEventHandler(OnViewKeyDown);
            this.MouseUp -= new MouseEventHandler(OnViewMouseUp);
            this.MouseUp += new MouseEventHandler(OnViewMouseUp);
        }

        /// <summary>
        /// Needs both a valid cell target and non-empty text. Clipboard.SetText throws on null or
        /// empty text, so both checks must stay ahead of the call.
        /// </summary>
        public void Copy()
        {
            if (!copyInfo.IsValid)
                return;
            if (string.IsNullOrEmpty(copyText))
                return;
            Clipboard.SetText(copyText);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Auto-width is turned on only when the columns already fit. For example, columns
        /// totalling 300 in a 390-pixel control are stretched to fill it. Columns totalling 450
        /// keep their widths, so the view can scroll horizontally.
        /// </summary>
        public virtual void PerformAutoColumnSizing()
        {
            if ((this.ViewInfo == null) || (this.GridControl == null))
                return;
            this.OptionsView.ColumnAutoWidth = this.ViewInfo.ViewRects.ColumnTotalWidth < this.GridControl.Width;
        }

        public virtual void AutoSizeViewColumns()
        {

            if ((this.ViewInfo == null) || (this.ViewInfo.ViewRects == null))
                    return;

            // The width budget for distribution is the focused column's width, and the extra space
            // is the control's width minus 25 minus the sum of visible column widths. Worked
            // example: with a 519-pixel control, visible columns summing to 484, 5 columns in
            // total and a focused column 100 wide, extra is 10. Because 10*5 is not more than 100,
            // remaining is 50, and each visible column grows by 10 plus 1.
            int originalWidth = this.ViewInfo.ViewRects.ColumnPanel.Width;
            int availableWidth = this.FocusedColumn.Width;
            int totalWidth = Enumerable.Range(0, Columns.Count)
                                .Select(i => this.Columns[i])
                                .Where(col => col.Visible)
                                .Select(c => c.Width)
                                .Sum();

            int extraWidth = this.GridControl.Width - 25 - totalWidth;

            if (extraWidth > 0)
            {
                    // When the spread would exceed the budget, extra is capped at the focused
                    // width divided by the column count, and the budget is zeroed. For example,
                    // with extra 91, 5 columns and a focused width of 100, each column gets 20.
                    // Remaining becomes -100, so no single-pixel additions happen. Both the
                    // division and the remaining calculation use the count of all columns, hidden
                    // ones included, while only visible columns are widened.
                    if (extraWidth * this.Columns.Count > availableWidth)
                    {
                            extraWidth = availableWidth / this.Columns.Count;
                            availableWidth = 0;
                    }
                    int remainingWidth = availableWidth - (extraWidth * this.Columns.Count);

                    foreach (var col in this.Columns.Cast<GridColumn>().OrderBy(x => x.AbsoluteIndex)
                            .Where(col => col.Visible))
                    {
                            // Add on the extra space:
                            col.Width = col.Width + extraWidth;
                            // Assign slop to the leftmost columns:
                            if (remainingWidth > 0)
                            {
                                col.Width = col.Width + 1;
                                remainingWidth = remainingWidth - 1;
                            }
                    }
            }
        }

        /// <summary>
        /// Builds the menu only at run time, creating it when absent, and adds the Copy and Select
        /// All Visible items. The tab character separates the shortcut text from the caption.
        /// </summary>
        private void Initialise()
        {
            if (!DesignMode)
            {
                if (contextViewMenu == null)
                    contextViewMenu = new ContextViewMenu();
                // copy - to - clipboard feature initialization:
                copyMenuItem = contextViewMenu.AddMenuItem("Copy" + "\t" + "Ctrl+C", new EventHandler(OnCopyMenuItemClick));
                selectAllVisibleMenuItem = contextViewMenu.AddMenuItem("Select All Visible", new System.EventHandler(OnSelectAllVisibleMenuItemClick));
            }
        }

        /// <summary>
        /// Adds the same two items to a menu supplied by the caller, and the item fields then point
        /// at those new items.
        /// </summary>
        public void InitializeContextMenu(ContextViewMenu contextViewMenu)
        {
            // copy - to - clipboard feature initialization:
            copyMenuItem = contextViewMenu.AddMenuItem("Copy" + "\t" + "Ctrl+C", new EventHandler(OnCopyMenuItemClick));
            selectAllVisibleMenuItem = contextViewMenu.AddMenuItem("Select All Visible", new EventHandler(OnSelectAllVisibleMenuItemClick));
        }

        // Summary:
        //     Returns true anyway

        public static bool IsNoDataKey(object key)
        {
            return true;
        }

        /// <summary>
        /// Skipped until the view has grid view info, so scrolling to a column before the first
        /// layout does nothing.
        /// </summary>
        public override void MakeColumnVisible(DevExpress.XtraGrid.Columns.GridColumn column)
        {
            if (ViewInfo != null)
                base.MakeColumnVisible(column);
        }

        private void OnCopyMenuItemClick(object sender, EventArgs e)
        {
            Copy();
        }

        /// <summary>
        /// The flag is raised only for the duration of SelectAll and is lowered straight after it
        /// returns.
        /// </summary>
        private void OnSelectAllMenuItemClick(object sender, EventArgs e)
        {
            includeDbInSelectAll = true;
            SelectAll();
            includeDbInSelectAll = false;
        }

        private void OnSelectAllVisibleMenuItemClick(object sender, EventArgs e)
        {
            // Visible indexes 0 to RowCount-1 are mapped to row handles, group rows included. With
            // multi-select off, the SelectRow override clears the previous selection each time, so
            // only the last visible row ends up selected.
            for (int i = 0; i < RowCount; i++)
                SelectRow(GetVisibleRowHandle(i));
        }

        private void OnViewKeyDown(object sender, KeyEventArgs e)
        {
            // Copies the text captured at the last mouse-up, not the currently focused cell.
            if (e.Control && (e.KeyCode == Keys.C) && CanCopy)
                Copy();
        }

        private void OnViewMouseUp(object sender, MouseEventArgs e)
        {
            // Every mouse-up replaces the copy target. A click outside a visible row cell clears
            // both the target and the text, which turns copying off.
            mouseUpHitInfo = CalcHitInfo(new Point(e.X, e.Y));
            if ((mouseUpHitInfo != null) && mouseUpHitInfo.InRowCell && ColumnSupportsCopy(mouseUpHitInfo.Column))
            {
                copyInfo = new CellCopyInfo(mouseUpHitInfo.Column, mouseUpHitInfo.RowHandle);
                copyText = GetRowCellDisplayText(copyInfo.RowHandle, copyInfo.Column);
            }
            else
            {
                copyInfo = CellCopyInfo.Invalid;
                copyText = null;
            }
        }

        private static string QuoteString(string stringToQuote)
        {
            // Doubles embedded single quotes and wraps the result in single quotes. For example,
            // it's becomes 'it''s'.
            return "'" + stringToQuote.Replace("'", "''") + "'";
        }

        protected override void RaiseFocusedRowChanged(int prevFocused, int focusedRowHandle)
        {
            base.RaiseFocusedRowChanged(prevFocused, focusedRowHandle);
        }

        /// <summary>
        /// Raises the same flag as BeginDataUpdate without saving the focused row. EndUpdateCore
        /// also lowers it.
        /// </summary>
        public void PreventChangeFocus()
        {
            UpdatingData = true;
        }

        public void AllowChangeFocus()
        {
            UpdatingData = false;
        }

        public override void BeginUpdate()
        {
            base.BeginUpdate();
        }

        public System.Drawing.Image GridViewImage
        {
            get
            {
                return gridViewImage;
            }
            set
            {
                gridViewImage = value;
            }
        }

        public override void BeginDataUpdate()
        {

            // The handle is saved before the flag is raised so EndUpdateCore can restore the
            // selection afterwards. A wait cursor is shown over the control until the update ends.
            this.nextSelectedRowHandle = this.FocusedRowHandle;
            UpdatingData = true;
            if (GridControl != null)
                GridControl.Cursor = Cursors.WaitCursor;
            base.BeginDataUpdate();
        }

        protected override void EndUpdateCore(bool synchronized)
        {
            // The base update runs first. The flag is then cleared so UpdateCurrentRow and the
            // reselection below are not held back by the focus pinning. Without a data source, no
            // row is reselected.
            base.EndUpdateCore(synchronized);
            UpdatingData = false;
            UpdateCurrentRow();
            if (GridControl != null)
                GridControl.Cursor = Cursors.Default;
            if (DataSource != null)
            {
                if (nextSelectedRowHandle != DevExpress.XtraGrid.GridControl.InvalidRowHandle)
                    SelectRow(nextSelectedRowHandle);
            }
            nextSelectedRowHandle = DevExpress.XtraGrid.GridControl.InvalidRowHandle;
        }

        public bool IsUpdatesLocked()
        {
            // Also true whenever the view or its component is in design mode, not only during a
            // data update.
            return UpdatingData
                || DesignMode
                || IsDesignMode;
        }

        protected override void RaiseHideCustomizationForm(EventArgs e)
        {
            base.RaiseHideCustomizationForm(e);
            // Clearing the shared field after the base call lets any view open a customization
            // form again.
            activeCustomizationForm = null;
        }

        protected override void RaiseShowCustomizationForm(EventArgs e)
        {
            base.RaiseShowCustomizationForm(e);
        }
        private void GridView_GroupRowCollapsed(object sender, RowEventArgs e)
        {
            // With zero or one row, collapsing cannot change the widths enough to matter, so
            // resizing is skipped.
            if (RowCount <= 1)
                return;

            PerformAutoColumnSizing();
        }

        private void GridView_GroupRowExpanding(object sender, RowAllowEventArgs e)
        {
            // Expansion is refused while data is being updated.
            if (UpdatingData)
                e.Allow = false;
        }

        protected override void MakeRowVisibleCore(int rowHandle, bool invalidate)
        {
            base.MakeRowVisibleCore(rowHandle, invalidate);
        }

        public override void SelectRow(int rowHandle)
        {
            // In single-select mode the previous selection is cleared first, so at most one row
            // stays selected.
            if (!this.IsMultiSelect)
                ClearSelection();
            base.SelectRow(rowHandle);
        }

        protected override void DoChangeFocusedRowInternal(int newRowHandle, bool updateCurrentRow)
        {
            // While updating, any focus request is replaced with the current focused handle, so
            // focus does not move during reloads.
            if (this.UpdatingData)
                newRowHandle = this.FocusedRowHandle;
            base.DoChangeFocusedRowInternal(newRowHandle, updateCurrentRow);
        }

        void GridView_DataSourceChanged(object sender, EventArgs e)
        {
            PerformAutoColumnSizing();
        }

        /// <summary>
        /// The row objects of the selected data rows, in the order the grid shows them.
        /// </summary>
        public List<object> GetSelectedRecords()
        {
            return GetSelectedRows().Where(IsDataRow).Select(GetRow).Where(row => row != null).ToList();
        }

        /// <summary>
        /// The selected row objects that are of type T.
        /// </summary>
        public List<T> GetSelectedObjects<T>()
        {
            return GetSelectedRecords().OfType<T>().ToList();
        }

        /// <summary>
        /// The first selected row object of type T, else the focused one, else the default of T.
        /// </summary>
        public T GetSelectedRecord<T>()
        {
            List<T> selected = GetSelectedObjects<T>();
            if (selected.Count > 0)
                return selected[0];
            object focused = GetFocusedRow();
            return focused is T ? (T)focused : default(T);
        }

        public void ExpandRows(Type dataType)
        {
            if (RowCount == 0)
                return;

            // Group row handles are negative and count down from -1. The walk stops at the first
            // handle that is invalid or not a group row, and expands only top-level (level 0)
            // groups, each recursively.
            for (int n = -1; IsValidRowHandle(n) && IsGroupRow(n); n--)
            {
                if (GetRowLevel(n) == 0)
                    ExpandGroupRowRecursively(n);
            }
        }

        private void ExpandGroupRowRecursively(int rowHandle)
        {
            // Data rows stop the recursion. Each group is expanded non-recursively by the library,
            // and nesting is handled by visiting every child handle here.
            if (!IsGroupRow(rowHandle))
                return;
            // Recursively expands all nested group rows
            SetRowExpanded(rowHandle, true, false);
            for (int i = 0; i < GetChildRowCount(rowHandle); i++)
            {
                ExpandGroupRowRecursively(GetChildRowHandle(rowHandle, i));
            }
        }

        private void GridView_CustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e)
        {
        }

        protected override DevExpress.XtraGrid.Views.Grid.Customization.CustomizationForm CreateCustomizationForm()
        {
            // The new form is also published in the shared static field, so every instance knows
            // one is open.
            activeCustomizationForm = new CustomizationForm(this);
            return activeCustomizationForm;
        }

        protected override CriteriaOperator CreateAutoFilterCriterion(GridColumn column, AutoFilterCondition condition, object _value, string strVal)
        {
            return base.CreateAutoFilterCriterion(column, condition, _value, strVal);
        }

        protected override void OnFilterRowValueChanging(GridColumn column, object _value)
        {
            base.OnFilterRowValueChanging(column, _value);
        }

        /// <summary>
        /// A null collection yields an empty list. Only fully Checked items count, so indeterminate
        /// ones are skipped. A FilterItem is unwrapped to its value, and anything that is not a
        /// ColumnFilterInfo is dropped.
        /// </summary>
        public static List<ColumnFilterInfo> CheckedItems(CheckedListBoxItemCollection values)
        {
            List<ColumnFilterInfo> checkedItems = new List<ColumnFilterInfo>();
            if (values == null)
                return checkedItems;
            foreach (CheckedListBoxItem item in values)
            {
                if (item.CheckState != CheckState.Checked)
                    continue;
                FilterItem filterItem = item.Value as FilterItem;
                ColumnFilterInfo info = (filterItem != null ? filterItem.Value : item.Value) as ColumnFilterInfo;
                if (info != null)
                    checkedItems.Add(info);
            }
            return checkedItems;
        }

        /// <summary>
        /// No entries yield an empty ColumnFilterInfo, meaning no filter. One entry is returned as
        /// is. Several entries are joined with OR; for example, three checked infos give Or(c1, c2,
        /// c3). The column argument is not consulted.
        /// </summary>
        public static ColumnFilterInfo CheckedFilterInfo(GridColumn column, List<ColumnFilterInfo> filterInfo)
        {
            if ((filterInfo == null) || (filterInfo.Count == 0))
                return new ColumnFilterInfo();
            if (filterInfo.Count == 1)
                return filterInfo[0];
            List<CriteriaOperator> criteria = new List<CriteriaOperator>();
            foreach (ColumnFilterInfo info in filterInfo)
                criteria.Add(info.FilterCriteria);
            return new ColumnFilterInfo(CriteriaOperator.Or(criteria));
        }

        protected override void ApplyCheckedColumnFilter(GridColumn column, object stringValues, List<object> checkedValues)
        {
            // The library's checked-filter call is routed through the public ApplyFilter, and that
            // method calls the base implementation directly, so the two never recurse into each
            // other.
            ApplyFilter(column, stringValues, checkedValues);
        }

        protected override DevExpress.XtraGrid.Views.Base.CheckedColumnFilterPopup CreateCheckedFilterPopup(GridColumn column, Control ownerControl, object creator)
        {
            return base.CreateCheckedFilterPopup(column, ownerControl, creator);
        }

        protected override DevExpress.XtraGrid.Views.Base.ColumnFilterPopup CreateFilterPopup(GridColumn column, Control ownerControl, object creator)
        {
            return base.CreateFilterPopup(column, ownerControl, creator);
        }

        protected override object[] GetFilterPopupValues(GridColumn column, bool showAll, DevExpress.Data.OperationCompleted completed)
        {
            if (FilterPopupValues != null)
                return FilterPopupValues(column);
            return base.GetFilterPopupValues(column, showAll, completed);
        }

        public void ApplyFilter(GridColumn column, object stringValues, List<object> values)
        {
            // Lets outside code apply a checked-list filter exactly as the popup would, by going
            // straight to the library's implementation.
            base.ApplyCheckedColumnFilter(column, stringValues, values);
        }

        /// <summary>
        /// Identifies the cell that Copy targets. It is valid only with a non-null column and a row
        /// handle other than InvalidRowHandle.
        /// </summary>
        private struct CellCopyInfo
        {
            public GridColumn Column;
            public int RowHandle;

            public CellCopyInfo(GridColumn column, int rowHandle)
            {
                Column = column;
                RowHandle = rowHandle;
            }

            public static CellCopyInfo Invalid
            {
                get
                {
                    return new CellCopyInfo(null, DevExpress.XtraGrid.GridControl.InvalidRowHandle);
                }
            }

            public bool IsValid
            {
                get
                {
                    return (Column != null) && (RowHandle != DevExpress.XtraGrid.GridControl.InvalidRowHandle);
                }
            }
        }

    }
}
