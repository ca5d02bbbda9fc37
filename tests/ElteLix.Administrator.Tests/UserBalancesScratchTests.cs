using System;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Users;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class UserBalancesScratchTests
    {
        [Fact]
        public void Scratch()
        {
            ConsoleTestFixture.Start();
            AdminGlobal.SynchronizationContext = AdminGlobal.SynchronizationContext ?? new System.Threading.SynchronizationContext();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            foreach (var view in new DataObjectViewBase[] { new UserDataView(), (DataObjectViewBase)Activator.CreateInstance(typeof(UserDataView).Assembly.GetType("ElteLix.Administrator.ContextViews.Groups.GroupDataView"), true) })
            {
                var f = typeof(DataObjectViewBase).GetField("dataObjectGrid1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                var grid = (DataObjectGrid)f.GetValue(view);
                var form = new System.Windows.Forms.Form { Width = 900, Height = 500 }; view.Dock = System.Windows.Forms.DockStyle.Fill; form.Controls.Add(view); form.Show(); System.Windows.Forms.Application.DoEvents();
                view.RefreshRecordsNoThrow(); System.Windows.Forms.Application.DoEvents();
                var gv = grid.GridView;
                System.Windows.Forms.Application.DoEvents();
                var dgv = (System.Windows.Forms.DataGridView)grid.GridControl.GetType().GetField("Surface", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(grid.GridControl);
                int n = 0;
                dgv.CellPainting += (o, e) => { if (e.RowIndex >= 0 && (e.ColumnIndex == 0 || e.ColumnIndex == 8) && n++ < 4) Console.WriteLine("paint fv=" + e.FormattedValue + " fore=" + e.CellStyle.ForeColor + " sel=" + e.CellStyle.SelectionForeColor + " font=" + e.CellStyle.Font + " al=" + e.CellStyle.Alignment + " wrap=" + e.CellStyle.WrapMode + " b=" + e.CellBounds + " h=" + e.Handled + " pad=" + e.CellStyle.Padding + " state=" + e.State); if (e.RowIndex >= 0 && e.ColumnIndex == 0 && n < 8) { n++; try { e.Paint(e.CellBounds, System.Windows.Forms.DataGridViewPaintParts.All); e.Handled = true; Console.WriteLine("painted ok"); } catch (Exception ex) { Console.WriteLine("paint threw " + ex); } } };
                if (view is UserDataView) { ((System.Collections.IList)grid.DataSource).Add(new User(User.Populate(AdminGlobal.DBClient, null).Rows[0])); gv.RefreshData(); } Console.WriteLine("edit=" + dgv.IsCurrentCellInEditMode + " ec=" + dgv.EditingControl + " cur=" + dgv.CurrentCell); dgv.Invalidate();
                for (int i = 0; i < 20; i++) { System.Threading.Thread.Sleep(100); System.Windows.Forms.Application.DoEvents(); }
                Console.WriteLine("surface rows " + dgv.RowCount + " cols " + dgv.ColumnCount);
                if (dgv.RowCount > 0) foreach (System.Windows.Forms.DataGridViewColumn dc in dgv.Columns) { var cell = dgv.Rows[0].Cells[dc.Index]; Console.WriteLine(dc.GetType().Name + " " + dc.HeaderText + " valuetype=" + dc.ValueType + " fmtType=" + cell.FormattedValueType + " val=" + cell.Value + " fmt=" + cell.FormattedValue + " style=" + cell.InheritedStyle.ForeColor + "/" + cell.InheritedStyle.Font); }
                Console.WriteLine("rows " + gv.RowCount + " list " + (grid.DataSource == null ? "null" : grid.DataSource.GetType().ToString()));
                foreach (DevExpress.XtraGrid.Columns.GridColumn c in gv.Columns)
                    Console.WriteLine(c.FieldName + " | val=" + gv.GetRowCellValue(0, c) + " | text=" + gv.GetRowCellDisplayText(0, c) + " | edit=" + c.ColumnEdit + " fmt=" + c.DisplayFormat.FormatType + "/" + c.DisplayFormat.FormatString);
            }
        }
    }
}
