using System.Collections.Generic;
using System.Linq;

namespace ElteLix.Administrator.ContextViews.ComputerTypes
{
    partial class ComputerTypeDataView
    {
        /// <summary>The objects the view loaded.</summary>
        private IEnumerable<DataObject> LoadedDataObjects
        {
            get { return ((System.Collections.IEnumerable)this.dataObjectGrid1.List ?? new DataObject[0]).OfType<DataObject>(); }
        }

        /// <summary>The objects the view's filter lets through: the grid's rows.</summary>
        private List<DataObject> FilteredDataObjects
        {
            get { return Enumerable.Range(0, this.dataObjectGrid1.GridView.RowCount).Select(this.dataObjectGrid1.GridView.GetRow).OfType<DataObject>().ToList(); }
        }
    }
}
