/*
 * Shows a list of IListBoxItem values in a DevExpress grid with a check box per row, and hands
 * back the checked items as the edited value. PopulateData, or SetList (which also keeps a preset
 * filter label), builds a DataTable with checked, object, name and fqn columns, binds it and
 * arranges the columns. A row starts checked when the edited property already holds an item with
 * the same Id. The space key toggles the focused row, or every selected row that is not disabled
 * when the focused row is among them. GetValues commits any open cell edit and reads the checked
 * rows back from the table, and the column layout depends on whether
 * FeatureConfig.C4ApplicationModel is Administrator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using ElteLix.Administrator.ContextViews.Exceptions;
using ElteLix.Administrator.ContextViews.Objects;
using ElteLix.Administrator.Properties;
using FormsControl = System.Windows.Forms.Control;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    public class FilterCheckListItemEditorControl : BaseEditorControl
    {
        private DataTable dataSource;
        /// <summary>
        /// Check-box repository item created in InitializeComponent and registered with the grid;
        /// BindDataSource attaches it to the checked column outside the Administrator model.
        /// </summary>
        private RepositoryItem checkBoxEdit;

        #region Constructors

        public FilterCheckListItemEditorControl()
            : base()
        {
            InitializeComponent();

            // The control text and the view's empty text both carry the no-items message, shown
            // while the grid has no rows.
            gridControl1.Text = Resources.NoItemsToDisplay;
            gridView1.EmptyViewText = Resources.NoItemsToDisplay;  
            gridView1.FocusRectStyle = DrawFocusRectStyle.None;

            // CustomDrawCell turns DBNull check values into false as rows are painted;
            // CustomRowCellEdit clears the repository item of the focused row's name cell.
            gridView1.CustomDrawCell += gridView1_CustomDrawCell;
            gridView1.CustomRowCellEdit += gridView1_CustomRowCellEdit;

            // Space toggling is done by OnGridControlEditorKeyPress, which writes the check values
            // itself.
            gridControl1.EditorKeyPress += OnGridControlEditorKeyPress;
            // Outside the Administrator model both the check editor and the whole view are made
            // read-only; in the Administrator model both stay writable. The view's Editable flag,
            // set false in InitializeComponent, is a separate setting.
            checkBoxEdit.ReadOnly = gridView1.OptionsBehavior.ReadOnly = (FeatureConfig.C4ApplicationModel != ApplicationModels.Administrator);
            // The filter panel sizes itself to its content only in the Administrator model.
            filterPanel.AutoSize = (FeatureConfig.C4ApplicationModel == ApplicationModels.Administrator);
            // The add icon is scaled into a new 16x16 bitmap, which Dispose releases.
            filterImage.Image = new Bitmap(Resources.add, new Size(16, 16));
        }

        public FilterCheckListItemEditorControl(IWindowsFormsEditorService editorService) : this()
        {
            // Stores the drop-down editor service in the base class field after the parameterless
            // constructor has built the controls.
            base.editorService = editorService;
        }

        #endregion Constructors

        #region Methods

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        public void ClearFilters()
        {
            // Removes the user's column filters from the view; the data table is not changed.
            gridView1.ClearColumnsFilter();
        }

        public void SetFilterDescription(string filterDescription)
        {
            filterLabel.Text = filterDescription;
        }

        /// <summary>
        /// Builds and binds a fresh table for values, with multi-row selection turned on only for
        /// Queue, ControlledDevice and Computer types. context must carry a PropertyDescriptor and
        /// an Instance, because FindUsageStatus reads the current property value through them. The
        /// filter label is reset to the all text; SetList puts a preset label back afterwards.
        /// </summary>
        public virtual void PopulateData(Type objType, ITypeDescriptorContext context, IServiceProvider provider, IEnumerable<IListBoxItem> values)
        {
            gridView1.OptionsSelection.MultiSelect = ((objType == typeof(Queues.Queue)) ||
                                                      (objType == typeof(Devices.ControlledDevice)) || 
                                                      (objType == typeof(Computers.Computer)));

            this.DataSource = CreateDataTable(context, values);
            this.BindDataSource();

            filterLabel.Text = Resources.DeviceFilterName_All;
        }

        protected virtual void BindDataSource()
        {
            // Binding alone does not create columns, so PopulateColumns makes one view column per
            // table column, named after the table columns used below.
            gridControl1.DataSource = DataSource;
            gridControl1.DefaultView.PopulateColumns();

            // Checked rows sort above unchecked ones, and within each group rows sort by name,
            // ascending.
            gridView1.SortInfo.AddRange(
                new GridColumnSortInfo[] {
                    new GridColumnSortInfo(gridView1.Columns["checked"], DevExpress.Data.ColumnSortOrder.Descending),
                    new GridColumnSortInfo(gridView1.Columns["name"], DevExpress.Data.ColumnSortOrder.Ascending)
                });

            // Fixed widths of 20 for the check column and 105 for names; ColumnAutoWidth is off,
            // so they are not stretched to fill the grid.
            gridView1.Columns["checked"].Width = 20;
            gridView1.Columns["name"].Width = 105;
            gridView1.Columns["name"].Image = Resources.grid_column_header_sortarrow2;

            // Outside the Administrator model the name comes first with the check box to its
            // right, and names cannot be edited. In the Administrator model the check column is
            // hidden entirely.
            if (FeatureConfig.C4ApplicationModel != ApplicationModels.Administrator)
            {
                gridView1.Columns["checked"].VisibleIndex = 1;
                gridView1.Columns["checked"].ColumnEdit = CheckBoxEdit;
                gridView1.Columns["name"].VisibleIndex = 0;
                gridView1.Columns["name"].OptionsColumn.ReadOnly = true;
            }
            else
            {
                gridView1.Columns["name"].VisibleIndex = 0;
                gridView1.Columns["checked"].Visible = false;
                gridView1.Columns["checked"].VisibleIndex = -1;
            }

            // fqn holds the full hierarchical name and is never shown; the null check covers a
            // DataSource that has no such column.
            if (gridView1.Columns["fqn"] != null)
            {
                gridView1.Columns["fqn"].Visible = false;
                gridView1.Columns["fqn"].VisibleIndex = -1;
            }
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Setting this does not rebind the grid; BindDataSource must follow for the grid to show
        /// the new table.
        /// </summary>
        public virtual DataTable DataSource
        {
            get { return dataSource; }
            set { dataSource = value; }
        }

        /// <summary>
        /// ShowAll, Checked and UnChecked keep their strings in the table's ExtendedProperties.
        /// With no table the getter returns an empty string and the setter does nothing. A new
        /// table from PopulateData starts without these values.
        /// </summary>
        public string ShowAll
        {
            get { return dataSource != null ? (string)dataSource.ExtendedProperties["ShowAll"] : string.Empty; }
            set { if (dataSource != null) dataSource.ExtendedProperties["ShowAll"] = value; }
        }

        public string Checked
        {
            get { return dataSource != null ? (string)dataSource.ExtendedProperties["Checked"] : string.Empty; }
            set { if (dataSource != null) dataSource.ExtendedProperties["Checked"] = value; }
        }

        public string UnChecked
        {
            get { return dataSource != null ? (string)dataSource.ExtendedProperties["UnChecked"] : string.Empty; }
            set { if (dataSource != null) dataSource.ExtendedProperties["UnChecked"] = value; }
        }

        #endregion Properties

        #region Event Handlers

        void gridView1_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            // Only the focused row's name cell loses its repository item; every other cell keeps
            // the one the view chose.
            if ((e.RowHandle == gridView1.FocusedRowHandle) && (e.Column == gridView1.Columns["name"]))
                e.RepositoryItem = null;
        }

        /// <summary>
        /// A row whose checked value is still DBNull is set to false while it is painted, so
        /// GetValues and the key handler find a bool once the row has been drawn.
        /// </summary>
        void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if ((e.Column == gridView1.Columns["checked"]) &&
                (e.Cell != null) &&
                (gridView1.GetRowCellValue(e.RowHandle, e.Column) == DBNull.Value))
            {
                gridView1.SetRowCellValue(e.RowHandle, e.Column, false);
            }

         }

        /// <summary>
        /// Space on a focused data row (handle 0 or above) toggles check values: DBNull or false
        /// becomes true, and true becomes false. If the focused row is among the selected rows,
        /// each selected row whose Disabled value is DBNull or false is toggled on its own.
        /// Example: selected rows 1, 2 and 4 with checks true, false and DBNull become false, true
        /// and true. Otherwise only the focused row is toggled. Editing is switched off while the
        /// values are written, and the key is marked handled.
        /// </summary>
        void OnGridControlEditorKeyPress(object sender, KeyPressEventArgs e)
        {
            if ((e.KeyChar == ' ') &&
                (gridView1.FocusedRowHandle >= 0))
            {
                int handle = gridView1.FocusedRowHandle;
                gridView1.OptionsBehavior.Editable = false;
                // Falls back to this control when sender is not a
                // FilterCheckListItemEditorControl.
                FilterCheckListItemEditorControl control = sender as FilterCheckListItemEditorControl;
                if (control == null)
                    control = this;

                if (control != null)
                {
                    List<int> indices = new List<int>();
                    List<int> rows = gridView1.GetSelectedRows().ToList();

                    if (rows.Contains(handle))
                    {
                        foreach (int index in rows)
                            if (gridView1.GetRowCellValue(index, control.gridView1.Columns["Disabled"]) == DBNull.Value ||
                                (gridView1.GetRowCellValue(index, control.gridView1.Columns["Disabled"]) != DBNull.Value &&
                                !(bool)gridView1.GetRowCellValue(index, control.gridView1.Columns["Disabled"])))
                                indices.Add(index);

                        foreach (int index in indices)
                            if (gridView1.GetRowCellValue(index, control.gridView1.Columns["checked"]) == DBNull.Value ||
                                (gridView1.GetRowCellValue(index, control.gridView1.Columns["checked"]) as bool? != null &&
                                (bool)gridView1.GetRowCellValue(index, control.gridView1.Columns["checked"]) == false))
                                gridView1.SetRowCellValue(index, control.gridView1.Columns["checked"], true);
                            else
                                gridView1.SetRowCellValue(index, control.gridView1.Columns["checked"], false);

                        e.Handled = true;
                    }
                    else
                    {
                        if (gridView1.GetRowCellValue(handle, control.gridView1.Columns["checked"]) == DBNull.Value ||
                            (gridView1.GetRowCellValue(handle, control.gridView1.Columns["checked"]) as bool? != null &&
                            (bool)gridView1.GetRowCellValue(handle, control.gridView1.Columns["checked"]) == false))
                            gridView1.SetRowCellValue(handle, control.gridView1.Columns["checked"], true);
                        else
                            gridView1.SetRowCellValue(handle, control.gridView1.Columns["checked"], false);
                        e.Handled = true;
                    }
                    // Editable ends true after any space toggle, whatever it was before;
                    // InitializeComponent starts it as false.
                    gridView1.OptionsBehavior.Editable = true;
                }
            }
        }

        #endregion Event Handlers

        public int GetBestFitHeight()
        {
            // Allows up to 10 rows in the Administrator model and 13 otherwise; the other
            // arguments go to the base BestFitHeight as they stand.
            int maxRows = (FeatureConfig.C4ApplicationModel == ApplicationModels.Administrator) ? 10 : 13;

            return BestFitHeight(gridView1,
                                 gridControl1,
                                 500,
                                 15,
                                 maxRows,
                                 8,
                                 controls);
        }

        /// <summary>
        /// Reads and writes the NameColumnIsFQN flag; writes outside the Administrator model are
        /// ignored.
        /// </summary>
        public bool DisplayFQN 
        { 
            get 
            { 
                return NameColumnIsFQN;
            } 
            set 
            {
                if (FeatureConfig.C4ApplicationModel == ApplicationModels.Administrator)
                {
                    NameColumnIsFQN = value;
                }
            } 
        }

        /// <summary>
        /// The checked column is bool and marked read-only in the table, object holds the
        /// IListBoxItem itself, and name holds its Name. fqn gets FullName for an IHierarchicalName
        /// item and Name for any other item. A row is checked when FindUsageStatus finds the item's
        /// Id in the property's current value. An empty values sequence gives a table with columns
        /// and no rows.
        /// </summary>
        protected DataTable CreateDataTable(ITypeDescriptorContext context, IEnumerable<IListBoxItem> values)
        {
            DataTable result = new DataTable("FilterCheckListItem");

            DataColumn checkedCol = result.Columns.Add("checked", typeof(bool));
            checkedCol.Caption = "Checked";
            checkedCol.ReadOnly = true;
            result.Columns.Add("object", typeof(object));
            result.Columns.Add("name");
            result.Columns.Add("fqn");

            foreach (IListBoxItem item in values)
            {
                DataRow newRow = result.NewRow();

                bool? status = FindUsageStatus(item.Id, context) as bool?;
                if (status != null)
                    newRow["checked"] = status;

                newRow["object"] = item;
                newRow["name"] = item.Name;
                if (item is IHierarchicalName)
                    newRow["fqn"] = ((IHierarchicalName)item).FullName;
                else
                    newRow["fqn"] = item.Name;

                if (newRow != null)
                    result.Rows.Add(newRow);
            }

            return result;
        }

        /// <summary>
        /// Returns a boxed bool. It is true when the property value on context.Instance is an
        /// IListBoxItem sequence that holds an item with this id. It is false when the sequence
        /// holds no such item or the value is not such a sequence.
        /// </summary>
        protected object FindUsageStatus(int id, ITypeDescriptorContext context)
        {
            bool result = false;

            IEnumerable<IListBoxItem> currentValues = context.PropertyDescriptor.GetValue(context.Instance) as IEnumerable<IListBoxItem>;

            if (currentValues != null)
                result = currentValues.Any(item => item.Id == id);

            return result;
        }

        public GridControl GridControl
        {
            get { return gridControl1; }
        }

        /// <summary>
        /// Returns the rows that are both selected in the view and checked, as their IListBoxItem
        /// objects.
        /// </summary>
        public IEnumerable SelectedItems
        {
            get { return GetSelectedItems(); }
        }

        /// <summary>
        /// Works on view row handles from GetSelectedRows. A row whose check value is DBNull or
        /// false is skipped, and so is a handle with no DataRow. Example: selected rows 0 and 3,
        /// where only row 3 is checked, return just row 3's item.
        /// </summary>
        protected virtual IEnumerable GetSelectedItems()
        {
            List<IListBoxItem> result = new List<IListBoxItem>();
            int[] rows = gridView1.GetSelectedRows();

            if ((rows != null) && (rows.Length > 0))
            {
                foreach (int i in rows)
                {
                    bool? selected = gridView1.GetRowCellValue(i, gridView1.Columns["checked"]) as bool?;
                    if (selected != null && (bool)selected)
                    {
                        DataRow newRow = gridView1.GetDataRow(i);
                        if (newRow != null)
                            result.Add((IListBoxItem)newRow["object"]);
                    }
                }
            }

            return result;
        }

        public RepositoryItem CheckBoxEdit
        {
            get { return checkBoxEdit; }
        }

        #region Editor settings

        private bool NameColumnIsFQN;
        /// <summary>
        /// Kept by FilterLabel so that SetList can restore it after PopulateData resets the label.
        /// </summary>
        private string filterLabelText;
        /// <summary>
        /// Created on the first OverrideToolTip call inside components, so it is disposed along
        /// with them.
        /// </summary>
        private ToolTip toolTip;

        /// <summary>The text of the filter label, kept over PopulateData.</summary>
        public string FilterLabel
        {
            get { return filterLabelText; }
            // Shows the text at once and keeps it for later SetList calls.
            set { filterLabelText = value; filterLabel.Text = value; }
        }

        /// <summary>The text the grid shows when it has no items.</summary>
        public string EmptyText
        {
            get { return gridView1.EmptyViewText; }
            // The grid control's text and the view's empty text change together.
            set { gridControl1.Text = gridView1.EmptyViewText = value; }
        }

        public string ToolTipFormat { get; set; }

        public bool ShowDataObjectIcon { get; set; }

        /// <summary>Lists the values, checking those the property holds.</summary>
        public void SetList(Type objType, ITypeDescriptorContext context, IServiceProvider provider, IEnumerable<IListBoxItem> values)
        {
            // A null values sequence becomes an empty one, which gives a bound table with no rows.
            PopulateData(objType, context, provider, values ?? Enumerable.Empty<IListBoxItem>());
            // A non-empty FilterLabel replaces the all text that PopulateData has just set.
            if (!string.IsNullOrEmpty(filterLabelText))
                filterLabel.Text = filterLabelText;
        }

        /// <summary>Shows the text as the tool tip of the list (none for an empty text).</summary>
        public void OverrideToolTip(string text)
        {
            if (toolTip == null)
                toolTip = new ToolTip(components);
            // A null or empty text removes the tool tip from the grid.
            toolTip.SetToolTip(gridControl1, string.IsNullOrEmpty(text) ? null : text);
        }

        /// <summary>Whether the list holds values that can be taken.</summary>
        public bool IsValid()
        {
            // True once a table has been supplied through PopulateData, SetList or DataSource,
            // even if it has no rows.
            return dataSource != null;
        }

        /// <summary>The checked items.</summary>
        public IEnumerable GetValues()
        {
            // CloseEditor first commits a value still being edited in a cell, so the last check
            // change is counted.
            gridView1.CloseEditor();
            // Reads the table rather than the view, so rows hidden by a column filter are
            // included. DBNull and false rows are left out, and the list is built at once rather
            // than when it is enumerated.
            return dataSource == null
                ? Enumerable.Empty<IListBoxItem>()
                : dataSource.Rows.Cast<DataRow>().Where(row => row["checked"] as bool? == true).Select(row => (IListBoxItem)row["object"]).ToList();
        }

        #endregion Editor settings

        #region Visual Designer Code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only when disposing are components, with the tool tip inside them, and the add icon
            // bitmap from the constructor released.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (filterImage != null && filterImage.Image != null)
                {
                    filterImage.Image.Dispose();
                    filterImage.Image = null;
                }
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
            components = new System.ComponentModel.Container();
            this.gridControl1 = new GridControl();
            this.gridView1 = new NotCustomizableGridView();
            this.checkBoxEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.filterPanel = new System.Windows.Forms.Panel();
            this.filterLabel = new System.Windows.Forms.Label();
            this.filterImage = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxEdit)).BeginInit();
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
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.checkBoxEdit});
            this.gridControl1.Size = new System.Drawing.Size(218, 196);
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
            new DevExpress.XtraGrid.Columns.GridColumn()});
            this.gridView1.FooterPanelHeight = 0;
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.NewItemRowText = "Type here to add a new row";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.ShowColumnHeaders = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowHorzLines = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            this.gridView1.OptionsView.ShowVertLines = false;
            this.gridView1.RowHeight = 23;
            // 
            // checkBoxEdit
            // 
            this.checkBoxEdit.AutoHeight = false;
            ((DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit)this.checkBoxEdit).AutoWidth = true;
            this.checkBoxEdit.Name = "checkBoxEdit";
            ((DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit)this.checkBoxEdit).ValueChecked = true;
            ((DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit)this.checkBoxEdit).ValueUnchecked = false;
            // 
            // filterPanel
            // 
            this.filterPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(234)))), ((int)(((byte)(255)))));
            this.filterPanel.Location = new System.Drawing.Point(3, 3);
            this.filterPanel.Name = "filterPanel";
            this.filterPanel.Size = new System.Drawing.Size(218, 22);
            // 
            // filterLabel
            // 
            this.filterLabel.AutoEllipsis = true;
            this.filterLabel.BackColor = System.Drawing.Color.Transparent;
            this.filterLabel.Location = new System.Drawing.Point(24, 6);
            this.filterLabel.Name = "filterLabel";
            this.filterLabel.Size = new System.Drawing.Size(180, 16);
            this.filterLabel.TabIndex = 1;
            // 
            // filterImage
            // 
            this.filterImage.BackColor = System.Drawing.Color.Transparent;
            this.filterImage.Location = new System.Drawing.Point(4, 4);
            this.filterImage.Name = "filterImage";
            this.filterImage.Size = new System.Drawing.Size(16, 16);
            // 
            // FilterCheckListItemEditorControl
            // 
            this.Controls.Add(this.filterPanel);
            this.Controls.Add(this.filterLabel);
            this.Controls.Add(this.filterImage);
            this.Controls.Add(this.gridControl1);
            this.Name = "FilterCheckListItemEditorControl";
            this.Size = new System.Drawing.Size(224, 229);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxEdit)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion vis_designer_code


        private System.ComponentModel.IContainer components;
        protected GridControl gridControl1;
        protected NotCustomizableGridView gridView1;
        private System.Windows.Forms.Panel filterPanel;
        private System.Windows.Forms.Label filterImage;
        protected System.Windows.Forms.Label filterLabel;
        #endregion Visual Designer Code
    }
}
