/*
 * Two DataObjectGrid instances, Available and Selected, sit side by side with Add and Remove
 * buttons between them. Rows move between them by button or by drag and drop: the row is found by
 * Id, removed from the source binding list and added to the other grid. Filter popups on both
 * grids get their values from FilterPopupValues through FilterItems, one item per row, and a
 * grid's filter row can swap in a checked combo editor. Handlers keep the grids in step by passing
 * filter changes, column positions and sort order across, each unhooking itself while it does so.
 * PopulateData stores the ConstraintId; reading ConstraintIdObject reloads both grids from the
 * database.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.Controls;
using System.Collections.Generic;
using Microsoft.ManagementConsole.Advanced;
using ElteLix.Uniprint.BaseComClient;
using DevExpress.XtraGrid.Views.Grid;
using System.Collections;
using ElteLix.Com;
using System.Text.RegularExpressions;
using DevExpress.Utils.Win;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>
    /// Provides a control that displays a user interface combining both an Available DataObject grid
    /// and a Selected DataObject grid, plus a grouping control, which has a column for each available
    /// property on the list item. Used for cases where the value of a DataObject property is an array of constraints.
    /// </summary>
    public class ConstraintsEditorControl : BaseEditorControl
    {
        /// <summary>
        /// Takes the raw text of a DataTable cell and returns the text to use in a filter item;
        /// DatabaseEqualsFilterItems applies it before stripping markup.
        /// </summary>
        public delegate string DisplayTextHandler( string displayText );

        /// <summary>
        /// Hidden when the Available grid gains focus and disposed with this control; Dispose then
        /// resets it to null.
        /// </summary>
        private Form customizationForm;
        /// <summary>
        /// Null means there is nothing to load, so RefreshRecordsFor empties a grid instead of
        /// querying.
        /// </summary>
        private ConstraintId constraintIdValue = null;

        private bool DisableEditing;
        /// <summary>
        /// True only while UpdateButtons runs from a selection change.
        /// </summary>
        private bool UpdatingSelection;
        private bool HasChangedColumn;

        /// <summary>
        /// Hit information captured on mouse down in either grid, and only while that grid has
        /// selected rows. A mouse move starts a drag from it and then clears it, so one press
        /// starts at most one drag.
        /// </summary>
        private DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo downHitInfo = null;
        /// <summary>
        /// The view downHitInfo was taken in: a drop reads the dragged row handles against it, so
        /// only a drop on the other grid moves rows.
        /// </summary>
        private GridView downHitView = null;
        /// <summary>
        /// Set while rows are moved between the two lists and cleared once the buttons have been
        /// updated.
        /// </summary>
        private bool addingItems = false;

        private System.ComponentModel.IContainer components = null;
        private ToolTip toolTips;
        private Button removeItemButton;
        private Button addItemButton;
        private DataObjectGrid availableGridControl;
        private DataObjectGrid selectedGridControl;
        private Label availableLabel;
        private Label selectedLabel;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        /// <summary>
        /// Shown or hidden by PopulateData according to showMaxRowMessage.
        /// </summary>
        protected Label warningLabel;

        /// <summary>
        /// Initializes a new instance of the ConstraintsEditorControl class.
        /// </summary>
        public ConstraintsEditorControl( System.Windows.Forms.Design.IWindowsFormsEditorService editorService )
            : base( editorService )
        {
            // The designer layout is built first, because every handler below attaches to the
            // grids it creates.
            InitializeComponent();

            // ResizeRedraw repaints the whole control on every resize, and Dock Fill makes it take
            // the whole drop-down area.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.Dock = DockStyle.Fill;

            // Ensure that we change the currency manager when changing which object is selected.
            availableGridControl.GridView.GotFocus += new EventHandler(this.OnShowCustomizationForm);
            // Both views share one cell painter, one selection handler and one column-position
            // handler, which tell the grids apart by sender or by acting on both.
            availableGridControl.GridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(OnCustomDrawCell);
            // The custom row filters hide group rows, and the filter-changed handlers pass a
            // filter change on to the other grid.
            availableGridControl.GridView.CustomRowFilter += new DevExpress.XtraGrid.Views.Base.RowFilterEventHandler(this.OnAvailableGridControlCustomRowFilter);
            availableGridControl.GridView.ColumnFilterChanged += new EventHandler(this.OnAvailableGridControlColumnFilterChanged);
            availableGridControl.GridView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(OnGridViewSelectionChanged);
            // Reordering columns in one grid copies the visible column layout to the other.
            availableGridControl.GridView.ColumnPositionChanged += this.OnColumnPositionChanged;
            // DragObjectOver only sets the cursor while a column is dragged.
            availableGridControl.GridView.DragObjectOver += this.OnColumnDragOver;

            selectedGridControl.GridView.GotFocus += new EventHandler(this.OnShowCustomizationForm);
            selectedGridControl.GridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(OnCustomDrawCell);
            selectedGridControl.GridView.CustomRowFilter += new DevExpress.XtraGrid.Views.Base.RowFilterEventHandler(this.OnSelectedGridControlCustomRowFilter);
            selectedGridControl.GridView.ColumnFilterChanged += this.OnSelectedGridControlColumnFilterChanged;
            selectedGridControl.GridView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(OnGridViewSelectionChanged);
            selectedGridControl.GridView.ColumnPositionChanged += OnColumnPositionChanged;
            selectedGridControl.GridView.DragObjectOver += this.OnColumnDragOver;

            // Set up our tooltips
            toolTips.SetToolTip(this.addItemButton, Resources.strings.ADD_ITEM_TTIP);
            toolTips.SetToolTip(this.removeItemButton, Resources.strings.REMOVE_ITEM_TTIP);

            // Column grouping is turned off in both grids, and row-click tooltips are switched
            // off.
            availableGridControl.AllowGroupColumns = false;
            selectedGridControl.AllowGroupColumns = false;
            availableGridControl.RowClickToolTipEnabled = false;
            // Mouse down records where a drag may start and mouse move starts it; DragEnter and
            // DragDrop on the other grid accept it and move the rows.
            availableGridControl.GridView.MouseDown += this.OnAvailableGridMouseDown;
            availableGridControl.GridView.MouseMove += this.OnAvailableGridMouseMove;
            availableGridControl.DragDrop += this.OnAvailableGridDragDrop;
            availableGridControl.DragEnter += new DragEventHandler(this.OnAvailableGridDragEnter);

            selectedGridControl.RowClickToolTipEnabled = false;
            selectedGridControl.GridView.MouseDown += this.OnSelectedGridMouseDown;
            selectedGridControl.GridView.MouseMove += this.OnSelectedGridMouseMove;
            selectedGridControl.DragDrop += this.OnSelectedGridDragDrop;
            selectedGridControl.DragEnter += new DragEventHandler(this.OnSelectedGridDragEnter);

            // Lets the filter row of either grid swap in the editor that CustomFilterRowEditor
            // returns.
            availableGridControl.GridView.CustomRowCellEdit += GridView_CustomRowCellEdit;
            selectedGridControl.GridView.CustomRowCellEdit += GridView_CustomRowCellEdit;

            availableGridControl.GridView.ShowFilterPopupCheckedListBox += new FilterPopupCheckedListBoxEventHandler(GridView_ShowFilterPopupCheckedListBox);
            selectedGridControl.GridView.ShowFilterPopupCheckedListBox += new FilterPopupCheckedListBoxEventHandler(GridView_ShowFilterPopupCheckedListBox);

            // Both views get the same provider, which builds values from whichever grid owns the
            // column. CustomFilterRowEditor checks that this is set before it switches to a
            // checked combo.
            availableGridControl.GridView.FilterPopupValues = FilterPopupValues;
            selectedGridControl.GridView.FilterPopupValues = FilterPopupValues;
        }

        /// <summary>
        /// Gets or sets the constraint id object.
        /// </summary>
        /// <value>The constraint id object value.</value>
        public ConstraintId ConstraintIdObject
        {
            get
            {
                // Every read reloads both grids through RefreshRecords. With a ConstraintId set,
                // each read runs two database retrievals under wait dialogs before the stored
                // value is returned.
                RefreshRecords();
                return constraintIdValue;
            }

            set
            {
                // Only stores the value; the grids change on the next read of this property or the
                // next RefreshRecords.
                constraintIdValue = value;
            }
        }

        public void ClearFilters()
        {
            selectedGridControl.GridView.ActiveFilter.Clear();
            availableGridControl.GridView.ActiveFilter.Clear();
        }

        /// <summary>
        /// Populates the grid controls with data in preparation for the user selecting items.
        /// </summary>
        /// <param name="constraintIdObject"></param>
        /// <param name="propertyLabel"></param>
        /// <param name="showMaxRowMessage">Indicates whether the editor should display a message notifying
        ///     the user that the server can only return 1000 or less rows of data.</param>
        public void PopulateData( ConstraintId constraintIdObject, string propertyLabel, bool showMaxRowMessage )
        {
            // Stores the ConstraintId and labels the Selected list but loads no rows;
            // RefreshRecords or a read of ConstraintIdObject fills the grids.
            warningLabel.Visible = showMaxRowMessage;
            constraintIdValue = constraintIdObject;
            this.selectedLabel.Text = propertyLabel;
        }

        #region Customizable content properties
        // The methods above now handle reading and writing the ConstraintIdObject.

        #region FilterItems

        /// <summary>
        /// This is a method that derived classes can optionally override if they need specific behaviours for their filtering UI.
        /// For example: http://www.devexpress.com/Support/Center/KB/p/B3649.aspx
        /// </summary>
        /// <param name="column">The column used for filtering.</param>
        /// <param name="limit">Restricts the number of items returned.</param>
        /// <returns></returns>
        protected virtual object[] FilterItems(GridColumn column, Int32 limit)
        {
            // 01/06/2010: Historically we have defaulted to DataObjectEqualsFilterItem.
            return DataObjectEqualsFilterItems(column, limit);
        }

        /// <summary>
        /// Ensures the Custom Filter dropdown gets populated with a DataObjectEqualsFilterItem for each unique entry.
        /// </summary>
        /// <param name="column"></param>
        protected object[] FilterPopupValues( GridColumn column )
        {
            // Filter popups always ask for every value, since a limit of 0 places no cap.
            return FilterItems(column, 0);
        }
        #endregion

        #region CustomFilterRowEditor
        /// <summary>
        /// This method allows us an opportunity to replace the editor used for filtering with a more suitable control for the type of data we want to filter on.
        /// </summary>
        /// <param name="column">The column currently being edited.</param>
        /// <returns></returns>
        public virtual RepositoryItem CustomFilterRowEditor(RepositoryItem repositoryItem, GridColumn column)
        {
            // By default we want filtering of all non-system generated columns to use a checklist
            // of unique data values.
            if (!column.Visible && column.SortOrder == DevExpress.Data.ColumnSortOrder.None &&
                column.GroupIndex == -1 && column.SummaryItem.SummaryType == DevExpress.Data.SummaryItemType.None)
            {
                // We must also ensure FilterPopupValues is implemented.
                if ( this.selectedGridControl.GridView.FilterPopupValues != null )
                {
                    // Reached only for a column that is hidden, unsorted, ungrouped and has no
                    // summary. A new checked combo replaces the incoming item on every call and
                    // lists eight rows before it scrolls.
                    repositoryItem = new RepositoryItemCheckedComboBoxEdit(); // As in http://www.devexpress.com/Support/Center/KB/p/B3649.aspx

                    RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEdit1 = (RepositoryItemCheckedComboBoxEdit)repositoryItem;
                    repositoryItemCheckedComboBoxEdit1.AutoHeight = false;
                    repositoryItemCheckedComboBoxEdit1.AutoComplete = false;
                    repositoryItemCheckedComboBoxEdit1.DropDownRows = 8;
                    repositoryItemCheckedComboBoxEdit1.PopupSizeable = true;
                    repositoryItemCheckedComboBoxEdit1.ShowPopupShadow = true;
                    // Entries are shown by their Text member and yield their Value member.
                    repositoryItemCheckedComboBoxEdit1.DisplayMember = "Text";
                    repositoryItemCheckedComboBoxEdit1.ValueMember = "Value";

                    // Every time the popup opens, it gets the minimum size set in
                    // GridView_ShownEditor.
                    repositoryItemCheckedComboBoxEdit1.Popup += GridView_ShownEditor;
                }
                // If GridView.FilterPopupValues is not implemented, we just use whatever the default is.
            }

            // A column that fails the test, or a grid with no FilterPopupValues, gets the incoming
            // item back unchanged.
            return repositoryItem;
        }
        #endregion

        #region ShownEditor
        /// <summary>
        /// Handles the checked combo's Popup event. The popup's current width becomes its minimum
        /// width and 300 pixels its minimum height, so the user can enlarge it but not shrink it.
        /// </summary>
        private void GridView_ShownEditor(object sender, EventArgs e)
        {
            IPopupControl csCheckList = sender as IPopupControl;
            csCheckList.PopupWindow.MinimumSize = new Size( csCheckList.PopupWindow.Width, 300 );
        }
        #endregion

        #region CustomRowCellEdit
        /// <summary>
        /// Runs for every cell of both views but acts only on the filter row of a column whose
        /// FilterInfo is a UniqueGridColumnFilterPopup; all other cells keep the editor the grid
        /// chose.
        /// </summary>
        private void GridView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.Column.FilterInfo != null && e.Column.FilterInfo is UniqueGridColumnFilterPopup)
            {
                UniqueGridColumnFilterPopup filter = e.Column.FilterInfo as UniqueGridColumnFilterPopup;
                if (e.RowHandle == filter.FilterRowHandle)
                {
                    // Ensure that any user objects defined for this column are copied across to the filter column.
                    // This will ensure that if the DataObject implements a custom property, it will be applied on the filter row cell too.
                    if (e.Column.Tag != null)
                        filter.FilterColumn.Tag = e.Column.Tag;

                    // The filter popup's own column is passed, not e.Column, so
                    // CustomFilterRowEditor tests that column's visibility, sort, grouping and
                    // summary.
                    e.RepositoryItem = CustomFilterRowEditor(e.RepositoryItem, filter.FilterColumn);
                }
            }
        }
        #endregion

        #region DatabaseEqualsFilterItems
        /// <summary>
        /// Applies unique column values to the drop-down filter for a given column. This implementation uses the GridView's DataTable to get unique values.
        /// </summary>
        /// <param name="fieldName">The name of the column - the same as a DataObject's property.</param>
        /// <param name="dataTable">The DataTable for the GridView.</param>
        /// <param name="column">The column name - the same as DataObject's fieldName.</param>
        /// <param name="displayTextHandler">A lambda expression that adds additional restrictions to the display text by using the delegate.</param>
        /// <returns>The filter items.</returns>
        protected object[] DatabaseEqualsFilterItems( string fieldName, DataTable dataTable, string column, DisplayTextHandler displayTextHandler )
        {
            // idx counts only the items actually written, so it ends at the number of distinct
            // non-null values.
            Int32 idx = 0;
            // The array is sized to the table's full row count, but only distinct non-null values
            // are written. For example, five rows holding A, A, B, null, B give items[0] = A,
            // items[1] = B and three null slots at the end, which are left out of the result.
            DataObjectEqualsFilterItem[] items = new DataObjectEqualsFilterItem[dataTable.Rows.Count];

            // The lazy pattern removes each tag on its own, so the text between tags survives.
            Regex regex = new Regex(@"<.*?>"); // Remove HTML tags, if any

            // ToTable(true, column) keeps one row per distinct value of that column, DBNull
            // included, and the second ToTable copies that table through its default view.
            foreach (DataRow dataRow in dataTable.DefaultView.ToTable( true, column ).DefaultView.ToTable().Rows)
            {
                // The distinct DBNull row is skipped and adds no item.
                if (dataRow[column] != DBNull.Value)
                {

                    // The cell is cast to string, so the column must hold strings; the handler
                    // runs before the entity replacement and the tag stripping.
                    string displayText = displayTextHandler( (string)dataRow[column] );
                    
                    /* Fix for defect 20977 */
                    displayText = displayText.Replace("&nbsp;", " ");
                    
                    // For example, a cell reading <b>Main&nbsp;Hall</b> followed by a space
                    // becomes Main Hall after the replacement, the tag removal and Trim.
                    string fieldValue = regex.Replace(displayText, "").Trim();

                    items[idx] = new DataObjectEqualsFilterItem(fieldName, fieldValue);
                    // Value and PrintableDescription both take the cleaned FieldValue, so the
                    // popup shows the same text it matches on.
                    items[idx].Value = items[idx].FieldValue;
                    items[idx].PrintableDescription = items[idx].FieldValue;
                    idx++;
                }
            }
            return items.Take(idx).ToArray();
        }

        protected object[] DatabaseEqualsFilterItems( string fieldName, DataTable dataTable, string column )
        {
            // Identity handler: the cell text is used as it stands.
            return DatabaseEqualsFilterItems(fieldName, dataTable, column, delegate(string displayText)
            {
                return displayText; // Data lookup without modifying the display text.
            });
        }
        #endregion

        #region DataObjectEqualsFilterItems
        /// <summary>
        /// Builds one filter item per DataObject in list, keyed on column.FieldName, with the
        /// display text as both its value and its description.
        /// </summary>
        protected object[] DataObjectEqualsFilterItems(GridColumn column, System.Collections.IEnumerable list, Int32 limit)
        {
            ArrayList filterItems = new ArrayList();

            // Every element of list must be a DataObject, because Cast throws on any other type;
            // the copy into a BindingList supplies the Item indexer descriptor below.
            BindingList<DataObject> items = new BindingList<DataObject>(list.Cast<DataObject>().ToList());

            // The list's Item indexer and the DataObject property named by the column are both
            // attached to each filter item. That property must exist, because its type and
            // converter are read without a null check.
            PropertyDescriptor itemsPropertyDescriptor = TypeDescriptor.GetProperties(items.GetType())["Item"];
            PropertyDescriptor itemPropertyDescriptor = TypeDescriptor.GetProperties(typeof(DataObject))[column.FieldName];
            DataObjectEqualsFilterItem newFilterItem;

            foreach (DataObject dataObject in items)
            {
                // The display text is worked out for every object, including those beyond the
                // limit.
                string fieldValue = EditUtility.GetDisplayValue(dataObject, column.FieldName, itemPropertyDescriptor.PropertyType, itemPropertyDescriptor.Converter);

                // A limit of 0 keeps every object. With a limit of 3, the first three accepted
                // items are kept and later objects are ignored.
                if ((limit == 0) || filterItems.Count < limit)
                {
                    newFilterItem = new DataObjectEqualsFilterItem(column.FieldName, dataObject);
                    newFilterItem.FieldDescriptors.Add(itemsPropertyDescriptor);
                    newFilterItem.FieldDescriptors.Add(itemPropertyDescriptor);

                    newFilterItem.Value = fieldValue;
                    newFilterItem.PrintableDescription = fieldValue;

                    // Duplicates are rejected by the filter item type's own equality, so that type
                    // decides which items count as the same.
                    if (!filterItems.Contains(newFilterItem))
                    {
                        filterItems.Add(newFilterItem);
                    }
                }
            }

            return filterItems.ToArray();
        }

        protected object[] DataObjectEqualsFilterItems( GridColumn column, Int32 limit )
        {
            BindingList<DataObject> dataSourceList;

            // The column's owning view picks the list; a column of any view other than the
            // Available one reads the Selected list.
            if (column.View == availableGridControl.GridView)
                dataSourceList = this.availableGridControl.AsBindingList;
            else
                dataSourceList = this.selectedGridControl.AsBindingList;

            return DataObjectEqualsFilterItems(column, dataSourceList, limit);
        }

        protected object[] DataObjectEqualsFilterItems( GridColumn column )
        {
            // A limit of 0, so every object contributes.
            return DataObjectEqualsFilterItems(column, 0);
        }
        #endregion

        #region ShowFilterPopupCheckedListBox
        private void GridView_ShowFilterPopupCheckedListBox(object sender, FilterPopupCheckedListBoxEventArgs e)
        {
        }
        #endregion
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The columns of both views and the customization form are disposed whether or not
            // disposing is true; only the designer container waits for an explicit dispose.
            foreach (GridColumn c in this.selectedGridControl.GridView.Columns)
                c.Dispose();

            foreach (GridColumn c in this.availableGridControl.GridView.Columns)
                c.Dispose();

            if (this.customizationForm != null)
                this.customizationForm.Dispose();

            if (disposing)
            {

                if( components != null )
                    components.Dispose();
            }

            // Clearing the data sources detaches both grids from their lists before the base class
            // disposes the child controls.
            this.customizationForm = null;
            this.availableGridControl.DataSource = null;
            this.selectedGridControl.DataSource = null;

            base.Dispose( disposing );

            // Forces a full garbage collection every time the control is disposed.
            GC.Collect();
        }

        #region Grid Refreshing

        /// <summary>
        /// This method performs a refresh of DataObjects in the available and selected grids.
        /// </summary>
        /// <remarks>
        /// The primary reason for calling this method is for subclasses to refresh DataObjects that come from
        /// a different source (e.g. a pool of available DataObjects), in which case they will generally need
        /// to override this method to load the available DataObjects and then call their base class
        /// implementation to load the selected objects.
        /// </remarks>
        public virtual void RefreshRecords()
        {
            // The Selected grid is reloaded first, then the Available grid; each runs its own wait
            // dialog when a ConstraintId is set.
            RefreshSelectedRecords();

            // Writes a trace line to the console before the Available reload.
            Console.WriteLine("RefreshAvailableRecords");

            // Setup the operation
            RefreshAvailableRecords();
        }

        /// <summary>
        /// Refreshes the Selected grid's list of objects, optionally fetching the data from the PrintManager.
        /// </summary>
        private void RefreshSelectedRecords()
        {
            RefreshRecordsFor(selectedGridControl);
        }

        /// <summary>
        /// Refreshes the Available grid's list of objects, optionally fetching the data from the PrintManager.
        /// </summary>
        private void RefreshAvailableRecords()
        {
            RefreshRecordsFor(availableGridControl);
        }

        /// <summary>
        /// Shared loader for both grids. With no ConstraintId the grid's list is emptied directly;
        /// otherwise the grid's Source retrieves rows through the database client that the wait
        /// dialog passes to the action.
        /// </summary>
        private void RefreshRecordsFor( DataObjectGrid gridControl )
        {
            if (null == constraintIdValue)
            {
                // Nothing is being edited, so no dialog opens and the database is not touched.
                gridControl.AsBindingList.Clear();
            }
            else
            {
                // Only the work delegate is supplied; the finished action and the error handler
                // are null.
                using (WaitDialog dlg = new WaitDialog())
                {
                    dlg.Text = Resources.strings.WAITING_MESSAGE;

                    // Setup the operation
                    dlg.Show(this, delegate(PSComDBClient dbClient)
                    {
                        gridControl.AsBindingList.Clear();

                        // Source is the grid's own retrieval component, which the mouse-down
                        // handlers may replace.
                        foreach (DataObject item in gridControl.Source.Retrieve(dbClient))
                        {
                            // Either branch adds to the grid being refreshed.
                            if (gridControl == this.selectedGridControl)
                                this.selectedGridControl.AddItem(item);
                            else
                                this.availableGridControl.AddItem(item);
                        }
                    },
                    null /* finished action */,
                    null /* error handler */,
                    null
                    );
                }
            }
        }
        #endregion

        #region Data operations
        /// <summary>
        /// Only Add has an effect, creating the object in the database; every other action falls
        /// through and does nothing.
        /// </summary>
        private void dataObjectAction( DatabaseAction databaseAction, PSComDBClient dbClient, object dataObject )
        {
            switch ( databaseAction )
            {
                case DatabaseAction.Add:
                    {
                        dbClient.Create(dataObject);
                        break;
                    }
            }
        }

        /// <summary>
        /// Applies an action to each object under a wait dialog and collects PSComException
        /// failures, so one failure does not stop the rest; the outcome is then reported in a
        /// message box.
        /// </summary>
        private void dataObjectActionOnSelectedObject( DatabaseAction databaseAction, System.Collections.Generic.IEnumerable<DataObject> selectedObjects, string actionText )
        {
            List<PSComException> failures = new List<PSComException>();
            WaitDialog waitDialog = new WaitDialog();

            // Setup the operation
            waitDialog.Show(this, delegate(PSComDBClient dbClient)
            {
                Console.WriteLine(String.Format("Applying database action {0} to {1} selected constraints", databaseAction, selectedObjects.Count()));
                foreach (DataObject anobject in selectedObjects)
                {
                    // Only PSComException is caught; any other exception leaves the loop.
                    try { dataObjectAction(databaseAction, dbClient, anobject); }
                    catch (PSComException err) { failures.Add(err); }
                }
            },
            delegate(IAsyncResult onFinished)
            {
                if (failures.Count > 0)
                {
                    // Groups the failures by message, so three failures reading X, X and Y give
                    // the list X,Y.
                    var CAPs = from failure in failures
                               group failure by failure.Message into failureGroup
                               select failureGroup.Key;

                    // The distinct messages are joined with commas and formatted, with a newline,
                    // through the ENUMERATE resource.
                    string errorText = string.Format(Resources.strings.ENUMERATE, "\n", string.Join(",", CAPs));
                    // The count shown is the number of objects attempted, not the number that
                    // failed.
                    MessageBox.Show( string.Format(Resources.strings.FAILED_TO_ACTION_OBJECTS, actionText, selectedObjects.Count(), errorText), Resources.strings.ERROR_TITLE, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show( string.Format( Resources.strings.ACTIONED_SUCCESSFULLY, selectedObjects.Count(), actionText ), Resources.strings.STATUS_TITLE, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information );
                }
            },
            null,
            null
            );
        }
        #endregion

        #region Button handling
        /// <summary>
        /// Remove moves the highlighted Selected rows back to the Available grid.
        /// </summary>
        private void OnRemoveItemButtonClick(object sender, EventArgs e)
        {
            OnButtonClick(selectedGridControl, availableGridControl, DatabaseAction.Remove);
        }

        private void OnAddItemButtonClick(object sender, EventArgs e)
        {
            // Add moves the highlighted Available rows into the Selected grid.
            OnButtonClick(availableGridControl, selectedGridControl, DatabaseAction.Add);
        }

        /// <summary>
        /// Moves rows from activeGrid to otherGrid by Id, changing only the two binding lists; no
        /// database call is made.
        /// </summary>
        private void OnButtonClick( DataObjectGrid activeGrid, DataObjectGrid otherGrid, DatabaseAction databaseAction )
        {
            // The row handles are captured once, and every row is cloned from the view before any
            // row moves.
            var selectedRows = activeGrid.GridView.GetSelectedRows();

            IEnumerable<DataObject> selectedItems = (from selectedItem in selectedRows
                                                     select DataObject.Clone(activeGrid.GridView.GetRow(selectedItem) as DataObject)).ToList();

            // Ids must be unique within each list, because SingleOrDefault throws when two entries
            // share one.
            foreach (DataObject selectedItem in selectedItems)
            {
                // The branch depends on the add button's caption. If it matches the ADD_ITEM
                // resource, the row is simply moved; any other caption also replaces the target's
                // entry that has the same Id.
                if (addItemButton.Text == Resources.strings.ADD_ITEM)
                {
                    // The original row is found by Id and removed from the source list, and its
                    // clone goes to the other grid.
                    DataObject activeItem = activeGrid.AsBindingList.SingleOrDefault(item => item.Id == selectedItem.Id);
                    activeGrid.AsBindingList.Remove(activeItem);
                    otherGrid.AddItem(selectedItem);
                }
                else
                {
                    // otherItem is looked up before the clone is added, so it names the entry that
                    // was already in the target list.
                    addingItems = true;
                    DataObject activeItem = activeGrid.AsBindingList.SingleOrDefault(item => item.Id == selectedItem.Id);
                    DataObject otherItem = otherGrid.AsBindingList.SingleOrDefault(item => item.Id == selectedItem.Id);

                    activeGrid.AsBindingList.Remove(activeItem);

                    // When the target holds an entry with the same Id, it is removed and the clone
                    // inserted at its index, taking its place; otherwise the clone is added.
                    int index = otherGrid.AsBindingList.IndexOf(otherItem);
                    if (index < 0)
                    {
                        otherGrid.AddItem(selectedItem);
                    }
                    else
                    {
                        otherGrid.AsBindingList.Remove(otherItem);
                        otherGrid.AsBindingList.Insert(index, selectedItem);
                    }
                }
            }

            // The buttons are refreshed once, after all rows have moved, and then the moving flag
            // is cleared.
            UpdateButtons();
            addingItems = false;
        }

        /// <summary>
        /// Updates the buttons.
        /// </summary>
        private void UpdateButtons()
        {
            // EnableEditing comes from the base class; when it is false the buttons keep whatever
            // state they had.
            if (EnableEditing)
            {
                // Each button is enabled only while its source grid has selected rows.
                MakeButtonEnabledForState(addItemButton, availableGridControl.GridView.SelectedRowsCount > 0);
                MakeButtonEnabledForState(removeItemButton, selectedGridControl.GridView.SelectedRowsCount > 0);
            }
        }
        #endregion

        #region Group row selection
        /// <summary>
        /// Drops group rows from the selection, so SelectedRowsCount and the rows moved cover data
        /// rows only.
        /// </summary>
        private void UnSelectGroupRows(GridView gridView)
        {
            foreach (int rowHandle in gridView.GetSelectedRows())
            {
                if (gridView.IsGroupRow(rowHandle))
                {
                    gridView.UnselectRow(rowHandle);
                }
            }
        }
        #endregion

        #region Grid Events/Handlers

        /// <summary>
        /// Cleans both grids whichever one raised the event, then updates the buttons and repaints
        /// unless the control is already disposed.
        /// </summary>
        private void OnGridViewSelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            // These are changed here to prevent update loops
            UnSelectGroupRows(availableGridControl.GridView);
            UnSelectGroupRows(selectedGridControl.GridView);
            UpdatingSelection = true;

            UpdateButtons();
            UpdatingSelection = false;
            if (!IsDisposed)
                Invalidate();
        }

        /// <summary>
        /// Both Enter handlers call EnableControlEditable on both grids; they differ only in the
        /// order.
        /// </summary>
        private void OnAvailableGridControlEnter(object sender, EventArgs e)
        {
            EnableControlEditable(this.availableGridControl);
            EnableControlEditable(this.selectedGridControl);
        }

        private void OnSelectedGridControlEnter(object sender, EventArgs e)
        {
            EnableControlEditable(this.selectedGridControl);
            EnableControlEditable(this.availableGridControl);
        }

        private void OnSelectedGridControlCustomRowFilter(object sender, DevExpress.XtraGrid.Views.Base.RowFilterEventArgs e)
        {
            // e.ListSourceRow is passed as a row handle, and a match hides the row.
            if (selectedGridControl.GridView.IsGroupRow(e.ListSourceRow))
            {
                e.Visible = false;
            }
        }

        private void OnAvailableGridControlCustomRowFilter(object sender, DevExpress.XtraGrid.Views.Base.RowFilterEventArgs e)
        {
            if (availableGridControl.GridView.IsGroupRow(e.ListSourceRow))
            {
                e.Visible = false;
            }
        }

        /// <summary>
        /// Draws a DataObject cell's text only on the first row, in an ungrouped column, or where the
        /// grouped field's value differs from the row above; other rows are marked handled so no
        /// text is drawn. For
        /// example, grouped values X, X, Y show text on rows 0 and 2 and leave row 1 blank.
        /// </summary>
        private void OnCustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            if (e.CellValue != null)
            {
                DataObject dataObject = e.CellValue as DataObject;
                if (dataObject != null)
                {
                    GridView gridView = sender as GridView;
                    // The grouped column is looked up by the cell column's GroupIndex; an ungrouped
                    // column has none.
                    GridColumn groupedColumn = e.Column.GroupIndex >= 0 ? gridView.Columns[e.Column.GroupIndex] : null;
                    DataObject previousDataObject;
                    if (e.RowHandle == 0)
                    {
                        previousDataObject = null;
                    }
                    else
                    {
                        previousDataObject = gridView.GetRow(e.RowHandle - 1) as DataObject;
                    }

                    bool groupChange = (groupedColumn == null) || (previousDataObject == null) || (dataObject[groupedColumn.FieldName] != previousDataObject[groupedColumn.FieldName]);

                    if (groupChange)
                    {
                        e.DisplayText = dataObject[e.Column.FieldName].ToString();
                    }
                    else
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs when either view gains focus. Focus on the Available grid hides an existing
        /// customization form; otherwise, while no form is shown, the Available view's customization
        /// window is shown.
        /// </summary>
        private void OnShowCustomizationForm(object sender, EventArgs e)
        {
            if (availableGridControl.Focused)
            {
                if (customizationForm != null)
                {
                    customizationForm.Hide();
                }
            }
            else
            {
                if (customizationForm == null || !customizationForm.Visible)
                {
                    availableGridControl.GridView.ShowCustomization();
                    customizationForm = availableGridControl.GridView.CustomizationForm;
                }
            }
        }

        // Update the sort order of the selected grids.
        private void OnAvailableGridControlColumnFilterChanged(object sender, EventArgs e)
        {
            // The handler unhooks itself while the Selected grid is told of the change, so
            // anything raised back on the Available view during the call cannot re-enter it; it is
            // hooked up again afterwards.
            availableGridControl.GridView.ColumnFilterChanged -= this.OnAvailableGridControlColumnFilterChanged;
            selectedGridControl.FilterChanged();
            availableGridControl.GridView.ColumnFilterChanged += this.OnAvailableGridControlColumnFilterChanged;
        }

        // Update the sort order of the available grids.
        private void OnSelectedGridControlColumnFilterChanged(object sender, EventArgs e)
        {
            // The same as the handler above, with the grids swapped.
            selectedGridControl.GridView.ColumnFilterChanged -= this.OnSelectedGridControlColumnFilterChanged;
            availableGridControl.FilterChanged();
            selectedGridControl.GridView.ColumnFilterChanged += this.OnSelectedGridControlColumnFilterChanged;
        }

        /// <summary>
        /// Clone and update the column positions and visibility on the other grid.
        /// </summary>
        private void OnColumnPositionChanged(object sender, EventArgs e)
        {
            // The sending view is unhooked while its visible columns are copied to the other grid,
            // so if the other grid's handler copies back, the chain stops there.
            if (sender == availableGridControl.GridView)
            {
                availableGridControl.GridView.ColumnPositionChanged -= this.OnColumnPositionChanged;
                availableGridControl.CloneVisibleColumns(selectedGridControl);
                availableGridControl.GridView.ColumnPositionChanged += this.OnColumnPositionChanged;
            }
            else
            {
                // Any sender other than the Available view is treated as the Selected view.
                selectedGridControl.GridView.ColumnPositionChanged -= this.OnColumnPositionChanged;
                selectedGridControl.CloneVisibleColumns(availableGridControl);
                selectedGridControl.GridView.ColumnPositionChanged += this.OnColumnPositionChanged;
            }
        }

        /// <summary>
        /// Called when a DataObjectGrid column is dragged over.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks>This is meant only to provide visual feedback that a column may be dragged over these areas.</remarks>
        private void OnColumnDragOver(object sender, DevExpress.XtraGrid.Views.Base.DragObjectOverEventArgs e)
        {
            // Keeps the control's current cursor while a column is dragged over either grid.
            e.DropInfo.Cursor = this.Cursor;
        }

        #region GridView drag and drop handling
        /// <summary>
        /// Called when the selection changed to make sure that only the current grid will display the selection.
        /// </summary>
        private void OnAvailableGridMouseDown(object sender, MouseEventArgs e)
        {
            // if there is a selection, let's try to initiate a drag and drop. Otherwise, snap back
            if (availableGridControl.GridView.SelectedRowsCount > 0)
            {
                // Recorded only when rows are selected, so a press with nothing selected does not
                // set a drag start.
                downHitInfo = availableGridControl.GridView.CalcHitInfo(e.Location);
                downHitView = availableGridControl.GridView;
            }
            // this sets the source components for the Drag And Drop operation (e.g. routes data objects to the correct grid)
            if (sender is DataObjectGrid && ((DataObjectGrid)sender).Source != null)
            {
                // When the sender is a DataObjectGrid with a Source, both grids take that Source,
                // and later refreshes of either grid use it.
                this.availableGridControl.Source = ((DataObjectGrid)sender).Source;
                this.selectedGridControl.Source = ((DataObjectGrid)sender).Source;
            }

            // Update the sort order, simplify logic by always performing this update when mouse down occures on Available grid.
            selectedGridControl.CloneSortOrder(availableGridControl);

            // Ensure that the selected grid group object do not display selection when available grid object are selected.
            UnSelectGroupRows(selectedGridControl.GridView);
        }

        /// <summary>
        /// Called when the selection changed to make sure that only the current grid will display the selection.
        /// </summary>
        private void OnSelectedGridMouseDown(object sender, MouseEventArgs e)
        {
            // if there is a selection, let's try to initiate a drag and drop. Otherwise, snap back
            if (selectedGridControl.GridView.SelectedRowsCount > 0)
            {
                // The same as the Available handler, with the grids swapped.
                downHitInfo = selectedGridControl.GridView.CalcHitInfo(e.Location);
                downHitView = selectedGridControl.GridView;
            }

            // this sets the source components for the Drag And Drop operation (e.g. routes data objects to the correct grid)
            if (sender is DataObjectGrid && ((DataObjectGrid)sender).Source != null)
            {
                this.availableGridControl.Source = ((DataObjectGrid)sender).Source;
                this.selectedGridControl.Source = ((DataObjectGrid)sender).Source;
            }

            // Update the sort order, simplify logic by always performing this update when mouse down occures on Selected grid.
            availableGridControl.CloneSortOrder(selectedGridControl);

            // Ensure that the selected grid group object do not display selection when available grid object are selected.
            UnSelectGroupRows(availableGridControl.GridView);
        }

        /// <summary>
        /// Starts a drag once the pointer, with the left button held, is farther from the press
        /// point than the system drag width. Squares are compared, so no square root is needed:
        /// with a drag width of 4, a move of 3 on each axis gives 18 against 16 and starts the
        /// drag.
        /// </summary>
        private void OnAvailableGridMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && downHitInfo != null)
            {
                if (Math.Pow((e.X - downHitInfo.HitPoint.X), 2) + Math.Pow((e.Y - downHitInfo.HitPoint.Y), 2) > Math.Pow(SystemInformation.DragSize.Width, 2))
                {
                    // The drag carries the view's selected row handles as an int[], which the
                    // DragEnter and DragDrop handlers check for. DoDragDrop runs on this control,
                    // and downHitInfo is cleared so one press starts one drag.
                    DoDragDrop(this.availableGridControl.GridView.GetSelectedRows(), DragDropEffects.Move);
                    downHitInfo = null;
                }
            }
        }

        private void OnSelectedGridMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && downHitInfo != null)
            {
                if (Math.Pow((e.X - downHitInfo.HitPoint.X), 2) + Math.Pow((e.Y - downHitInfo.HitPoint.Y), 2) > Math.Pow(SystemInformation.DragSize.Width, 2))
                {
                    DoDragDrop(this.selectedGridControl.GridView.GetSelectedRows(), DragDropEffects.Move);
                    downHitInfo = null;
                }
            }
        }

        private void OnAvailableGridDragEnter(object sender, DragEventArgs e)
        {
            // Only int[] row handles are accepted, as a move; any other data leaves the effect as
            // it was.
            if (e.Data.GetDataPresent(typeof(int[])))
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        private void OnSelectedGridDragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(int[])))
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        private void OnAvailableGridDragDrop(object sender, DragEventArgs e)
        {
            // With editing turned off, the drop is replayed as a button click, preferring Add when
            // both buttons are enabled, and the dragged handles are ignored.
            if (!EnableEditing)
            {
                if (addItemButton.Enabled)
                {
                    OnAddItemButtonClick(this, null);
                }
                else if (removeItemButton.Enabled)
                {
                    OnRemoveItemButtonClick(this, null);
                }
            }
            else if (e.Data.GetDataPresent(typeof(int[])) && downHitView == selectedGridControl.GridView)
            {
                // The handles are read against the Selected view, where the drag started; rows
                // dragged within the Available grid stay where they are.
                int[] rowHandles = (int[])e.Data.GetData(typeof(int[]));
                if (rowHandles != null)
                {
                    // Construct a DataObject list joined using Id.
                    IEnumerable<DataObject> selectedItems = from selectedItem in rowHandles
                                                            select DataObject.Clone(this.selectedGridControl.GridView.GetRow(selectedItem) as DataObject);
                    // Joining the Selected list with the dragged clones by Id yields the original
                    // objects in list order rather than in drag order, listed before any of them
                    // leaves the Selected list.
                    IEnumerable<DataObject> orderedItems = (from dataItem in selectedGridControl.AsBindingList
                                                            join selectedItem in selectedItems on dataItem.Id equals selectedItem.Id
                                                            select dataItem).ToList();

                    foreach (DataObject selectedItem in orderedItems)
                    {
                        // An Id already present in the Available list shows a message and stops
                        // the loop; rows moved before it stay moved.
                        DataObject availableItem = availableGridControl.AsBindingList.SingleOrDefault(item => item.Id == selectedItem.Id);

                        // Do not drag items to available grid if it exist already.
                        if (availableItem != null)
                        {
                            MessageBox.Show(string.Format(Resources.strings.CONSTRAINT_ACTION_ASSIGNED_ALREADY, Resources.strings.ADD_ITEM.ToLower()), Resources.strings.CONSTRAINT_EDITOR_STATUS, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            break;
                        }

                        DataObject activeItem = selectedGridControl.AsBindingList.SingleOrDefault(item => item.Id == selectedItem.Id);
                        addingItems = true;
                        // The original object, not a clone, is moved into the Available grid.
                        selectedGridControl.AsBindingList.Remove(activeItem);
                        availableGridControl.AddItem(selectedItem);
                    }

                    UpdateButtons();
                    addingItems = false;
                }
            }
        }

        private void OnSelectedGridDragDrop(object sender, DragEventArgs e)
        {
            // The same as the Available drop with the grids swapped: handles are read against the
            // Available view, where the drag started, and matching rows move into the Selected
            // grid, stopping at the first Id already selected.
            if (!EnableEditing)
            {
                if (addItemButton.Enabled)
                {
                    OnAddItemButtonClick(this, null);
                }
                else if (removeItemButton.Enabled)
                {
                    OnRemoveItemButtonClick(this, null);
                }
            }
            else if (e.Data.GetDataPresent(typeof(int[])) && downHitView == availableGridControl.GridView)
            {
                int[] rowHandles = (int[])e.Data.GetData(typeof(int[]));
                if (rowHandles != null)
                {
                    // Construct a DataObject list joined using Id.
                    IEnumerable<DataObject> selectedItems = from selectedItem in rowHandles
                                                            select DataObject.Clone(availableGridControl.GridView.GetRow(selectedItem) as DataObject);
                    IEnumerable<DataObject> orderedItems = (from dataItem in this.availableGridControl.AsBindingList
                                                            join selectedItem in selectedItems on dataItem.Id equals selectedItem.Id
                                                            select dataItem).ToList();

                    foreach (DataObject selectedItem in orderedItems)
                    {
                        DataObject selected = selectedGridControl.AsBindingList.SingleOrDefault(item => item.Id == selectedItem.Id);

                        // Do not drag items to assigned grid if it exist already.
                        if (selected != null)
                        {
                            MessageBox.Show(string.Format(Resources.strings.CONSTRAINT_ACTION_ASSIGNED_ALREADY, Resources.strings.REMOVE_ITEM.ToLower()), Resources.strings.CONSTRAINT_EDITOR_STATUS, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            break;
                        }

                        DataObject availableItem = availableGridControl.AsBindingList.SingleOrDefault(item => item.Id == selectedItem.Id);
                        addingItems = true;
                        availableGridControl.AsBindingList.Remove(availableItem);
                        selectedGridControl.AddItem(selectedItem);
                    }

                    UpdateButtons();
                    addingItems = false;
                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Lays out a three-column table with the Available grid on the left, the Add and Remove
        /// buttons in the middle and the Selected grid on the right, plus the warning label in a
        /// separate panel; texts and sizes come from resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConstraintsEditorControl));
            this.toolTips = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.availableLabel = new System.Windows.Forms.Label();
            this.selectedLabel = new System.Windows.Forms.Label();
            this.availableGridControl = new DataObjectGrid();
            this.selectedGridControl = new DataObjectGrid();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.addItemButton = new System.Windows.Forms.Button();
            this.removeItemButton = new System.Windows.Forms.Button();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.warningLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.availableLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.selectedLabel, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.availableGridControl, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.selectedGridControl, 2, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // availableLabel
            // 
            resources.ApplyResources(this.availableLabel, "availableLabel");
            this.availableLabel.Name = "availableLabel";
            // 
            // selectedLabel
            // 
            resources.ApplyResources(this.selectedLabel, "selectedLabel");
            this.selectedLabel.Name = "selectedLabel";
            // 
            // availableGridControl
            // 
            resources.ApplyResources(this.availableGridControl, "availableGridControl");
            this.availableGridControl.Name = "availableGridControl";
            this.availableGridControl.Enter += new System.EventHandler(this.OnAvailableGridControlEnter);
            // 
            // selectedGridControl
            // 
            resources.ApplyResources(this.selectedGridControl, "selectedGridControl");
            this.selectedGridControl.Name = "selectedGridControl";
            this.selectedGridControl.Enter += new System.EventHandler(this.OnSelectedGridControlEnter);
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.addItemButton, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.removeItemButton, 0, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // addItemButton
            // 
            resources.ApplyResources(this.addItemButton, "addItemButton");
            this.addItemButton.Name = "addItemButton";
            this.addItemButton.UseVisualStyleBackColor = true;
            this.addItemButton.Click += new System.EventHandler(this.OnAddItemButtonClick);
            // 
            // removeItemButton
            // 
            resources.ApplyResources(this.removeItemButton, "removeItemButton");
            this.removeItemButton.Name = "removeItemButton";
            this.removeItemButton.UseVisualStyleBackColor = true;
            this.removeItemButton.Click += new System.EventHandler(this.OnRemoveItemButtonClick);
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.warningLabel);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // warningLabel
            // 
            resources.ApplyResources(this.warningLabel, "warningLabel");
            this.warningLabel.Name = "warningLabel";
            // 
            // ConstraintsEditorControl
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.panelControl1);
            this.Name = "ConstraintsEditorControl";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
