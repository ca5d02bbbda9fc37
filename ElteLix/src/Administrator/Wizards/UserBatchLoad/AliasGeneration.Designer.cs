namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
    partial class AliasGeneration
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.aliasGenerationButtonGroup = new ElteLix.Administrator.Controls.RadioButtonGroup(this.components);
            this.sameAsLogonId = new System.Windows.Forms.RadioButton();
            this.evritroSystemGenerated = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // aliasGenerationButtonGroup
            // 
            this.aliasGenerationButtonGroup.Name = "aliasGenerationButtonGroup";
            this.aliasGenerationButtonGroup.RadioButtons.AddRange(new System.Windows.Forms.RadioButton[] { this.sameAsLogonId, this.evritroSystemGenerated });
            // 
            // sameAsLogonId
            // 
            this.sameAsLogonId.Location = new System.Drawing.Point(32, 24);
            this.sameAsLogonId.Name = "sameAsLogonId";
            this.sameAsLogonId.Size = new System.Drawing.Size(400, 24);
            this.sameAsLogonId.Text = "Same as logon id";
            // 
            // evritroSystemGenerated
            // 
            this.evritroSystemGenerated.Location = new System.Drawing.Point(32, 56);
            this.evritroSystemGenerated.Name = "evritroSystemGenerated";
            this.evritroSystemGenerated.Size = new System.Drawing.Size(400, 24);
            this.evritroSystemGenerated.Text = "System generated";
            // 
            // AliasGeneration
            // 
            this.Controls.Add(this.evritroSystemGenerated);
            this.Controls.Add(this.sameAsLogonId);
            this.Name = "AliasGeneration";
            this.Size = new System.Drawing.Size(587, 304);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
