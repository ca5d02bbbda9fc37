namespace ElteLix.Administrator
{
	partial class TitleControl
	{
		private System.Windows.Forms.PictureBox iconPicture;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblDescription;

		private void InitializeComponent()
		{
			this.iconPicture = new System.Windows.Forms.PictureBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblDescription = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.iconPicture)).BeginInit();
			this.SuspendLayout();
			// 
			// iconPicture
			// 
			this.iconPicture.Location = new System.Drawing.Point(4, 4);
			this.iconPicture.Name = "iconPicture";
			this.iconPicture.Size = new System.Drawing.Size(32, 32);
			this.iconPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.iconPicture.TabIndex = 0;
			this.iconPicture.TabStop = false;
			// 
			// lblTitle
			// 
			this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblTitle.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
			this.lblTitle.Location = new System.Drawing.Point(42, 4);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(550, 22);
			this.lblTitle.TabIndex = 1;
			// 
			// lblDescription
			// 
			this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblDescription.Location = new System.Drawing.Point(42, 28);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(550, 28);
			this.lblDescription.TabIndex = 2;
			// 
			// TitleControl
			// 
			this.Controls.Add(this.iconPicture);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lblDescription);
			this.Name = "TitleControl";
			this.Size = new System.Drawing.Size(600, 60);
			((System.ComponentModel.ISupportInitialize)(this.iconPicture)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
