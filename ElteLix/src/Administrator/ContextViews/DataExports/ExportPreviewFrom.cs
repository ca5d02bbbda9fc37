/*
 * Read-only dialog that shows a DataTable in a grid with an auto-filter row and an always-visible
 * horizontal scroll bar, closed by its OK button.
 */
using System.Windows.Forms;
using System.Data;

namespace ElteLix.Administrator.ContextViews.DataExports
{
    public partial class ExportPreviewFrom : Form
    {
        public ExportPreviewFrom()
        {
            InitializeComponent();

            gridView1.OptionsNavigation.EnterMoveNextColumn = true;
            gridView1.OptionsView.ShowAutoFilterRow = true;
            gridView1.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Always;
        }

        public void SetDataSource(DataTable datatable)
        {
            gridControl1.DataSource = datatable;
            // Columns exist only once the table is bound, so best-fit sizing has to follow setting
            // DataSource.
            gridView1.SetDefaultBestFitColumns();
        }
    }
}
