namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
    partial class UserNameBlankSkip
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
            this.no = new System.Windows.Forms.RadioButton();
            this.yes = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // radioButtonGroup1
            // 
            this.radioButtonGroup1.FirstTabIndex = ((short)(0));
            this.radioButtonGroup1.LabelHasMarginSpace = false;
            this.radioButtonGroup1.Location = new System.Drawing.Point(15, 28);
            this.radioButtonGroup1.Name = "radioButtonGroup1";
            this.radioButtonGroup1.TabIndex = 0;
            // 
            // no
            // 
            this.no.AccessibleName = "AcceptBlankID";
            this.no.Font = new System.Drawing.Font("Arial", 10.2F);
            this.no.Location = new System.Drawing.Point(40, 96);
            this.no.Name = "no";
            this.no.Size = new System.Drawing.Size(600, 25);
            this.no.TabIndex = 7;
            this.no.Text = "No";
            // 
            // yes
            // 
            this.yes.AccessibleName = "AcceptBlankID";
            this.yes.Checked = true;
            this.yes.Font = new System.Drawing.Font("Arial", 10.2F);
            this.yes.Location = new System.Drawing.Point(40, 72);
            this.yes.Name = "yes";
            this.yes.Size = new System.Drawing.Size(600, 25);
            this.yes.TabIndex = 6;
            this.yes.TabStop = true;
            this.yes.Text = "Yes";
            // 
            // UserNameBlankSkip
            // 
            this.AccessibleName = "NoBlankID";
            this.Controls.Add(this.no);
            this.Controls.Add(this.yes);
            this.Name = "UserNameBlankSkip";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


        private Controls.RadioButtonGroup radioButtonGroup1;
        private System.Windows.Forms.RadioButton no;
        private System.Windows.Forms.RadioButton yes;
    }
}
