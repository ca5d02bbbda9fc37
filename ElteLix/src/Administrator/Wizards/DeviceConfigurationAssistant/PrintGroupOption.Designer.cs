namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    partial class PrintGroupOption
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelDescription = new System.Windows.Forms.Label();
            this.printGroupButtonGroup = new ElteLix.Administrator.Controls.RadioButtonGroup(this.components);
            this.newPrintGroup = new System.Windows.Forms.RadioButton();
            this.existingPrintGroup = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            this.labelDescription.Location = new System.Drawing.Point(16, 16);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(540, 36);
            this.labelDescription.Text = "labelDescription";
            // 
            // printGroupButtonGroup
            // 
            this.printGroupButtonGroup.Name = "printGroupButtonGroup";
            this.printGroupButtonGroup.RadioButtons.AddRange(new System.Windows.Forms.RadioButton[] { this.newPrintGroup, this.existingPrintGroup });
            // 
            // newPrintGroup
            // 
            this.newPrintGroup.Location = new System.Drawing.Point(32, 64);
            this.newPrintGroup.Name = "newPrintGroup";
            this.newPrintGroup.Size = new System.Drawing.Size(400, 24);
            this.newPrintGroup.Text = "New print group";
            this.newPrintGroup.CheckedChanged += new System.EventHandler(this.newPrintGroup_CheckedChanged);
            // 
            // existingPrintGroup
            // 
            this.existingPrintGroup.Location = new System.Drawing.Point(32, 96);
            this.existingPrintGroup.Name = "existingPrintGroup";
            this.existingPrintGroup.Size = new System.Drawing.Size(400, 24);
            this.existingPrintGroup.Text = "Existing print group";
            this.existingPrintGroup.CheckedChanged += new System.EventHandler(this.existingPrintGroup_CheckedChanged);
            // 
            // PrintGroupOption
            // 
            this.Controls.Add(this.existingPrintGroup);
            this.Controls.Add(this.newPrintGroup);
            this.Controls.Add(this.labelDescription);
            this.Name = "PrintGroupOption";
            this.Size = new System.Drawing.Size(587, 304);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
