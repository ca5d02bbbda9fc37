/*
 * A fixed dialog with two masked text boxes asks for a value twice and hands it back through
 * ObscuredString. OK is enabled only while both boxes match and the value is non-empty, or
 * AllowEmptyValue is set. When CheckComplexity is given, OK also needs it to return null, and its
 * message appears next to the confirm box. Clicking OK checks the match and the complexity again
 * and keeps the dialog open on failure. The error icon comes from a native icon handle that
 * Dispose destroys.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.Properties;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    public class ObscureStringForm : Form
    {
        bool allowEmptyValue;
        /// <summary>
        /// Native icon handle made from the scaled application icon. Icon.FromHandle does not take
        /// ownership of it, so it is destroyed only in Dispose.
        /// </summary>
        IntPtr iconHandle;

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        public ObscureStringForm()
        {
            InitializeComponent();
            errorProviderFixed.SetIconPadding(obscureStringConfirm, 2);
            // The bitmap is disposed straight after GetHicon, because the handle is a separate
            // native copy.
            using (Bitmap bitmap = new Bitmap(Resources.AMApplicationIcon, new Size(16, 16)))
            {
                iconHandle = bitmap.GetHicon();
            }
            errorProviderFixed.Icon = Icon.FromHandle(iconHandle);
            HelpRequested += new HelpEventHandler(obscureStringForm_HelpRequested);
        }

        public string ObscuredString
        {
            get { return obscureStringEntry.Text; }
        }

        /// <summary>
        /// Topic opened in the help file when help is requested through F1 or the help button.
        /// </summary>
        public string HelpTopic { private get; set; }

        /// <summary>
        /// Returns an error message for a value it rejects, or null when the value is accepted;
        /// when it is unset, no complexity check is done.
        /// </summary>
        public Func<string, string> CheckComplexity { private get; set; }

        public void SetTitle(string title)
        {
            this.Text = title;
        }

        public void SetEntryLabel(string entry)
        {
            obscureLabelStringEntry.Text = entry;
        }

        public void SetConfirmLabel(string confirm)
        {
            obscureLabelStringConfirm.Text = confirm;
        }

        public bool AllowEmptyValue
        {
            get { return allowEmptyValue; }
            set { allowEmptyValue = value; }
        }

        public string MismatchError { get; set; }

        /// <summary>
        /// OK needs equal texts and either a non-empty entry or AllowEmptyValue; only then is
        /// CheckComplexity run on the entry. A non-null message disables OK and is shown at the
        /// confirm box, while null clears the message. Example: entry abc with confirm ab leaves OK
        /// disabled without calling CheckComplexity.
        /// </summary>
        private void obscureStringEntry_TextChanged(object sender, EventArgs e)
        {
            okButton.Enabled = (obscureStringEntry.Text == obscureStringConfirm.Text) && (obscureStringEntry.Text.Length != 0 || AllowEmptyValue == true);

            if (okButton.Enabled && CheckComplexity != null)
            {
                string errorMessage = CheckComplexity(obscureStringEntry.Text);
                if (errorMessage != null)
                {
                    okButton.Enabled = false;
                    errorProviderFixed.SetError(obscureStringConfirm, errorMessage);
                }
                else
                    errorProviderFixed.SetError(obscureStringConfirm, string.Empty);
            }
        }

        /// <summary>
        /// Uses the same rule as the entry handler, run when the confirm box changes. Because the
        /// texts must be equal, testing either text gives the same result.
        /// </summary>
        private void obscureStringConfirm_TextChanged(object sender, EventArgs e)
        {
            okButton.Enabled = (obscureStringEntry.Text == obscureStringConfirm.Text) && (obscureStringConfirm.Text.Length != 0 || AllowEmptyValue == true);
            if (okButton.Enabled && CheckComplexity != null)
            {
                string errorMessage = CheckComplexity(obscureStringConfirm.Text);
                if (errorMessage != null)
                {
                    okButton.Enabled = false;
                    errorProviderFixed.SetError(obscureStringConfirm, errorMessage);
                }
                else
                    errorProviderFixed.SetError(obscureStringConfirm, string.Empty);
            }
        }

        /// <summary>
        /// The designer gives OK the result OK, so setting None here keeps the form open. A
        /// mismatch shows MismatchError, or the resource message when MismatchError is empty. On a
        /// match, a non-empty complexity message is shown instead.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (obscureStringEntry.Text != obscureStringConfirm.Text)
            {
                DialogResult = DialogResult.None;
                errorProviderFixed.SetError(obscureStringConfirm, string.IsNullOrEmpty(MismatchError) ? Resources.PropertyPasswordDisagreeMessage : MismatchError);
            }
            else if (CheckComplexity != null)
            {
                string errorMessage = CheckComplexity(obscureStringEntry.Text);
                if (errorMessage != null && errorMessage.Length > 0)
                {
                    DialogResult = DialogResult.None;
                    errorProviderFixed.SetError(obscureStringConfirm, errorMessage);
                }
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private System.Windows.Forms.Label obscureLabelStringEntry;
        private System.Windows.Forms.Label obscureLabelStringConfirm;
        private System.Windows.Forms.TextBox obscureStringEntry;
        private System.Windows.Forms.TextBox obscureStringConfirm;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private ElteLix.Administrator.Controls.ErrorProviderFixed errorProviderFixed;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
            // Runs even when disposing is false, because the handle is unmanaged; resetting it to
            // zero stops a second DestroyIcon.
            if (iconHandle != IntPtr.Zero)
            {
                DestroyIcon(iconHandle);
                iconHandle = IntPtr.Zero;
            }
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.obscureLabelStringEntry = new System.Windows.Forms.Label();
            this.obscureStringEntry = new System.Windows.Forms.TextBox();
            this.obscureLabelStringConfirm = new System.Windows.Forms.Label();
            this.obscureStringConfirm = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.errorProviderFixed = new ElteLix.Administrator.Controls.ErrorProviderFixed();
            this.SuspendLayout();
            // 
            // obscureLabelStringEntry
            // 
            this.obscureLabelStringEntry.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this.obscureLabelStringEntry.Location = new System.Drawing.Point(4, 12);
            this.obscureLabelStringEntry.Name = "obscureLabelStringEntry";
            this.obscureLabelStringEntry.Size = new System.Drawing.Size(106, 16);
            this.obscureLabelStringEntry.TabIndex = 9;
            this.obscureLabelStringEntry.Text = "Enter New Value:";
            // 
            // obscureStringEntry
            // 
            this.obscureStringEntry.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this.obscureStringEntry.Location = new System.Drawing.Point(4, 24);
            this.obscureStringEntry.Name = "obscureStringEntry";
            this.obscureStringEntry.PasswordChar = '*';
            this.obscureStringEntry.Size = new System.Drawing.Size(215, 20);
            this.obscureStringEntry.TabIndex = 10;
            this.obscureStringEntry.TextChanged += new System.EventHandler(this.obscureStringEntry_TextChanged);
            // 
            // obscureLabelStringConfirm
            // 
            this.obscureLabelStringConfirm.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this.obscureLabelStringConfirm.Location = new System.Drawing.Point(4, 48);
            this.obscureLabelStringConfirm.Name = "obscureLabelStringConfirm";
            this.obscureLabelStringConfirm.Size = new System.Drawing.Size(106, 16);
            this.obscureLabelStringConfirm.TabIndex = 11;
            this.obscureLabelStringConfirm.Text = "Confirm New Value:";
            // 
            // obscureStringConfirm
            // 
            this.obscureStringConfirm.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this.obscureStringConfirm.Location = new System.Drawing.Point(4, 60);
            this.obscureStringConfirm.Name = "obscureStringConfirm";
            this.obscureStringConfirm.PasswordChar = '*';
            this.obscureStringConfirm.Size = new System.Drawing.Size(215, 20);
            this.obscureStringConfirm.TabIndex = 12;
            this.obscureStringConfirm.TextChanged += new System.EventHandler(this.obscureStringConfirm_TextChanged);
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Enabled = false;
            this.okButton.Location = new System.Drawing.Point(71, 96);
            this.okButton.Name = "okButton";
            this.okButton.TabIndex = 13;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(151, 96);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabIndex = 14;
            this.cancelButton.Text = "Cancel";
            // 
            // ObscureStringForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(227, 128);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.obscureStringConfirm);
            this.Controls.Add(this.obscureLabelStringConfirm);
            this.Controls.Add(this.obscureStringEntry);
            this.Controls.Add(this.obscureLabelStringEntry);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ObscureStringForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Password Form";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion

        void obscureStringForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Opens the topic in amHelp.chm and marks the request handled, so it is not passed on
            // to the parent.
            System.Windows.Forms.Help.ShowHelp(this, "amHelp.chm", HelpTopic);
            hlpevent.Handled = true;
        }
    }
}
