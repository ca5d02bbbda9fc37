using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.ContextViews.DataObjects;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using WinForms= System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    public class MultilineEditorControl : BaseEditorControl
    {
        private System.ComponentModel.IContainer components = null;
        private MultilineEditor textEntry;
        private ElteLix.Administrator.Controls.Line line1;
        private ElteLix.Administrator.Controls.PanelLabel descriptionLabel;

        public MultilineEditorControl(IWindowsFormsEditorService editorService)
            : base(editorService)
        {
            InitializeComponent();
            textEntry.EditorService = EditorService;
            textEntry.Multiline = true;
            textEntry.SizeChanged += new EventHandler(textEntry_SizeChanged);
            textEntry.TextChanged += (sender, e) => Modified = true;
        }

        /// <summary>
        /// The text being edited.
        /// </summary>
        public override string Text
        {
            get { return textEntry.Text; }
            set { textEntry.Text = value; }
        }

        public bool ReadOnly
        {
            get { return textEntry.ReadOnly; }
            set { textEntry.ReadOnly = value; }
        }

        public System.Windows.Forms.ScrollBars ScrollBars
        {
            get { return textEntry.ScrollBars; }
            set { textEntry.ScrollBars = value; }
        }

        internal MultilineEditor TextBox
        {
            get { return textEntry; }
        }

        public string DescriptionLabel
        {
            get { return descriptionLabel.Text; }
            set { descriptionLabel.Text = value; }
        }

        private void SetMaxLines()
        {
            textEntry.MaxLines = descriptionLabel.Lines.Length;
        }

        public string[] Value
        {
            get { return textEntry.Lines; }
            set { textEntry.Lines = value; }
        }

        public int MaxLength
        {
            get { return textEntry.MaxLength; }
            set { textEntry.MaxLength = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SetMaxLines();
        }

        private void descriptionLabel_SizeChanged(object sender, EventArgs e)
        {
            SetMaxLines();
        }

        private void textEntry_SizeChanged(object sender, EventArgs e)
        {
            SetMaxLines();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            textEntry.SizeChanged -= new EventHandler(textEntry_SizeChanged);           
        }

        private void InitializeComponent()
        {
            this.textEntry = new MultilineEditor();
            this.line1 = new ElteLix.Administrator.Controls.Line();
            this.descriptionLabel = new ElteLix.Administrator.Controls.PanelLabel();
            this.SuspendLayout();
            // 
            // textEntry
            // 
            this.textEntry.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textEntry.Name = "textEntry";
            this.textEntry.TabIndex = 0;
            // 
            // line1
            // 
            this.line1.Dock = System.Windows.Forms.DockStyle.Top;
            this.line1.Name = "line1";
            this.line1.TabIndex = 1;
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.TabIndex = 2;
            this.descriptionLabel.SizeChanged += new System.EventHandler(this.descriptionLabel_SizeChanged);
            // 
            // MultilineEditorControl
            // 
            this.Controls.Add(this.textEntry);
            this.Controls.Add(this.line1);
            this.Controls.Add(this.descriptionLabel);
            this.Name = "MultilineEditorControl";
            this.ResumeLayout(false);
        }
    }
}
