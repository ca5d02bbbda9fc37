namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
    partial class UserListAsciiTextFile
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.browseButton = new System.Windows.Forms.Button();
            this.fileName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "csv";
            this.openFileDialog.Filter = "Comma Separated Values (CSV)|*.csv|Text Files (*.txt)|*.txt|All Files (*.*)|*.*" +
                "";
            this.openFileDialog.Title = "Specify CSV or Ascii Text File";
            // 
            // browseButton
            // 
            this.browseButton.AccessibleName = "Browse";
            this.browseButton.Font = new System.Drawing.Font("Arial", 8.7F);
            this.browseButton.Location = new System.Drawing.Point(661, 36);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(84, 24);
            this.browseButton.TabIndex = 5;
            this.browseButton.Text = "Browse...";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // fileName
            // 
            this.fileName.AccessibleName = "FileName";
            this.fileName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
            this.fileName.Font = new System.Drawing.Font("Arial", 8.7F);
            this.fileName.Location = new System.Drawing.Point(10, 36);
            this.fileName.Name = "fileName";
            this.fileName.ReadOnly = true;
            this.fileName.Size = new System.Drawing.Size(639, 23);
            this.fileName.TabIndex = 6;
            // 
            // UserListAsciiTextFile
            // 
            this.AccessibleName = "SourceFile";
            this.Controls.Add(this.fileName);
            this.Controls.Add(this.browseButton);
            this.Name = "UserListAsciiTextFile";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Button browseButton;
        private System.Windows.Forms.TextBox fileName;
    }
}
