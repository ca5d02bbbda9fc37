/*
 * Builds a navigation page from an XML data file: PopulateContent loads the file, with its inline
 * schema, into a DataSet, then adds one CollapsablePanel per ContentGroupPanels row. Each panel is
 * filled with a ContentSectionControl for every matching ContentSections row, in Priority order. A
 * section is added only if its Privileges value is "General Use" or matches the display name of
 * one of the current administrator's privileges. Initialize must run before SelectActionNode is
 * called, because that method forwards to the form view stored there.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using Microsoft.ManagementConsole;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.Security;
using SD = System.Diagnostics.Debug;
using Spc = ElteLix.Communications.Contracts;

namespace ElteLix.Administrator.ContentPages
{
    public class ContentPageControl : System.Windows.Forms.UserControl, Microsoft.ManagementConsole.IFormViewControl
    {
        /// <summary>
        /// Set in Initialize. It stays null when the hosting view is not a ContentPageFormView,
        /// because the assignment uses an "as" cast.
        /// </summary>
        private ContentPageFormView contentPageFormView;
        private System.ComponentModel.IContainer components;
        private ElteLix.Administrator.Controls.AutoSizeVerticalLayoutPanel autoSizeVerticalLayoutPanel1;
        private ElteLix.Administrator.Controls.VerticalCollapsablePanelGroup ContentPagePanel;
        private System.Windows.Forms.Panel ContentPanel;

        public ContentPageControl()
        {
            this.InitializeComponent();
            this.Dock = DockStyle.Top;
        }

        void IFormViewControl.Initialize(FormView parentSelectionFormView)
        {
            // The caption is set only when the control already sits in a form.
            if (this.ParentForm != null)
            {
                this.ParentForm.Text = "Navigation";
            }

            this.contentPageFormView = parentSelectionFormView as ContentPageFormView;
        }

        private void SelectActionNode(String actionNode)
        {
            this.contentPageFormView.SelectNode(actionNode);
        }

        public void PopulateContent(String xmlDataFile)
        {
            // we want to throw any exceptions here because it will inform the user that there is something wrong with the Data File.
            DataSet contentDataSet = new DataSet();
            // Prohibiting DTDs and clearing the resolver means the reader never fetches external
            // entities. A data file that contains a DTD makes XmlReader throw instead of loading.
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            readerSettings.DtdProcessing = DtdProcessing.Prohibit;
            readerSettings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(xmlDataFile, readerSettings))
            {
                // ReadSchema builds the tables from the schema in the file. The code later looks
                // up the ContentGroupPanels, ContentSections, SectionActions and
                // SectionRelatedActions tables by name.
                contentDataSet.ReadXml(reader, System.Data.XmlReadMode.ReadSchema);
            }

            // Panels from an earlier call are cleared first, so each call replaces the page
            // content rather than appending to it.
            this.ContentPagePanel.CollapsablePanels.Clear();
            this.ContentPagePanel.SuspendLayout();
            // Now we iterate through the panels to be displayed.
            {
                // Select() with no filter returns every group row, and panels are added in that
                // order.
                foreach (DataRow contentGroupPanel in contentDataSet.Tables["ContentGroupPanels"].Select())
                {
                    // Create a new Panel
                    CollapsablePanel panel = this.createContentPanel(contentGroupPanel["ContentCaption"].ToString());

                    // Populate the Panel with its content
                    this.AddPanelContent(panel, contentDataSet, Convert.ToInt32(contentGroupPanel["ContentGroupID"]));
 
                    // Add Panel to the collapsablePanelsGroup
                    this.ContentPagePanel.CollapsablePanels.Add(panel);
                }
                // Layout resumes once, after all panels are added, instead of once per panel.
                this.ContentPagePanel.ResumeLayout();
            }
        }
        private CollapsablePanel createContentPanel(String contentPanelCaption)
        {
            // Create a new CollapsablePanel object and initialize as necessary
            CollapsablePanel contentPanel = new CollapsablePanel();
            // AutoSize is off and Dock is Top, so the panels stack vertically. ResumeLayout(false)
            // leaves the layout pass to the group.
            contentPanel.SuspendLayout();
            contentPanel.Caption = contentPanelCaption;
            contentPanel.AutoSize = false;
            contentPanel.Dock = DockStyle.Top;
            contentPanel.ResumeLayout(false);
            // Return the initialized CollapsablePanel
            return contentPanel;
        }

        /// <summary>
        /// Worked example: "General Use" returns true without checking anything. "Reports" returns
        /// true only if some entry in AdministratorPrivilege has the DisplayName "Reports" exactly.
        /// An empty privilege list gives false for every other name.
        /// </summary>
        private Boolean HasRequiredPrivilege(String privileges)
        {
            if (privileges != "General Use")
            {
                Boolean hasPrivilege = false;
                foreach (ResourceObject ro in Controller.Current.AdministratorPrivilege)
                {
                    if (ro.DisplayName == privileges)
                    {
                        hasPrivilege = true;
                    }
                }
                return hasPrivilege;
            }
            return true;
        }

        private DataRow[] SelectContentSections(DataSet contentDataSet, Int32 contentGroupID)
        {
            // For contentGroupID 3 the filter is "ContentGroupID = '3'". The rows come back sorted
            // ascending by Priority, which sets the section order in the panel.
            return contentDataSet.Tables["ContentSections"].Select("ContentGroupID = '" + contentGroupID + "'", "Priority");
        }

        private DataRow[] SelectSectionActions(DataSet contentDataSet, Int32 contentSectionID)
        {
            return contentDataSet.Tables["SectionActions"].Select("ContentSectionID = '" + contentSectionID + "'", "Priority");
        }

        private DataRow[] SelectSectionRelatedActions(DataSet contentDataSet, Int32 contentSectionID)
        {
            return contentDataSet.Tables["SectionRelatedActions"].Select("ContentSectionID = '" + contentSectionID + "'", "Priority");
        }

        private void AddPanelContent(CollapsablePanel contentPanel, DataSet contentDataSet, Int32 contentGroupID)
        {
            // A section control is created for every row, but it is added to the panel only after
            // the privilege check passes.
            foreach (DataRow sectionRow in this.SelectContentSections(contentDataSet, contentGroupID))
            {

                ContentSectionControl sectionControl = new ContentSectionControl();
                
                // Wires the section's SelectNode delegate to SelectActionNode, so a node selection
                // reaches the ContentPageFormView.
                sectionControl.selectNode = new ContentSectionControl.SelectNode(this.SelectActionNode);

                Int32 contentSectionID = Convert.ToInt32(sectionRow["ContentSectionID"]);

                if (this.HasRequiredPrivilege(sectionRow["Privileges"].ToString()) == true)
                {
                    DataRow[] sectionActions = this.SelectSectionActions(contentDataSet, contentSectionID);
                    DataRow[] sectionRelatedActions = this.SelectSectionRelatedActions(contentDataSet, contentSectionID);
                    sectionControl.updateActions(sectionActions, sectionRelatedActions);

                    sectionControl.Title = sectionRow["SectionCaption"].ToString();
                    sectionControl.Description = sectionRow["SectionDescription"].ToString();

                    contentPanel.AddContentControl(sectionControl);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ContentPanel fills the control and scrolls. Inside it, the auto-size panel and the panel
        /// group are docked to the top, so the group grows with its panels and ContentPanel scrolls
        /// when they overflow.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ContentPanel = new System.Windows.Forms.Panel();
            this.autoSizeVerticalLayoutPanel1 = new ElteLix.Administrator.Controls.AutoSizeVerticalLayoutPanel();
            this.ContentPagePanel = new ElteLix.Administrator.Controls.VerticalCollapsablePanelGroup();
            this.ContentPanel.SuspendLayout();
            this.autoSizeVerticalLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ContentPagePanel
            // 
            this.ContentPagePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ContentPagePanel.Name = "ContentPagePanel";
            // 
            // autoSizeVerticalLayoutPanel1
            // 
            this.autoSizeVerticalLayoutPanel1.Controls.Add(this.ContentPagePanel);
            this.autoSizeVerticalLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.autoSizeVerticalLayoutPanel1.Name = "autoSizeVerticalLayoutPanel1";
            // 
            // ContentPanel
            // 
            this.ContentPanel.AutoScroll = true;
            this.ContentPanel.Controls.Add(this.autoSizeVerticalLayoutPanel1);
            this.ContentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ContentPanel.Name = "ContentPanel";
            // 
            // ContentPageControl
            // 
            this.Controls.Add(this.ContentPanel);
            this.Name = "ContentPageControl";
            this.autoSizeVerticalLayoutPanel1.ResumeLayout(false);
            this.ContentPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
