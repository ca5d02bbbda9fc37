namespace ElteLix.Administrator
{
	partial class ScopeNodeTitleControl
	{
		private System.Windows.Forms.Label lblStats;

		private void InitializeComponent()
		{
			this.lblStats = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblStats
			// 
			this.lblStats.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblStats.Location = new System.Drawing.Point(440, 4);
			this.lblStats.Name = "lblStats";
			this.lblStats.Size = new System.Drawing.Size(156, 18);
			this.lblStats.TabIndex = 3;
			this.lblStats.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ScopeNodeTitleControl
			// 
			this.Controls.Add(this.lblStats);
			this.Name = "ScopeNodeTitleControl";
			this.ResumeLayout(false);
		}
	}
}
