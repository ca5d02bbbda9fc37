/*
 * Dialog that shows a prompt label above a log text box, with an OK button. Callers set Prompt and
 * ProfileLog before showing it. The log uses a fixed-width font, and OK, which is also the accept
 * button, returns DialogResult.OK. ShouldShowDataOf only stores its string in dataString.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.Users {
	public class BatchLoadResultDialog : Form {
		private System.ComponentModel.IContainer components;
    
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.RichTextBox richTextBox1;
    private string dataString;
    
    public BatchLoadResultDialog() {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      // Set after InitializeComponent so it replaces the designer font and log columns line up.
      richTextBox1.Font = new System.Drawing.Font("Lucida Console", 8F);
    }

    public string Prompt {
      get {
        return label1.Text;
      }
      set {
        label1.Text = value;
      }
    }

    /// <summary>
    /// Gets or replaces the whole log text at once.
    /// </summary>
    public string ProfileLog {
      get {
        return richTextBox1.Text;
      }
      set {
        richTextBox1.Text = value;
      }
    }

    public void ShouldShowDataOf(string dataString) {
      this.dataString = dataString;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing ) {
      if( disposing ) {
        if(components != null) {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.buttonOK = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.richTextBox1 = new System.Windows.Forms.RichTextBox();
      this.SuspendLayout();
      // 
      // buttonOK
      // 
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.Location = new System.Drawing.Point(435, 424);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(75, 23);
      this.buttonOK.TabIndex = 2;
      this.buttonOK.Text = "&OK";
      this.buttonOK.UseVisualStyleBackColor = true;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(12, 9);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(71, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "Log Status";
      // 
      // richTextBox1
      // 
      this.richTextBox1.Location = new System.Drawing.Point(12, 25);
      this.richTextBox1.Name = "richTextBox1";
      this.richTextBox1.Size = new System.Drawing.Size(498, 393);
      this.richTextBox1.TabIndex = 1;
      this.richTextBox1.Text = "";
      // 
      // BatchLoadResultDialog
      // 
      this.AcceptButton = this.buttonOK;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(519, 453);
      this.ControlBox = false;
      this.Controls.Add(this.label1);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.richTextBox1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "BatchLoadResultDialog";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Batch Load Result";
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
