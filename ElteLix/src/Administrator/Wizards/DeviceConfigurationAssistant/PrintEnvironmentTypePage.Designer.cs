namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    partial class PrintEnvironmentTypePage
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.operationButtonGroup = new ElteLix.Administrator.Controls.RadioButtonGroup(this.components);
            this.directPrint = new System.Windows.Forms.RadioButton();
            this.secureRelease = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // operationButtonGroup
            // 
            this.operationButtonGroup.Name = "operationButtonGroup";
            this.operationButtonGroup.RadioButtons.AddRange(new System.Windows.Forms.RadioButton[] { this.directPrint, this.secureRelease });
            // 
            // directPrint
            // 
            this.directPrint.Location = new System.Drawing.Point(32, 24);
            this.directPrint.Name = "directPrint";
            this.directPrint.Size = new System.Drawing.Size(400, 24);
            this.directPrint.Text = "Direct print";
            this.directPrint.CheckedChanged += new System.EventHandler(this.directPrint_CheckedChanged);
            // 
            // secureRelease
            // 
            this.secureRelease.Checked = true;
            this.secureRelease.Location = new System.Drawing.Point(32, 56);
            this.secureRelease.Name = "secureRelease";
            this.secureRelease.Size = new System.Drawing.Size(400, 24);
            this.secureRelease.Text = "Secure release";
            // 
            // PrintEnvironmentTypePage
            // 
            this.Controls.Add(this.secureRelease);
            this.Controls.Add(this.directPrint);
            this.Enter += new System.EventHandler(this.PrintEnvironmentTypePage_Enter);
            this.Name = "PrintEnvironmentTypePage";
            this.Size = new System.Drawing.Size(587, 304);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
