/*
 * Drop-down picker around an owner-drawn ListBox, with a tinted filter strip above it. Clicking an
 * entry sets DialogResult to OK and stores the selected item in Value, both inherited from
 * BaseEditorControl. An item that is a DataRowView is drawn from its first column; any other item
 * is drawn from the list's item text. Callers fill the list through ListBox and read the choice
 * back through SelectedItem or SelectedItems.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    public class ListBoxEditorControl : BaseEditorControl
    {
        private System.ComponentModel.IContainer components = null;
        private ListBox listBox1;
        protected Label filterLabel;
        private Panel filterPanel;
        private Label filterImage;

        public ListBoxEditorControl()
        {
            InitializeComponent();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSetListBoxHeight = true;
            this.UseGetDisplayValue = true;
            // Variable owner drawing passes every item to ListBox_DrawItem.
            this.listBox1.DrawMode = DrawMode.OwnerDrawVariable;
            this.listBox1.DrawItem += new DrawItemEventHandler(this.ListBox_DrawItem);
            this.listBox1.Click += new EventHandler(this.ListBox_Click);
            // Replaces the image the designer assigned with the FilterIcon scaled to 16 by 16
            // pixels.
            Image designerImage = this.filterImage.Image;
            using (Bitmap iconBitmap = FilterIcon.Icon.ToBitmap())
            {
                this.filterImage.Image = new Bitmap(iconBitmap, new System.Drawing.Size(16,16));
            }
            if (designerImage != null)
                designerImage.Dispose();
        }

        public ListBoxEditorControl(System.Windows.Forms.Design.IWindowsFormsEditorService editorService)
            : this()
        {
            // editorService is inherited; the chained constructor has already built the controls.
            this.editorService = editorService;
        }

        protected override void OnLoad( EventArgs e )
        {
            base.OnLoad( e );
        }

        public void SetFilterDescription(string filterDescription)
        {
            // A null description clears the label instead of failing.
            filterLabel.Text = filterDescription ?? string.Empty;
        }

        public int PreferredHeight()
        {
            return MaxPreferredHeight;
        }

        public event EventHandler DropDowning;

        /// <summary>Whether the list is sized to its items when they are read in.</summary>
        public bool AutoSetListBoxHeight { get; set; }

        /// <summary>Whether an item is drawn by its display text (the list's display member).</summary>
        public bool UseGetDisplayValue { get; set; }

        /// <summary>Whether the editor is to be set up again before it drops down.</summary>
        public bool RequiresEditorSetup { get; set; }

        public int Index
        {
            get { return listBox1.SelectedIndex; }
            set { listBox1.SelectedIndex = value; }
        }

        public bool EditorEnabled
        {
            get { return listBox1.Enabled; }
            set { listBox1.Enabled = value; }
        }

        public string HelpDescription
        {
            get { return filterLabel.Text; }
            set { SetFilterDescription(value); }
        }

        /// <summary>
        /// Reads the current value into the list: selects it, and fits the list to its items.
        /// </summary>
        public void Read(object value)
        {
            if (value != null && listBox1.Items.Contains(value))
                listBox1.SelectedItem = value;
            if (AutoSetListBoxHeight && listBox1.Items.Count > 0)
                listBox1.Height = listBox1.ItemHeight * listBox1.Items.Count + listBox1.Margin.Vertical;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible && DropDowning != null)
                DropDowning(this, EventArgs.Empty);
        }

        public ListBox ListBox
        {
            get
            {
                return listBox1;
            }
        }

        public System.Collections.IEnumerable SelectedItems
        {
            get
            {
                return listBox1.SelectedItems;
            }
        }

        public Object SelectedItem
        {
            get
            {
                return listBox1.SelectedItem;
            }
        }

        private void ListBox_Click( object sender, EventArgs e )
        {
            // DialogResult becomes OK even when the click selects nothing; Value is set only when
            // an item is selected and the control is not disposed.
            this.DialogResult = DialogResult.OK;
            if (!IsDisposed && listBox1.SelectedItem != null)
                this.Value = listBox1.SelectedItem;
        }

        private void ListBox_DrawItem( object sender, DrawItemEventArgs e )
        {
            // An index of -1, as for an empty list, draws nothing.
            if (e.Index < 0)
            {
                return;
            }

            ListBox listBox = (ListBox)sender;
            object listItem = listBox.Items[e.Index];
            // A DataRowView is drawn by the value in its first column.
            DataRowView indexItem = listItem as DataRowView;
            if (indexItem != null)
            {
                listItem = indexItem[0];
            }

            // Above comparison failed but the item can be DataObject
            if (null == indexItem)
            {
                // Any other item, a DataObject included, is drawn with GetItemText, which uses the
                // list's display member.
                listItem = listBox.GetItemText(listBox.Items[e.Index]);
            }

            // Draw the background of the ListBox control for each item.
            e.DrawBackground();

            // Draw the current item text based on the current Font.
            e.Graphics.DrawString(listItem.ToString(), listBox.Font, System.Drawing.Brushes.Black, e.Bounds.Left + 3, e.Bounds.Top + 3);

            // If the ListBox has focus, draw a focus rectangle around the selected item.
            e.DrawFocusRectangle();

            // manage border of items so they don't overlap
            using (Pen borderPen = new Pen(System.Drawing.Brushes.White))
            {
                e.Graphics.DrawLine(borderPen, new System.Drawing.Point(1, e.Bounds.Bottom), new System.Drawing.Point(e.Bounds.Width, e.Bounds.Bottom));
            }
        }

        private void filterPanel_Paint(object sender, PaintEventArgs e)
        {
            Control filter = sender as Control;
            // Paints the strip with the same pale tint as the check-list picker.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListBoxEditorControl));
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.filterPanel = new System.Windows.Forms.Panel();
            this.filterLabel = new System.Windows.Forms.Label();
            this.filterImage = new System.Windows.Forms.Label();
            this.filterPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            resources.ApplyResources(this.listBox1, "listBox1");
            this.listBox1.Name = "listBox1";
            // 
            // filterPanel
            // 
            resources.ApplyResources(this.filterPanel, "filterPanel");
            this.filterPanel.Controls.Add(this.filterImage);
            this.filterPanel.Controls.Add(this.filterLabel);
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
            this.filterImage.Image = global::ElteLix.Administrator.Properties.Resources.Filter;
            resources.ApplyResources(this.filterImage, "filterImage");
            this.filterImage.Name = "filterImage";
            // 
            // ListBoxEditorControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.filterPanel);
            this.Controls.Add(this.listBox1);
            this.Name = "ListBoxEditorControl";
            this.filterPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
