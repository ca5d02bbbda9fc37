/*
 * Shows DataExport profiles in the shared DataObjectView by passing that type to the base
 * constructor; it adds no behaviour of its own.
 */
using System.ComponentModel;
using ElteLix.Administrator.Controls;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.DataExports
{
    [ToolboxItem(false)]
    internal class DataExportDataView : DataObjectView
    {
        public DataExportDataView()
            : base(typeof(DataExport))
        {
        }

        private void InitializeComponent()
        {
        }
    }
}
