namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    partial class DirectPrint
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelDescription = new System.Windows.Forms.Label();
            this.queueName = new System.Windows.Forms.Label();
            this.textBoxQueueName = new System.Windows.Forms.TextBox();
            this.server = new System.Windows.Forms.Label();
            this.comboBoxServer = new System.Windows.Forms.ComboBox();
            this.driver = new System.Windows.Forms.Label();
            this.comboBoxDriver = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            this.labelDescription.Location = new System.Drawing.Point(16, 16);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(540, 36);
            this.labelDescription.Text = "labelDescription";
            // 
            // queueName
            // 
            this.queueName.Location = new System.Drawing.Point(16, 64);
            this.queueName.Name = "queueName";
            this.queueName.Size = new System.Drawing.Size(120, 20);
            this.queueName.Text = "Queue name:";
            this.queueName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxQueueName
            // 
            this.textBoxQueueName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxQueueName.Location = new System.Drawing.Point(140, 64);
            this.textBoxQueueName.Name = "textBoxQueueName";
            this.textBoxQueueName.Size = new System.Drawing.Size(300, 20);
            this.textBoxQueueName.TextChanged += new System.EventHandler(this.textBoxQueueName_TextChanged);
            this.textBoxQueueName.Validated += new System.EventHandler(this.textBoxQueueName_Validated);
            // 
            // server
            // 
            this.server.Location = new System.Drawing.Point(16, 96);
            this.server.Name = "server";
            this.server.Size = new System.Drawing.Size(120, 20);
            this.server.Text = "Server:";
            this.server.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxServer
            // 
            this.comboBoxServer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.comboBoxServer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxServer.Location = new System.Drawing.Point(140, 96);
            this.comboBoxServer.Name = "comboBoxServer";
            this.comboBoxServer.Size = new System.Drawing.Size(300, 21);
            this.comboBoxServer.SelectedIndexChanged += new System.EventHandler(this.comboBoxServer_SelectedIndexChanged);
            // 
            // driver
            // 
            this.driver.Location = new System.Drawing.Point(16, 128);
            this.driver.Name = "driver";
            this.driver.Size = new System.Drawing.Size(120, 20);
            this.driver.Text = "Driver:";
            this.driver.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxDriver
            // 
            this.comboBoxDriver.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.comboBoxDriver.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDriver.Location = new System.Drawing.Point(140, 128);
            this.comboBoxDriver.Name = "comboBoxDriver";
            this.comboBoxDriver.Size = new System.Drawing.Size(300, 21);
            // 
            // DirectPrint
            // 
            this.Controls.Add(this.comboBoxDriver);
            this.Controls.Add(this.driver);
            this.Controls.Add(this.comboBoxServer);
            this.Controls.Add(this.server);
            this.Controls.Add(this.textBoxQueueName);
            this.Controls.Add(this.queueName);
            this.Controls.Add(this.labelDescription);
            this.Load += new System.EventHandler(this.DirectPrint_Load);
            this.Name = "DirectPrint";
            this.Size = new System.Drawing.Size(587, 304);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
