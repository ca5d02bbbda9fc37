namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
    partial class BillingOption
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.radioButtonGroup1 = new ElteLix.Administrator.Controls.RadioButtonGroup(this.components);
            this.arrears = new System.Windows.Forms.RadioButton();
            this.advance = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // radioButtonGroup1
            // 
            this.radioButtonGroup1.Name = "radioButtonGroup1";
            this.radioButtonGroup1.RadioButtons.AddRange(new System.Windows.Forms.RadioButton[] { this.arrears, this.advance });
            // 
            // arrears
            // 
            this.arrears.Location = new System.Drawing.Point(32, 24);
            this.arrears.Name = "arrears";
            this.arrears.Size = new System.Drawing.Size(400, 24);
            this.arrears.Text = "Arrears";
            // 
            // advance
            // 
            this.advance.Location = new System.Drawing.Point(32, 56);
            this.advance.Name = "advance";
            this.advance.Size = new System.Drawing.Size(400, 24);
            this.advance.Text = "Advance";
            // 
            // BillingOption
            // 
            this.Controls.Add(this.advance);
            this.Controls.Add(this.arrears);
            this.Name = "BillingOption";
            this.Size = new System.Drawing.Size(587, 304);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
