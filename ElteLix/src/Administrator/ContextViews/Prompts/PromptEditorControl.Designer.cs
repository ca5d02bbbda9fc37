namespace ElteLix.Administrator.ContextViews.Prompts
{
    partial class PromptEditorControl
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.promptGroupBox = new System.Windows.Forms.GroupBox();
            this.promptText = new ElteLix.Administrator.ContextViews.UITypeEditors.MultilineEditor();
            this.placeHoldersGroupBox = new System.Windows.Forms.GroupBox();
            this.placeHolders = new ElteLix.Administrator.ContextViews.UITypeEditors.ListView();
            this.name = new System.Windows.Forms.ColumnHeader();
            this.position = new System.Windows.Forms.ColumnHeader();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.revertButton = new System.Windows.Forms.Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // splitContainer1
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.promptGroupBox);
            this.splitContainer1.Panel2.Controls.Add(this.placeHoldersGroupBox);
            this.splitContainer1.Size = new System.Drawing.Size(360, 240);
            this.splitContainer1.SplitterDistance = 140;
            // promptGroupBox
            this.promptGroupBox.Controls.Add(this.promptText);
            this.promptGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            // promptText
            this.promptText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.promptText.Multiline = true;
            // placeHoldersGroupBox
            this.placeHoldersGroupBox.Controls.Add(this.placeHolders);
            this.placeHoldersGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            // placeHolders
            this.placeHolders.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.name, this.position });
            this.placeHolders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.placeHolders.FullRowSelect = true;
            this.placeHolders.View = System.Windows.Forms.View.Details;
            this.name.Width = 200;
            this.position.Width = 100;
            // revertButton
            this.revertButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.revertButton.Name = "revertButton";
            this.revertButton.Click += new System.EventHandler(this.revertButton_Click);
            // PromptEditorControl
            this.Controls.Add(this.splitContainer1);
            this.Name = "PromptEditorControl";
            this.Size = new System.Drawing.Size(360, 240);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
