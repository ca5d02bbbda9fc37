/*
 * The grid selection, filter and count members that CostCenterDataView works with, on the view's grid, and
 * the loaded charging models and categories its filters look up by name.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraGrid.Columns;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    /// <summary>What a filter column of the cost-centre list lists (its Tag).</summary>
    public enum CCMode
    {
        CostCenters,
        Categories,
        ChargingModels
    }

    public partial class CostCenterDataView
    {
        private DataObject[] LastGridViewSelectedItems;

        private bool CauseDataRefreshOnSelectionChanged;

        private bool allowCreateAction
        {
            get { return Grid != null && Grid.CanInsertRecords; }
        }

        private int ObjectCount
        {
            get { return gridView == null ? 0 : gridView.RowCount; }
        }

        private DataObject[] SelectedItems
        {
            get { return SelectedObjects.ToArray(); }
            set { SelectedObjects = value == null ? null : value.ToList(); }
        }

        private DataObject[] GetSelectedDataObjects(bool propertyObject)
        {
            return DataObjectGrid.GetSelectedObjects(gridView, propertyObject).ToArray();
        }

        /// <summary>
        /// The charging models of the selected rows (a cost centre's or category's own, a model itself): the selection
        /// the cost-centre and grant create types start from.
        /// </summary>
        private List<DataObject> SelectedChargingModels()
        {
            return Grid.GetSelectedObjects().Select(o => o as ChargingModel ?? (o is Category ? ((Category)o).ChargingModel : (o as CostCenter)?.ChargingModel))
                .Where(model => model != null).Distinct().ToList<DataObject>();
        }

        private void SelectAll(bool focus)
        {
            gridView.SelectAll();
        }

        private void SelectOrFocusDataObject(DataObject dataObject, bool focus)
        {
            Grid.SelectObject(dataObject);
        }

        private void ApplyGridViewFiltering(GridColumn column)
        {
            UpdateRecordCount();
        }

        /// <summary>The loaded charging model of that name; null when there is none.</summary>
        private static ChargingModel FindChargingModel(string name)
        {
            return DataObject.Cache.FindObjects<ChargingModel>().FirstOrDefault(m => m.Name == name);
        }

        /// <summary>The loaded category of that name; null when there is none.</summary>
        private static Category FindCategory(string name)
        {
            return DataObject.Cache.FindObjects<Category>().FirstOrDefault(c => c.Name == name);
        }

        private static string AddGlyphFilter(string filterString, string glyphFilter)
        {
            return string.IsNullOrEmpty(filterString) ? glyphFilter : "(" + filterString + ") OR " + glyphFilter;
        }
    }
}
