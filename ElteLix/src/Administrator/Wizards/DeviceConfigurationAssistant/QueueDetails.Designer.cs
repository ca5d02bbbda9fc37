namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    partial class QueueDetails
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControl1 = new ElteLix.Administrator.ContextViews.GridControl();
            this.gridView1 = new CustomizedGridView();
            this.serverRepositoryItemComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.driverRepositoryItemComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.addQueueButton = new System.Windows.Forms.Button();
            this.removeQueueButton = new System.Windows.Forms.Button();
            DevExpress.XtraGrid.Columns.GridColumn columnName = new DevExpress.XtraGrid.Columns.GridColumn();
            DevExpress.XtraGrid.Columns.GridColumn columnServer = new DevExpress.XtraGrid.Columns.GridColumn();
            DevExpress.XtraGrid.Columns.GridColumn columnDriver = new DevExpress.XtraGrid.Columns.GridColumn();
            DevExpress.XtraGrid.Columns.GridColumn columnVerificationId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gridControl1.Location = new System.Drawing.Point(16, 16);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { this.serverRepositoryItemComboBox, this.driverRepositoryItemComboBox });
            this.gridControl1.Size = new System.Drawing.Size(555, 240);
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gridView1 });
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = true;
            this.gridView1.OptionsBehavior.ReadOnly = false;
            columnName.Caption = "Name";
            columnName.FieldName = "Name";
            columnName.Name = "Queue.name";
            columnName.Visible = true;
            columnName.VisibleIndex = 0;
            columnServer.Caption = "Server";
            columnServer.FieldName = "Server";
            columnServer.Name = "Queue.server";
            columnServer.ColumnEdit = this.serverRepositoryItemComboBox;
            columnServer.Visible = true;
            columnServer.VisibleIndex = 1;
            columnDriver.Caption = "Driver";
            columnDriver.FieldName = "Driver";
            columnDriver.Name = "Queue.driver";
            columnDriver.ColumnEdit = this.driverRepositoryItemComboBox;
            columnDriver.Visible = true;
            columnDriver.VisibleIndex = 2;
            columnVerificationId.Caption = "Id";
            columnVerificationId.FieldName = "verificationId";
            columnVerificationId.Name = "Queue.verificationId";
            columnVerificationId.Visible = false;
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { columnName, columnServer, columnDriver, columnVerificationId });
            this.gridView1.ShowGridMenu += new DevExpress.XtraGrid.Views.Grid.GridMenuEventHandler(this.gridView1_ShowGridMenu);
            // 
            // serverRepositoryItemComboBox
            // 
            this.serverRepositoryItemComboBox.Name = "serverRepositoryItemComboBox";
            // 
            // driverRepositoryItemComboBox
            // 
            this.driverRepositoryItemComboBox.Name = "driverRepositoryItemComboBox";
            // 
            // addQueueButton
            // 
            this.addQueueButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.addQueueButton.Location = new System.Drawing.Point(384, 268);
            this.addQueueButton.Name = "addQueueButton";
            this.addQueueButton.Size = new System.Drawing.Size(90, 24);
            this.addQueueButton.Text = "Add";
            this.addQueueButton.Click += new System.EventHandler(this.addQueueButton_Click);
            // 
            // removeQueueButton
            // 
            this.removeQueueButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.removeQueueButton.Location = new System.Drawing.Point(480, 268);
            this.removeQueueButton.Name = "removeQueueButton";
            this.removeQueueButton.Size = new System.Drawing.Size(90, 24);
            this.removeQueueButton.Text = "Remove";
            this.removeQueueButton.Click += new System.EventHandler(this.removeQueueButton_Click);
            // 
            // QueueDetails
            // 
            this.Controls.Add(this.removeQueueButton);
            this.Controls.Add(this.addQueueButton);
            this.Controls.Add(this.gridControl1);
            this.Enter += new System.EventHandler(this.QueueDetails_Enter);
            this.Load += new System.EventHandler(this.QueueDetails_Load);
            this.Name = "QueueDetails";
            this.Size = new System.Drawing.Size(587, 304);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
