namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    partial class PrintGroupOptionExisting
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.printGroupName = new System.Windows.Forms.Label();
            this.comboBoxPrintGroup = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // printGroupName
            // 
            this.printGroupName.Location = new System.Drawing.Point(16, 24);
            this.printGroupName.Name = "printGroupName";
            this.printGroupName.Size = new System.Drawing.Size(120, 20);
            this.printGroupName.Text = "Print group:";
            this.printGroupName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxPrintGroup
            // 
            this.comboBoxPrintGroup.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.comboBoxPrintGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPrintGroup.Location = new System.Drawing.Point(140, 24);
            this.comboBoxPrintGroup.Name = "comboBoxPrintGroup";
            this.comboBoxPrintGroup.Size = new System.Drawing.Size(300, 21);
            // 
            // PrintGroupOptionExisting
            // 
            this.Controls.Add(this.comboBoxPrintGroup);
            this.Controls.Add(this.printGroupName);
            this.Name = "PrintGroupOptionExisting";
            this.Size = new System.Drawing.Size(587, 304);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
