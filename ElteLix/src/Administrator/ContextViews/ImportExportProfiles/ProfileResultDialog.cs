/*
 * Shows the outcome of an import or export profile run: Prompt sets the heading label and
 * ProfileLog fills a read-only text box with the log. The Show Data button stays hidden and
 * disabled until ShouldShowDataOf stores a string, which the button then displays in a message
 * box. OK closes the dialog with DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    /// <summary>
    /// buttonOK is both the AcceptButton and carries DialogResult.OK, so pressing Enter closes the
    /// dialog the same way as clicking OK.
    /// </summary>
    public class ProfileResultDialog : Form
    {
        public ProfileResultDialog()
        {
            InitializeComponent();                        
            // A fixed-width font keeps column-aligned log text lined up.
            this.richTextBox1.Font = new System.Drawing.Font("Courier New", 8);
        }

        /// <summary>
        /// Holds only the latest string passed to ShouldShowDataOf, since each call replaces it.
        /// </summary>
        private string dataString;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonShowData;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RichTextBox richTextBox1;

        /// <summary>
        /// Reads and writes label1 directly, so it returns the designer text "label1" until a
        /// caller sets it, and the label auto-sizes to fit.
        /// </summary>
        public string Prompt
        {
            get { return label1.Text; }
            set { label1.Text = value; }
        }
        /// <summary>
        /// Setting it replaces the whole log, and the box is read-only, so the user can't change
        /// the text.
        /// </summary>
        public string ProfileLog
        {
            get { return richTextBox1.Text; }
            set { richTextBox1.Text = value; }
        }

        public void ShouldShowDataOf(string dataString)
        {
            this.dataString = dataString;        
            // The designer sets both Visible and Enabled to false, so both must be set here.
            buttonShowData.Visible = buttonShowData.Enabled = true;
        }

        private void buttonShowData_Click(object sender, EventArgs e)
        {
            // The stored string is shown unchanged, so an empty string gives an empty message box.
            MessageBox.Show(dataString, "Profile export data", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// richTextBox1 is anchored on all four sides, so it grows with the form while both buttons
        /// stay in the bottom corners.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonShowData = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(397, 327);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonShowData
            // 
            this.buttonShowData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonShowData.Enabled = false;
            this.buttonShowData.Location = new System.Drawing.Point(12, 327);
            this.buttonShowData.Name = "buttonShowData";
            this.buttonShowData.Size = new System.Drawing.Size(100, 23);
            this.buttonShowData.TabIndex = 3;
            this.buttonShowData.Text = "Show Data";
            this.buttonShowData.UseVisualStyleBackColor = true;
            this.buttonShowData.Visible = false;
            this.buttonShowData.Click += new System.EventHandler(this.buttonShowData_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "label1";
            // 
            // richTextBox1
            // 
            this.richTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBox1.Location = new System.Drawing.Point(12, 29);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.Size = new System.Drawing.Size(460, 292);
            this.richTextBox1.TabIndex = 1;
            this.richTextBox1.Text = "";
            // 
            // ProfileResultDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 362);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonShowData);
            this.Controls.Add(this.buttonOK);
            this.Name = "ProfileResultDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Profile Result";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
