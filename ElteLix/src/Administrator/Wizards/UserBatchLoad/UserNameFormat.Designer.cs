namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
    partial class UserNameFormat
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
            this.userNameFormatSelection = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // userNameFormatSelection
            // 
            this.userNameFormatSelection.AccessibleName = "NameFormatOption";
            this.userNameFormatSelection.BackColor = System.Drawing.Color.White;
            this.userNameFormatSelection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.userNameFormatSelection.FormattingEnabled = true;
            this.userNameFormatSelection.Location = new System.Drawing.Point(18, 32);
            this.userNameFormatSelection.Name = "userNameFormatSelection";
            this.userNameFormatSelection.Size = new System.Drawing.Size(648, 24);
            this.userNameFormatSelection.TabIndex = 0;
            // 
            // UserNameFormat
            // 
            this.AccessibleName = "UserNameFormat";
            this.Controls.Add(this.userNameFormatSelection);
            this.Name = "UserNameFormat";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox userNameFormatSelection;
    }
}
