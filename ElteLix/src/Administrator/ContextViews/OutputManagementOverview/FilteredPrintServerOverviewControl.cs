/*
 * Stacks a five-column filter grid above a print server overview inside a two-row table, and both
 * grids bind the same list after a refresh. Each column displays diagram objects through its own
 * format provider and filters through a checked-list popup filled with the distinct display texts
 * of all rows. Cells matching the active filter are painted orange, and filter changes are
 * reported to the overview's diagram. Column widths travel both ways by position: this grid's
 * widths are pushed to the overview when sizes change, and the overview's visible widths are
 * pulled back when FixColumnWidths runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using ElteLix.Library.Utility;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    public partial class FilteredPrintServerOverviewControl : UserControl
    {
        private DiagramElement filterDigramElement;

        /// <summary>
        /// Starts with an empty bound list, so the grid has a data source before the first refresh.
        /// Each display column gets its own DiagramObjectFormatProvider instance. The print group
        /// column also uses a checked-list popup even though its auto-filter row is off.
        /// </summary>
        public FilteredPrintServerOverviewControl()
        {
            InitializeComponent();
            gridControl1.DataSource = new BindingList<DiagramObject>();
            printGroupColumn.DisplayFormat.Format = Activator.CreateInstance(typeof(DiagramObjectFormatProvider)) as IFormatProvider;
            userColumn.DisplayFormat.Format = Activator.CreateInstance(typeof(DiagramObjectFormatProvider)) as IFormatProvider;
            queueColumn.DisplayFormat.Format = Activator.CreateInstance(typeof(DiagramObjectFormatProvider)) as IFormatProvider;
            releaseStationColumn.DisplayFormat.Format = Activator.CreateInstance(typeof(DiagramObjectFormatProvider)) as IFormatProvider;
            deviceColumn.DisplayFormat.Format = Activator.CreateInstance(typeof(DiagramObjectFormatProvider)) as IFormatProvider;

            printGroupColumn.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
            gridView1.ActiveFilter.Changed += new EventHandler(ActiveFilter_Changed);
            gridView1.ColumnSizesChanged += new EventHandler(gridView1_ColumnSizesChanged);
            gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(gridView1_CustomDrawCell);
            gridView1.ShowFilterPopupCheckedListBox += new DevExpress.XtraGrid.Views.Grid.FilterPopupCheckedListBoxEventHandler(gridView1_ShowFilterPopupCheckedListBox);
            gridView1.FilterPopupValues += new GridView.FilterPopupValuesDelegate(gridView1_FilterPopupValues);
        }

        /// <summary>
        /// Copies widths by position into the overview grid's first five columns. That grid must
        /// have at least five columns in the same order as this one.
        /// </summary>
        void gridView1_ColumnSizesChanged(object sender, EventArgs e)
        {
            this.PrintServerOverviewControl.GridView.Columns[0].Width = this.printGroupColumn.Width;
            this.PrintServerOverviewControl.GridView.Columns[1].Width = this.userColumn.Width;
            this.PrintServerOverviewControl.GridView.Columns[2].Width = this.queueColumn.Width;
            this.PrintServerOverviewControl.GridView.Columns[3].Width = this.releaseStationColumn.Width;
            this.PrintServerOverviewControl.GridView.Columns[4].Width = this.deviceColumn.Width;
        }

        /// <summary>
        /// custom draw bkgd of active filters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            try
            {
                if (!gridView1.ActiveFilter.IsEmpty)
                {
                    if (e.Column == null
                            || e.Column.FilterInfo == null
                            || e.Column.FilterInfo.Value == null)
                        return;
                    // Only string cells are compared, using a substring test of the cell text for
                    // the text form of the column's filter value.
                    // Any exception is logged and swallowed so drawing continues.
                    string cellText = e.CellValue as string;
                    if ((cellText != null)
                            && (cellText.IndexOf(e.Column.FilterInfo.Value.ToString()) >= 0))
                        e.Appearance.BackColor = Color.Orange;

                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// filter popups can lose their checks,
        /// usually when back from the printer control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void gridView1_ShowFilterPopupCheckedListBox(object sender, FilterPopupCheckedListBoxEventArgs e)
        {
            if ((gridView1.FilterPopupValues != null) && (e.Column != null)
                    && (e.Column.FilterInfo != null) && (e.Column.FilterInfo.Value != null))
            {
                object[] values = gridView1.FilterPopupValues(e.Column);
                if ((values == null) || (values.Length == 0) || (values[0] == null))
                    return;
                string firstValue = e.Column.FilterInfo.Value.ToString();
                for (int ii = 0; ii < e.CheckedComboBox.Items.Count; ii++)
                    if ((e.CheckedComboBox.Items[ii].Value != null)
                            && (e.CheckedComboBox.Items[ii].Value.ToString() == firstValue))
                        e.CheckedComboBox.Items[ii].CheckState = CheckState.Checked;
            }
        }

        /// <summary>
        /// Scans all list-source rows, which ignores any active filter. It keeps each distinct
        /// non-empty display text in first-seen order, with the text as both caption and value. For
        /// example, rows A, B, A and blank give A then B. A null column yields an empty array.
        /// </summary>
        object[] gridView1_FilterPopupValues(DevExpress.XtraGrid.Columns.GridColumn column)
        {
            List<object> values = new List<object>();
            List<string> texts = new List<string>();
            if (column == null)
                return values.ToArray();
            for (int i = 0; i < gridView1.DataController.ListSourceRowCount; i++)
            {
                object value = gridView1.GetListSourceRowCellValue(i, column);
                string text = column.DisplayFormat.GetDisplayText(value);
                if (string.IsNullOrEmpty(text) || texts.Contains(text))
                    continue;
                texts.Add(text);
                values.Add(new FilterItem(text, text));
            }
            return values.ToArray();
        }

        private void ActiveFilter_Changed(object sender, EventArgs e)
        {
            // Brings the users column into view whenever a filter is active, and then tells the
            // diagram whether the filter has left no rows.
            if (!gridView1.ActiveFilter.IsEmpty)
                gridView1.MakeColumnVisible(userColumn);
            this.PrintServerOverviewControl.DiagramDesignControl.RaiseOnDemandPrintDependenciesChanged(gridView1.RowCount == 0);
        }

        public void FixColumnWidths()
        {
            // Switching auto-width off and back on leaves it on and forces the columns to be
            // refitted to the control. The overview then fixes its own widths, and its visible
            // widths are copied back by position into this grid.
            gridView1.PerformAutoColumnSizing();
            gridView1.OptionsView.ColumnAutoWidth = false;
            gridView1.OptionsView.ColumnAutoWidth = true;
            this.PrintServerOverviewControl.GridView.FixColumnWidths();
            printGroupColumn.Width = this.PrintServerOverviewControl.GridView.Columns[0].VisibleWidth;
            userColumn.Width = this.PrintServerOverviewControl.GridView.Columns[1].VisibleWidth;
            queueColumn.Width = this.PrintServerOverviewControl.GridView.Columns[2].VisibleWidth;
            releaseStationColumn.Width = this.PrintServerOverviewControl.GridView.Columns[3].VisibleWidth;
            deviceColumn.Width = this.PrintServerOverviewControl.GridView.Columns[4].VisibleWidth;
        }

        public void SelectDataObject(DataObject dataObject)
        {
        }

        public void OnRefresh(bool repopulate)
        {
            // The overview refreshes first, and this grid is then bound to the overview's data
            // source. The DiagramObjects getter casts that source to BindingList, so it throws if
            // the shared source is any other type.
            printServerOverviewControl.OnRefresh(repopulate);
            gridControl1.DataSource = printServerOverviewControl.GridControl.DataSource;
        }

        public void ResetFilter()
        {
            // These field names must match the FieldName values set on the columns in
            // InitializeComponent; an unknown name would give a null column here. After the
            // per-column filters are cleared, the whole view filter is cleared too.
            gridView1.Columns["PrintGroup"].FilterInfo = null;
            gridView1.Columns["UserFormattedString"].FilterInfo = null;
            gridView1.Columns["QueueFormattedString"].FilterInfo = null;
            gridView1.Columns["IPHostName"].FilterInfo = null;
            gridView1.Columns["DeviceIPHostName"].FilterInfo = null;
            gridView1.ClearColumnsFilter();
            gridView1.ClearFilter();
        } 

        public virtual void FilterObject()
        {
            // No resizing happens in the designer, because the sizing code reads live control
            // widths.
            if (DesignMode)
                return;
            gridView1.AutoSizeViewColumns();
        }
        
        public void HideFilter()
        {
            // Besides hiding the auto-filter row, this clears any column filters so rows do not
            // stay filtered behind a hidden row.
            gridView1.OptionsView.ShowAutoFilterRow = false;
            gridView1.ClearColumnsFilter();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DiagramElement FilterDigramElement 
        { 
            get 
            { 
                return filterDigramElement; 
            }
            set
            {
                filterDigramElement = value;
            }
        }

        public DiagramElementSize DiagramElementSize
        {
            get
            {
                // Only the two exact sizes 390x63 and 390x96 read as Small and Normal. Any other
                // size, for example 390x100, reads as Large. Setting a size always keeps the width
                // at 390 and maps Large and any unknown value to a height of 128.
                return this.Size == new Size(390, 63) ? DiagramElementSize.Small : this.Size == new Size(390, 96) ? DiagramElementSize.Normal : DiagramElementSize.Large;
            }
            set
            {
                switch (value)
                {
                    case (DiagramElementSize.Small):
                        this.Size = new Size(390, 63);
                        break;
                    case (DiagramElementSize.Normal):
                        this.Size = new Size(390, 96);
                        break;
                    default:
                        this.Size = new Size(390, 128);
                        break;
                }
            }
        }

        public PrintServerOverviewControl PrintServerOverviewControl
        {
            get
            {
                return printServerOverviewControl;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BindingList<DiagramObject> DiagramObjects
        {
            get
            {
                return (BindingList<DiagramObject>)gridControl1.DataSource;
            }
            set
            {
                gridControl1.DataSource = value;
            }
        }
        public GridView GridView
        {
            get
            {
                return gridView1;
            }
        }

        public GridColumn PrintGroupColumn
        {
            get
            {
                return printGroupColumn;
            }
        }

        public GridColumn UserColumn
        {
            get
            {
                return userColumn;
            }
        }

        public GridColumn QueueColumn
        {
            get
            {
                return queueColumn;
            }
        }

        public GridColumn ReleaseStationColumn
        {
            get
            {
                return releaseStationColumn;
            }
        }

        public GridColumn DeviceColumn
        {
            get
            {
                return deviceColumn;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container's components before the base control disposal.
            if ((disposing) && (components != null)) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Designer layout: the table splits 128 pixels roughly 29.3 to 70.7 percent, about 37 and
        /// 91, which matches the heights given to the filter grid and the overview. The print group
        /// column is fixed at 55 pixels and is declared unbound Boolean. Columns that are neither
        /// visible nor filtered are absent.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new FilteredGridView();
            this.printGroupColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.userColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.queueColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.releaseStationColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.deviceColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.printServerOverviewControl = new PrintServerOverviewControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Margin = new System.Windows.Forms.Padding(0);
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(390, 37);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.printGroupColumn,
            this.userColumn,
            this.queueColumn,
            this.releaseStationColumn,
            this.deviceColumn});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ShowIndicator = false;
            // 
            // printGroupColumn
            // 
            this.printGroupColumn.Caption = "Print Group";
            this.printGroupColumn.FieldName = "PrintGroup";
            this.printGroupColumn.MaxWidth = 55;
            this.printGroupColumn.MinWidth = 55;
            this.printGroupColumn.Name = "printGroupColumn";
            this.printGroupColumn.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.printGroupColumn.OptionsColumn.FixedWidth = true;
            this.printGroupColumn.OptionsFilter.AllowAutoFilter = false;
            this.printGroupColumn.UnboundType = DevExpress.Data.UnboundColumnType.Boolean;
            this.printGroupColumn.Visible = true;
            this.printGroupColumn.VisibleIndex = 0;
            this.printGroupColumn.Width = 55;
            // 
            // userColumn
            // 
            this.userColumn.Caption = "Users";
            this.userColumn.FieldName = "UserFormattedString";
            this.userColumn.MinWidth = 65;
            this.userColumn.Name = "userColumn";
            this.userColumn.OptionsFilter.AllowAutoFilter = false;
            this.userColumn.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.userColumn.Visible = true;
            this.userColumn.VisibleIndex = 1;
            this.userColumn.Width = 65;
            // 
            // queueColumn
            // 
            this.queueColumn.Caption = "Queues";
            this.queueColumn.FieldName = "QueueFormattedString";
            this.queueColumn.MinWidth = 95;
            this.queueColumn.Name = "queueColumn";
            this.queueColumn.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.queueColumn.OptionsFilter.AllowAutoFilter = false;
            this.queueColumn.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.queueColumn.Visible = true;
            this.queueColumn.VisibleIndex = 2;
            this.queueColumn.Width = 95;
            // 
            // releaseStationColumn
            // 
            this.releaseStationColumn.Caption = "Release Stations";
            this.releaseStationColumn.FieldName = "IPHostName";
            this.releaseStationColumn.MinWidth = 140;
            this.releaseStationColumn.Name = "releaseStationColumn";
            this.releaseStationColumn.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.releaseStationColumn.OptionsFilter.AllowAutoFilter = false;
            this.releaseStationColumn.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.releaseStationColumn.Visible = true;
            this.releaseStationColumn.VisibleIndex = 3;
            this.releaseStationColumn.Width = 169;
            // 
            // deviceColumn
            // 
            this.deviceColumn.Caption = "Devices";
            this.deviceColumn.FieldName = "DeviceIPHostName";
            this.deviceColumn.MinWidth = 100;
            this.deviceColumn.Name = "deviceColumn";
            this.deviceColumn.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.deviceColumn.OptionsFilter.AllowAutoFilter = false;
            this.deviceColumn.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.deviceColumn.Visible = true;
            this.deviceColumn.VisibleIndex = 4;
            this.deviceColumn.Width = 100;
            // 
            // printServerOverviewControl
            // 
            this.printServerOverviewControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.printServerOverviewControl.Location = new System.Drawing.Point(0, 37);
            this.printServerOverviewControl.Margin = new System.Windows.Forms.Padding(0);
            this.printServerOverviewControl.Name = "printServerOverviewControl";
            this.printServerOverviewControl.Size = new System.Drawing.Size(390, 91);
            this.printServerOverviewControl.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.gridControl1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.printServerOverviewControl, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 29.27536F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 70.72464F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(390, 128);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // FilteredPrintServerOverviewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FilteredPrintServerOverviewControl";
            this.Size = new System.Drawing.Size(390, 128);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Assigned in InitializeComponent and disposed in Dispose when not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private FilteredGridView gridView1;
        private GridColumn printGroupColumn;
        private GridColumn userColumn;
        private GridColumn queueColumn;
        private GridColumn releaseStationColumn;
        private GridColumn deviceColumn;
        private PrintServerOverviewControl printServerOverviewControl;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

    }
}
