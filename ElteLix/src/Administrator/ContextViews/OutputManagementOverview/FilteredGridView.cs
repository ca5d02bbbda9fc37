/*
 * Provides a grid view for the overview's filter strip: no group panel, a vertical scroll bar that
 * appears only when needed, and a custom row-filter hook. It carries a ColumnSizesChanged event
 * that the overview control subscribes to in order to keep another grid's widths in step. The
 * handler list is managed by hand through a private delegate field.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    public class FilteredGridView : GridView
    {
        
        private EventHandler ColumnSizesChangedEventHandler;
        public event EventHandler ColumnSizesChanged
        {
            // Handlers are combined into the private field, which stays null until the first
            // subscription. Removing a handler that was never added leaves the list unchanged.
            add
            {
                ColumnSizesChangedEventHandler = (EventHandler)Delegate.Combine(ColumnSizesChangedEventHandler, value);
            }
            remove
            {
                ColumnSizesChangedEventHandler = (EventHandler)Delegate.Remove(ColumnSizesChangedEventHandler, value);
            }
        }

        public FilteredGridView()
        {
            // The group panel is hidden here, so users cannot drag columns into it to group rows.
            this.OptionsView.ShowGroupPanel = false;
            this.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Auto;
            this.CustomRowFilter += new DevExpress.XtraGrid.Views.Base.RowFilterEventHandler(FilteredGridView_CustomRowFilter);
        }

        protected override void OnGridControlLayout(object sender, LayoutEventArgs e)
        {
            base.OnGridControlLayout(sender, e);
        }

        protected override void OnFilterRowValueChanging(DevExpress.XtraGrid.Columns.GridColumn column, object _value)
        {
            base.OnFilterRowValueChanging(column, _value);
        }

        /// <summary>Fits the columns to their contents, as the filter grid above reads their widths back.</summary>
        public void FixColumnWidths()
        {
            BestFitColumns();
        }

        private void FilteredGridView_CustomRowFilter(object sender, DevExpress.XtraGrid.Views.Base.RowFilterEventArgs e)
        {
        }
    }
}
