/*
 * A drop-down property-grid editor for per-page cost overrides. PerPageEditor fills a
 * PerPageEditorControl with a DataTable of price lines, taken from the current value or loaded by
 * the job cost method's Id. The control shows paper-size and overridable attributes in two checked
 * lists and the same table in a banded grid. Checking items makes each row's
 * JobCostAttributeCombination share, exclude or compare rows. The grid view's Modified flag
 * decides whether Value returns a new PerPageAttributeCosts or the original object. PopulateData
 * must run before any check event, because the handlers use the table it stores.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ElteLix.Administrator.ContextViews.JobCostMethods
{
    public class PerPageEditorControl : ElteLix.Administrator.ContextViews.UITypeEditors.BaseEditorControl
    {
        #region Private Members
        /// <summary>
        /// Null until PopulateData. Once set, it is the grid's data source, the table the check
        /// handlers change, and what PriceLines returns.
        /// </summary>
        private System.Data.DataTable priceLines;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.CheckedListBoxControl PaperSizeCheckedList;
        private DevExpress.XtraEditors.CheckedListBoxControl AttributeCheckedList;
        private GridControl PriceLineGridControl;
        private StyledBandedGridView PriceLineGridView;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        #endregion

        #region Constructor
        public PerPageEditorControl()
            : this(null)
        {
        }

        public PerPageEditorControl(System.Windows.Forms.Design.IWindowsFormsEditorService editorService)
            : base(editorService)
        {
            InitializeComponent();
        }

        #endregion

        #region Getter
        public System.Data.DataTable PriceLines
        {
            get { return priceLines; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// priceLines is assigned first, so priceLine and priceLines are the same table from here
        /// on. GetPerPageCostAttributeLines therefore gets that one table twice.
        /// </summary>
        public void PopulateData(System.Data.DataTable priceLine, bool hasCopyLineConfiguration)
        {
            priceLines = priceLine;

            DataRow[] PaperSizeRows = priceLine.Select(DataCostElement.JobCostAttributeUsage + MultiPurposeConstants.EqualsSign + JobCostAttributeUsage.PaperSize.Value);
            // This LINQ query runs again each time it is enumerated. The loop below and every
            // SetAvailableJobAttributes call get freshly built JobCostAttribute objects.
            IEnumerable<JobCostAttribute> paperSizes =
                                (from DataRow row in PaperSizeRows select new JobCostAttribute(row));

            DataRow[] priceRows = priceLine.Select(DataCostElement.JobCostAttributeConfigurationUsage + MultiPurposeConstants.EqualsSign + JobCostAttributeConfigurationUsage.Overridable.Value);
            IEnumerable<JobCostAttribute> jobCostAttributes =
                                (from DataRow row in priceRows select new JobCostAttribute(row));

            foreach (JobCostAttribute attribute in paperSizes)
            {
                JobCostMethodDB.GetPerPageCostAttributeLines(PaperSizeCheckedList, attribute, priceLine, priceLines);
            }

            // The grid is bound before the attribute loop, so each SetAvailableJobAttributes call
            // gets a view already showing priceLines.
            PriceLineGridControl.DataSource = priceLines;

            foreach (JobCostAttribute attribute in jobCostAttributes)
            {
                JobCostMethodDB.SetAvailableJobAttributes(priceLines, PriceLineGridView, attribute, paperSizes);
            }
            // Uses the same filter as priceRows, so the list shows exactly the overridable rows.
            // CurrentRows leaves out deleted rows.
            AttributeCheckedList.DataSource = new DataView(priceLine, DataCostElement.JobCostAttributeConfigurationUsage + MultiPurposeConstants.EqualsSign + JobCostAttributeConfigurationUsage.Overridable.Value, null, DataViewRowState.CurrentRows);
            AttributeCheckedList.DisplayMember = DataCostElement.JobCostAttributeName;

            // Copy-line attributes stay listed but can only be checked when the job cost method
            // has a copy-line configuration.
            foreach (var acli in this.AttributeCheckedList.Items.Cast<DevExpress.XtraEditors.Controls.CheckedListBoxItem>().Where(o => ((DataRowView)o.Value).Row[DataCostElement.JobCostAttributeUsage].Equals(JobCostAttributeUsage.CopyLine.Value)))
            {
                acli.Enabled = hasCopyLineConfiguration;
            }

            // Reset after loading so setup work does not count as an edit. The handler is attached
            // after the reset, so row changes made during loading never set Modified.
            Modified = false;
            // Checking a paper size or attribute, or typing a cost, changes the price lines: the editor's value changed and OK saves it.
            priceLines.RowChanged += (sender, e) => { Modified = true; EanbleOkButton = true; };
        }

        #region Form Information
        /// <summary>
        /// Stored only on the grid view, so grid edits and the RowChanged handler set one shared
        /// flag. PerPageEditor.Value reads this flag.
        /// </summary>
        public override bool Modified
        {
            get
            {
                return PriceLineGridView.Modified;
            }
            set
            {
                PriceLineGridView.Modified = value;
            }
        }
        #endregion

        #endregion

        #region Event Handlers
        /// <summary>
        /// Wired only to PaperSizeCheckedList and raised before the state changes. An OldValue of
        /// Unchecked means the item is being checked, so rows are shared. Any other old state,
        /// including Indeterminate, removes them.
        /// </summary>
        private void OnItemChecking(object sender, DevExpress.XtraEditors.Controls.ItemCheckingEventArgs e)
        {
            JobCostAttribute attribute = new JobCostAttribute(((DataRowView)(((DevExpress.XtraEditors.CheckedListBoxControl)sender).Items[e.Index].Value)).Row);

            if (e.OldValue == CheckState.Unchecked)
            {
                AddPriceLines(attribute);
            }
            else
            {
                RemovePriceLines(attribute);
            }
            
            PriceLineGridView.BestFitColumns();
        }

        /// <summary>
        /// Wired to both lists and raised after the change. Each row's combination cell is found by
        /// the column name ReferenceType.Name + Separator + ID.Name. When an item becomes checked,
        /// each cell compares itself with the table, then the item is set to Checked explicitly.
        /// Unchecking only refits the columns.
        /// </summary>
        private void OnItemChecked(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            JobCostAttribute attribute = new JobCostAttribute(((DataRowView)(((DevExpress.XtraEditors.CheckedListBoxControl)sender).Items[e.Index].Value)).Row);

            if (e.State == CheckState.Checked)
            {
                foreach (DataRow row in priceLines.Rows)
                {
                    ((ElteLix.Administrator.ContextViews.JobCostMethods.JobCostAttributeCombination)row[attribute.ReferenceType.Name + Common.Separator + Column.ID.Name]).CompareTable(priceLines);
                }
                ((DevExpress.XtraEditors.CheckedListBoxControl)sender).SetItemCheckState(e.Index, CheckState.Checked);
            }
            PriceLineGridView.BestFitColumns();
        }

        /// <summary>
        /// Every row's cell for this attribute's reference type must hold a
        /// JobCostAttributeCombination, or the cast throws InvalidCastException.
        /// </summary>
        private void RemovePriceLines(JobCostAttribute jobCostAttribute)
        {
            foreach (DataRow row in priceLines.Rows)
            {
                ((ElteLix.Administrator.ContextViews.JobCostMethods.JobCostAttributeCombination)row[jobCostAttribute.ReferenceType.Name + Common.Separator + Column.ID.Name]).ExcludeRows(jobCostAttribute, priceLines);
            }
        }

        /// <summary>
        /// The counterpart of RemovePriceLines: the same per-row cell lookup, calling ShareRows
        /// instead of ExcludeRows.
        /// </summary>
        private void AddPriceLines(JobCostAttribute jobCostAttribute)
        {
            foreach (DataRow row in priceLines.Rows)
            {
                ((ElteLix.Administrator.ContextViews.JobCostMethods.JobCostAttributeCombination)row[jobCostAttribute.ReferenceType.Name + Common.Separator + Column.ID.Name]).ShareRows(jobCostAttribute, priceLines);
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        ///
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        ///
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.PriceLineGridControl = new GridControl();
            this.PriceLineGridView = new StyledBandedGridView(components);
            this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.PaperSizeCheckedList = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.AttributeCheckedList = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            Panel_Internal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PriceLineGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PriceLineGridView)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PaperSizeCheckedList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AttributeCheckedList)).BeginInit();
            this.SuspendLayout();
            // 
            // PriceLineGridControl
            // 
            this.PriceLineGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            gridLevelNode1.LevelTemplate = this.PriceLineGridView;
            gridLevelNode1.RelationName = "Level1";
            this.PriceLineGridControl.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.PriceLineGridControl.Location = new System.Drawing.Point(0, 164);
            this.PriceLineGridControl.MainView = this.PriceLineGridView;
            this.PriceLineGridControl.Name = "PriceLineGridControl";
            this.PriceLineGridControl.Size = new System.Drawing.Size(480, 140);
            this.PriceLineGridControl.TabIndex = 0;
            this.PriceLineGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.PriceLineGridView});
            // 
            // PriceLineGridView
            // 
            this.PriceLineGridView.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand1});
            this.PriceLineGridView.GridControl = this.PriceLineGridControl;
            this.PriceLineGridView.Name = "PriceLineGridView";
            this.PriceLineGridView.OptionsBehavior.AlignGroupSummaryInGroupRow = DevExpress.Utils.DefaultBoolean.False;
            this.PriceLineGridView.OptionsView.ShowAutoFilterRow = false;
            this.PriceLineGridView.OptionsView.ShowBands = false;
            this.PriceLineGridView.OptionsView.ShowGroupPanel = false;
            this.PriceLineGridView.ViewCaption = "";
            // 
            // gridBand1
            // 
            this.gridBand1.Caption = "gridBand1";
            this.gridBand1.Name = "gridBand1";
            this.gridBand1.VisibleIndex = 0;
            this.gridBand1.Width = 150;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.PriceLineGridControl, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.PaperSizeCheckedList, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.AttributeCheckedList, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.label2, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label3, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.label5, 1, 4);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(480, 324);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // PaperSizeCheckedList
            // 
            this.PaperSizeCheckedList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PaperSizeCheckedList.Location = new System.Drawing.Point(3, 3);
            this.PaperSizeCheckedList.Name = "PaperSizeCheckedList";
            this.PaperSizeCheckedList.Size = new System.Drawing.Size(234, 144);
            this.PaperSizeCheckedList.TabIndex = 1;
            this.PaperSizeCheckedList.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.OnItemChecked);
            this.PaperSizeCheckedList.ItemChecking += new DevExpress.XtraEditors.Controls.ItemCheckingEventHandler(this.OnItemChecking);
            // 
            // AttributeCheckedList
            // 
            this.AttributeCheckedList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AttributeCheckedList.Location = new System.Drawing.Point(243, 3);
            this.AttributeCheckedList.Name = "AttributeCheckedList";
            this.AttributeCheckedList.Size = new System.Drawing.Size(234, 144);
            this.AttributeCheckedList.TabIndex = 2;
            this.AttributeCheckedList.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.OnItemChecked);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.label1, 2);
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(3, 304);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(474, 20);
            this.label1.TabIndex = 2;
            this.label1.Text = "   ※ Check attributes & paper sizes to edit all check combinations.";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label4.Location = new System.Drawing.Point(3, 327);
            this.label4.Name = "label4";
            this.label4.Padding = new System.Windows.Forms.Padding(5, 0, 0, 6);
            this.label4.Size = new System.Drawing.Size(472, 0);
            this.label4.TabIndex = 3;
            this.label4.Text = "";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Location = new System.Drawing.Point(243, 304);
            this.label2.Name = "label2";
            this.label2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label2.Size = new System.Drawing.Size(234, 20);
            this.label2.TabIndex = 7;
            this.label2.Text = " ※ Hold Ctrl / Shift to check multiple items.";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label3.Location = new System.Drawing.Point(243, 324);
            this.label3.Name = "label3";
            this.label3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label3.Size = new System.Drawing.Size(234, 20);
            this.label3.TabIndex = 8;
            this.label3.Text = " * Copy Line is only supported on Page Costing.";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label5.Location = new System.Drawing.Point(243, 327);
            this.label5.Name = "label5";
            this.label5.Padding = new System.Windows.Forms.Padding(0, 0, 5, 6);
            this.label5.Size = new System.Drawing.Size(234, 0);
            this.label5.TabIndex = 9;
            this.label5.Text = "";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // PerPageEditorControl
            // 
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "PerPageEditorControl";
            Panel_Internal.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PriceLineGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PriceLineGridView)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PaperSizeCheckedList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AttributeCheckedList)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }

    /// <summary>
    /// Provide support for editing a Per Page Overridable Cost attribute.
    /// </summary>
    internal class PerPageEditor : ElteLix.Administrator.ContextViews.UITypeEditors.BaseUITypeEditor
    {
        #region Constructor
        /// <summary>
        /// SetupEntryControl and Value both cast the control to PerPageEditorControl, so this type
        /// must match.
        /// </summary>
        public PerPageEditor()
            : base(typeof(PerPageEditorControl))
        {
        }
        #endregion

        #region Overriden Members

        public override bool IsDropDownResizable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// DropDown makes the property grid open the control under the property.
        /// IsDropDownResizable lets the user resize that area.
        /// </summary>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// context.Instance must be a JobCostMethod. Its HasCopyLineConfiguration decides whether
        /// copy-line attributes can be checked.
        /// </summary>
        public override void SetupEntryControl(System.Windows.Forms.Control control, System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            base.SetupEntryControl(control, context, provider, value);
            PerPageEditorControl editorControl = (PerPageEditorControl)control;
            JobCostMethod jc = (JobCostMethod)context.Instance;

            if (value != null)
            {
                // An existing value is edited through its ClonedDataTable, and Value builds the
                // result from that table.
                DataTable dataTable = ((PerPageAttributeCosts)value).ClonedDataTable;
                editorControl.PopulateData(dataTable, jc.HasCopyLineConfiguration);
            }
            else
            {
                // With no value, the lines are loaded from JobCostMethodDB by the method's Id, and
                // Modified is cleared so an untouched editor returns null.
                DataTable dataTable =
                    JobCostMethodDB.GetPerPageCostAttributeLineOverride(jc.Id);
                editorControl.PopulateData(dataTable, jc.HasCopyLineConfiguration);
                editorControl.Modified = false;
            }
        }

        /// <summary>
        /// Returns the original object unless something changed, so closing an unchanged editor
        /// leaves the property as it was. Otherwise it wraps the edited table in a new
        /// PerPageAttributeCosts.
        /// </summary>
        public override object Value(Control control, object originalValue)
        {
            PerPageEditorControl editorControl = (PerPageEditorControl)control;

            if (!editorControl.Modified)
            {
                return originalValue;
            }
            else
            {
                return new PerPageAttributeCosts(editorControl.PriceLines);
            }
        }
        #endregion 
    }
}
