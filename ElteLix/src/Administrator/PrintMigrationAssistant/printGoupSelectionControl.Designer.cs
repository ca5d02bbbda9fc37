using System;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.Systems;
using static ElteLix.Administrator.Resources;
using DevExpress.XtraGrid.Columns;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.Library;

namespace ElteLix.Administrator.PrintMigrationAssistant
{
    partial class PrintGoupSelectionControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.printGroupDescriptionLabel = new System.Windows.Forms.Label();
            this.printGroupLabel = new System.Windows.Forms.Label();
            this.printGroupName = new System.Windows.Forms.ComboBox();
            this.gridControl1 = new ElteLix.Administrator.ContextViews.GridControl();
            this.gridView1 = new ElteLix.Administrator.ContextViews.NotCustomizableGridView();
            this.serverRepositoryItemComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.driverRepositoryItemComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.queueDescriptionLabel = new System.Windows.Forms.Label();
            this.separatorLabel = new System.Windows.Forms.Label();
            this.addQueueButton = new System.Windows.Forms.Button();
            this.dxErrorProvider1 = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.serverRepositoryItemComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.driverRepositoryItemComboBox)).BeginInit();
            this.SuspendLayout();
            // 
            // printGroupDescriptionLabel
            // 
            this.printGroupDescriptionLabel.Location = new System.Drawing.Point(18, 47);
            this.printGroupDescriptionLabel.Name = "printGroupDescriptionLabel";
            this.printGroupDescriptionLabel.Size = new System.Drawing.Size(464, 29);
            this.printGroupDescriptionLabel.TabIndex = 9;
            this.printGroupDescriptionLabel.Text = "";
            // 
            // printGroupLabel
            // 
            this.printGroupLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.printGroupLabel.Location = new System.Drawing.Point(0, 0);
            this.printGroupLabel.Name = "printGroupLabel";
            this.printGroupLabel.Size = new System.Drawing.Size(493, 41);
            this.printGroupLabel.TabIndex = 7;
            this.printGroupLabel.Text = "Print Group";
            this.printGroupLabel.Click += new System.EventHandler(this.ShowPanels);
            // 
            // printGroupName
            // 
            this.printGroupName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.printGroupName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.8f);
            this.printGroupName.Location = new System.Drawing.Point(23, 82);
            this.printGroupName.Name = "printGroupName";
            this.printGroupName.Size = new System.Drawing.Size(463, 25);
            this.printGroupName.TabIndex = 11;
            // 
            // gridControl1
            // 
            this.gridControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridControl1.Location = new System.Drawing.Point(0, 178);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.serverRepositoryItemComboBox,
            this.driverRepositoryItemComboBox});
            this.gridControl1.Size = new System.Drawing.Size(506, 150);
            this.gridControl1.TabIndex = 12;
            this.gridControl1.Text = "printQueuesGridControl";
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            this.gridView1.OptionsBehavior.Editable = true; // the queues are named and given their drivers in the grid
            this.gridView1.OptionsBehavior.ReadOnly = false;
            this.serverRepositoryItemComboBox.Name = "";
            this.driverRepositoryItemComboBox.Name = "";
            // 
            // serverRepositoryItemComboBox
            // 
            this.serverRepositoryItemComboBox.AutoHeight = false;
            this.serverRepositoryItemComboBox.DropDownRows = 1;
            this.serverRepositoryItemComboBox.Name = "";
            // 
            // driverRepositoryItemComboBox
            // 
            this.driverRepositoryItemComboBox.AutoHeight = false;
            this.driverRepositoryItemComboBox.DropDownRows = 1;
            this.driverRepositoryItemComboBox.Name = "";
            // 
            // queueDescriptionLabel
            // 
            this.queueDescriptionLabel.Location = new System.Drawing.Point(18, 342);
            this.queueDescriptionLabel.Name = "queueDescriptionLabel";
            this.queueDescriptionLabel.Size = new System.Drawing.Size(464, 25);
            this.queueDescriptionLabel.TabIndex = 13;
            this.queueDescriptionLabel.Text = "";
            // 
            // separatorLabel
            // 
            this.separatorLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.separatorLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.separatorLabel.Location = new System.Drawing.Point(0, 374);
            this.separatorLabel.Name = "separatorLabel";
            this.separatorLabel.Size = new System.Drawing.Size(493, 2);
            this.separatorLabel.TabIndex = 14;
            // 
            // addQueueButton
            // 
            this.addQueueButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.addQueueButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.8f);
            this.addQueueButton.Location = new System.Drawing.Point(26, 380);
            this.addQueueButton.Name = "addQueueButton";
            this.addQueueButton.Size = new System.Drawing.Size(300, 30);
            this.addQueueButton.TabIndex = 12;
            this.addQueueButton.Text = "Add Queue";
            this.addQueueButton.UseVisualStyleBackColor = true;
            this.addQueueButton.Click += new System.EventHandler(this.addQueueButton_Click);
            // 
            // PrintGoupSelectionControl
            // 
            this.Controls.Add(this.addQueueButton);
            this.Controls.Add(this.printGroupName);
            this.Controls.Add(this.printGroupDescriptionLabel);
            this.Controls.Add(this.printGroupLabel);
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.queueDescriptionLabel);
            this.Controls.Add(this.separatorLabel);
            this.Name = "PrintGoupSelectionControl";
            this.Size = new System.Drawing.Size(519, 417);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.serverRepositoryItemComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.driverRepositoryItemComboBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Label printGroupDescriptionLabel;
        private Label printGroupLabel;
        private ComboBox printGroupName;
        private ContextViews.GridControl gridControl1;
        private ContextViews.NotCustomizableGridView gridView1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox serverRepositoryItemComboBox;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox driverRepositoryItemComboBox;
        private Label queueDescriptionLabel;
        private Label separatorLabel;
        private Button addQueueButton;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider1;
    }
}
