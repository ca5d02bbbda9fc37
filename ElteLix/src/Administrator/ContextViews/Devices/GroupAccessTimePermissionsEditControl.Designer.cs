using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;


namespace ElteLix.Administrator.ContextViews.Devices
{
	partial class GroupAccessTimePermissionsEditControl
	{
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code
		private DevExpress.XtraGrid.Columns.GridColumn ColumnGroup;
		private DevExpress.XtraGrid.Columns.GridColumn ColumnAccessTime;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private GridControl gridControl1;
        private NotCustomizableStyledGridView gridView1;
        private GridColumn gridColumn1;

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
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.ColumnGroup = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ColumnAccessTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridControl1 = new GridControl();
            this.gridView1 = new ElteLix.Administrator.ContextViews.NotCustomizableStyledGridView();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // ColumnGroup
            // 
            this.ColumnGroup.FieldName = "Name";
            this.ColumnGroup.Name = "ColumnGroup";
            this.ColumnGroup.OptionsColumn.AllowEdit = false;
            this.ColumnGroup.OptionsColumn.AllowMove = false;
            this.ColumnGroup.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ColumnGroup.OptionsColumn.AllowSort = false;
            this.ColumnGroup.OptionsColumn.FixedWidth = true;
            this.ColumnGroup.OptionsColumn.ReadOnly = true;
            this.ColumnGroup.OptionsColumn.ShowInCustomizationForm = false;
            this.ColumnGroup.OptionsFilter.AllowFilter = false;
            this.ColumnGroup.VisibleIndex = 0;
            this.ColumnGroup.Width = 84;
            // 
            // ColumnAccessTime
            // 
            this.ColumnAccessTime.ColumnEdit = this.repositoryItemComboBox1;
            this.ColumnAccessTime.FieldName = "AccessTime";
            this.ColumnAccessTime.Name = "ColumnAccessTime";
            this.ColumnAccessTime.OptionsColumn.AllowFocus = false;
            this.ColumnAccessTime.OptionsColumn.AllowMove = false;
            this.ColumnAccessTime.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ColumnAccessTime.OptionsColumn.AllowSort = false;
            this.ColumnAccessTime.OptionsColumn.FixedWidth = true;
            this.ColumnAccessTime.OptionsColumn.ShowInCustomizationForm = false;
            this.ColumnAccessTime.OptionsFilter.AllowFilter = false;
            this.ColumnAccessTime.VisibleIndex = 1;
            this.ColumnAccessTime.Width = 84;
            // 
            // repositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.AutoHeight = false;
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // gridColumn1
            // 
            this.gridColumn1.FieldName = "SecurityProfileLinked";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.OptionsColumn.AllowEdit = false;
            this.gridColumn1.OptionsColumn.AllowMove = false;
            this.gridColumn1.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.gridColumn1.OptionsColumn.AllowSort = false;
            this.gridColumn1.OptionsColumn.FixedWidth = true;
            this.gridColumn1.OptionsColumn.ReadOnly = true;
            this.gridColumn1.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumn1.OptionsFilter.AllowFilter = false;
            this.gridColumn1.VisibleIndex = 2;
            this.gridColumn1.Width = 84;
            // 
            // gridControl1
            // 
            this.gridControl1.Location = new System.Drawing.Point(0, 58);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1});
            this.gridControl1.ShowOnlyPredefinedDetails = true;
            this.gridControl1.Size = new System.Drawing.Size(610, 254);
            this.gridControl1.TabIndex = 1;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.ColumnGroup,
            this.ColumnAccessTime,
            this.gridColumn1});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.OptionsBehavior.AllowRemoveColumns = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView1.CustomRowCellEditForEditing += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridView1_CustomRowCellEditForEditing);
            this.gridView1.FocusedColumnChanged += new DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventHandler(this.gridView1_FocusedColumnChanged);
            // 
            // GroupAccessTimePermissionsEditControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.gridControl1);
            this.Name = "GroupAccessTimePermissionsEditControl";
            this.Size = new System.Drawing.Size(610, 313);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
