/*
 * Drop-down editor for a list of holiday dates, shown side by side as a grid and a month calendar
 * over one DataTable. PopulateData binds a copy of the caller's table, and the grid edits it
 * directly. Double-click or Enter on the calendar and the Add button all go through AddHoliday,
 * which keeps one row per calendar day. Calendar cells are painted red for days in the table, so
 * each change refreshes the calendar. HolidayListEditor hosts the control in a property grid
 * drop-down and, on commit, hands the edited table to the HolidayListAdapter being edited.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using System.Globalization;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.JobCostMethods;
using DevExpress.XtraEditors.Controls;

namespace ElteLix.Administrator.ContextViews.Holidays
{
    [ToolboxItem(false)]
    public class HolidayListEditorControl : BaseEditorControl
    {
        private System.Data.DataTable holidays;

        /// <summary>
        /// Set only by PopulateData and null until then, so the handlers below need PopulateData to
        /// have run.
        /// </summary>
        public System.Data.DataTable Holidays {
            get { return holidays; }
            private set { holidays = value; }
        }

        public HolidayListEditorControl()
            : this(null)
        { }

        public HolidayListEditorControl(System.Windows.Forms.Design.IWindowsFormsEditorService editorService)
            : base(editorService)
        {
            // Designer setup must come first, because the key handler below needs dateNavigator1
            // to exist.
            InitializeComponent();

            dateNavigator1.PreviewKeyDown += new PreviewKeyDownEventHandler(dateNavigator1_PreviewKeyDown);
        }
        /// <summary>
        /// Binds a copy of the provided holiday table to the grid.
        /// </summary>
        /// <param name="dataTable">The holiday dates to edit.</param>
        public void PopulateData(System.Data.DataTable dataTable)
        {
            // Copy keeps edits off the caller's table until HolidayListEditor.Value assigns this
            // table back to the adapter.
            Holidays = dataTable.Copy();
            gridControl1.BindingContext = this.BindingContext;
            gridControl1.DataSource = Holidays;
            gridControl1.DataMember = null;
            // The view declares no columns and, like the console's other list views, creates none on
            // binding (AutoPopulateColumns is off), so the date and description columns are made from
            // the bound table here, as the filter list editors do after binding theirs.
            gridView1.PopulateColumns();
            gridControl1.Refresh();
        }

        private void OnHolidaySelectionChanged(object sender, EventArgs e)
        {

        }

        private void gridView1_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            // Only the date column is checked; the description column accepts any text.
            if (Constants.HolidayDateColumn.Equals(gridView1.FocusedColumn.FieldName))
            {
                if (e.Value != null)
                {
                    DateTime enteredDate = DateTime.MaxValue;
                    // The editor value is converted to string before parsing, so text that doesn't
                    // parse as a date under the current culture is rejected with an error shown in
                    // the cell.
                    if (!DateTime.TryParse(Convert.ToString(e.Value), out enteredDate))
                    {
                        e.ErrorText = "Invalid Date Entry.";
                        e.Valid = false;
                    }
                    else if (this.Holidays.Rows.Cast<DataRow>().Any(h => h[Constants.HolidayDateColumn] is DateTime && enteredDate.Date.Equals(((DateTime)h[Constants.HolidayDateColumn]).Date)))
                    {
                        // Reached when the parsed day matches an existing row by Date part alone,
                        // so a stored time of day can't produce a second entry for the same day.
                        e.ErrorText = "The Date entered is already in the list.";
                        e.Valid = false;
                    }
                }
            }
        }

        private bool IsHoliday(DateTime date)
        {
            // Rows whose date cell isn't a DateTime, such as a newly added row still holding
            // DBNull, are skipped instead of cast.
            return this.Holidays.Rows.Cast<DataRow>().Any(row => row[Constants.HolidayDateColumn] is DateTime && date.Date.Equals(((DateTime)row[Constants.HolidayDateColumn]).Date));
        }

        private void dateNavigator1_CustomDrawDayNumberCell(object sender, DevExpress.XtraEditors.Calendar.CustomDrawDayNumberCellEventArgs e)
        {

            // Runs for every visible day cell and scans the whole table each time; painting other
            // days white also clears the red from days that were removed.
            e.Appearance.BackColor = IsHoliday(e.Date) ? Color.Red : Color.White;
        }

        private void dateNavigator1_DoubleClick(object sender, EventArgs e)
        {
            // SelectionStart is the first day of the calendar's selection, so a multi-day
            // selection adds only that day.
            AddHoliday(dateNavigator1.SelectionStart, string.Empty);
        }

        private void AddHoliday(DateTime date, string description)
        {
            // A day already present isn't added again, but the method still focuses its existing
            // row below.
            if (!IsHoliday(date))
            {
                DataRow row = this.Holidays.NewRow();
                row[Constants.HolidayDateColumn] = date;
                row[Constants.HolidayDescriptionColumn] = description;

                this.Holidays.Rows.Add(row);
            }

            // Finds the row for this day whether it was just added or was already present.
            DataRow holiday = this.Holidays.Rows.Cast<DataRow>().FirstOrDefault(h => h[Constants.HolidayDateColumn] is DateTime && date.Date.Equals(((DateTime)h[Constants.HolidayDateColumn]).Date));
            if (holiday != null)
                gridView1.FocusedRowHandle = gridView1.GetRowHandle(this.Holidays.Rows.IndexOf(holiday));
            // Repaints the calendar so the new day turns red.
            dateNavigator1.Refresh();
            // Set even when the day was already in the list.
            this.Dirty = true;
        }

        private void Add_Click(object sender, EventArgs e)
        {
            // DateTime.Now carries the current time of day, but IsHoliday and the duplicate check
            // compare Date parts only. A second click on the same day therefore focuses the
            // existing row.
            AddHoliday(DateTime.Now, string.Empty);
            gridControl1.Focus();
        }

        private void Remove_Click(object sender, EventArgs e)
        {
            if (gridView1.SelectedRowsCount > 0 && MessageBox.Show("Are you sure you want to remove the selected Holiday dates?", "Confirm Removal", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.OK)
            {
                // Grid row handles are mapped to table indexes, which are then removed highest
                // first so each RemoveAt doesn't shift the rows still to go. For indexes 1 and 3,
                // removing 1 first would turn old row 4 into index 3.
                gridView1.GetSelectedRows().Select(i => gridView1.GetDataSourceRowIndex(i)).ToList().OrderByDescending(i => i).ToList().ForEach((i) =>
                {
                    this.Holidays.Rows.RemoveAt(i);
                });
            }
            // Runs whether or not the user confirmed, and also when nothing was selected.
            this.Dirty = true;
            dateNavigator1.Refresh();
        }

        private void gridControl1_KeyDown(object sender, KeyEventArgs e)
        {
            // Applies the same confirmation and highest-index-first removal as Remove_Click,
            // triggered by the Delete key while the grid has a selection.
            if (Keys.Delete == e.KeyData && gridView1.SelectedRowsCount > 0 && MessageBox.Show("Are you sure you want to remove the selected Holiday dates?", "Confirm Removal", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.OK)
            {
                gridView1.GetSelectedRows().Select(i => gridView1.GetDataSourceRowIndex(i)).ToList().OrderByDescending(i => i).ToList().ForEach((i) =>
                {
                    this.Holidays.Rows.RemoveAt(i);
                });
                this.Dirty = true;
                dateNavigator1.Refresh();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gridControl1 = new GridControl();
            this.gridView1 = new ElteLix.Administrator.ContextViews.NotCustomizableStyledGridView(this.components);
            this.Add = new System.Windows.Forms.Button();
            this.Remove = new System.Windows.Forms.Button();
            this.dateNavigator1 = new DevExpress.XtraScheduler.DateNavigator();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateNavigator1)).BeginInit();
            this.dateNavigator1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.gridControl1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.Add, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.Remove, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.dateNavigator1, 1, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(567, 284);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // gridControl1
            // 
            this.gridControl1.Location = new System.Drawing.Point(3, 33);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(280, 248);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            this.gridControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridControl1_KeyDown);
            // 
            // gridView1
            // 
            this.gridView1.Appearance.HideSelectionRow.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.gridView1.Appearance.HideSelectionRow.BackColor2 = System.Drawing.SystemColors.GradientInactiveCaption;
            this.gridView1.Appearance.HideSelectionRow.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            this.gridView1.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.gridView1.Appearance.HideSelectionRow.Options.UseBorderColor = true;
            this.gridView1.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.gridView1.Appearance.RowSeparator.BackColor = System.Drawing.SystemColors.Control;
            this.gridView1.Appearance.RowSeparator.BackColor2 = System.Drawing.SystemColors.Control;
            this.gridView1.Appearance.RowSeparator.ForeColor = System.Drawing.SystemColors.ScrollBar;
            this.gridView1.Appearance.RowSeparator.Options.UseBackColor = true;
            this.gridView1.Appearance.RowSeparator.Options.UseBorderColor = true;
            this.gridView1.Appearance.RowSeparator.Options.UseForeColor = true;
            this.gridView1.ColumnPanelRowHeight = 2;
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsMenu.EnableFooterMenu = false;
            this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView1.OptionsMenu.ShowAddNewSummaryItem = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.OptionsMenu.ShowAutoFilterRowItem = false;
            this.gridView1.OptionsMenu.ShowGroupSortSummaryItems = false;
            this.gridView1.OptionsNavigation.EnterMoveNextColumn = true;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.gridView1_ValidatingEditor);
            // 
            // Add
            // 
            this.Add.Location = new System.Drawing.Point(3, 3);
            this.Add.Name = "Add";
            this.Add.Size = new System.Drawing.Size(75, 23);
            this.Add.TabIndex = 1;
            this.Add.Text = "Add";
            this.Add.UseVisualStyleBackColor = true;
            this.Add.Click += new System.EventHandler(this.Add_Click);
            // 
            // Remove
            // 
            this.Remove.Location = new System.Drawing.Point(289, 3);
            this.Remove.Name = "Remove";
            this.Remove.Size = new System.Drawing.Size(75, 23);
            this.Remove.TabIndex = 2;
            this.Remove.Text = "Remove";
            this.Remove.UseVisualStyleBackColor = true;
            this.Remove.Click += new System.EventHandler(this.Remove_Click);
            // 
            // dateNavigator1
            // 
            this.dateNavigator1.AutoSize = true;
            this.dateNavigator1.Location = new System.Drawing.Point(289, 33);
            this.dateNavigator1.Name = "dateNavigator1";
            this.dateNavigator1.Size = new System.Drawing.Size(275, 248);
            this.dateNavigator1.TabIndex = 3;
            this.dateNavigator1.Text = "New Holiday";
            this.dateNavigator1.CustomDrawDayNumberCell += new DevExpress.XtraEditors.Calendar.CustomDrawDayNumberCellEventHandler(this.dateNavigator1_CustomDrawDayNumberCell);
            this.dateNavigator1.DoubleClick += new System.EventHandler(this.dateNavigator1_DoubleClick);
            // 
            // HolidayDateEntryControl
            // 
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "HolidayDateEntryControl";
            this.Size = new System.Drawing.Size(567, 284);
            this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateNavigator1)).EndInit();
            this.dateNavigator1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private void dateNavigator1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Enter on the calendar adds the selected day, the keyboard counterpart of a
            // double-click.
            if (Keys.Enter == e.KeyData)
            {
                dateNavigator1.Focus();
                AddHoliday(dateNavigator1.SelectionStart, string.Empty);
            }
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraScheduler.DateNavigator dateNavigator1;
        private GridControl gridControl1;
        private NotCustomizableStyledGridView gridView1;
        private System.Windows.Forms.Button Add;
        private System.Windows.Forms.Button Remove;
        private System.ComponentModel.IContainer components;
        
    }
    /// <summary>
    /// A user interface Type editor for editing a list of holiday dates
    /// </summary>
    internal class HolidayListEditor : BaseUITypeEditor
    {
        /// <summary>
        /// Constructor. 
        /// </summary>
        public HolidayListEditor()
            : base(typeof(HolidayListEditorControl))
        {
           
        }
        
        /// <summary>
        /// DropDown shows the control under the property's cell instead of in a modal dialog.
        /// </summary>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
        }
        /// <summary>
        /// Fills the editor control with the specified 'value'.
        /// </summary>
        /// <param name="control">Typically a HolidayListEditorControl.</param>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        public override void SetupEntryControl(Control control, ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            base.SetupEntryControl(control, context, provider, value);
            ((HolidayListEditorControl)control).PopulateData(((HolidayListAdapter)value).Holidays);
        }
        /// <summary>
        /// Returns an updated instance of the 'originalValue' parameter, based on the values currently selected in the control.
        /// </summary>
        /// <param name="control">Typically a HolidayListEditorControl.</param>
        /// <param name="originalValue"></param>
        /// <returns></returns>
        public override object Value(Control control, object originalValue)
        {
            // The control must be a HolidayListEditorControl and originalValue a
            // HolidayListAdapter, or the casts throw InvalidCastException.
            HolidayListEditorControl holidayListControl = (HolidayListEditorControl)control;
            ((HolidayListAdapter)originalValue).Holidays = holidayListControl.Holidays;
            // Returns the same adapter instance, now holding the control's table.
            return ((HolidayListAdapter)originalValue);
        }
    }
}
