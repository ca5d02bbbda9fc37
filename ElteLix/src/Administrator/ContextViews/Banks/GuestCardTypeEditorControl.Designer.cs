using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.Banks
{
    public partial class GuestCardTypeEditorControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private ElteLix.Administrator.Controls.Wizard.WizardWorkflowPanel wizardWorkflowPanel1;
        private ElteLix.Administrator.Controls.Line line1;
        private System.Windows.Forms.Panel panel1;
        private GuestCardTypeBaseEditor guestCardTypeBaseEditor1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.guestCardTypeBaseEditor1 = new ElteLix.Administrator.ContextViews.Banks.GuestCardTypeBaseEditor();
            this.line1 = new ElteLix.Administrator.Controls.Line();
            this.wizardWorkflowPanel1 = new ElteLix.Administrator.Controls.Wizard.WizardWorkflowPanel();
            this.contentsPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentsPanel
            // 
            this.contentsPanel.Controls.Add(this.tableLayoutPanel1);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.line1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.wizardWorkflowPanel1, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 243F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.guestCardTypeBaseEditor1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Name = "panel1";
            this.panel1.TabIndex = 0;
            // 
            // guestCardTypeBaseEditor1
            // 
            this.guestCardTypeBaseEditor1.Location = new System.Drawing.Point(3, 3);
            this.guestCardTypeBaseEditor1.Name = "guestCardTypeBaseEditor1";
            this.guestCardTypeBaseEditor1.Size = new System.Drawing.Size(325, 237);
            this.guestCardTypeBaseEditor1.TabIndex = 0;
            // 
            // line1
            // 
            this.line1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.line1.Name = "line1";
            this.line1.TabIndex = 1;
            // 
            // wizardWorkflowPanel1
            // 
            this.wizardWorkflowPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardWorkflowPanel1.Name = "wizardWorkflowPanel1";
            this.wizardWorkflowPanel1.TabIndex = 2;
            // 
            // GuestCardTypeEditorControl
            // 
            this.Name = "GuestCardTypeEditorControl";
            this.contentsPanel.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
