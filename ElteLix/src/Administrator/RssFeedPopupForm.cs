/*
 * Sets up a popup form around an RSS product-information panel. The constructor gives the panel a
 * vertical auto-size layout, the given viewer and a bold font one point larger than the form's. It
 * then asks the viewer to write its HTML head into a buffer and passes that text back to the
 * viewer to display.
 */
using System.Text;
using System.Windows.Forms;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.Dashboard;

namespace ElteLix.Administrator
{
    public partial class RssFeedPopupForm : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private RSSProductInformationPanel rssProductInformationPanel1;

        public RssFeedPopupForm(RSSViewer viewer)
        {
            InitializeComponent();

            rssProductInformationPanel1.Layout = new AutoSizeVerticalLayoutPanel();
            rssProductInformationPanel1.Viewer = viewer;
            // Keeps the form's font family and unit but goes one point larger and bold, e.g. 8.25
            // becomes 9.25.
            rssProductInformationPanel1.textBox.Font = new System.Drawing.Font(this.Font.FontFamily, this.Font.Size + 1.0F, System.Drawing.FontStyle.Bold, this.Font.Unit);
            System.Text.StringBuilder sb = new StringBuilder();
            // The head is built into sb first, and only its text is handed to WriteHtml.
            viewer.WriteHtmlHead(sb, true);
            viewer.WriteHtml(sb.ToString(), true); 
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
