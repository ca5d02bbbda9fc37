namespace ElteLix.Administrator.ContextViews.Roles
{
    partial class SummaryReportForm
    {
        private void InitializeComponent()
        {
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            System.Windows.Forms.FlowLayoutPanel buttons = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // webBrowser1
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.DocumentText = "<html><body></body></html>";
            this.webBrowser1.Name = "webBrowser1";
            // btnCopy
            this.btnCopy.AutoSize = true;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Text = "Copy";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // btnOK
            this.btnOK.AutoSize = true;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            // buttons
            buttons.AutoSize = true;
            buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
            buttons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            buttons.Controls.Add(this.btnOK);
            buttons.Controls.Add(this.btnCopy);
            // SummaryReportForm
            this.AcceptButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(buttons);
            this.Name = "SummaryReportForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
