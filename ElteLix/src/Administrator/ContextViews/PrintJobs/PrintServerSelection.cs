/*
 * Modal dialog showing a checkable list of print servers under a localized caption; the caller
 * supplies the items and, after OK, reads their checked states back through Items.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    public class PrintServerSelection : Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// CheckOnClick is turned on in InitializeComponent, so a single click toggles an item's
        /// check instead of first selecting it.
        /// </summary>
        private DevExpress.XtraEditors.CheckedListBoxControl PrintServerSelectionList;
        /// <summary>
        /// The OK button carries DialogResult.OK and is the AcceptButton, so a click or Enter
        /// closes the dialog with OK; there is no cancel button, and closing the window returns
        /// Cancel.
        /// </summary>
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label PrintServerSelectionLabel;

        public PrintServerSelection()
        {
            InitializeComponent();
            // The label's designer text is empty, so the localized caption appears only after this
            // assignment, and AutoSize then sizes the label to fit it.
            PrintServerSelectionLabel.Text = I18nStrings.grpDeviceHistorySelectPrintServers;
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before the items are
        /// added.
        /// </summary>
        public PrintServerSelection(CheckedListBoxItem[] filterItems)
            : this()
        {
            PrintServerSelectionList.Items.AddRange(filterItems);
        }

        /// <summary>
        /// Returns the control's own item collection, so checks made in the dialog are visible to
        /// the caller.
        /// </summary>
        public CheckedListBoxItemCollection Items()
        {
            return PrintServerSelectionList.Items;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// BeginInit and EndInit on the list bracket its property settings so the control applies
        /// them as one batch.
        /// </summary>
        private void InitializeComponent()
        {
            this.PrintServerSelectionList = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.okButton = new System.Windows.Forms.Button();
            this.PrintServerSelectionLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.PrintServerSelectionList)).BeginInit();
            this.SuspendLayout();
            // 
            // PrintServerSelectionList
            // 
            this.PrintServerSelectionList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.PrintServerSelectionList.CheckOnClick = true;
            this.PrintServerSelectionList.Location = new System.Drawing.Point(12, 32);
            this.PrintServerSelectionList.Name = "PrintServerSelectionList";
            this.PrintServerSelectionList.Size = new System.Drawing.Size(260, 180);
            this.PrintServerSelectionList.TabIndex = 1;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(197, 222);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // PrintServerSelectionLabel
            // 
            this.PrintServerSelectionLabel.AutoSize = true;
            this.PrintServerSelectionLabel.Location = new System.Drawing.Point(12, 12);
            this.PrintServerSelectionLabel.Name = "PrintServerSelectionLabel";
            this.PrintServerSelectionLabel.Size = new System.Drawing.Size(0, 13);
            this.PrintServerSelectionLabel.TabIndex = 0;
            // 
            // PrintServerSelection
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 257);
            this.Controls.Add(this.PrintServerSelectionLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.PrintServerSelectionList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrintServerSelection";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.PrintServerSelectionList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
