/*
 * Generic modal dialog that lists objects as checkboxes, shows each by a named display property
 * and returns the ticked ones. The caller fills it through the constructor, may pre-tick items
 * with SetCheckState, and reads SelectedObjects after the dialog closes with OK.
 */
namespace ElteLix.Administrator.ContextViews.Roles
{
    using ElteLix.Administrator.StringResources;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Shows the items as rows of a checked list box in a fixed-size dialog centred on its parent.
    /// Requiring T to be a reference type lets SelectedObjects filter the checked items with
    /// OfType. The OK and Cancel buttons close the dialog only through their DialogResult values,
    /// and no code here reacts to which one was pressed.
    /// </summary>
    public class ObjectSelectionDialog<T> : Form where T: class
    {
        private IContainer components;
        protected Button okButton;
        protected Button cancelButton;
        protected Label labelDescription;
        protected CheckedListBox checkedListBoxObjects;
        protected Panel panelContainer;

        public ObjectSelectionDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Runs the parameterless constructor first, so the controls exist before the caption,
        /// description and data are set on them.
        /// </summary>
        public ObjectSelectionDialog(string caption, string description,
            IEnumerable<T> list, string displayField) : this()
        {
            this.Text = caption;
            this.labelDescription.Text = description;
            ListBox objectList = this.checkedListBoxObjects;
            // Copies the sequence into a new list, so later changes to the caller's collection do
            // not reach the list box.
            objectList.DataSource = new List<T>(list);
            objectList.DisplayMember = displayField;
        }

        public IEnumerable<T> SelectedObjects
        {
            get
            {
                // Evaluated on each read, so it reflects the ticks at the moment it is enumerated;
                // checked items that are not of type T are skipped.
                return this.checkedListBoxObjects.CheckedItems.OfType<T>();
            }
        }

        /// <summary>
        /// Searches the list box's own items, so it only finds anything after the list-taking
        /// constructor has filled them; true ticks the item and false clears it.
        /// </summary>
        public void SetCheckState(T item, bool checkState)
        {
            int index = this.checkedListBoxObjects.Items.IndexOf(item);
            // IndexOf compares with Equals, and an item not in the list is ignored without error.
            if (index >= 0)
            {
                this.checkedListBoxObjects.SetItemCheckState(index, checkState ? CheckState.Checked : CheckState.Unchecked);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each button's DialogResult ends a ShowDialog call with OK or Cancel without any click
        /// handler, and CheckOnClick lets a single click toggle an item's tick.
        /// </summary>
        private void InitializeComponent()
        {
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.labelDescription = new System.Windows.Forms.Label();
            this.checkedListBoxObjects = new System.Windows.Forms.CheckedListBox();
            this.panelContainer = new System.Windows.Forms.Panel();
            this.panelContainer.SuspendLayout();
            this.SuspendLayout();
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(0x1c2, 0x99);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(0x4b, 0x17);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(0x217, 0x99);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(0x4b, 0x17);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.labelDescription.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelDescription.Location = new System.Drawing.Point(3, 3);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(0x1a4, 0x4d);
            this.labelDescription.TabIndex = 0;
            this.labelDescription.Text = "Description";
            this.checkedListBoxObjects.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.checkedListBoxObjects.CheckOnClick = true;
            this.checkedListBoxObjects.FormattingEnabled = true;
            this.checkedListBoxObjects.IntegralHeight = false;
            this.checkedListBoxObjects.Location = new System.Drawing.Point(3, 0x57);
            this.checkedListBoxObjects.Name = "checkedListBoxObjects";
            this.checkedListBoxObjects.Size = new System.Drawing.Size(0x1a4, 0x39);
            this.checkedListBoxObjects.TabIndex = 1;
            this.panelContainer.Controls.Add(this.checkedListBoxObjects);
            this.panelContainer.Controls.Add(this.labelDescription);
            this.panelContainer.Location = new System.Drawing.Point(11, 10);
            this.panelContainer.Name = "panelContainer";
            this.panelContainer.Size = new System.Drawing.Size(0x1a7, 0x6c);
            this.panelContainer.TabIndex = 0;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(0x26d, 0xc4);
            base.Controls.Add(this.panelContainer);
            base.Controls.Add(this.cancelButton);
            base.Controls.Add(this.okButton);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "ObjectSelectionDialog";
            base.Padding = new System.Windows.Forms.Padding(8);
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Form1";
            this.panelContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
