/*
 * Shows list items in a single-column, read-only grid bound through DataSource, with a filter
 * label above it, and reports the chosen item through SelectedValueChanged. Releasing the mouse on
 * a row, or pressing Up or Down in the Administrator model, takes the focused row's ListBoxItem as
 * SelectedItem. The SelectedItem setter then raises the event with the item's Id. Multi-row
 * selection is on only in the Administrator model.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using ElteLix.Administrator.Properties;
using ElteLix.Administrator.ContextViews;
using DevExpress.XtraGrid.Views.Base;
using System.Drawing;
using ElteLix.Administrator.ContextViews.TypeConverters;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    public class FilterListItemControl : BaseEditorControl, ISelectionChanged
    {
        #region Fields

        /// <summary>
        /// Backing delegate for SelectedValueChanged; it stays null until a handler is added.
        /// </summary>
        private SelectedValueChangedHandler<object> selectedValueChanged;

        private object selectedItem;

        #endregion Fields

        #region Constructors

        public FilterListItemControl()
            : this(null)
        {
        }

        public FilterListItemControl(IWindowsFormsEditorService editorService)
            : base(editorService)
        {
            InitializeComponent();

            gridView1.OptionsSelection.MultiSelect = (FeatureConfig.C4ApplicationModel == ApplicationModels.Administrator);
            valueColumn.DisplayFormat.FormatType = FormatType.Custom;
            // Name column text is produced by NullListBoxItemNameTypeConverter acting as a custom
            // format.
            valueColumn.DisplayFormat.Format = new NullListBoxItemNameTypeConverter<IListBoxItem>();
            // The space key is handled by gridView1_EditorKeyPress, and mouse and arrow keys feed
            // SelectedItem.
            gridControl1.EditorKeyPress += gridView1_EditorKeyPress;
            gridView1.CustomDrawCell += gridView1_CustomDrawCell;

            gridView1.MouseUp += gridView1_OnMouseUp;
            gridView1.KeyDown += gridView1_OnKeyDown;

            filterImage.Image = new Bitmap(Resources.add, new Size(16, 16));
        }

        #endregion Constructors

        #region Methods

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        #endregion Methods

        #region Events

        public event SelectedValueChangedHandler<object> SelectedValueChanged
        {
            add
            {
                selectedValueChanged += value;
            }
            remove
            {
                selectedValueChanged -= value;
            }
        }

        #endregion Events

        #region Properties

        /// <summary>
        /// The setter always stores the value but raises SelectedValueChanged only for a
        /// ListBoxItem. The event carries that item's Id, not the item itself.
        /// </summary>
        public object SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                if (selectedItem is ListBoxItem)
                    RaiseOnSelectionChanged(((ListBoxItem)selectedItem).Id);
            }
        }

        #endregion Properties

        #region Methods

        public void SetFilterDescription(string filterDescription)
        {
            filterLabel.Text = filterDescription;
        }

        public int GetBestFitHeight()
        {

            // Fits up to 10 rows; the other arguments go to the base BestFitHeight as they stand.
            return BestFitHeight(gridView1,
                                 gridControl1,
                                 500,
                                 15,
                                 10,
                                 8,
                                 controls);
        }

        #endregion Methods

        #region ISelectionChanged implementation

        /// <summary>
        /// Sends only the new value, so OldValue in the event is left at its default.
        /// </summary>
        private void RaiseOnSelectionChanged(object newValue)
        {
            if (selectedValueChanged != null)
                selectedValueChanged(this, new SelectedObjectChanged<object>(newValue));
        }

        public object DataSource
        {
            get { return gridControl1.DataSource; }
            // Setting rebinds the grid and regenerates the view's columns from the new source.
            set
            {
                gridControl1.DataSource = value;
                gridControl1.DefaultView.PopulateColumns();
            }
        }

        /// <summary>
        /// Reads and writes the field name of the view's first column, so the view needs at least
        /// one column.
        /// </summary>
        public string DisplayMember
        {
            get { return gridView1.Columns[0].FieldName; }
            set { gridView1.Columns[0].FieldName = value; }
        }

        public string Caption
        {
            get;
            set;
        }

        #endregion
        #region Event Handlers
        public GridControl GridControl
        {
            get { return gridControl1; }
        }

        /// <summary>
        /// A DBNull value in a column named checked is set to false as it is drawn; this applies
        /// only when DataSource supplies such a column.
        /// </summary>
        void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if ((e.Column == gridView1.Columns["checked"]) &&
                (e.Cell != null) &&
                (gridView1.GetRowCellValue(e.RowHandle, e.Column) == System.DBNull.Value))
            {
                gridView1.SetRowCellValue(e.RowHandle, e.Column, false);
            }

        }

        /// <summary>
        /// Space inverts the bool in the first column of the focused row only. The loop visits
        /// every row but writes only where the index equals the focused handle. The value there
        /// must be a non-null bool for the cast.
        /// </summary>
        void gridView1_EditorKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == ' ')
            {
                int currentrow = gridView1.FocusedRowHandle;
                for (int i = 0; i < gridView1.RowCount; i++)
                {
                    if (i == currentrow)
                        gridView1.SetRowCellValue(i, gridView1.Columns[0], !((bool)gridView1.GetRowCellValue(i, gridView1.Columns[0])));
                }
            }
        }

        /// <summary>
        /// After a mouse release, the focused row becomes SelectedItem if it is a ListBoxItem,
        /// which raises the event.
        /// </summary>
        void gridView1_OnMouseUp(object sender, MouseEventArgs e)
        {
            int row = gridView1.FocusedRowHandle;
            var obj = gridView1.GetRow(row) as ListBoxItem;

            if (obj != null)
                this.SelectedItem = obj;
        }

        void gridView1_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Arrow keys change SelectedItem only in the Administrator model; other keys and other
            // models leave it as it is.
            if ((e.KeyCode == Keys.Down || e.KeyCode == Keys.Up) && FeatureConfig.C4ApplicationModel == ApplicationModels.Administrator)
            {
                int row = gridView1.FocusedRowHandle;
                var obj = gridView1.GetRow(row) as ListBoxItem;

                if (obj != null)
                    this.SelectedItem = obj;
            }
        }

        #endregion Event Handlers

        private void filterPanel_Paint(object sender, PaintEventArgs e)
        {

        }

        #region Visual Designer Code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterListItemControl));
            this.gridControl1 = new GridControl();
            this.gridView1 = new NotCustomizableGridView();
            this.valueColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.filterPanel = new System.Windows.Forms.Panel();
            this.filterLabel = new System.Windows.Forms.Label();
            this.filterImage = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridControl1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.gridControl1.ForeColor = System.Drawing.Color.DarkSlateGray;
            this.gridControl1.Location = new System.Drawing.Point(3, 30);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(315, 220);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Appearance.FooterPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.gridView1.Appearance.FooterPanel.BackColor2 = System.Drawing.Color.WhiteSmoke;
            this.gridView1.Appearance.FooterPanel.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.gridView1.Appearance.FooterPanel.Options.UseBackColor = true;
            this.gridView1.Appearance.FooterPanel.Options.UseBorderColor = true;
            this.gridView1.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(228)))), ((int)(((byte)(255)))));
            this.gridView1.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.gridView1.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridView1.Appearance.FocusedRow.Options.UseForeColor = true;
            this.gridView1.Appearance.Row.Options.UseFont = true;
            this.gridView1.Appearance.Row.Options.UseForeColor = true;
            this.gridView1.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(228)))), ((int)(((byte)(255)))));
            this.gridView1.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.gridView1.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gridView1.Appearance.SelectedRow.Options.UseForeColor = true;
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.valueColumn});
            this.gridView1.FooterPanelHeight = 0;
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.NewItemRowText = "Type here to add a new row";
            this.gridView1.OptionsBehavior.ReadOnly = true;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.ShowColumnHeaders = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowHorzLines = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            this.gridView1.OptionsView.ShowVertLines = false;
            this.gridView1.RowHeight = 23;
            // 
            // valueColumn
            // 
            this.valueColumn.Caption = "Value";
            this.valueColumn.FieldName = "name";
            this.valueColumn.Image = ((System.Drawing.Image)(resources.GetObject("valueColumn.Image")));
            this.valueColumn.Name = "valueColumn";
            this.valueColumn.OptionsColumn.ReadOnly = true;
            this.valueColumn.Visible = true;
            this.valueColumn.VisibleIndex = 0;
            // 
            // filterPanel
            // 
            this.filterPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(234)))), ((int)(((byte)(255)))));
            this.filterPanel.Location = new System.Drawing.Point(3, 3);
            this.filterPanel.Name = "filterPanel";
            this.filterPanel.Size = new System.Drawing.Size(315, 22);
            this.filterPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.filterPanel_Paint);
            // 
            // filterLabel
            // 
            this.filterLabel.AutoEllipsis = true;
            this.filterLabel.BackColor = System.Drawing.Color.Transparent;
            this.filterLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.filterLabel.Location = new System.Drawing.Point(24, 6);
            this.filterLabel.Name = "filterLabel";
            this.filterLabel.Size = new System.Drawing.Size(269, 16);
            this.filterLabel.TabIndex = 1;
            // 
            // filterImage
            // 
            this.filterImage.BackColor = System.Drawing.Color.Transparent;
            this.filterImage.Location = new System.Drawing.Point(4, 4);
            this.filterImage.Name = "filterImage";
            this.filterImage.Size = new System.Drawing.Size(16, 16);
            // 
            // FilterListItemControl
            // 
            this.Controls.Add(this.filterPanel);
            this.Controls.Add(this.filterLabel);
            this.Controls.Add(this.filterImage);
            this.Controls.Add(this.gridControl1);
            this.Name = "FilterListItemControl";
            this.Size = new System.Drawing.Size(320, 253);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);

        }


        private System.ComponentModel.IContainer components;
        private GridControl gridControl1;
        private NotCustomizableGridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn valueColumn;
        private System.Windows.Forms.Panel filterPanel;
        private System.Windows.Forms.Label filterImage;
        protected System.Windows.Forms.Label filterLabel;
        #endregion Visual Designer Code
    }
}
