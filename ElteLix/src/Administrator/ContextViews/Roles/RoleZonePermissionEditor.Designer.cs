namespace ElteLix.Administrator.ContextViews.Roles
{
    partial class RoleZonePermissionEditor
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gridControl1 = new ElteLix.Administrator.ContextViews.GridControl();
            this.gridView1 = new ElteLix.Administrator.ContextViews.NotCustomizableStyledGridView();
            this.repositoryItemComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.labelDescription = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            this.SuspendLayout();
            // gridControl1
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.RepositoryItems.Add(this.repositoryItemComboBox);
            this.gridControl1.Name = "gridControl1";
            // gridView1
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            // labelDescription
            this.labelDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDescription.Height = 40;
            this.labelDescription.Name = "labelDescription";
            // RoleZonePermissionEditor
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.labelDescription);
            this.Name = "RoleZonePermissionEditor";
            this.Size = new System.Drawing.Size(480, 320);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
