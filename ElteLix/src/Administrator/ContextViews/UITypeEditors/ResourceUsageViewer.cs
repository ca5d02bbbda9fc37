using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.ContextViews.DataObjects;
using DevExpress.Data;
using DevExpress.XtraGrid.Views.Base;
using System.Drawing;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>
    /// A form referenced by the resource usage UiTypeEditor when launched.
    /// </summary>
    public class ResourceUsageViewer : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainer1;
        protected PropertyGrid propertyGrid1;
        private ElteLix.Administrator.Controls.Line line1;
        private System.Windows.Forms.Button obButton;
        private DataObjectGrid dataObjectGrid1;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ResourceUsageViewer():
            base()
        {
            InitializeComponent();
        }

        public ResourceUsageViewer(String title,String resourceType,Int32 refId):
            base()
        {
            InitializeComponent();
            Text = title;
            IBindingList resourceDataList = ObjectPopulation.Instance.GetList(typeof(ResourceUsage));
            resourceDataList.Clear();
            // load the usage records for the given reference
            AdminGlobal.dbConnectionManager.Execute((dbClient) =>
            {
                foreach (ResourceUsage usage in ResourceUsage.RetrieveFromDatabase(dbClient, resourceType, refId))
                {
                    resourceDataList.Add(usage);
                }
            });

            dataObjectGrid1.Initialize(typeof(ResourceUsage));
            dataObjectGrid1.GridView.SelectionChanged += new SelectionChangedEventHandler(gridView1_SelectionChanged);
            dataObjectGrid1.GridView.OptionsSelection.UseIndicatorForSelection = true;
            SelectFirstItem();
        }

        protected override void Dispose(Boolean disposing)
        {
            base.Dispose(disposing);
            if (components != null)
            {
                components.Dispose();
            }
            dataObjectGrid1.DataSource = null;
            dataObjectGrid1.Dispose();
            if (splitContainer1 != null)
            {
                splitContainer1.Dispose();
                splitContainer1 = null;
            }
            if (propertyGrid1 != null)
            {
                propertyGrid1.Dispose();
                propertyGrid1 = null;
            }
        }

        public void SelectItem(Int32 indexOfItem)
        {
            dataObjectGrid1.GridView.FocusedRowHandle = indexOfItem;
            dataObjectGrid1.GridView.SelectRow(indexOfItem);
        }

        public void SelectItem(object item)
        {
            for (int rowHandle = 0; rowHandle < dataObjectGrid1.GridView.RowCount; rowHandle++)
            {
                if (Equals(dataObjectGrid1.GridView.GetRow(rowHandle), item))
                {
                    SelectItem(rowHandle);
                    return;
                }
            }
        }

        public void SelectFirstItem()
        {
            dataObjectGrid1.GridView.FocusedRowHandle = 0;
        }
     
        #region Events
        private void UpdatePropertyGrid(List<DataObject> selectedItems)
        {
            propertyGrid1.SelectedObject = selectedItems.Count > 0 ? selectedItems[0] : null;
        }
        private void gridView1_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            UpdatePropertyGrid(dataObjectGrid1.GridView.GetSelectedObjects<DataObject>());
        }
        #endregion Events

        #region Designer generated code

        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.propertyGrid1 = new PropertyGrid();
            this.line1 = new ElteLix.Administrator.Controls.Line();
            this.obButton = new System.Windows.Forms.Button();
            this.dataObjectGrid1 = new DataObjectGrid();
            ((System.ComponentModel.ISupportInitialize)(this.dataObjectGrid1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.dataObjectGrid1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.propertyGrid1);
            this.splitContainer1.Size = new System.Drawing.Size(503, 354);
            this.splitContainer1.SplitterDistance = 320;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 0;
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid1.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.Size = new System.Drawing.Size(182, 350);
            this.propertyGrid1.TabIndex = 0;
            // 
            // line1
            // 
            this.line1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.line1.Location = new System.Drawing.Point(0, 354);
            this.line1.Name = "line1";
            this.line1.Size = new System.Drawing.Size(503, 2);
            this.line1.TabIndex = 122;
            // 
            // obButton
            // 
            this.obButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.obButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.obButton.Location = new System.Drawing.Point(428, 368);
            this.obButton.Name = "obButton";
            this.obButton.Size = new System.Drawing.Size(75, 23);
            this.obButton.TabIndex = 123;
            this.obButton.Text = "&Close";
            this.obButton.UseVisualStyleBackColor = true;
            // 
            // dataObjectGrid1
            // 
            this.dataObjectGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataObjectGrid1.EmbeddedNavigator.AccessibleDescription = "";
            this.dataObjectGrid1.EmbeddedNavigator.AccessibleName = "";
            this.dataObjectGrid1.EmbeddedNavigator.AllowDrop = true;
            this.dataObjectGrid1.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dataObjectGrid1.EmbeddedNavigator.BackColor = System.Drawing.Color.Transparent;
            this.dataObjectGrid1.EmbeddedNavigator.Buttons.Append.ToolTip = "Add a new row to the table";
            this.dataObjectGrid1.EmbeddedNavigator.Buttons.CancelEdit.ToolTip = "Cancel changes";
            this.dataObjectGrid1.EmbeddedNavigator.Buttons.EndEdit.ToolTip = "Save data changes";
            this.dataObjectGrid1.EmbeddedNavigator.Buttons.Remove.ToolTip = "Delete the selected row";
            this.dataObjectGrid1.EmbeddedNavigator.TextLocation = DevExpress.XtraEditors.NavigatorButtonsTextLocation.End;
            this.dataObjectGrid1.Location = new System.Drawing.Point(0, 0);
            this.dataObjectGrid1.MainView = this.dataObjectGrid1.GridView;
            this.dataObjectGrid1.Name = "dataObjectGrid1";
            this.dataObjectGrid1.Size = new System.Drawing.Size(320, 354);
            this.dataObjectGrid1.TabIndex = 0;
            this.dataObjectGrid1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.dataObjectGrid1.GridView});
            // 
            // ResourceUsageViewer
            // 
            this.AcceptButton = this.obButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.obButton;
            this.ClientSize = new System.Drawing.Size(503, 401);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.line1);
            this.Controls.Add(this.obButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximumSize = new System.Drawing.Size(909, 799);
            this.MinimumSize = new System.Drawing.Size(466, 434);
            this.Name = "ResourceUsageViewer";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "";
            ((System.ComponentModel.ISupportInitialize)(this.dataObjectGrid1)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion        
    }
}
