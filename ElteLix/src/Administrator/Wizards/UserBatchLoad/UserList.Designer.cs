namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
    partial class UserList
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
            this.components = new System.ComponentModel.Container();
            this.userListButtonGroup = new ElteLix.Administrator.Controls.RadioButtonGroup(this.components);
            this.domainControllerDatabase = new System.Windows.Forms.RadioButton();
            this.asciiTextFile = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // userListButtonGroup
            // 
            this.userListButtonGroup.FirstTabIndex = ((short)(0));
            this.userListButtonGroup.LabelHasMarginSpace = false;
            this.userListButtonGroup.Location = new System.Drawing.Point(15, 28);
            this.userListButtonGroup.Name = "userListButtonGroup";
            this.userListButtonGroup.TabIndex = 0;
            // 
            // domainControllerDatabase
            // 
            this.domainControllerDatabase.AccessibleName = "SourcePWServer";
            this.domainControllerDatabase.Checked = true;
            this.domainControllerDatabase.Font = new System.Drawing.Font("Arial", 10.2F);
            this.domainControllerDatabase.Location = new System.Drawing.Point(40, 76);
            this.domainControllerDatabase.Name = "domainControllerDatabase";
            this.domainControllerDatabase.Size = new System.Drawing.Size(600, 24);
            this.domainControllerDatabase.TabIndex = 1;
            this.domainControllerDatabase.TabStop = true;
            this.domainControllerDatabase.Text = "Domain Controller User/Password Database";
            // 
            // asciiTextFile
            // 
            this.asciiTextFile.AccessibleName = "SourceFile";
            this.asciiTextFile.Font = new System.Drawing.Font("Arial", 10.2F);
            this.asciiTextFile.Location = new System.Drawing.Point(40, 100);
            this.asciiTextFile.Name = "asciiTextFile";
            this.asciiTextFile.Size = new System.Drawing.Size(600, 24);
            this.asciiTextFile.TabIndex = 2;
            this.asciiTextFile.Text = "Comma (CSV) Separated ASCII Text File";
            // 
            // UserList
            // 
            this.AccessibleName = "SourceGroup";
            this.Controls.Add(this.asciiTextFile);
            this.Controls.Add(this.domainControllerDatabase);
            this.Name = "UserList";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


        private Controls.RadioButtonGroup userListButtonGroup;
        private System.Windows.Forms.RadioButton domainControllerDatabase;
        private System.Windows.Forms.RadioButton asciiTextFile;
    }
}
