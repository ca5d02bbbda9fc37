using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>
    /// Base control for drop-down property editors with OK and Cancel buttons.
    /// </summary>
    public class BaseEditorControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.Button okButton;
        protected System.Windows.Forms.Button cancelButton;
        protected System.Windows.Forms.Panel contentsPanel;

        protected IWindowsFormsEditorService editorService;
        private bool escapeKeyPressed;
        private bool modified;
        private bool closeOnLeftArrow;

        /// <summary>
        /// Constructor
        /// </summary>
        public BaseEditorControl()
        {
            InitializeComponent();
            modified = false;
            okButton.Enabled = false;
            EscapeKeyPressed = false;
            CloseOnLeftArrow = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="editorService">The service that shows this editor</param>
        public BaseEditorControl(IWindowsFormsEditorService editorService) : this()
        {
            EditorService = editorService;
        }

        /// <summary>
        /// The panel that holds the editor's contents above its buttons.
        /// </summary>
        protected Panel Panel_Internal
        {
            get { return contentsPanel; }
        }

        /// <summary>
        /// The panel that holds the editor's contents (contentsPanel).
        /// </summary>
        protected Panel baseEditorPanel
        {
            get { return contentsPanel; }
        }

        /// <summary>
        /// The service that shows this editor
        /// </summary>
        public IWindowsFormsEditorService EditorService
        {
            get
            {
                return editorService;
            }
            protected set
            {
                editorService = value;
            }
        }

        /// <summary>
        /// True when the editor was left with Escape or Cancel
        /// </summary>
        /// <summary>
        /// The value the user picked in the control.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// The value the editor is bound to: the one the user picked (Value).
        /// </summary>
        public object EditorBoundValue
        {
            get { return Value; }
            set { Value = value; }
        }

        /// <summary>
        /// How the user left the control: OK once he picked a value. Set, it ends the editor as it ends a form: the
        /// drop-down closes.
        /// </summary>
        public DialogResult DialogResult
        {
            get { return dialogResult; }
            set
            {
                dialogResult = value;
                if (value != DialogResult.None && EditorService != null)
                    EditorService.CloseDropDown();
            }
        }
        private DialogResult dialogResult;

        /// <summary>
        /// The tallest the control asks to be in its drop-down: its own designed height.
        /// </summary>
        protected int MaxPreferredHeight
        {
            get { return Height; }
        }

        /// <summary>
        /// The icon of the filter strip of the list pickers (a system icon stands in: no image ships).
        /// </summary>
        protected static class FilterIcon
        {
            public static System.Drawing.Icon Icon
            {
                get { return System.Drawing.SystemIcons.Application; }
            }
        }

        /// <summary>
        /// The controls of the editor beside its contents: the OK and Cancel buttons.
        /// </summary>
        protected System.Collections.Generic.IEnumerable<Control> controls
        {
            get { return new Control[] { okButton, cancelButton }; }
        }

        /// <summary>
        /// The height that shows the rows of a grid (at most maxRows of them) and the visible controls
        /// beside it, at most maxHeight.
        /// </summary>
        protected static int BestFitHeight(DevExpress.XtraGrid.Views.Grid.GridView view, DevExpress.XtraGrid.GridControl grid, int maxHeight, int rowHeight, int maxRows, int margin, System.Collections.Generic.IEnumerable<Control> controls)
        {
            int height = Math.Min(view.DataRowCount, maxRows) * rowHeight + margin;
            foreach (Control control in controls)
            {
                if (control.Visible)
                    height += control.Height;
            }
            return Math.Min(height, maxHeight);
        }

        /// <summary>
        /// Whether the user may change the value in the editor.
        /// </summary>
        public bool EnableEditing
        {
            get { return enableEditing; }
            set { enableEditing = value; }
        }
        private bool enableEditing = true;

        /// <summary>
        /// Enables a button for the state it stands for, while the editor may edit.
        /// </summary>
        protected void MakeButtonEnabledForState(Control button, bool state)
        {
            button.Enabled = state && EnableEditing;
        }

        /// <summary>
        /// Lets the user edit in the control when the editor may edit.
        /// </summary>
        protected void EnableControlEditable(Control control)
        {
            control.Enabled = EnableEditing;
        }

        public bool EscapeKeyPressed
        {
            get
            {
                return escapeKeyPressed;
            }
            set
            {
                escapeKeyPressed = value;
            }
        }

        /// <summary>
        /// True when the edited values have been changed and the editor was not cancelled
        /// </summary>
        public bool ChangesToBeSaved
        {
            get
            {
                return Modified && !EscapeKeyPressed;
            }
        }

        /// <summary>
        /// True when the edited values have been changed
        /// </summary>
        /// <summary>Whether the OK button can be clicked.</summary>
        public bool EanbleOkButton
        {
            get { return okButton.Enabled; }
            set { okButton.Enabled = value; }
        }

        /// <summary>Whether the edited values changed (Modified).</summary>
        protected bool Dirty
        {
            get { return Modified; }
            set { Modified = value; }
        }

        public virtual bool Modified
        {
            get
            {
                return modified;
            }
            set
            {
                modified = value;
                okButton.Enabled = value;
            }
        }

        /// <summary>
        /// When true the left arrow key closes the editor
        /// </summary>
        public bool CloseOnLeftArrow
        {
            get
            {
                return closeOnLeftArrow;
            }
            set
            {
                closeOnLeftArrow = value;
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                EscapeKeyPressed = true;
                if (EditorService != null)
                {
                    EditorService.CloseDropDown();
                }
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override bool ProcessMnemonic(char charCode)
        {
            return base.ProcessMnemonic(charCode);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Left && CloseOnLeftArrow)
            {
                if (EditorService != null)
                {
                    EditorService.CloseDropDown();
                }
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// A derived editor that lays its controls on the editor itself rather than in the contents panel shows
        /// them in front of the (then empty) contents panel.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (contentsPanel != null && e.Control != contentsPanel && contentsPanel.Controls.Count == 0)
                contentsPanel.SendToBack();
        }

        /// <summary>
        /// Hides the OK and Cancel buttons
        /// </summary>
        protected void HideOkCancelButtons()
        {
            okButton.Visible = false;
            cancelButton.Visible = false;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            EscapeKeyPressed = true;
            if (EditorService != null)
            {
                EditorService.CloseDropDown();
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            EscapeKeyPressed = false;
            if (EditorService != null)
            {
                EditorService.CloseDropDown();
            }
        }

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
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.contentsPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(166, 274);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.Location = new System.Drawing.Point(247, 274);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // contentsPanel
            // 
            this.contentsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.contentsPanel.Location = new System.Drawing.Point(0, 0);
            this.contentsPanel.Name = "contentsPanel";
            this.contentsPanel.Size = new System.Drawing.Size(325, 268);
            this.contentsPanel.TabIndex = 0;
            // 
            // BaseEditorControl
            // 
            this.Controls.Add(this.contentsPanel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Name = "BaseEditorControl";
            this.Size = new System.Drawing.Size(325, 300);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
