namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    partial class ReleaseStationDetails
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.server = new System.Windows.Forms.Label();
            this.comboBoxServer = new System.Windows.Forms.ComboBox();
            this.stationType = new System.Windows.Forms.Label();
            this.comboBoxStationType = new System.Windows.Forms.ComboBox();
            this.name = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // server
            // 
            this.server.Location = new System.Drawing.Point(16, 24);
            this.server.Name = "server";
            this.server.Size = new System.Drawing.Size(120, 20);
            this.server.Text = "Server:";
            this.server.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxServer
            // 
            this.comboBoxServer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.comboBoxServer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxServer.Location = new System.Drawing.Point(140, 24);
            this.comboBoxServer.Name = "comboBoxServer";
            this.comboBoxServer.Size = new System.Drawing.Size(300, 21);
            this.comboBoxServer.SelectedIndexChanged += new System.EventHandler(this.comboBoxServer_SelectedIndexChanged);
            // 
            // stationType
            // 
            this.stationType.Location = new System.Drawing.Point(16, 56);
            this.stationType.Name = "stationType";
            this.stationType.Size = new System.Drawing.Size(120, 20);
            this.stationType.Text = "Station type:";
            this.stationType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxStationType
            // 
            this.comboBoxStationType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.comboBoxStationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStationType.Location = new System.Drawing.Point(140, 56);
            this.comboBoxStationType.Name = "comboBoxStationType";
            this.comboBoxStationType.Size = new System.Drawing.Size(300, 21);
            // 
            // name
            // 
            this.name.Location = new System.Drawing.Point(16, 88);
            this.name.Name = "name";
            this.name.Size = new System.Drawing.Size(120, 20);
            this.name.Text = "Name:";
            this.name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxName
            // 
            this.textBoxName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxName.Location = new System.Drawing.Point(140, 88);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(300, 20);
            this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
            this.textBoxName.Validated += new System.EventHandler(this.textBoxName_Validated);
            // 
            // ReleaseStationDetails
            // 
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.name);
            this.Controls.Add(this.comboBoxStationType);
            this.Controls.Add(this.stationType);
            this.Controls.Add(this.comboBoxServer);
            this.Controls.Add(this.server);
            this.Load += new System.EventHandler(this.ReleaseStationDetails_Load);
            this.Name = "ReleaseStationDetails";
            this.Size = new System.Drawing.Size(587, 304);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
