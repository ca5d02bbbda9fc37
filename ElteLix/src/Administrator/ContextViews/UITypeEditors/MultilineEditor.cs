/*
 * Drop-down multiline text box built on the watermark TextBox. A plain Return inserts a line
 * break, while Shift+Return or Shift+Tab closes the hosting drop-down through EditorService. The
 * constructor sets a three-part hint before the designer settings turn on multiline mode with a
 * vertical scroll bar and no border.
 */
using System;
using ElteLix.Administrator.Controls;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    class MultilineEditor : ElteLix.Administrator.Controls.TextBox
    {
        private System.Windows.Forms.Design.IWindowsFormsEditorService editorService = null;

        public MultilineEditor()
            : base()
        {
            // Makes the hint be measured afresh on its first paint.
            _watermarkSize = System.Drawing.Size.Empty;
            /* Fix for defect 19798 */
            _waterMarkText = CommonStrings._WATERMARK + " " + CommonStrings.NEWLINE + " " + CommonStrings.SHIFT_ENTER;
            InitializeComponent();
        }

        /// <summary>
        /// Whether Return inserts a line break into the text.
        /// </summary>
        public bool EnableMultilineCarriageReturn { get; set; }

        /// <summary>
        /// The number of lines the text is meant to hold.
        /// </summary>
        public int MaxLines { get; set; }

        /// <summary>
        /// The prompt the text holds, one line an entry.
        /// </summary>
        public string[] Prompt
        {
            get { return Lines; }
            set { Lines = value; }
        }

        public System.Windows.Forms.Design.IWindowsFormsEditorService EditorService
        {
            get
            {
                return editorService;
            }
            set
            {
                editorService = value;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Fix for defect 19798
            if (e.KeyValue == (int)Keys.Tab || (e.KeyValue == (int)Keys.Return && Keys.Shift == Control.ModifierKeys))
            {
                // Shift must be the only modifier held. EditorService must be set before Shift+Tab
                // or Shift+Return, because it is called without a null check; Tab on its own goes
                // to the base handler.
                if (Keys.Shift == Control.ModifierKeys)
                {
                    editorService.CloseDropDown();
                }
                else
                {
                    base.OnKeyDown(e);
                }
            }
            else
            {
                if (e.KeyValue == (int)Keys.Return && EnableMultilineCarriageReturn) // Allow newline if there is no Control key
                {
                    // The line break is inserted at SelectionStart, and SelectionStart is then
                    // moved forward by its length, 2 characters for the Windows CR LF pair, with
                    // nothing left selected.
                    int caret = SelectionStart;
                    Text = base.Text.Insert(caret, Environment.NewLine);
                    SelectionStart = caret + Environment.NewLine.Length;
                    SelectionLength = 0;
                }
                else
                {
                    // This will call TextBox.WndProc(ref Message m).
                    base.OnKeyDown(e);
                }
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MultilineEditor
            // 
            this.AcceptsReturn = true;
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Multiline = true;
            this.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
