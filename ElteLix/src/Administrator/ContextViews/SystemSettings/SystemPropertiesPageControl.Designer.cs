namespace ElteLix.Administrator.ContextViews.SystemSettings
{
    partial class SystemPropertiesPageControl
    {
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScroll = true;
            this.Name = "SystemPropertiesPageControl";
            this.Size = new System.Drawing.Size(420, 320);
            this.ResumeLayout(false);
        }
    }
}
