/*
 * A drop-down property editor for field lists. FieldEditor hosts a FieldEditControl, whose Bind
 * stores a value implementing IFieldDatatableConvertible and shows the table that the value
 * produces. Only the grid columns whose field name exists in that table are made visible. When the
 * drop-down closes, Value commits the grid edit and feeds the table back through
 * CreateInstanceFrom. The control also locks most Name cells with a read-only editor, links names
 * when Enter is pressed in the ODBC name column, and can add a blank row to the value's table.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using DevExpress.XtraEditors.Repository;

namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
	internal class FieldEditor : BaseUITypeEditor
	{
		public FieldEditor()
				: base(typeof(FieldEditControl))
		{}

		/// <summary>The control lists the edited value's table.</summary>
		public override void SetupEntryControl(Control control, ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// A null value leaves the control unbound, and Value then returns the original
			// unchanged.
			if (value != null) ((FieldEditControl)control).Bind(value);
		}

		/// <summary>The rows as the user left them become the value's (which is edited in place).</summary>
		public override object Value(Control control, object originalValue)
		{
			var fieldControl = (FieldEditControl)control;
			if (fieldControl.DataSource == null) return originalValue;
			// Must run before the table is read, or a check still open in the grid editor is lost.
			fieldControl.PostEdit();
			((IFieldDatatableConvertible)originalValue).CreateInstanceFrom(fieldControl.DataSource);
			// an export's columns are kept in its profile: a new wrapper tells the profile of the edit, as a new view does
			var exportColumns = originalValue as DataExports.ExportColumns;
			return exportColumns != null ? new DataExports.ExportColumns(exportColumns.DataExport) : originalValue;
		}
	}

	[ToolboxItem(false)]
	public class FieldEditControl : OrderedListEditControl
	{
		/// <summary>
		/// Editor swapped into Name cells that must not be changed; it is editable only in
		/// diagnostic mode.
		/// </summary>
		private DevExpress.XtraEditors.Repository.RepositoryItem readonlyCheckBox;
        public Button buttonInsertBlank;
		private Button buttonSortByName;
		private DevExpress.XtraGrid.Columns.GridColumn colAdvName;
		private DevExpress.XtraGrid.Columns.GridColumn colOdbcName;
		private DevExpress.XtraGrid.Columns.GridColumn colAdvPosition;
		private DevExpress.XtraGrid.Columns.GridColumn colAdvWidth;
		private DevExpress.XtraGrid.Columns.GridColumn colColumnName;
		private DevExpress.XtraGrid.Columns.GridColumn colCheck;
		/// <summary>
		/// Set while BindDataSource runs, so the nested bind started by assigning DataSource
		/// returns at once.
		/// </summary>
		private bool binding;

		public FieldEditControl() : this(null) {}
		public FieldEditControl(System.Windows.Forms.Design.IWindowsFormsEditorService editorService) : base(editorService)
		{
            readonlyCheckBox = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			readonlyCheckBox.ReadOnly = Global.IsDiag ? false : true;
			colAdvName = new DevExpress.XtraGrid.Columns.GridColumn { FieldName = "Name", Caption = "Name", Visible = true };
			colOdbcName = new DevExpress.XtraGrid.Columns.GridColumn { FieldName = "OdbcName", Caption = "ODBC Name", Visible = true };
			colAdvPosition = new DevExpress.XtraGrid.Columns.GridColumn { FieldName = "Position", Caption = "Position", Visible = true };
			colAdvWidth = new DevExpress.XtraGrid.Columns.GridColumn { FieldName = "Width", Caption = "Width", Visible = true };
			// an export's columns: their names, and the check (shown by DataSource) that selects them
			colColumnName = new DevExpress.XtraGrid.Columns.GridColumn { FieldName = "ColumnName", Caption = "Column Name", Visible = true };
			colColumnName.OptionsColumn.AllowEdit = false;
			// Created hidden; BindDataSource makes it visible only when the table has a Selected
			// column.
			colCheck = new DevExpress.XtraGrid.Columns.GridColumn { Name = "Check", FieldName = "Selected", Caption = "Selected" };
			gridView1.Columns.AddRange(new[] { colAdvName, colOdbcName, colAdvPosition, colAdvWidth, colColumnName, colCheck });
			gridView1.OptionsBehavior.ReadOnly = false;
			gridView1.CustomRowCellEdit += gridView1_CustomRowCellEdit;
			buttonSortByName = new Button { Text = "Sort By Name", AutoSize = true };
			// Sorts the grid by the Name column; the sort button is the anchor for the Insert
			// Blank button.
			buttonSortByName.Click += (sender, e) => colAdvName.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
			this.Controls.Add(buttonSortByName);
		}
		
		/// <summary>Ends the edit in progress (a check just clicked): the table holds what the grid shows.</summary>
		internal void PostEdit()
		{
			gridView1.CloseEditor();
			DataSource.AcceptChanges();
		}

		#region OrderedListEditControl
		/// <summary>Lists the value's table.</summary>
		internal void Bind(object value)
		{
			Value = value;
			BindDataSource();
		}

		protected override void BindDataSource()
		{
			// Setting DataSource binds again: that inner call leaves the binding to this one.
			if (binding) return;
			binding = true;
			var converter = (IFieldDatatableConvertible)Value;
			DataSource = converter.GetDataTable();
			// For a Fields table (Name, DisplayName, OdbcName, Position, Width), the Name, ODBC
			// Name, Position and Width columns show, while Column Name and Selected stay hidden.
			foreach (DevExpress.XtraGrid.Columns.GridColumn column in gridView1.Columns) column.Visible = DataSource.Columns.Contains(column.FieldName);
			base.BindDataSource();
			// the control takes the rows' height, up to its maximum, and the grid scrolls within it
			Height = gridControl1.Height;
			gridControl1.Height = Math.Min(gridControl1.Height, Height);
			binding = false;
		}


        /// <summary>
        /// Rows with no data and the Position and Width columns keep their default editors, and
        /// only the Name column is changed. A Name gets the read-only check box unless it is "NA"
        /// or "AFN1" and the user is in diagnostic mode or is a system administrator. For example,
        /// "Device" is always locked, while "NA" for a non-diagnostic administrator keeps its
        /// editor.
        /// </summary>
        private void gridView1_CustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
		{
			if (gridView1.GetRow(e.RowHandle) == null ||
				e.Column == colAdvPosition || e.Column == colAdvWidth) return;
			var dataRow = (gridView1.GetRow(e.RowHandle) as DataRowView).Row;
            
            if (e.Column == colAdvName)
			{
				if (!"NA AFN1".Split(' ').Contains (dataRow.Field<string>("Name")) || (!Global.IsDiag && !(Global.IsNBSysAdmin && "NA AFN1".Split(' ').Contains(dataRow.Field<string>("Name")))) )
				{
					e.RepositoryItem = readonlyCheckBox;
				}
				return;
			}
		}

		/// <summary>
		/// Enter while editing an ODBC name runs the link check, then returns false without calling
		/// the base, so the key is reported as unprocessed.
		/// </summary>
		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
		{
			if (gridView1.IsEditing && gridView1.FocusedColumn == colOdbcName && keyData == Keys.Enter)
			{
				CheckItem();
				return false;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Works only for Fields values. The typed ODBC name is treated as a caption and mapped to
		/// an internal name; the row with that name then gets the caption of the focused row's name
		/// as its ODBC name. For example, typing "Actual Cost" on the Device row sets the
		/// ActualCost row's ODBC name to "Device". The check stops if the typed text is not a
		/// caption, no row has the mapped name, or the focused name has no caption.
		/// </summary>
		private void CheckItem()
		{
			int rowCount = gridView1.RowCount;
			string odbcName = gridView1.EditingValue.ToString();
			string name = gridView1.GetRowCellValue(gridView1.FocusedRowHandle, colAdvName).ToString();

			DataRow foundItem = (gridView1.GetRow(0) as DataRowView).Row;
			var fieldConvertor = Value as Fields;
			if (fieldConvertor == null) return;
			if (fieldConvertor.GetLinkedName(odbcName, false) == odbcName) return;

			var linkedName = fieldConvertor.GetLinkedName(odbcName, false);
			foundItem = null;
			// Scans rows by row handle, from 0 to the grid's row count.
			for (var i = 0; i < rowCount; i++)
			{
				var row = (gridView1.GetRow(i) as DataRowView).Row;
				if (row.Field<string>("Name") == linkedName) { foundItem = row; break; }
			}
			if (foundItem == null) return;

			var linkedOdbcName = fieldConvertor.GetLinkedName(name, true);
			if (linkedOdbcName == name) return;
			foundItem["OdbcName"] = linkedOdbcName;
		}

        /// <summary>
        /// Optional second button, placed one pixel to the right of the sort button on the same
        /// line. The sort button is created in the constructor, so this method can be called at any
        /// time after construction.
        /// </summary>
        public void AddInsertBlankButton()
		{
			buttonInsertBlank = new Button();
			buttonInsertBlank.Text = "Insert Blank";
			int location_x = buttonSortByName.Location.X + buttonSortByName.Width + 1;
			buttonInsertBlank.Text = "Insert Blank";
			buttonInsertBlank.Location = new Point(location_x, buttonSortByName.Location.Y);
			buttonInsertBlank.Click += OnInsertBlankClick;
			buttonInsertBlank.AutoSize = true;
			this.Controls.Add(buttonInsertBlank);
		}

		/// <summary>
		/// The blank row goes into a table obtained from the value's GetDataTable, and then the
		/// drop-down closes with OK.
		/// </summary>
		private void OnInsertBlankClick(object sender, EventArgs e)
		{
			DataTable fieldDataTable = ((IFieldDatatableConvertible)Value).GetDataTable();

		    DataRow blankRow = fieldDataTable.NewRow();
            var lastRow = fieldDataTable.Rows.Count == 0 ? null : fieldDataTable.Rows[fieldDataTable.Rows.Count - 1];
			// The position is the last row's position plus 10, or 30000 when the table is empty;
			// after a row at 40 the blank row gets 50.
			blankRow["Position"] = lastRow == null ? 30000 : Convert.ToDouble(lastRow["Position"]) + 10.0;
			blankRow["Width"] = 0;
			// The new row's Name starts empty. Each time it equals a row's Name, the letter for
			// that row's index is appended (index 0 gives "A", index 2 gives "C") and the scan
			// restarts from the first row, so the final name matches none.
			for (var i=0;i<fieldDataTable.Rows.Count;i++)
			{
				if (blankRow["Name"].ToString() == fieldDataTable.Rows[i]["Name"].ToString())
				{
					blankRow["Name"] += ((char)(i+65)).ToString();
					i = -1;
				}
			}
            fieldDataTable.Rows.Add(blankRow);

			DialogResult = DialogResult.OK;
			editorService.CloseDropDown();
		}
		#endregion //OrderedListEditControl
    }
}
