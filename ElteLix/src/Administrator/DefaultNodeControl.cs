/*
 * An MMC form view control that holds a scrollable white panel with a title control above a node
 * list panel. Initialize stores the owning DefaultNodeFormView, which SelectActionNode later uses
 * to select a scope pane node by its hierarchy path.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using NotificationAction = Microsoft.ManagementConsole.NotificationAction;

namespace ElteLix.Administrator
{
    public class DefaultNodeControl : UserControl, IFormViewControl
    {        
        private DefaultNodeFormView defaultNodeFormView;

        private System.ComponentModel.IContainer components = null;
        private ElteLix.Administrator.Controls.VerticalLayoutPanel NodeListPanel;
        private ScopeNodeTitleControl tempSummaryTitleControl;
        private ElteLix.Administrator.Controls.AutoSizeVerticalLayoutPanel verticalLayoutPanel1;
        private System.Windows.Forms.Panel ContentPanel;

        public DefaultNodeControl()
        {
            InitializeComponent();
            // Set after InitializeComponent, so the control fills its host, overriding the
            // designer size.
            this.Dock = DockStyle.Fill;
        }

        #region IFormViewControl Members

        void IFormViewControl.Initialize(FormView parentSelectionFormView)
        {
            // The cast throws InvalidCastException if the form view is not a DefaultNodeFormView.
            defaultNodeFormView = (DefaultNodeFormView)parentSelectionFormView;
        }
        #endregion

        /// <summary>
        /// Select a node corresponding to the specified hierarchy
        /// </summary>
        /// <param name="actionNode"></param>
        private void SelectActionNode(String actionNode)
        {
            // Depends on Initialize having run first, because defaultNodeFormView is null until
            // then.
            defaultNodeFormView.SelectScopePaneNodeUsingHierarchy(actionNode);
        }

        /// <summary>
        /// Empty, so calling it adds nothing to NodeListPanel.
        /// </summary>
        public void PopulateNodes()
        {
        }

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ContentPanel = new System.Windows.Forms.Panel();
            this.verticalLayoutPanel1 = new ElteLix.Administrator.Controls.AutoSizeVerticalLayoutPanel();
            this.tempSummaryTitleControl = new ScopeNodeTitleControl();
            this.NodeListPanel = new ElteLix.Administrator.Controls.VerticalLayoutPanel();
            this.ContentPanel.SuspendLayout();
            this.verticalLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ContentPanel
            // 
            this.ContentPanel.AutoScroll = true;
            this.ContentPanel.BackColor = System.Drawing.Color.White;
            this.ContentPanel.Controls.Add(this.verticalLayoutPanel1);
            this.ContentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ContentPanel.Location = new System.Drawing.Point(0, 0);
            this.ContentPanel.Name = "ContentPanel";
            this.ContentPanel.Size = new System.Drawing.Size(600, 400);
            this.ContentPanel.TabIndex = 0;
            // 
            // verticalLayoutPanel1
            // 
            this.verticalLayoutPanel1.Controls.Add(this.tempSummaryTitleControl);
            this.verticalLayoutPanel1.Controls.Add(this.NodeListPanel);
            this.verticalLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.verticalLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.verticalLayoutPanel1.Name = "verticalLayoutPanel1";
            this.verticalLayoutPanel1.Size = new System.Drawing.Size(600, 200);
            this.verticalLayoutPanel1.TabIndex = 0;
            // 
            // tempSummaryTitleControl
            // 
            this.tempSummaryTitleControl.Location = new System.Drawing.Point(0, 0);
            this.tempSummaryTitleControl.Name = "tempSummaryTitleControl";
            this.tempSummaryTitleControl.Size = new System.Drawing.Size(600, 60);
            this.tempSummaryTitleControl.TabIndex = 0;
            // 
            // NodeListPanel
            // 
            this.NodeListPanel.Location = new System.Drawing.Point(0, 60);
            this.NodeListPanel.Name = "NodeListPanel";
            this.NodeListPanel.Size = new System.Drawing.Size(600, 140);
            this.NodeListPanel.TabIndex = 1;
            // 
            // DefaultNodeControl
            // 
            this.Controls.Add(this.ContentPanel);
            this.Name = "DefaultNodeControl";
            this.Size = new System.Drawing.Size(600, 400);
            this.verticalLayoutPanel1.ResumeLayout(false);
            this.ContentPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
