namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    partial class ReleaseStationOption
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelDescription = new System.Windows.Forms.Label();
            this.releaseStationButtonGroup = new ElteLix.Administrator.Controls.RadioButtonGroup(this.components);
            this.newReleaseStation = new System.Windows.Forms.RadioButton();
            this.existingReleaseStation = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            this.labelDescription.Location = new System.Drawing.Point(16, 16);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(540, 36);
            this.labelDescription.Text = "labelDescription";
            // 
            // releaseStationButtonGroup
            // 
            this.releaseStationButtonGroup.Name = "releaseStationButtonGroup";
            this.releaseStationButtonGroup.RadioButtons.AddRange(new System.Windows.Forms.RadioButton[] { this.newReleaseStation, this.existingReleaseStation });
            // 
            // newReleaseStation
            // 
            this.newReleaseStation.Checked = true;
            this.newReleaseStation.Location = new System.Drawing.Point(32, 64);
            this.newReleaseStation.Name = "newReleaseStation";
            this.newReleaseStation.Size = new System.Drawing.Size(400, 24);
            this.newReleaseStation.Text = "New release station";
            this.newReleaseStation.CheckedChanged += new System.EventHandler(this.newReleaseStation_CheckedChanged);
            // 
            // existingReleaseStation
            // 
            this.existingReleaseStation.Location = new System.Drawing.Point(32, 96);
            this.existingReleaseStation.Name = "existingReleaseStation";
            this.existingReleaseStation.Size = new System.Drawing.Size(400, 24);
            this.existingReleaseStation.Text = "Existing release station";
            // 
            // ReleaseStationOption
            // 
            this.Controls.Add(this.existingReleaseStation);
            this.Controls.Add(this.newReleaseStation);
            this.Controls.Add(this.labelDescription);
            this.Enter += new System.EventHandler(this.ReleaseStationOption_Enter);
            this.Name = "ReleaseStationOption";
            this.Size = new System.Drawing.Size(587, 304);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
