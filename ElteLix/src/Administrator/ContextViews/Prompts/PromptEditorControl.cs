/*
 * Editor control for prompt text, with a list of placeholders beside it. Prompt reads and writes
 * the multiline editor's lines, and PromptDescription shows fixed text read-only. PlaceHolders
 * fills the list from the database when ExpandLocalizedTokens is on and hides the list otherwise.
 * Double-clicking a placeholder inserts a %%…%% token at the caret. The revert button appears only
 * after ShowRevertButton, and its handler reloads the stored prompt text for the Id held in Tag.
 * Any text change enables the revert button.
 */
using System;
using System.Data;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.StringResources;
using System.Windows.Forms.Design;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.ConnectionPool;
using ElteLix.Com;

namespace ElteLix.Administrator.ContextViews.Prompts
{
    ///<summary>
    ///Widget definition for PromptEditor
    ///</summary>
    public partial class PromptEditorControl : BaseEditorControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox promptGroupBox;
        private System.Windows.Forms.GroupBox placeHoldersGroupBox;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private ElteLix.Administrator.ContextViews.UITypeEditors.ListView placeHolders;
        private System.Windows.Forms.ColumnHeader name;
        private System.Windows.Forms.ColumnHeader position;
        private ElteLix.Administrator.ContextViews.UITypeEditors.MultilineEditor promptText;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button revertButton;

        /// <summary>The service that shows this editor; the prompt editor hands it on.</summary>
        public new IWindowsFormsEditorService EditorService
        {
            get { return editorService; }
            set { editorService = value; }
        }

        public PromptEditorControl() { 
            InitializeComponent();
            this.promptGroupBox.Text = SRPromptManager.GetString("PromptEditorControl.PromptGroupBoxText");
            this.placeHolders.DoubleClick += new System.EventHandler(this.placeHolders_DoubleClick);
            this.promptText.TextChanged += (_, __) =>
            {
                this.revertButton.Enabled = true;
            };
        }
        public PromptEditorControl(System.Windows.Forms.Design.IWindowsFormsEditorService editorService)
            : this()
        {
            this.EditorService = editorService;
            // Only this constructor gives the two child controls the control's own font.
            this.promptText.Font = this.Font;
            this.placeHolders.Font = this.Font;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        public string[] Prompt
        {
            get
            {
                return this.promptText.Prompt;
            }
            set { this.promptText.Prompt = value; }
        }

        public void PromptDescription(string description)
        {
            // The text becomes read-only with the control background colour, and nothing in this
            // class turns that back. A null description makes Split throw.
            this.promptText.ReadOnly = true;
            this.promptText.BackColor = System.Drawing.SystemColors.Control;
            this.promptText.Prompt = description.Split(new char[] { '\n' });
        }

        public void PlaceHolders(int promptId)
        {
            // With ExpandLocalizedTokens off, no query runs and the list is hidden and sent behind
            // the other controls.
            if (AdminGlobal.AdminConfiguration.ExpandLocalizedTokens == true)
            {
                try
                {
                    // Query the database to find the available placeholders in the current request context
                    AdminGlobal.dbConnectionManager.RunAction((dbClient) =>
                    {
                        dbClient.SQLBuilderSelect(PSComDBClient.Table.PlaceholdersForPrompt);
                        dbClient.SQLBuilderAddFilter(1, promptId);
                        DataSet ds = ElteLix.Administrator.ContextViews.Prompts.Prompt.GetData( dbClient );
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            // Each row's first four columns, all read as ints, become the item's
                            // texts in the order 1, 0, 3, 2.
                            string[] values = new string[] {
                                row.Fetch<int>(1).ToString(),
                                row.Fetch<int>(0).ToString(),
                                row.Fetch<int>(3).ToString(),
                                row.Fetch<int>(2).ToString()
                            };

                            // Column 4 is added to the placeholder icon index to choose the item's
                            // image.
                            this.placeHolders.Items.Add(new System.Windows.Forms.ListViewItem(values, ((int)SRIcons.Id.Placeholder) + row.Fetch<int>(4)));
                        };
                    });
                }
                catch (Exception ex)
                {
                    // A failed query goes to ExceptionManager, and the list keeps whatever items
                    // were added before the failure.
                    ExceptionManager.HandleException(ex);
                }
            }
            else
            {
                this.placeHolders.Visible = false;
                this.placeHolders.SendToBack();
            }
        }

        public void ShowRevertButton()
        {
            // The button joins this control's Controls only here, so it appears only where the
            // localized editor asks for it.
            this.Controls.Add( this.revertButton );
            this.revertButton.Enabled = true;
        }

        private void placeHolders_DoubleClick(object sender, EventArgs e)
        {
            // Only the first selected item counts; with nothing selected the double-click does
            // nothing.
            if (0 < this.placeHolders.SelectedIndices.Count)
            {
                int index = this.placeHolders.SelectedIndices[0];
                System.Windows.Forms.ListViewItem item = this.placeHolders.Items[index];

                // The token puts sub-item 1 before sub-item 0: an item whose texts are "5" and
                // "12" inserts "%%12.5%%", which is column 0 then column 1 of the placeholder row.
                // Any selected text is replaced.
                this.promptText.SelectedText = string.Format("%%{0}.{1}%%", item.SubItems[1].Text, item.SubItems[0].Text);
            };
        }

        private void revertButton_Click(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            AdminGlobal.dbConnectionManager.RunAction((dbClient) =>
            {
                // Tag must hold the prompt Id as a boxed int, since any other value makes this
                // cast throw.
                int promptId = (int)this.Tag;
                dbClient.SQLBuilderSelect(PSComDBClient.Table.Prompts);
                dbClient.SQLBuilderAddFilter(PSComDBClient.Enum.Context.PromptId, promptId);
                dbClient.RequestContext.contextType = PSComDBClient.Enum.ContextType.Preview;
                Prompt[] result = { new Prompt(ElteLix.Administrator.ContextViews.Prompts.Prompt.GetData(dbClient).Tables[0].Rows[0]) };
                Prompt[] data = result;
                // The text is made read-only before loading, and the loop runs once because the
                // array holds one prompt.
                this.promptText.ReadOnly = true;
                foreach (Prompt item in data)
                {
                    this.promptText.Prompt = item.PromptText.Split(new char[] { '\n' });
                }
            });
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }
    }
}
