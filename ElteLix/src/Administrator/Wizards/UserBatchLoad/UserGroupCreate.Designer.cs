namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
    partial class UserGroupCreate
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
            this.userGroupsButtonGroup = new ElteLix.Administrator.Controls.RadioButtonGroup(this.components);
            this.no = new System.Windows.Forms.RadioButton();
            this.yes = new System.Windows.Forms.RadioButton();
            this.informationLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // userGroupsButtonGroup
            // 
            this.userGroupsButtonGroup.FirstTabIndex = ((short)(0));
            this.userGroupsButtonGroup.LabelHasMarginSpace = false;
            this.userGroupsButtonGroup.Location = new System.Drawing.Point(15, 48);
            this.userGroupsButtonGroup.Name = "userGroupsButtonGroup";
            this.userGroupsButtonGroup.TabIndex = 0;
            // 
            // no
            // 
            this.no.AccessibleName = "CreateUserGroups";
            this.no.Font = new System.Drawing.Font("Arial", 10.2F);
            this.no.Location = new System.Drawing.Point(40, 96);
            this.no.Name = "no";
            this.no.Size = new System.Drawing.Size(600, 24);
            this.no.TabIndex = 10;
            this.no.Text = "No";
            // 
            // yes
            // 
            this.yes.AccessibleName = "CreateUserGroups";
            this.yes.Checked = true;
            this.yes.Font = new System.Drawing.Font("Arial", 10.2F);
            this.yes.Location = new System.Drawing.Point(40, 72);
            this.yes.Name = "yes";
            this.yes.Size = new System.Drawing.Size(600, 24);
            this.yes.TabIndex = 9;
            this.yes.TabStop = true;
            this.yes.Text = "Yes";
            // 
            // informationLabel
            // 
            this.informationLabel.AutoSize = true;
            this.informationLabel.Font = new System.Drawing.Font("Arial", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.informationLabel.Location = new System.Drawing.Point(12, 18);
            this.informationLabel.Name = "informationLabel";
            this.informationLabel.Size = new System.Drawing.Size(600, 20);
            this.informationLabel.TabIndex = 11;
            this.informationLabel.Text = "Do you wish to create 100 new Evritro User Groups?";
            // 
            // UserGroupCreate
            // 
            this.AccessibleName = "CreateUserGroups";
            this.Controls.Add(this.informationLabel);
            this.Controls.Add(this.no);
            this.Controls.Add(this.yes);
            this.Name = "UserGroupCreate";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion



        private Controls.RadioButtonGroup userGroupsButtonGroup;
        private System.Windows.Forms.RadioButton no;
        private System.Windows.Forms.RadioButton yes;
        private System.Windows.Forms.Label informationLabel;
    }
}
