namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    partial class PrintGroupOptionNew
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.printGroupName = new System.Windows.Forms.Label();
            this.textBoxPrintGroupName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // printGroupName
            // 
            this.printGroupName.Location = new System.Drawing.Point(16, 24);
            this.printGroupName.Name = "printGroupName";
            this.printGroupName.Size = new System.Drawing.Size(120, 20);
            this.printGroupName.Text = "Print group name:";
            this.printGroupName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxPrintGroupName
            // 
            this.textBoxPrintGroupName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxPrintGroupName.Location = new System.Drawing.Point(140, 24);
            this.textBoxPrintGroupName.Name = "textBoxPrintGroupName";
            this.textBoxPrintGroupName.Size = new System.Drawing.Size(300, 20);
            this.textBoxPrintGroupName.Validated += new System.EventHandler(this.textBoxPrintGroupName_Validated);
            // 
            // PrintGroupOptionNew
            // 
            this.Controls.Add(this.textBoxPrintGroupName);
            this.Controls.Add(this.printGroupName);
            this.Name = "PrintGroupOptionNew";
            this.Size = new System.Drawing.Size(587, 304);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
