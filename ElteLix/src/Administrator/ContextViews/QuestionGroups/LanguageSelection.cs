/*
 * Modal dialog for picking a language from a drop-down list, with a localized title, prompt and
 * warning; the caller reads the choice through Language after OK.
 */
using System;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.QuestionGroups
{
    public class LanguageSelection : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label languageLabel;
        /// <summary>
        /// The DropDownList style allows only choices from Items, so Language cannot return text
        /// the user typed.
        /// </summary>
        private System.Windows.Forms.ComboBox LanguageComboBox;
        /// <summary>
        /// A label two pixels high with a Fixed3D border, drawn as a separator line above the
        /// buttons.
        /// </summary>
        private System.Windows.Forms.Label etchLabel;
        private System.Windows.Forms.Label warningLabel;

        public LanguageSelection()
        {
            InitializeComponent();
            // The title and label texts are set after InitializeComponent, which leaves them
            // empty; warningLabel has a fixed 360 by 48 size without AutoSize, so a long warning
            // wraps inside that box.
            Text = I18nStrings.pageLanguageSelectionTitle;
            languageLabel.Text = I18nStrings.pageLanguageSelection;
            warningLabel.Text = I18nStrings.lblLanguageSelectionWarning;
        }

        /// <summary>
        /// With the DropDownList style this is the selected item's text, and no item text when
        /// nothing is selected.
        /// </summary>
        public string Language()
        {
            return LanguageComboBox.Text;
        }

        private void LanguageComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void LanguageSelection_Shown(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// components is disposed only when disposing is true, and base.Dispose then releases the
        /// form and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// OK and Cancel set DialogResult and are the form's accept and cancel buttons, so Enter
        /// and Escape close the dialog with those results.
        /// </summary>
        private void InitializeComponent()
        {
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.languageLabel = new System.Windows.Forms.Label();
            this.LanguageComboBox = new System.Windows.Forms.ComboBox();
            this.etchLabel = new System.Windows.Forms.Label();
            this.warningLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(297, 136);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(216, 136);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // languageLabel
            // 
            this.languageLabel.AutoSize = true;
            this.languageLabel.Location = new System.Drawing.Point(12, 15);
            this.languageLabel.Name = "languageLabel";
            this.languageLabel.Size = new System.Drawing.Size(0, 13);
            this.languageLabel.TabIndex = 0;
            // 
            // LanguageComboBox
            // 
            this.LanguageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LanguageComboBox.FormattingEnabled = true;
            this.LanguageComboBox.Location = new System.Drawing.Point(15, 35);
            this.LanguageComboBox.Name = "LanguageComboBox";
            this.LanguageComboBox.Size = new System.Drawing.Size(357, 21);
            this.LanguageComboBox.TabIndex = 1;
            this.LanguageComboBox.SelectedIndexChanged += new System.EventHandler(this.LanguageComboBox_SelectedIndexChanged);
            // 
            // etchLabel
            // 
            this.etchLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.etchLabel.Location = new System.Drawing.Point(12, 124);
            this.etchLabel.Name = "etchLabel";
            this.etchLabel.Size = new System.Drawing.Size(360, 2);
            this.etchLabel.TabIndex = 3;
            // 
            // warningLabel
            // 
            this.warningLabel.Location = new System.Drawing.Point(12, 68);
            this.warningLabel.Name = "warningLabel";
            this.warningLabel.Size = new System.Drawing.Size(360, 48);
            this.warningLabel.TabIndex = 2;
            // 
            // LanguageSelection
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(384, 171);
            this.Controls.Add(this.warningLabel);
            this.Controls.Add(this.etchLabel);
            this.Controls.Add(this.LanguageComboBox);
            this.Controls.Add(this.languageLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LanguageSelection";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Shown += new System.EventHandler(this.LanguageSelection_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
