/*
 * The grid under a discount rate's properties that lists its rate breaks (first unit, last unit,
 * cost per unit); the property grid moves its current cell to the break being edited.
 */
namespace ElteLix.Administrator.ContextViews.DiscountRates
{
    using System.Collections;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    internal class DiscountRateBreakDataGrid : DataGridView
    {
        public DiscountRateBreakDataGrid()
        {
            this.ReadOnly = true;
            this.AllowUserToAddRows = false;
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        }

        /// <summary>
        /// The rate breaks of the selected rows.
        /// </summary>
        public IList SelectedItems
        {
            get { return this.SelectedRows.Cast<DataGridViewRow>().Select(row => row.DataBoundItem).ToList(); }
        }

        public int SelectedRow
        {
            get { return this.CurrentCell == null ? -1 : this.CurrentCell.RowIndex; }
            set { this.MoveTo(value, this.SelectedColumn < 0 ? 0 : this.SelectedColumn); }
        }

        public int SelectedColumn
        {
            get { return this.CurrentCell == null ? -1 : this.CurrentCell.ColumnIndex; }
            set { this.MoveTo(this.SelectedRow < 0 ? 0 : this.SelectedRow, value); }
        }

        public void SetRowBackColor(int row, Color color)
        {
            if (row >= 0 && row < this.Rows.Count)
            {
                this.Rows[row].DefaultCellStyle.BackColor = color;
            }
        }

        private void MoveTo(int row, int column)
        {
            if (row >= 0 && row < this.Rows.Count && column >= 0 && column < this.Columns.Count)
            {
                this.CurrentCell = this.Rows[row].Cells[column];
            }
        }
    }
}
