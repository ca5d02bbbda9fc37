namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
    partial class UserPassword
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
            this.radioButtonGroup1 = new ElteLix.Administrator.Controls.RadioButtonGroup(this.components);
            this.password = new System.Windows.Forms.TextBox();
            this.setPassword = new System.Windows.Forms.RadioButton();
            this.passwordIsId = new System.Windows.Forms.RadioButton();
            this.noPassword = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // radioButtonGroup1
            // 
            this.radioButtonGroup1.FirstTabIndex = ((short)(0));
            this.radioButtonGroup1.LabelHasMarginSpace = false;
            this.radioButtonGroup1.Location = new System.Drawing.Point(15, 19);
            this.radioButtonGroup1.Name = "radioButtonGroup1";
            this.radioButtonGroup1.TabIndex = 0;
            // 
            // password
            // 
            this.password.AccessibleName = "Password";
            this.password.Font = new System.Drawing.Font("Arial", 10.2F);
            this.password.Location = new System.Drawing.Point(40, 116);
            this.password.MaxLength = 22;
            this.password.Name = "password";
            this.password.ReadOnly = true;
            this.password.Size = new System.Drawing.Size(600, 23);
            this.password.TabIndex = 7;
            this.password.Visible = false;
            // 
            // setPassword
            // 
            this.setPassword.AccessibleName = "PasswordOption";
            this.setPassword.Font = new System.Drawing.Font("Arial", 10.2F);
            this.setPassword.Location = new System.Drawing.Point(40, 92);
            this.setPassword.Name = "setPassword";
            this.setPassword.Size = new System.Drawing.Size(600, 20);
            this.setPassword.TabIndex = 6;
            this.setPassword.Text = "To the following for all accounts:";
            this.setPassword.CheckedChanged += new System.EventHandler(this.setPassword_CheckedChanged);
            // 
            // passwordIsId
            // 
            this.passwordIsId.AccessibleName = "PasswordOption";
            this.passwordIsId.Font = new System.Drawing.Font("Arial", 10.2F);
            this.passwordIsId.Location = new System.Drawing.Point(40, 72);
            this.passwordIsId.Name = "passwordIsId";
            this.passwordIsId.Size = new System.Drawing.Size(600, 20);
            this.passwordIsId.TabIndex = 5;
            this.passwordIsId.Text = "The user ID";
            // 
            // noPassword
            // 
            this.noPassword.AccessibleName = "PasswordOption";
            this.noPassword.Checked = true;
            this.noPassword.Font = new System.Drawing.Font("Arial", 10.2F);
            this.noPassword.Location = new System.Drawing.Point(40, 52);
            this.noPassword.Name = "noPassword";
            this.noPassword.Size = new System.Drawing.Size(600, 20);
            this.noPassword.TabIndex = 4;
            this.noPassword.TabStop = true;
            this.noPassword.Text = "Not Required";
            // 
            // UserPassword
            // 
            this.AccessibleName = "Password";
            this.Controls.Add(this.noPassword);
            this.Controls.Add(this.password);
            this.Controls.Add(this.setPassword);
            this.Controls.Add(this.passwordIsId);
            this.Name = "UserPassword";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


        private Controls.RadioButtonGroup radioButtonGroup1;
        private System.Windows.Forms.TextBox password;
        private System.Windows.Forms.RadioButton setPassword;
        private System.Windows.Forms.RadioButton passwordIsId;
        private System.Windows.Forms.RadioButton noPassword;
    }
}
