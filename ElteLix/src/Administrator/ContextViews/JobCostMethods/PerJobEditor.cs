/*
 * Edits per-job attribute costs in a property-grid drop-down. PerJobEditor builds a two-column
 * string table of attribute display names and prices, either from an existing PerJobAttributeCosts
 * value or, when there is none, from the document attributes in use. It binds that table to
 * PerJobEditorControl's grid. When the drop-down closes, it turns the edited rows back into a new
 * PerJobAttributeCosts. The control's Modified flag is the grid view's own flag and is cleared
 * after each population, so Value can return the original object untouched when nothing was
 * edited.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;


namespace ElteLix.Administrator.ContextViews.JobCostMethods
{
    /// <summary>
    /// A user control on top of BaseEditorControl that shows one banded grid docked to fill it,
    /// bound to whatever table PopulateData last received.
    /// </summary>
    public class PerJobEditorControl : ElteLix.Administrator.ContextViews.UITypeEditors.BaseEditorControl
    {
        #region Private Members
        /// <summary>
        /// The table last passed to PopulateData, null until then; the grid is bound to this same
        /// instance, and it is disposed with the control.
        /// </summary>
        private DataTable jobCosts;
        private System.ComponentModel.IContainer components;
        private GridControl gridControl1;
        private StyledBandedGridView gridView1;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;
        #endregion

        #region Constructor
        /// <summary>
        /// Passes null as the editor service to the main constructor.
        /// </summary>
        public PerJobEditorControl()
            : this(null)
        {
        }

        public PerJobEditorControl(System.Windows.Forms.Design.IWindowsFormsEditorService editorService)
            : base(editorService)
        {
            InitializeComponent();
        }
        #endregion

        #region Getter
        /// <summary>
        /// The same table object the grid edits, so grid edits show up in its rows;
        /// PerJobEditor.Value reads the edited prices from here.
        /// </summary>
        public DataTable JobCosts
        {
            get { return jobCosts; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Binding happens before Modified is cleared, so setting the data source is never counted
        /// as a user edit.
        /// </summary>
        public void PopulateData(DataTable dataTable)
        {
            gridControl1.DataSource = dataTable;
            jobCosts = dataTable;
            Modified = false;
        }

        #region FormInformation

        /// <summary>
        /// Has no field of its own and reads and writes the grid view's flag, so any cell edit in
        /// the grid sets it.
        /// </summary>
        public override bool Modified
        {
            get
            {
                return gridView1.Modified;
            }
            set
            {
                gridView1.Modified = value;
            }
        }
        #endregion
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent always creates components, so on the disposing path the bound
            // table is disposed too; on the finalizer path nothing here is released.
            if (disposing && (components != null))
            {
                components.Dispose();
                if (jobCosts != null)
                {
                    jobCosts.Dispose();
                }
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
            this.gridControl1 = new GridControl();
            this.gridView1 = new StyledBandedGridView(components);
            this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            Panel_Internal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            gridLevelNode1.LevelTemplate = this.gridView1;
            gridLevelNode1.RelationName = "Level1";
            this.gridControl1.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(480, 140);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand1});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.ReadOnly = false;
            this.gridView1.OptionsBehavior.AlignGroupSummaryInGroupRow = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.OptionsView.ShowAutoFilterRow = false;
            this.gridView1.OptionsView.ShowBands = false;
            this.gridView1.OptionsView.ShowDetailButtons = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.ViewCaption = "";
            // 
            // gridBand1
            // 
            this.gridBand1.Caption = "gridBand1";
            this.gridBand1.Name = "gridBand1";
            this.gridBand1.VisibleIndex = 0;
            this.gridBand1.Width = 150;
            // 
            // PerJobEditorControl
            // 
            this.Controls.Add(this.gridControl1);
            this.Name = "PerJobEditorControl";
            Panel_Internal.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }

    /// <summary>
    /// Provide support for editing a Per Job Overridable Cost attribute.
    /// </summary>
    internal class PerJobEditor : ElteLix.Administrator.ContextViews.UITypeEditors.BaseUITypeEditor
    {
        #region Constructor
        /// <summary>
        /// Hands the base editor PerJobEditorControl as the type of control it works with;
        /// SetupEntryControl and Value below cast to it.
        /// </summary>
        public PerJobEditor()
            : base(typeof(PerJobEditorControl))
        {
        }
        #endregion

        #region Overriden Members
        /// <summary>
        /// Lets the user resize the drop-down that holds the grid.
        /// </summary>
        public override bool IsDropDownResizable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Shows the editor as a drop-down under the property, not as a modal dialog.
        /// </summary>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Calls the base setup first, then fills the grid. The value is cast directly, so a null
        /// value becomes a null reference and any type other than PerJobAttributeCosts throws
        /// InvalidCastException.
        /// </summary>
        public override void SetupEntryControl(System.Windows.Forms.Control control, System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            base.SetupEntryControl(control, context, provider, value);
            PerJobEditorControl editorControl = (PerJobEditorControl)control;
            PerJobAttributeCosts perjobCosts = (PerJobAttributeCosts)value;

            // Uses the existing costs when the value has at least one price line or entry; a null
            // value or an empty one gets the blank table built in the else branch.
            if (value != null && (perjobCosts.PriceLines.Count > 0 || perjobCosts.Count > 0))
            {
                DataTable dataTable = new DataTable();
                dataTable.Columns.Add(PerJobAttributeCosts.AttributeDisplayColumn, typeof(System.String));
                dataTable.Columns.Add(PerJobAttributeCosts.ConfiguredDefaultPriceColumn, typeof(System.String));

                JobCostAttribute noAttribute = new JobCostAttribute(PerJobAttributeCosts.GetNaApplicablePriceLine().ID, Localize.GeneralSettings.NotApplicable);

                // The first row is always the default page attribute, priced from the first price
                // line, e.g. 1234.5 is shown as "1,234.50" where the culture groups with commas;
                // otherwise the cell is empty.
                dataTable.Rows.Add(Localize.General.DefaultPageAttribute, value != null && perjobCosts.PriceLines.Count > 0 ? String.Format("{0:#,0.00##}", perjobCosts.PriceLines[0].TotalCost) : Common.Empty);

                foreach (JobCostAttribute attribute in JobCostAttributeDB.GetJobCostAttributes(dataTable, JobCostAttributeType.Document))
                {
                    dataTable.Rows.Add(attribute.DisplayName, perjobCosts.GetCostString(attribute.ID == DataCostElement.JobCostAttributeDefaultPriceLine ? noAttribute : attribute));
                }

                editorControl.PopulateData(dataTable);
            }
            else
            {
                // Every price cell starts empty, and only the document attributes currently in use
                // are listed.
                DataTable dataTable = new DataTable();
                dataTable.Columns.Add(PerJobAttributeCosts.AttributeDisplayColumn, typeof(System.String));
                dataTable.Columns.Add(PerJobAttributeCosts.ConfiguredDefaultPriceColumn, typeof(System.String));

                dataTable.Rows.Add(Localize.General.DefaultPageAttribute, Common.Empty);

                foreach (JobCostAttribute attribute in JobCostAttributeDB.GetJobCostAttributesInUse(JobCostAttributeType.Document))
                {
                    dataTable.Rows.Add(attribute.DisplayName, Common.Empty);
                }
                editorControl.PopulateData(dataTable);
                editorControl.Modified = false;
            }
        }

        /// <summary>
        /// Returns the original object when the grid was not edited. Otherwise it builds new costs
        /// from the edited table and returns them only if at least one row passed
        /// IsValidPrintableCost; if none did, it returns null.
        /// </summary>
        public override object Value(Control control, object originalValue)
        {
            PerJobEditorControl editorControl = (PerJobEditorControl)control;
            if (!editorControl.Modified)
            {
                return originalValue;
            }

            bool hasChanged = false;
            // The new object is seeded from the edited table itself, and every valid row is then
            // applied to it again below.
            PerJobAttributeCosts jobAttributeCosts = new PerJobAttributeCosts(editorControl.JobCosts);
            foreach (DataRow row in editorControl.JobCosts.Rows)
            {
                if (IsValidPrintableCost((string)row[PerJobAttributeCosts.AttributeDisplayColumn], (string)row[PerJobAttributeCosts.ConfiguredDefaultPriceColumn]))
                {
                    // The attribute is found by its displayed name, so the row text is the only
                    // link back to the attribute.
                    JobCostAttribute attr = JobCostAttributeDB.GetJobCostAttributeByName((string)row[PerJobAttributeCosts.AttributeDisplayColumn]);
                    // float.Parse uses the current culture and accepts group separators, so
                    // "1,234.50" formatted by SetupEntryControl reads back as 1234.5.
                    float cost = float.Parse((string)row[PerJobAttributeCosts.ConfiguredDefaultPriceColumn]);
                    jobAttributeCosts.SetAttributeConfiguration(attr, cost);
                    hasChanged = true;
                }
            }
            if (hasChanged)
            {
                return jobAttributeCosts;
            }
            return null;
        }
        #endregion
    }
}
