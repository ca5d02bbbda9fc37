namespace ElteLix.Administrator.ContextViews.SystemSettings
{
    partial class SysPropPrintingConfiguration
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.OnPrintFailureLabel = new System.Windows.Forms.Label();
            this.OnPrintFailureAction = new ElteLix.Administrator.Controls.ComboBox();
            this.FreeReprintTagLabel = new System.Windows.Forms.Label();
            this.FreeReprintTag = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // OnPrintFailureLabel
            this.OnPrintFailureLabel.AutoSize = true;
            this.OnPrintFailureLabel.Location = new System.Drawing.Point(12, 15);
            this.OnPrintFailureLabel.Name = "OnPrintFailureLabel";
            this.OnPrintFailureLabel.Text = "On print failure:";
            // OnPrintFailureAction
            this.OnPrintFailureAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.OnPrintFailureAction.Location = new System.Drawing.Point(160, 12);
            this.OnPrintFailureAction.Name = "OnPrintFailureAction";
            this.OnPrintFailureAction.Size = new System.Drawing.Size(240, 21);
            // FreeReprintTagLabel
            this.FreeReprintTagLabel.AutoSize = true;
            this.FreeReprintTagLabel.Location = new System.Drawing.Point(12, 45);
            this.FreeReprintTagLabel.Name = "FreeReprintTagLabel";
            this.FreeReprintTagLabel.Text = "Free reprint tag:";
            // FreeReprintTag
            this.FreeReprintTag.Location = new System.Drawing.Point(160, 42);
            this.FreeReprintTag.Name = "FreeReprintTag";
            this.FreeReprintTag.Size = new System.Drawing.Size(240, 20);
            // SysPropPrintingConfiguration
            this.Controls.Add(this.OnPrintFailureLabel);
            this.Controls.Add(this.OnPrintFailureAction);
            this.Controls.Add(this.FreeReprintTagLabel);
            this.Controls.Add(this.FreeReprintTag);
            this.Name = "SysPropPrintingConfiguration";
            this.Size = new System.Drawing.Size(420, 80);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
