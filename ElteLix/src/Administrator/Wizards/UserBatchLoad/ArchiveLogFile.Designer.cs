namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
    partial class ArchiveLogFile
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.fileName = new System.Windows.Forms.TextBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // fileName
            // 
            this.fileName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.fileName.Location = new System.Drawing.Point(16, 24);
            this.fileName.Name = "fileName";
            this.fileName.Size = new System.Drawing.Size(300, 20);
            this.fileName.TextChanged += new System.EventHandler(this.fileName_TextChanged);
            // 
            // browseButton
            // 
            this.browseButton.Location = new System.Drawing.Point(330, 23);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(90, 24);
            this.browseButton.Text = "Browse...";
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.CheckFileExists = false;
            // 
            // ArchiveLogFile
            // 
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.fileName);
            this.Name = "ArchiveLogFile";
            this.Size = new System.Drawing.Size(587, 304);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
