using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Data;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.ContextViews.DataObjects;
using ElteLix.Administrator.ContextViews.Scripts;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Uniprint.Logging;
using DevExpress.XtraGrid.Views.Base;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
  public partial class PluginEditorControl : BaseEditorControl
    {

        #region private variables

        private int id;
        private PluginEditorControl.PluginTypes pluginType;
        private DataTable pluginEventsDataTable;
        private Dictionary<string, int> scriptIdMapping;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Label PluginsDescription;
        private System.Windows.Forms.Label PluginsIconLabel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label EventDescription;
        private DevExpress.XtraGrid.Columns.GridColumn IconColumn;
        private DevExpress.XtraGrid.Columns.GridColumn EventColumn;
        private DevExpress.XtraGrid.Columns.GridColumn PluginNameColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox PluginListComboBox;
        private System.Windows.Forms.OpenFileDialog openExecutableFileDialog;
        private GridControl PluginEventGridControl;
        private NotCustomizableStyledGridView PluginEventGridView;

        #endregion private variables

        /// <summary>
        /// Constructor with no parameter. Works for the PluginEditor UIEditor.
        /// </summary>
        /// <seealso cref="PluginEditorControl(IWindowsFormsEditorService)"/>
        public PluginEditorControl()
            : this(null)
        {
        }

        /// <summary>
        /// Constructor that takes in a UI editor service parameter. Called from the UiTypeEditor 
        /// <see cref="PluginEditor"/> class.
        /// </summary>
        /// <param name="editorService"></param>
        public PluginEditorControl(IWindowsFormsEditorService editorService)
        {
            InitializeComponent();
            EditorService = editorService;

            if (EditorService == null)
            {
                // we dont want to show them if we didnt call them.
                cancelButton.Visible = okButton.Visible = false;
                Margin = new Padding(1);
            }

            PluginEventGridView.Initialise(DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never);
        }

        protected override void OnLoad(EventArgs e)
        {

            base.OnLoad(e);

        }


        #region public properties

        /// <summary>
        /// enum value for the Plugin Type: For Print Server and Bank.
        /// </summary>
        public enum PluginTypes
        {
            Unknown = 0, Bank = 101, SignUpServer = 19, PrintServer = 1,
            Ours, PrintSignupService, PaymentDeviceManager, EdiService, MFD
        };

        /// <summary>
        /// The plugins set for the object (the value its service stores).
        /// </summary>
        [Browsable(false)]
        public int PluginsValue { get; set; }

        /// <summary>
        /// Gets or sets the Object ID associated with this control
        /// </summary>
        [Category("Plugin Selection Form"), Description("Gets or sets the Object ID associated with this control"), Browsable(false)]
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Gets or sets the server id associated with this control
        /// </summary>
        [Category("Plugin Selection Form"), Description("Gets or sets the server id associated with this control"), Browsable(false)]
        public PluginTypes PluginType
        {
            get { return pluginType; }
            set { pluginType = value; }
        }

        /// <summary>How much of the phrase file the plugins use; Unknown when it does not apply.</summary>
        public enum PhrasefileLevelType { Unknown = 0, Full }

        [Browsable(false)]
        public PhrasefileLevelType PhrasefileLevel { get; set; }

        /// <summary>Sets the editor's string: the plugin type, then the phrase file level where one is set ("Ours - Full").</summary>
        public void UpdateStringInEditor()
        {
            Value = PhrasefileLevel == PhrasefileLevelType.Unknown ? PluginType.ToString() : PluginType + " - " + PhrasefileLevel;
        }

        #endregion public properties

        public string[] Plugins()
        {
            return new string[0]; // the MFD plug-in list has no source in this program or its server: none is offered
        }

        private void BuildPluginEvents(DataTable eventList)
        {
            pluginEventsDataTable = eventList;
            PluginEventGridControl.DataSource = pluginEventsDataTable;
        }

        /// <summary>
        /// Build the grid Data
        /// </summary>
        public void Initialize(DataTable eventList)
        {
            BuildPluginEvents(eventList);
            PluginListComboBox_SelectedValueChanged(this, EventArgs.Empty); 
            PluginEventGridControl.Focus();
        }

        public bool Initialize()
        {
            BindingList<Script> scripts = null;
            try
            {
                AdminGlobal.dbConnectionManager.Execute((dbClient) =>
                {
                    // retrieve all scripts
                    scripts = new BindingList<Script>(Script.Populate(dbClient).Rows.Cast<DataRow>().Select(row => new Script(row)).ToList());
                    scriptIdMapping = new Dictionary<string, int>();
                    foreach (Script s in scripts)
                    {
                        scriptIdMapping.Add(s.Name, s.RecId);
                    }
                });
            }
            catch (Exception e)
            {
                PSLog.Error(e, this.GetType().Name, "No Scripts were loaded");
                return false;
            }

            PluginListComboBox.Items.Clear();
            foreach (Script script in scripts)
            {
                PluginListComboBox.Items.Add(script);
            }

            if (pluginEventsDataTable == null)
            {
                return false;
            }

            foreach (DataRow dataRow in pluginEventsDataTable.Rows)
            {
                // bind each event to the script configured for its plugin
                int? scriptId = null;
                int mappedId;
                string pluginName = dataRow["PluginName"] as string;
                if ((pluginName != null) && scriptIdMapping.TryGetValue(pluginName, out mappedId))
                {
                    scriptId = mappedId;
                }

                dataRow["ScriptAttribute"] = scripts.FirstOrDefault(s => scriptId.HasValue && s.RecId == scriptId);
            }

            return pluginEventsDataTable.Rows.Count > 0;
        }


        private void UpdateDataRow(ComboBoxEdit comboBox, DataRow dataRow)
        {
            Script script =  (Script)comboBox.EditValue;
            // so if the Selected attribute is same as an existing event
            // there will be no connection made to a "different" script
            dataRow["ScriptAttribute"] = script == null ? null : script.Clone();
        }

        #region Plugin Data Grid Methods
        private void gridView1_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            PluginListComboBox_SelectedValueChanged(sender, e);
        }

        private void PluginListComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            if (scriptIdMapping != null)
            {
                // only update when triggered by the combobox: user interaction
                ComboBoxEdit comboBox = sender as ComboBoxEdit;
                DataRow dataRow = PluginEventGridView.GetDataRow(PluginEventGridView.FocusedRowHandle);

                if ((comboBox != null) && (dataRow != null))
                    UpdateDataRow(comboBox, dataRow);
            }

        }

        private void PluginEventGridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // we only want to paint the cell background - not the focus.
            e.Handled = e.Column != IconColumn;
        }

        /// <summary>
        /// Save the Plugin Type configuration
        /// </summary>
        public void SavePluginConfiguration()
        {
            if (pluginEventsDataTable != null)
            {
                PluginEventGridView.CloseEditor();
                PluginEventGridView.UpdateCurrentRow();
                pluginEventsDataTable.AcceptChanges();
            }
        }

        private void PluginListComboBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void PluginListComboBox_EditValueChanged(object sender, EventArgs e)
        {
            PluginListComboBox_SelectedValueChanged(sender, e);
        }

        #endregion Plugin Data Grid Methods

