/*
 * Drives the administrator list view for cost centers. It is also registered as the main view for
 * charging models and categories, so those records, and grants, are created and listed here.
 * AddActions builds six task-pad items that take the place of the standard insert. Their handlers
 * either insert a new record into the grid or run the user grant reset on a background wait
 * dialog. The hideOffline flag is switched by the show/hide item and drives the grid filter, the
 * total record count and that item's enabled state. OfflineObjectsCount scans the grid's rows and
 * feeds both the delete rule and those counts. FilterItems builds the parent and child filter
 * lists from the database and rewrites the charging model column filter as a side effect.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing.Design;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;
using ElteLix.Administrator;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Users;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.Security;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Library.Utility;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.TypeConverters;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    [RefreshDataObjectPolicy(AutoRefreshDataView = true)]
    public partial class CostCenterDataView : DataObjectView
    {
        /// <summary>
        /// These items are created in AddActions and read in UpdateActions, so AddActions must run
        /// before the first UpdateActions call.
        /// </summary>
        protected ContextViewMenuItem createChargingModelAction;
        protected ContextViewMenuItem createCategoryAction;
        protected ContextViewMenuItem createCostCenterAction;
        protected ContextViewMenuItem createGrantAction;
        protected ContextViewMenuItem resetUserGrantAction;
        protected ContextViewMenuItem showOfflineAction;

        /// <summary>
        /// Starts false, so offline rows are shown until the toggle item is clicked.
        /// </summary>
        private bool hideOffline;

        /// <summary>
        /// Null until the Grid exists; only ShowHideOffline checks for that, and the other members
        /// use the view directly.
        /// </summary>
        private GridView gridView
        {
            get { return this.Grid == null ? null : this.Grid.GridView; }
        }

        public CostCenterDataView()
            : base(typeof(CostCenter))
        {
            // the view lists and creates the charging models and categories too
            DataObject.SetMainContextView(typeof(ChargingModel), this);
            DataObject.SetMainContextView(typeof(Category), this);
        }

        public override void AddInsertAction()
        {
            // The create actions added by AddActions stand in place of the standard insert action.
        }

        public override void AddActions()
        {
            createChargingModelAction = new ContextViewMenuItem(Resources.CreateChargingModelMenuItem, Resources.CreateChargingModelMenuItemDescription, null);
            createChargingModelAction.Click += OnCreateChargingModelMenuItemClick;
            TaskPadMenuItems.Add(createChargingModelAction);

            createCategoryAction = new ContextViewMenuItem(Resources.CreateCategoryMenuItem, Resources.CreateCategoryMenuItemDescription, null);
            createCategoryAction.Click += OnCreateCategoryMenuItemClick;
            TaskPadMenuItems.Add(createCategoryAction);

            createCostCenterAction = new ContextViewMenuItem(Resources.CreateCostCenterMenuItem, Resources.CreateCostCenterMenuItemDescription, null);
            createCostCenterAction.Click += OnCreateCostCenterMenuItemClick;
            TaskPadMenuItems.Add(createCostCenterAction);

            createGrantAction = new ContextViewMenuItem(Resources.CreateGrantMenuItem, Resources.CreateGrantMenuItemDescription, null);
            createGrantAction.Click += OnCreateGrantActionClick;
            TaskPadMenuItems.Add(createGrantAction);

            resetUserGrantAction = new ContextViewMenuItem(Resources.ResetUserGrantMenuItem, Resources.ResetUserGrantMenuItemDescription, null);
            resetUserGrantAction.Click += OnResetUserGrantActionClick;
            TaskPadMenuItems.Add(resetUserGrantAction);

            showOfflineAction = new ContextViewMenuItem(Resources.ShowHideOfflineMenuItem, Resources.ShowHideOfflineMenuItemDescription, null);
            showOfflineAction.Click += OnShowHideOfflineMenuItemClick;
            TaskPadMenuItems.Add(showOfflineAction);
        }

        #region Action handlers

        protected void OnCreateChargingModelMenuItemClick(object item, EventArgs args)
        {
            // Charging models and categories are inserted as bare new objects, without the
            // property grid wrapper that cost centers and grants use.
            Grid.InsertRecord(new ChargingModel());
        }

        protected void OnCreateCategoryMenuItemClick(object item, EventArgs args)
        {
            Grid.InsertRecord(new Category());
        }

        protected void OnCreateCostCenterMenuItemClick(object item, EventArgs args)
        {
            // Cost centers and grants are inserted through an InsertPropertyGrid seeded with the
            // result of SelectedChargingModels.
            Grid.InsertRecord(new InsertPropertyGrid(new CostCenter().CreateDataObjectType, SelectedChargingModels()));
        }

        protected void OnCreateGrantActionClick(object item, EventArgs args)
        {
            Grid.InsertRecord(new InsertPropertyGrid(new Grant().CreateDataObjectType, SelectedChargingModels()));
        }

        protected void OnResetUserGrantActionClick(object item, EventArgs args)
        {
            // cc is the first selected object only when that object is a CostCenter; otherwise it
            // is null and the reset is sent with a null cost center id.
            var cc = SelectedObjects.Count == 0 ? null : SelectedObjects[0] as CostCenter;
            using (var form = new ResetUserGrantForm(cc))
            {
                form.StartPosition = FormStartPosition.CenterParent;

                if (DialogResult.OK == form.ShowDialog(View.Form))
                {
                    // We're running the db proc to reset the grant in a background thread so that we can display a progress bar.
                    using (WaitDialog waitDialog = new WaitDialog(View.Form, Resources.PleaseWaitResettingUserGrant))
                    {
                        waitDialog.Show();

                        string errMsg = "";
                        // The callback only records a failure in errMsg, and the message box is
                        // shown after Execute returns, on the calling side.
                        WaitCallback resetGrantCallback = stateObject =>
                            {
                                using (PSComDBClient dbClient = new PSComDBClient("DBReportProcs"))
                                {
                                    dbClient.SetSpParam(0, form.Grant.Id);
                                    dbClient.SetSpParam(1, form.UsersWithUsageOnly);
                                    dbClient.SetSpParam(2, form.NullDefaultToZero);
                                    // Each of the three purses is sent as an amount and flag pair;
                                    // a purse whose reset is off is sent with amount 0.0.
                                    dbClient.SetSpParam(3, form.ResetTuitionQuota ? form.TuitionNewGrantAmount : 0.0);
                                    dbClient.SetSpParam(4, form.ResetTuitionQuota);
                                    dbClient.SetSpParam(5, form.ResetTechnologyQuota ? form.TechnologyNewGrantAmount : 0.0);
                                    dbClient.SetSpParam(6, form.ResetTechnologyQuota);
                                    dbClient.SetSpParam(7, form.ResetUserQuota ? form.UserNewGrantAmount : 0.0);
                                    dbClient.SetSpParam(8, form.ResetUserQuota);
                                    dbClient.SetSpParam(9, cc != null ? cc.Id : (int?)null);
                                    dbClient.SetSpParam(10, form.OverrideQuotaRenewDate);
                                    // The renew date is sent as whole seconds since 1970-01-01
                                    // UTC; for example, 1970-01-02 00:00 UTC becomes 86400.
                                    dbClient.SetSpParam(11, (int)(form.QuotaRenewDate.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds);

                                    try
                                    {
                                        // The returned table is disposed at once because only the
                                        // procedure's effect is needed.
                                        using (dbClient.ExecuteProcForDataTable("UPSGrantReset"))
                                        {
                                        }
                                    }
                                    catch (ApplicationException ex)
                                    {
                                        errMsg = ex.Message;
                                    }
                                }
                            };
                        waitDialog.Execute(resetGrantCallback, Resources.WaitResetUserGrant);

                        if (!string.IsNullOrEmpty(errMsg))
                            MessageBox.Show(errMsg, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        protected void OnShowHideOfflineMenuItemClick(object item, EventArgs args)
        {
            hideOffline = !hideOffline;
            ShowHideOffline();
        }

        #endregion

        private void ShowHideOffline()
        {
            // Without a grid view there is nothing to filter, and the selection is left untouched.
            if (gridView == null) return;
            gridView.BeginUpdate();
                
                // Apply a custom filter to show/hide offline
                if (hideOffline)
                {
                    // The selection is saved before the filter hides rows, so it can be restored
                    // further down.
                    LastGridViewSelectedItems = GetSelectedDataObjects(false);
                    // IsNull maps a missing offline glyph value to 0, so rows without the value
                    // stay visible and only rows whose value is 'True' are hidden.
                    gridView.ActiveFilterString = "IsNull([List glyph image Access:Offline], 0) <> 'True'";
                }
                else
                {
                    gridView.ActiveFilterString = null;
                }

                gridView.EndUpdate();

                // Prevent pop up of glyph filter.
                ApplyGridViewFiltering(null);

                // If the grid is deliberately refreshed via refresh menu, the selection will be set there.
                if (LastGridViewSelectedItems == null || LastGridViewSelectedItems.Length == 0)
                {
                    // When no selection was saved, everything is deselected.
                    SelectAll(false);
                }
                else
                {
                    // Each saved object is reselected inside one data update; the saved list is
                    // then cleared so the next toggle does not reuse it.
                    gridView.BeginDataUpdate();
                    foreach (var dataObject in LastGridViewSelectedItems)
                    {
                        SelectOrFocusDataObject(dataObject, false);
                    }

                    SelectedItems = LastGridViewSelectedItems;
                    LastGridViewSelectedItems = null;

                    gridView.EndDataUpdate();
                }
         }

        public override bool CanEnableDeleteAction(List<DataObject> selectedObjects)
        {
            Debug.Assert(selectedObjects != null);

            bool enable = base.CanEnableDeleteAction(selectedObjects);
            if (enable)
            {
                // You cannot delete a cost center if it is the only non offline cost center
                var selectedCostCenters = selectedObjects.Where(g => g.GetType() == typeof (CostCenter)).ToList();
                // For example, with 5 objects of which 2 are offline, selecting 3 cost centers
                // gives 3 >= 5 - 2, so delete is disabled.
                if (selectedCostCenters.Count > 0 &&  selectedCostCenters.Count >= this.ObjectCount - OfflineObjectsCount())
                    enable = false;
            }

            return enable;
        }

        private int OfflineObjectsCount()
        {
            int offlineCount = 0;

            // Every row handle from 0 to RowCount is read, and only rows whose offline column
            // equals 1 are counted.
            for (int rowHandle = 0; rowHandle < gridView.RowCount; rowHandle++)
            {
                var dataRow = (DataRow)gridView.GetDataRow(rowHandle);
                if (dataRow != null && dataRow.Field<int>("offline") == 1)
                    offlineCount++;
            }

            return offlineCount;
        }

        private ChargingModel SelectedChargingModel()
        {
            ChargingModel model = null;

            // Returns the charging model of the first selected grid row whose id matches a
            // selected object, or null when none matches.
            foreach (int rowHandle in gridView.GetSelectedRows())
            {
                var dataRow = (DataRow) gridView.GetDataRow(rowHandle);
                var dataObject = (CostCenter)SelectedObjects.FirstOrDefault(g => g.Id == dataRow.Field<int>(Const.colId));
                if (dataObject != null)
                {
                    model = dataObject.ChargingModel;
                    break;
                }
            }

            return model;
        }

        public override void UpdateActions()
        {
            // The five create and reset items are shown or hidden together, and only when
            // allowCreateAction has changed.
            if (createChargingModelAction.Visible != this.allowCreateAction)
            {
                createChargingModelAction.Visible = this.allowCreateAction;
                createCategoryAction.Visible = this.allowCreateAction;
                createCostCenterAction.Visible = this.allowCreateAction;
                createGrantAction.Visible = this.allowCreateAction;
                resetUserGrantAction.Visible = this.allowCreateAction;
            }

            if (!hideOffline)
                showOfflineAction.Enabled = OfflineObjectsCount() > 0 && OfflineObjectsCount() < ObjectCount;

            showOfflineAction.Checked = hideOffline;

            // The reset acts on the selected cost centre's grant.
            SetMenuItemEnabledState(resetUserGrantAction, SelectedDataObject is CostCenter);

            base.UpdateActions();
        }

        protected override bool DeleteSelectedObjects()
        {
            bool result = false;

            if (DialogResult.Yes == MessageBox.Show(String.Format(Resources.QuestionDeleteObjectsFormat, SelectedItems.Count()), Resources.Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                gridView.BeginDataUpdate();
                // The refresh-on-selection flag is raised only while deleting and is reset in
                // finally, even when a Delete throws.
                CauseDataRefreshOnSelectionChanged = true;
                try
                {
                    // Objects are deleted from the highest RefreshSequence to the lowest.
                    SelectedItems = SelectedItems.OrderByDescending(g => g.GetValue<int>("RefreshSequence")).ToArray();
                    Array.ForEach(SelectedItems, g => g.Delete());
                    result = true;
                    // The selection is cleared before the refresh, so the deleted objects are not
                    // restored as selected.
                    SelectedObjects = null;

                    RefreshRecordsNoThrow();
                }
                catch (ApplicationException ex)
                {
                    MessageBox.Show(ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    CauseDataRefreshOnSelectionChanged = false;
                    gridView.EndDataUpdate();
                }
            }
            return result;
        }

        protected override object[] RationalizeSelectedObjectsForDeletion(object[] selectedObjects)
        {
            // If any grants are selected, only the grants are returned for deletion and the other
            // selected types are dropped; the selection is read from SelectedObjects, not from the
            // argument.
            var selectedGrants = SelectedObjects.Where(g => g.GetType() == typeof(Grant)).ToList();
            if (selectedGrants.Count > 0)
            {
                return selectedGrants.ToArray<object>();
            }

            return base.RationalizeSelectedObjectsForDeletion(selectedObjects);
        }

        public override int TotalRecordCount()
        {
            var totalRecords = base.TotalRecordCount();

            // If we are hiding offline then the total count includes the num of offline records which ends up
            // hiding the 'Show All' text because this num must equal the filtered number. Show all is used to 
            // get all the records as text has been filtered.
            if (hideOffline)
                totalRecords = totalRecords - OfflineObjectsCount();

            return totalRecords;
        }

        public override int FilteredRecordCount()
        {
            // Returns 1 whatever filter is applied.
            return 1;
        }

        protected override object[] FilterItems(GridColumn column, int limit)
        {
            // A null column is rejected before any of the filter logic runs.
            if (column == null)
                throw new ArgumentNullException("column");

            // If the current filter is the Child or Parent cost center drop down, do not 
            // apply special filtering. We only need to remove the current cost center.
            if (column.FieldName == Const.colParentCost || column.FieldName == Const.colChildCost)
            {
                using (var dbClient = new PSComDBClient("DBCostCenterProcs"))
                {
                    // The glyph filter procedure receives the selected object's id (null when
                    // nothing is selected), the administrator user, and whether the parent column
                    // is being filtered; the filter items are taken from its name column.
                    dbClient.SetSpParam(0, SelectedDataObject == null ? (int?)null : SelectedDataObject.Id);
                    dbClient.SetSpParam(1, AdminGlobal.AdministratorUser);
                    dbClient.SetSpParam(2, column.FieldName == Const.colParentCost);

                    using (var dataTable = dbClient.ExecuteProcForDataTable("CCostCenterSelectGlyphFilter"))
                    {
                        var columns = new List<GridColumn>();
                        columns.Add(column);
                        return DatabaseEqualsFilterItems(column.FieldName, dataTable, "name");
                    }
                }
            }

            // The charging model access column is the reference column; filtering on it skips both
            // rewrite blocks below.
            var firstColumn = gridView.Columns.ColumnByFieldNameOrCaption("Access:ChargingModel");
            var columnsBeingFiltered = gridView.Columns.ColumnByFieldNameOrCaption(column.FieldName);
            Debug.Assert(columnsBeingFiltered != null, "columnsBeingFiltered is null.");

            // Retrieve the list of charging models attached to all the cost centers gridview displays
            if ((CCMode)column.GetTag() != CCMode.CostCenters
                && column != firstColumn
                && columnsBeingFiltered.FieldName != Const.colCategory
                && columnsBeingFiltered.FieldName != Const.colChildCost
                && columnsBeingFiltered.FieldName != Const.colParentCost)
            {
                var destinationColumn = gridView.Columns.ColumnByFieldNameOrCaption("ChargingModel");
                Debug.Assert(destinationColumn != null, "destinationColumn is null.");

                // The charging model column gets a Duplicate filter built from a category lookup,
                // after the filters on the schema-name and Comment columns are cleared.
                var newFilterInfo = new ColumnFilterInfo(String.Format("DuplicateChargingModel(LookUp(ToStr([Category Object System ID]), 'Category', 'ChargingModel')) = True "), "Duplicate");
                gridView.Columns.ColumnByFieldNameOrCaption("Metadata!!JSON!!SchemaDefinition!!name").ClearFilter();
                gridView.Columns.ColumnByFieldNameOrCaption("Comment").ClearFilter();
                destinationColumn.FilterInfo = newFilterInfo;
            }

            // The grid view that supports Category selection is a different grid view to what our child column (grid) is based on
            // so we need to get a list of charging models used by the grid view it maps such as Categories or Charging Models.
            if ((CCMode)column.GetTag() != CCMode.CostCenters
                && column != firstColumn
                && columnsBeingFiltered.FieldName != Const.colCategory
                && columnsBeingFiltered.FieldName != Const.colChargingModel)
            {
                var source = gridView.Columns.ColumnByFieldNameOrCaption("Access:ChargingModel");
                var destination = gridView.Columns.ColumnByFieldNameOrCaption("ChargingModel");

                Debug.Assert(source != null, "Source is null.");
                Debug.Assert(destination != null, "Destination is null.");

                var sourceFilterInfo =  new ColumnFilterInfo(source.FilterInfo.FilterString, source.FilterInfo.DisplayText, source.FilterInfo.MRUValues);
                var destinationFilterInfo = new ColumnFilterInfo(destination.FilterInfo.FilterString, destination.FilterInfo.DisplayText, destination.FilterInfo.MRUValues);
                // The source filter is copied onto the destination unless the source filter string
                // is exactly 18 characters long.
                if (source.FilterInfo.FilterString.Length != 18) destination.FilterInfo = sourceFilterInfo;

                // Apply a filter on the charging model for the currently visible cost center charging models.
                foreach (string chargingModel in gridView.GetVisibleValues(hideOffline ? 1 : 0, false, ResolveBeforeUnbound.Raw, true, true))
                {
                    if ((chargingModel == null) || (FindChargingModel(chargingModel) == null)) continue;

                    string filterString = (chargingModel == "(Show All)") ? "" : AddGlyphFilter(destination.FilterInfo.FilterString, String.Format("[List glyph text ChargingModel] = '{0}'", chargingModel));
                    destination.FilterInfo = new ColumnFilterInfo(filterString, destination.FilterInfo.DisplayText.Replace("(Show All)", chargingModel.Replace("1, 0", "Roll By Count")), destination.FilterInfo.MRUValues);
                }

                // Apply a filter on the charging model for the currently visible categories (mode switch to categories).
                if (gridView.GetVisibleValues(column, false, ResolveBeforeUnbound.Raw, true, true) != null)
                {
                    foreach (string category in gridView.GetVisibleValues(column, false, ResolveBeforeUnbound.Raw, true, true))
                    {
                        if (category == null || (FindCategory(category) == null)) continue;
                        string chargingModel = Convert.ToString(FindCategory(category).ChargingModel == null ? null : FindCategory(category).ChargingModel.Name);

                        ColumnFilterInfo newFilterInfo;
                        // When '(Show All)' is selected, the source filter is copied back onto the
                        // destination; for any other category, its charging model filter is added
                        // and the category name is appended to the display text.
                        if (category == "(Show All)")
                        {
                            foreach (string charge in gridView.GetVisibleValues(hideOffline ? 1 : 0, false, ResolveBeforeUnbound.Raw, true, true))
                            {
                                newFilterInfo = new ColumnFilterInfo(source.FilterInfo.FilterString, source.FilterInfo.DisplayText, destination.FilterInfo.MRUValues);
                                destination.FilterInfo = newFilterInfo;
                            }
                        }
                        else
                        {
                            string filterString = (chargingModel == "(Show All)") ? "" : AddGlyphFilter(destination.FilterInfo.FilterString, String.Format("[List glyph text ChargingModel] = '{0}'", chargingModel));
                            newFilterInfo = new ColumnFilterInfo(filterString, destination.FilterInfo.DisplayText + ", " + category, destination.FilterInfo.MRUValues);
                            destination.FilterInfo = newFilterInfo;
                        }
                    }
                }
            }

            // Apart from the parent and child branch, every path returns null; its work is the
            // filter changes made on the columns.
            return null;
        }
    }
}
