/*
 * Provides the drop-down control that edits a profile's grouping. It shows a grid of grouped
 * columns with a three-state sort cell and an aggregate combo box, plus two labels naming the
 * first and second group-by columns. The grid is fed from the bound ExportGroupings through its
 * DataTable conversion, and picking an aggregate refreshes the labels from the last table built.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Diagnostics.CodeAnalysis;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using ElteLix.Administrator.ContextViews.ImportExportProfiles;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.DataExports
{
    [ToolboxItem(false)]
    public class ExportGroupingEditControl : BaseEditorControl
    {
        /// <summary>
        /// Index 0 is an empty 16 by 16 image used for the grayed state; indexes 1 and 2 are the
        /// down and up arrows.
        /// </summary>
        Bitmap[] icons = new [] { new Bitmap(16, 16), Resources.Down, Resources.Up };


        Queue<DataRow> groupBys = new Queue<DataRow>();
        private DataTable dataSource;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelFirstGroupBy;
        private System.Windows.Forms.Label labelThenGroupBy;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraGrid.Columns.GridColumn GroupBy;
        private DevExpress.XtraGrid.Columns.GridColumn ColumnName;
        private DevExpress.XtraGrid.Columns.GridColumn ColumnAggregate;
        private NotCustomizableStyledGridView gridView1;

        public ExportGroupingEditControl()
            : this(null)
        {
        }

        /// <summary>
        /// The check edit stores 0 when checked, -1 when unchecked and 1 when grayed, and shows the
        /// up, down and blank images for those states, so the GroupBy cell works as a three-way
        /// toggle. The combo lists every Aggregate value.
        /// </summary>
        public ExportGroupingEditControl(IWindowsFormsEditorService editorService) : base(editorService)
        {
            InitializeComponent();

            gridView1.OptionsView.ColumnAutoWidth = false;
            repositoryItemCheckEdit1.ValueChecked = 0;
            repositoryItemCheckEdit1.ImageGrayed = icons[0];
            repositoryItemCheckEdit1.ValueUnchecked = -1;
            repositoryItemCheckEdit1.ImageUnchecked = icons[1];
            repositoryItemCheckEdit1.ValueGrayed = 1;
            repositoryItemCheckEdit1.ImageChecked = icons[2];

            repositoryItemComboBox1.Items.AddRange(Enum.GetValues(typeof(Aggregate)));
            repositoryItemComboBox1.EditValueChanged += new System.EventHandler(this.repositoryItemComboBox1_EditValueChanged);
        }

        public DataTable DataSource
        {
            // Builds a new table from the bound groupings on every read and keeps it in dataSource
            // for the label update. A table assigned here is bound as it is; returns null when
            // nothing is bound.
            get
            {
                ExportGroupings grouping = this.EditorBoundValue as ExportGroupings;
                if (grouping == null) return dataSource = this.EditorBoundValue as DataTable;
                dataSource = ((IFieldDatatableConvertible)grouping).GetDataTable();
                return dataSource;
            }
            set
            {
                base.EditorBoundValue = value;
                this.BindDataSource();
            }
        }

        protected virtual void BindDataSource()
        {
            // Clearing DataSource and DataMember first makes the grid drop its old binding before
            // the new table is attached.
            gridControl1.DataSource = null;
            gridControl1.DataMember = null;
            DataTable table = DataSource;
            gridControl1.DataSource = table;
            gridControl1.DataMember = table == null ? null : table.TableName;
        }


        private void gridView1_MouseDown(object sender, MouseEventArgs e)
        {
            // to combat the Bands control
            if (sender is GridView && (sender as GridView).IsNewItemRow((sender as GridView).DataRowCount - 1)) return;
        }

        private void gridView1_ShownEditor(object sender, EventArgs e)
        {
        }

        private void repositoryItemComboBox1_EditValueChanged(object param0, EventArgs param1)
        {
            UpdateGroupByTexts();
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "System.Windows.Forms.Control.Dispose")]
        private void UpdateGroupByTexts()
        {
            var dsWithoutNewRowSentinel = this.dataSource;
            if (dsWithoutNewRowSentinel == null || dsWithoutNewRowSentinel.Rows.Count == 0) this.labelFirstGroupBy.Text = this.labelThenGroupBy.Text = "Undefined";
            else
            {
                // The rows come and are stored in grouping order; the GroupBy cell holds the sort
                // toggle's 0, -1 or 1, not the order.
                this.labelFirstGroupBy.Text = (from r in dsWithoutNewRowSentinel.Select() select r["ColumnName"] as string).FirstOrDefault() ?? "Undefined";
                this.labelThenGroupBy.Text = (from r in dsWithoutNewRowSentinel.Select() select r["ColumnName"] as string).Skip(1).FirstOrDefault() ?? "None";
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the grid docked at the top and filtered on its Selected field. The column name
        /// is read-only and cannot take focus, and the two value labels sit beside their captions
        /// below the grid.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportGroupingEditControl));
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new NotCustomizableStyledGridView();
            this.GroupBy = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.ColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ColumnAggregate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelFirstGroupBy = new System.Windows.Forms.Label();
            this.labelThenGroupBy = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1,
            this.repositoryItemComboBox1});
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.ActiveFilterString = "Selected";
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.GroupBy,
            this.ColumnName,
            this.ColumnAggregate});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsFind.ShowFindButton = false;
            this.gridView1.OptionsLayout.StoreAppearance = true;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView1.OptionsView.ShowDetailButtons = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            this.gridView1.ShownEditor += new System.EventHandler(this.gridView1_ShownEditor);
            this.gridView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridView1_MouseDown);
            // 
            // GroupBy
            // 
            this.GroupBy.Caption = "Sort By";
            this.GroupBy.ColumnEdit = this.repositoryItemCheckEdit1;
            this.GroupBy.FieldName = "GroupBy";
            this.GroupBy.Name = "GroupBy";
            this.GroupBy.Visible = true;
            this.GroupBy.VisibleIndex = 0;
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AllowGrayed = true;
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            this.repositoryItemCheckEdit1.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
            // 
            // ColumnName
            // 
            this.ColumnName.Caption = "Column Name";
            this.ColumnName.FieldName = "ColumnName";
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.OptionsColumn.AllowEdit = false;
            this.ColumnName.OptionsColumn.AllowFocus = false;
            this.ColumnName.Visible = true;
            this.ColumnName.VisibleIndex = 1;
            // 
            // ColumnAggregate
            // 
            this.ColumnAggregate.Caption = "Aggregate";
            this.ColumnAggregate.ColumnEdit = this.repositoryItemComboBox1;
            this.ColumnAggregate.FieldName = "Aggregate";
            this.ColumnAggregate.Name = "ColumnAggregate";
            this.ColumnAggregate.Visible = true;
            this.ColumnAggregate.VisibleIndex = 2;
            // 
            // repositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.AutoHeight = false;
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 160);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(102, 20);
            this.label1.TabIndex = 1;
            this.label1.Text = "First Group By";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 200);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(171, 20);
            this.label2.TabIndex = 2;
            this.label2.Text = "Then Group By Column";
            // 
            // labelFirstGroupBy
            // 
            this.labelFirstGroupBy.AutoSize = true;
            this.labelFirstGroupBy.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelFirstGroupBy.Location = new System.Drawing.Point(180, 160);
            this.labelFirstGroupBy.Name = "labelFirstGroupBy";
            this.labelFirstGroupBy.Size = new System.Drawing.Size(75, 20);
            this.labelFirstGroupBy.TabIndex = 1;
            this.labelFirstGroupBy.Text = "Undefined";
            // 
            // labelThenGroupBy
            // 
            this.labelThenGroupBy.AutoSize = true;
            this.labelThenGroupBy.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelThenGroupBy.Location = new System.Drawing.Point(180, 200);
            this.labelThenGroupBy.Name = "labelThenGroupBy";
            this.labelThenGroupBy.Size = new System.Drawing.Size(40, 20);
            this.labelThenGroupBy.TabIndex = 2;
            this.labelThenGroupBy.Text = "None";
            // 
            // ExportGroupingEditControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelThenGroupBy);
            this.Controls.Add(this.labelFirstGroupBy);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.gridControl1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ExportGroupingEditControl";
            this.Size = new System.Drawing.Size(256, 320);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
