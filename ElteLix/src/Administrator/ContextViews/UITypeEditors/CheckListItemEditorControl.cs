/*
 * Drop-down picker showing a multi-column CheckedListBox, where one click toggles an item's check,
 * with a tinted filter strip above it holding an icon and a description label. Callers fill the
 * list through ListBox, set the strip text with SetFilterDescription and read the ticked entries
 * back through SelectedItems.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    public class CheckListItemEditorControl : BaseEditorControl
    {
        private System.ComponentModel.IContainer components = null;
        private CheckedListBox checkedListBox1;
        private Panel filterPanel;
        private Label filterImage;
        protected Label filterLabel;

        public CheckListItemEditorControl()
        {
            InitializeComponent();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            // The control is visible only if the list already holds items once the designer setup
            // has run, so an empty list leaves it hidden.
            this.Visible = (checkedListBox1.Items.Count > 0);
            // Replaces the image the designer assigned with the FilterIcon scaled to 16 by 16
            // pixels.
            Image designerImage = this.filterImage.Image;
            using (Bitmap iconBitmap = FilterIcon.Icon.ToBitmap())
            {
                this.filterImage.Image = new Bitmap(iconBitmap, new System.Drawing.Size(16, 16));
            }
            if (designerImage != null)
                designerImage.Dispose();
        }

        public CheckListItemEditorControl(System.Windows.Forms.Design.IWindowsFormsEditorService editorService)
            : this()
        {
            this.editorService = editorService;
        }

        public void SetFilterDescription(string filterDescription)
        {
            // A null description clears the label instead of failing.
            filterLabel.Text = filterDescription ?? string.Empty;
        }

        public int PreferredHeight()
        {
            // Reports the MaxPreferredHeight inherited from BaseEditorControl; no measuring
            // happens here.
            return MaxPreferredHeight;
        }

        public CheckedListBox CheckedListBox1
        {
            get { return checkedListBox1; }
        }

        public ListBox ListBox
        {
            get
            {
                return checkedListBox1;
            }
        }

        public System.Collections.IEnumerable SelectedItems
        {
            get
            {
                // Returns the checked entries, not the highlighted ones, so an item counts once
                // its box is ticked.
                return checkedListBox1.CheckedItems;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        private void filterPanel_Paint(object sender, PaintEventArgs e)
        {
            Control filter = sender as Control;
            // Fills the whole panel with a pale tint on every paint, and the brush is disposed
            // straight after.
            using (SolidBrush background = new SolidBrush(Color.FromArgb(250, 250, 237)))
            {
                e.Graphics.FillRectangle(background, new Rectangle(0, 0, filter.Width, filter.Height));
            }
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckListItemEditorControl));
            this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
            this.filterPanel = new System.Windows.Forms.Panel();
            this.filterLabel = new System.Windows.Forms.Label();
            this.filterImage = new System.Windows.Forms.Label();
            this.filterPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkedListBox1
            // 
            resources.ApplyResources(this.checkedListBox1, "checkedListBox1");
            this.checkedListBox1.CheckOnClick = true;
            this.checkedListBox1.MultiColumn = true;
            this.checkedListBox1.Name = "checkedListBox1";
            // 
            // filterPanel
            // 
            this.filterPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.filterPanel.Controls.Add(this.filterImage);
            this.filterPanel.Controls.Add(this.filterLabel);
            resources.ApplyResources(this.filterPanel, "filterPanel");
            this.filterPanel.Name = "filterPanel";
            this.filterPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.filterPanel_Paint);
            // 
            // filterLabel
            // 
            this.filterLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.filterLabel, "filterLabel");
            this.filterLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.filterLabel.Name = "filterLabel";
            // 
            // filterImage
            // 
            this.filterImage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.filterImage.Image = global::ElteLix.Administrator.Properties.Resources.Filter;
            resources.ApplyResources(this.filterImage, "filterImage");
            this.filterImage.Name = "filterImage";
            // 
            // CheckListItemEditorControl
            // 
            this.Controls.Add(this.checkedListBox1);
            this.Controls.Add(this.filterPanel);
            this.Name = "CheckListItemEditorControl";
            this.filterPanel.ResumeLayout(false);
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
    }
}
