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

    partial class SummaryReportForm
    {
        private void InitializeComponent()
        {
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            System.Windows.Forms.FlowLayoutPanel buttons = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // webBrowser1
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.DocumentText = "<html><body></body></html>";
            this.webBrowser1.Name = "webBrowser1";
            // btnCopy
            this.btnCopy.AutoSize = true;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Text = "Copy";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // btnOK
            this.btnOK.AutoSize = true;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            // buttons
            buttons.AutoSize = true;
            buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
            buttons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            buttons.Controls.Add(this.btnOK);
            buttons.Controls.Add(this.btnCopy);
            // SummaryReportForm
            this.AcceptButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(buttons);
            this.Name = "SummaryReportForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
