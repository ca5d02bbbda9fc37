using System;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.Roles
{
    partial class SummaryReportForm : Form
{
    private System.Windows.Forms.WebBrowser webBrowser1;
    private System.Windows.Forms.Button btnCopy;
    private System.Windows.Forms.Button btnOK;

    public SummaryReportForm()
    {
        InitializeComponent();
    }

    public string Content
    {
        get
        {
            return this.webBrowser1.Document.Body.InnerHtml;
        }
        set
        {
            this.webBrowser1.Document.Body.InnerHtml = value;
        }
        }

    void btnCopy_Click(object sender, EventArgs e)
    {
        this.webBrowser1.Document.ExecCommand("SelectAll", false, "");
        this.webBrowser1.Document.ExecCommand("Copy", false, "");
    }
    }
}
