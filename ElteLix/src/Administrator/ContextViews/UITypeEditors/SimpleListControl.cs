/*
 * Shows a read-only grid with an optional bordered description panel beneath it, for use as an
 * editor control. SetDescription wraps the text and shows or hides the panel. When the panel is
 * shown, it resizes the grid to fit its rows and grows the control to hold both. At Load the grid
 * options are applied again, the cell-draw handler is attached and the information icon is scaled
 * to 16 by 16.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
  using System.ComponentModel;
  using System.Data;
  using System.Drawing;
  using System.Windows.Forms;
  using System.Windows.Forms.Design;

  using DevExpress.XtraGrid.Views.Base;
  using DevExpress.XtraGrid.Views.Grid;
  using DevExpress.XtraGrid.Views.Grid.ViewInfo;

  using ElteLix.Administrator.ContextViews.Printers;

  [ToolboxItem(false)]
  public class SimpleListControl : BaseEditorControl
  {
    private System.ComponentModel.IContainer components;
    private GridControl gridControl1;
    private NotCustomizableGridView gridView1;
    private Panel descriptionPanel;
    private Label descriptionImage;
    protected Label descriptionLabel;

    /// <summary>The column whose cells are drawn for the selected service; no column matches until one is set.</summary>
    public DevExpress.XtraGrid.Columns.GridColumn SelectedServiceColumn { get; set; } = new DevExpress.XtraGrid.Columns.GridColumn();


    public SimpleListControl() : this(null) { }

    public SimpleListControl(IWindowsFormsEditorService editorService) : base(editorService) {
      InitializeComponent();

      // Applied when the control loads; column auto-width is turned off so columns keep their own
      // widths.
      Load += (param0, param1) => {
        gridView1.OptionsCustomization.AllowColumnMoving = false;
        gridView1.OptionsCustomization.AllowColumnResizing = false;
        gridView1.OptionsView.ColumnAutoWidth = false;

        gridView1.CustomDrawCell += gridView1_CustomDrawCell;

        descriptionImage.Image = new Bitmap(Properties.Resources.imgInformation, new Size(16, 16));
      };
    }

    public void SetDescription(string description) {
      this.descriptionLabel.Text = description
        .WithLineBreaks(120);

      // Blank or whitespace text hides the panel and leaves all sizes unchanged.
      this.descriptionPanel.Visible = !string.IsNullOrWhiteSpace(description);

      if(descriptionPanel.Visible) {
        // If the point at the bottom of the view area falls in a row, the rows fill the grid and
        // it is resized to GetBestFitHeight; otherwise it takes the control's height minus 34. The
        // panel then sits 6 px below the grid, and the control ends 8 px below the panel.
        gridControl1.Height = gridView1.CalcHitInfo(new Point(0, gridView1.ViewRect.Bottom)).InRow ? GetBestFitHeight() : Height - 34;
        descriptionPanel.Top = gridControl1.Bottom + 6;
        Height = descriptionPanel.Bottom + 8;
      }
    }

    private int GetBestFitHeight() {
      // Takes the tallest of the header height, indicator width minus 1 and every row height, and
      // multiplies it by RowCount plus a margin of 32. For example, header 20 with rows 18 and 22
      // gives 22 × 2 + 32 = 76, and no rows gives 32.
      int height = gridView1.ColumnPanelRowHeight;
      if(gridView1.IndicatorWidth > 0)
        height = Math.Max(height, gridView1.IndicatorWidth - 1);
      int maxHeight = height;
      for(int i = 0; i < gridView1.RowCount; i++) {
        height = gridView1.CalcRowHeight(new GridViewInfo.GViewInfoArgs(gridView1.GetRowHandle(i)));
        if(height > maxHeight)
          maxHeight = height;
      }

      maxHeight *= gridView1.RowCount;
      maxHeight += 32;
      return maxHeight;
    }

    /// <summary>The rows the control lists when it is given items rather than a table: each one ticked in its own cell.</summary>
    public BindingList<SimpleListViewItem> Items {
      get {
        if(items == null) {
          items = new BindingList<SimpleListViewItem>();
          gridView1.OptionsBehavior.Editable = true;
          gridView1.OptionsBehavior.ReadOnly = false;
          gridView1.Columns.AddVisible("Checked").Width = 24;
          foreach(string field in new[] { "Image", "Text" })
            gridView1.Columns.AddVisible(field).OptionsColumn.AllowEdit = false;
          gridView1.Columns["Text"].Width = 340;
          gridControl1.DataSource = items;
          gridControl1.BringToFront();
          gridView1.CustomDrawCell += (sender, e) => {
            Image image = e.CellValue as Image;
            if(image != null) {
              e.Graphics.DrawImage(image, e.Bounds.X + 2, e.Bounds.Y + (e.Bounds.Height - image.Height) / 2);
              e.Handled = true;
            }
          };
        }
        return items;
      }
    }

    private BindingList<SimpleListViewItem> items;

    public DataTable DataSource {
      // Only a DataTable source is returned; any other source reads as null.
      get { return gridControl1.DataSource as DataTable; }
      set { gridControl1.DataSource = value; }
    }

    private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e) {
      // Applies to the column named after SelectedServiceColumn, or whose name ends in that name
      // after a dot. Default drawing is called explicitly only when the row has a
      // ComponentsServiceNoPing column set to false; other rows skip that call.
      if(e.Column.FieldName == SelectedServiceColumn.Name || e.Column.FieldName.EndsWith('.' + SelectedServiceColumn.Name)) {
        DataRow dataRow = gridView1.GetDataRow(e.RowHandle);

        if(dataRow != null && dataRow.Table.Columns.Contains("ComponentsServiceNoPing")) {
          if(!(bool)dataRow["ComponentsServiceNoPing"]) {
            e.DefaultDraw();
          }
        }
      }
    }

    private void descriptionPanel_Paint(object sender, PaintEventArgs e) {
      using(Pen pen = new Pen(Color.FromArgb(167, 166, 170))) {
        Rectangle rect = descriptionPanel.ClientRectangle;
        // Width and height shrink by one so the right and bottom edges of the 1 px border fall
        // inside the client area.
        rect.Width--;
        rect.Height--;
        e.Graphics.DrawRectangle(pen, rect);
      }
    }

    #region Manipulate Controls (Auto-generated)
    protected override void Dispose(bool disposing) {
      if(disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: a 420 × 146 read-only grid at the top with sorting, filtering and menus
    /// off, and below it, at y 149, the hidden description panel holding the icon and an auto-size
    /// label.
    /// </summary>
    private void InitializeComponent() {
      this.gridControl1 = new GridControl();
      this.gridView1 = new NotCustomizableGridView();
      this.descriptionPanel = new System.Windows.Forms.Panel();
      this.descriptionImage = new System.Windows.Forms.Label();
      this.descriptionLabel = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
      this.descriptionPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // gridControl1
      // 
      this.gridControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.gridControl1.ColumnsDragController = null;
      this.gridControl1.Location = new System.Drawing.Point(0, 0);
      this.gridControl1.MainView = this.gridView1;
      this.gridControl1.Name = "gridControl1";
      this.gridControl1.Size = new System.Drawing.Size(420, 146);
      this.gridControl1.TabIndex = 0;
      this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
      // 
      // gridView1
      // 
      this.gridView1.FocusedRowHandle = -2147483643;
      this.gridView1.GridControl = this.gridControl1;
      this.gridView1.Name = "gridView1";
      this.gridView1.OptionsBehavior.Editable = false;
      this.gridView1.OptionsBehavior.ReadOnly = true;
      this.gridView1.OptionsCustomization.AllowColumnMoving = false;
      this.gridView1.OptionsCustomization.AllowFilter = false;
      this.gridView1.OptionsCustomization.AllowQuickHideColumns = false;
      this.gridView1.OptionsCustomization.AllowSort = false;
      this.gridView1.OptionsFilter.AllowFilterEditor = false;
      this.gridView1.OptionsMenu.EnableColumnMenu = false;
      this.gridView1.OptionsMenu.EnableFooterMenu = false;
      this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
      this.gridView1.OptionsView.ShowGroupPanel = false;
      // 
      // descriptionPanel
      // 
      this.descriptionPanel.Controls.Add(this.descriptionLabel);
      this.descriptionPanel.Controls.Add(this.descriptionImage);
      this.descriptionPanel.Location = new System.Drawing.Point(0, 149);
      this.descriptionPanel.Name = "descriptionPanel";
      this.descriptionPanel.Size = new System.Drawing.Size(420, 70);
      this.descriptionPanel.TabIndex = 1;
      this.descriptionPanel.Visible = false;
      this.descriptionPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.descriptionPanel_Paint);
      // 
      // descriptionImage
      // 
      this.descriptionImage.Location = new System.Drawing.Point(6, 6);
      this.descriptionImage.Name = "descriptionImage";
      this.descriptionImage.Size = new System.Drawing.Size(16, 16);
      this.descriptionImage.TabIndex = 0;
      // 
      // descriptionLabel
      // 
      this.descriptionLabel.AutoSize = true;
      this.descriptionLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F);
      this.descriptionLabel.Location = new System.Drawing.Point(28, 6);
      this.descriptionLabel.Name = "descriptionLabel";
      this.descriptionLabel.Size = new System.Drawing.Size(34, 13);
      this.descriptionLabel.TabIndex = 1;
      this.descriptionLabel.Text = "label1";
      // 
      // SimpleListControl
      // 
      this.Controls.Add(this.descriptionPanel);
      this.Controls.Add(this.gridControl1);
      this.Name = "SimpleListControl";
      this.Size = new System.Drawing.Size(420, 219);
      ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
      this.descriptionPanel.ResumeLayout(false);
      this.descriptionPanel.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
