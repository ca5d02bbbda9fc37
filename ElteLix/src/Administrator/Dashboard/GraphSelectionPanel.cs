/*
 * A collapsible header panel that lets the user pick a graph by name. A drop-down list combo box
 * is attached to a ribbon menu button. AddGraphToList fills the list, switching to the UI thread
 * when needed. Closing the drop-down with an item selected, or clicking the button, passes the
 * combo's text to the graphSelected delegate. On each selection change the button width follows
 * the combo width, capped at the panel width, and the button moves to the right edge when
 * RightJustified is set.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ElteLix.Administrator.Controls;
using ElteLix.Library.Utility;

namespace ElteLix.Administrator.Dashboard
{
    class GraphSelectionPanel : CollapsablePanel
    {
        public delegate void GraphSelected(string graphName);
        private Controls.RibbonMenuButton graphButton;
        Controls.ComboBox graphComboBox;
        /// <summary>
        /// Both the button click and the drop-down close call this without a null check, so it has
        /// to be assigned before the user can interact with the panel.
        /// </summary>
        public GraphSelected graphSelected;
        public GraphSelectionPanel()
        {
            this.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.ArrowVisible = false;
            this.BackColor = Color.Transparent;
            this.BorderColor = Color.FromArgb(128, 179, 221);
            this.ButtonColor = Color.White;
            this.ButtonForeColor = Color.Black;
            this.ButtonText = "";
            this.GradientEndColor = Color.FromArgb(204, 229, 255);
            this.GradientMode = LinearGradientMode.Horizontal;
            // The height is the padding constant plus the rendered height of the font's name in
            // that font.
            this.Height = RSSCollapablePaddingTopButtomHieght + TextRenderer.MeasureText(this.Font.Name, this.Font).Height;
            this.Location = new Point(0, 0);
            this.Padding = new Padding(0, 0, 0, 0);
            this.Name = "panel";
            this.Size = new Size(300, 18);
            this.TabIndex = 0;
            this.Visible = false;

            // Called after the panel width is set, because the combo and button widths are derived
            // from it.
            this.CreateGraphSelectionButton();
        }

        private void CreateGraphSelectionButton()
        {
            // Create a dropdown to enable direct selection of a graph.
            this.graphComboBox = new Controls.ComboBox();
            this.graphComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.graphComboBox.DropDownClosed += new System.EventHandler(this.graphComboBox_DropDownClosed);
			// Recomputes the drop-down width each time it opens, so items added later still fit.
			this.graphComboBox.DropDown += delegate(object sender, System.EventArgs e) { this.SetComboScrollWidth(sender); };
			this.graphComboBox.Dock = DockStyle.Top;
            this.graphComboBox.FlatStyle = FlatStyle.Standard;
            this.graphComboBox.FormattingEnabled = true;
            this.graphComboBox.SelectedIndexChanged += new EventHandler(this.graphComboBox_SelectedValueChanged);
            this.graphComboBox.ThemeEnabled = false;

            // Width tuned for possible selections
            this.graphComboBox.Width = this.graphComboBox.Width > this.Width ? this.graphComboBox.Width : this.Width;

            // Convert standard toolbar button into a Graph selection button
            graphButton = new RibbonMenuButton();
            graphButton.Click += new System.EventHandler(this.graphButton_Click);
            // Ties the combo to the button so the button can show the list as its menu.
            graphButton.MenuComboBox = this.graphComboBox;
            graphButton.Text = "";
            graphButton.TextAlign = ContentAlignment.MiddleLeft;
            graphButton.TextImageRelation = TextImageRelation.TextBeforeImage;
            graphButton.ToolTipText = this.graphComboBox.SelectedText;
            graphButton.SetWindowRulers(this.RightJustified);

            graphButton.Size = new System.Drawing.Size(graphComboBox.Width, 36);
            // For example, with a combo 400 wide on a panel 300 wide, the button becomes 300 wide
            // and, if right-justified, its Left is 0.
            this.updategraphButtonWidth();
			graphButton.MenuImage = AdminGlobal.Images["dropdown"];
            graphButton.Location = RightJustified ? new System.Drawing.Point(this.Width - graphButton.Width, 0) : new System.Drawing.Point(0, 0);

            // Attach the button to this panel
            this.Controls.Add(this.graphButton);
        }

        public void AddGraphToList(string graphName)
        {
            if (InvokeRequired)
            {
                // Runs the call again on the UI thread through Graphs.GraphAdded, which has the
                // same signature, and returns so the items are not touched from the calling
                // thread.
                Invoke(new Graphs.GraphAdded(AddGraphToList), graphName);
                return;
            }

            this.graphComboBox.Items.Add(graphName);
            // Reset to the first item after each add, so the first graph added stays selected.
            this.graphComboBox.SelectedIndex = 0;
        }

        private void graphComboBox_DropDownClosed(object sender, System.EventArgs e)
        {
            // A negative index means nothing is selected, so the delegate is not raised.
            if (this.graphComboBox.SelectedIndex < 0 ) {
                return;
            }

            graphSelected(this.graphComboBox.Text);
        }

		private void SetComboScrollWidth(object sender)
		{
			// Sizes the drop-down to the width Metrics reports for the items in the panel's font.
			this.graphComboBox.DropDownWidth = Metrics.GetContentWidth(this.graphComboBox.Items, this.Font);
		}

		private void updategraphButtonWidth()
		{			
			// Takes the smaller of the combo width and the panel width, so the button never
			// extends past the panel.
			this.graphButton.Width = this.graphComboBox.Width > this.Width ? this.Width : this.graphComboBox.Width;
			if (RightJustified)
				this.graphButton.Left = this.Width - this.graphButton.Width;
		}
		
        private void graphComboBox_SelectedValueChanged(object sender, System.EventArgs e)
        {
            // Set the combobox width
            this.graphComboBox.Width = this.graphComboBox.Width > this.Width ? this.graphComboBox.Width : this.Width;

            // Set the button width and location
			this.updategraphButtonWidth();

            // Set the tooltip to the selected item name only
            this.graphButton.ToolTipText = ((Controls.ComboBox)(sender)).Text;
        }

        private void graphButton_Click(object sender, System.EventArgs e)
        {
			graphSelected(this.graphComboBox.Text);
        }
        #region painting

        /// <summary>
        /// Paints white over the clip area and over a 2-pixel strip on the left, draws a black line
        /// two pixels above the bottom edge, and fills a 3-pixel-high strip at the top, from x = 2
        /// and Width - 3 wide, with a vertical gradient from black to BackColor.
        /// </summary>
        private void panel_Paint(object sender, PaintEventArgs e)
        {
            Graphics graph = e.Graphics;
            graph.FillRectangle(Brushes.White, e.ClipRectangle);

            int cy = Height;

            // left-most border
            graph.FillRectangle(Brushes.White, 0, 0, 2, Height);

            // Draw the bottom line
            graph.DrawLine(new Pen(Brushes.Black), 0, cy - 2, Width, cy - 2);

            // Draw gradient line at top of panel
            Rectangle rect = new Rectangle(2, 0, this.Width - 3, 3);
            LinearGradientBrush brush = new LinearGradientBrush(rect, Color.Black, BackColor, LinearGradientMode.Vertical);
            graph.FillRectangle(brush, rect);
        }
        #endregion
    }
}