#region Designer generated code - Do not modify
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PluginEditorControl));
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.PluginsDescription = new System.Windows.Forms.Label();
            this.PluginsIconLabel = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.EventDescription = new System.Windows.Forms.Label();
            this.IconColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.EventColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.PluginNameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.PluginListComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.openExecutableFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.PluginEventGridControl = new GridControl();
            this.PluginEventGridView = new NotCustomizableStyledGridView();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PluginListComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PluginEventGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PluginEventGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // contentsPanel
            // 
            this.contentsPanel.Controls.Add(this.PluginEventGridControl);
            this.contentsPanel.Controls.Add(this.flowLayoutPanel1);
            this.contentsPanel.Controls.Add(this.flowLayoutPanel2);
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.PluginsDescription);
            this.flowLayoutPanel2.Controls.Add(this.PluginsIconLabel);
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // PluginsDescription
            // 
            resources.ApplyResources(this.PluginsDescription, "PluginsDescription");
            this.PluginsDescription.Name = "PluginsDescription";
            // 
            // PluginsIconLabel
            // 
            resources.ApplyResources(this.PluginsIconLabel, "PluginsIconLabel");
            this.PluginsIconLabel.Name = "PluginsIconLabel";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.EventDescription);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // EventDescription
            // 
            resources.ApplyResources(this.EventDescription, "EventDescription");
            this.EventDescription.Name = "EventDescription";
            // 
            // IconColumn
            // 
            resources.ApplyResources(this.IconColumn, "IconColumn");
            this.IconColumn.ColumnEdit = this.PluginListComboBox;
            this.IconColumn.FieldName = "Icon";
            this.IconColumn.Name = "IconColumn";
            this.IconColumn.OptionsColumn.AllowEdit = false;
            this.IconColumn.OptionsColumn.FixedWidth = true;
            // 
            // EventColumn
            // 
            resources.ApplyResources(this.EventColumn, "EventColumn");
            this.EventColumn.FieldName = "Event";
            this.EventColumn.Name = "EventColumn";
            this.EventColumn.OptionsColumn.AllowEdit = false;
            this.EventColumn.OptionsColumn.FixedWidth = true;
            // 
            // PluginNameColumn
            // 
            resources.ApplyResources(this.PluginNameColumn, "PluginNameColumn");
            this.PluginNameColumn.FieldName = "PluginName";
            this.PluginNameColumn.Name = "PluginNameColumn";
            // 
            // PluginListComboBox
            // 
            this.PluginListComboBox.AutoHeight = false;
            this.PluginListComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.PluginListComboBox.Name = "PluginListComboBox";
            this.PluginListComboBox.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.SingleClick;
            this.PluginListComboBox.Validating += new System.ComponentModel.CancelEventHandler(this.PluginListComboBox_Validating);
            this.PluginListComboBox.EditValueChanged += new System.EventHandler(this.PluginListComboBox_EditValueChanged);
            this.PluginListComboBox.SelectedValueChanged += new System.EventHandler(this.PluginListComboBox_SelectedValueChanged);
            // 
            // openExecutableFileDialog
            // 
            resources.ApplyResources(this.openExecutableFileDialog, "openExecutableFileDialog");
            // 
            // PluginEventGridControl
            // 
            resources.ApplyResources(this.PluginEventGridControl, "PluginEventGridControl");
            this.PluginEventGridControl.EmbeddedNavigator.AccessibleDescription = resources.GetString("PluginEventGridControl.EmbeddedNavigator.AccessibleDescription");
            this.PluginEventGridControl.EmbeddedNavigator.AccessibleName = resources.GetString("PluginEventGridControl.EmbeddedNavigator.AccessibleName");
            this.PluginEventGridControl.EmbeddedNavigator.AllowDrop = ((bool)(resources.GetObject("PluginEventGridControl.EmbeddedNavigator.AllowDrop")));
            this.PluginEventGridControl.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("PluginEventGridControl.EmbeddedNavigator.Anchor")));
            this.PluginEventGridControl.EmbeddedNavigator.BackColor = ((System.Drawing.Color)(resources.GetObject("PluginEventGridControl.EmbeddedNavigator.BackColor")));
            this.PluginEventGridControl.EmbeddedNavigator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("PluginEventGridControl.EmbeddedNavigator.BackgroundImage")));
            this.PluginEventGridControl.EmbeddedNavigator.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("PluginEventGridControl.EmbeddedNavigator.BackgroundImageLayout")));
            this.PluginEventGridControl.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("PluginEventGridControl.EmbeddedNavigator.ImeMode")));
            this.PluginEventGridControl.EmbeddedNavigator.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("PluginEventGridControl.EmbeddedNavigator.RightToLeft")));
            this.PluginEventGridControl.MainView = this.PluginEventGridView;
            this.PluginEventGridControl.Name = "PluginEventGridControl";
            this.PluginEventGridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.PluginListComboBox});
            this.PluginEventGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.PluginEventGridView});
            // 
            // PluginEventGridView
            // 
            resources.ApplyResources(this.PluginEventGridView, "PluginEventGridView");
            this.PluginEventGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.EventColumn,
            this.PluginNameColumn,
            this.IconColumn});
            this.PluginEventGridView.FixedLineWidth = 0;
            this.PluginEventGridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView1_FocusedRowChanged);
            this.PluginEventGridView.OptionsView.ShowGroupPanel = false;
            this.PluginEventGridView.OptionsView.ShowIndicator = false;
            this.PluginEventGridView.CustomDrawCell += new RowCellCustomDrawEventHandler(this.PluginEventGridView_CustomDrawCell);
            // 
            // PluginEditorControl
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "PluginEditorControl";
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PluginListComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PluginEventGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PluginEventGridView)).EndInit();
            this.ResumeLayout(false);

        }
#endregion Designer generated code - Do not modify
    }
}
