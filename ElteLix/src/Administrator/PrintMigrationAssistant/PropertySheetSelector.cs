/*
 * A clickable row of image, link name and indicator icon that stands for one PropertySheet: a
 * click on any of the three opens the sheet if it is hidden and brings it forward. Mouse enter and
 * leave on the row and on each child swap the indicator between its normal and hover image, and
 * Selected reads or forces that same hover state. Colors and the background image come from the
 * application preferences at construction. Painting adds a dark vertical line on the left edge
 * and, while the sheet is visible, a second background pass over a widened area.
 */
using System;
using System.Windows.Forms;



using System.Drawing;
using DevExpress.XtraEditors;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ConfigurationAssistant;
using ElteLix.Administrator.ContextViews.Systems;
using static ElteLix.Administrator.Resources;
using ElteLix.Administrator.Library;

namespace ElteLix.Administrator.PrintMigrationAssistant
{
    public class PropertySheetSelector : UserControl
    {
        /// <summary>
        /// Must be set before the row is clicked, as ClickEvent calls Open and BringToFront on it.
        /// </summary>
        private PropertySheet propertySheet;

        private Control statusControl;

        private IndicatorType indicatorDisplayType;

        /// <summary>
        /// Normal is 0, the field's default, so a new row starts in the normal state and the first
        /// hover counts as a change.
        /// </summary>
        private enum IndicatorType
        {
            Normal = 0,

            Hover = 1
        }


        /// <summary>
        /// Shown by the indicator in the Normal state; SetIndicatorImages fills only hoverImage.
        /// </summary>
        private Image normalImage;

        private Image hoverImage;

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        private System.Windows.Forms.LinkLabel propertySheetName;

        private System.Windows.Forms.Label indicatorLabel;

        private System.Windows.Forms.Label propertySheetImage;


        public PropertySheetSelector()
        {
            this.InitializeComponent();
            propertySheetName.Click += new EventHandler(this.ClickEvent);
            propertySheetImage.Click += new EventHandler(this.ClickEvent);
            indicatorLabel.Click += new EventHandler(this.ClickEvent);
            // Enter and leave are raised per control rather than passed up to the parent, so each
            // child is hooked as well and the indicator follows the pointer across the whole row.
            subscribeToMouseEvents(this);
            subscribeToMouseEvents(tableLayoutPanel1);
            subscribeToMouseEvents(propertySheetImage);
            subscribeToMouseEvents(propertySheetName);
            subscribeToMouseEvents(indicatorLabel);
            this.BackColor = AppPreferencesCache.Settings.UiBackgroundColor;
            this.BackgroundImage = AssetManagement.GetImageFromData(AppPreferencesCache.Settings.UiBackgroundImage);
        }



        public string PropertySheetName
        {
            get
            {
                return this.propertySheetName.Text;
            }
            set
            {
                this.propertySheetName.Text = value;
            }
        }

        public Image PropertySheetImage
        {
            get
            {
                return this.propertySheetImage.BackgroundImage;
            }
            set
            {
                this.propertySheetImage.BackgroundImage = value;
            }
        }


        /// <summary>The step's name, shown as the link.</summary>
        public string Label
        {
            get { return this.PropertySheetName; }
            set { this.PropertySheetName = value; }
        }

        /// <summary>The step's key, the name shown until the localized label is set.</summary>
        public string HiddenLabelText
        {
            // HiddenLabelText, Label and PropertySheetName all share the link's text, so setting
            // any one of them changes what the other two return.
            get { return this.propertySheetName.Text; }
            set { this.propertySheetName.Text = value; }
        }

        public bool LabelVisible { get; set; }

        /// <summary>Whether the step's sheet is the one open: the selector is drawn in its hover state.</summary>
        [System.ComponentModel.Browsable(false)]
        public bool Selected
        {
            // Setting Selected goes through IndicatorDisplayType, so true swaps in the hover image
            // and false the normal one; a later mouse enter or leave can change it back.
            get { return this.IndicatorDisplayType == IndicatorType.Hover; }
            set { this.IndicatorDisplayType = value ? IndicatorType.Hover : IndicatorType.Normal; }
        }

        [System.ComponentModel.Browsable(false)]
        public bool SelectorEnabled
        {
            // Enabling or disabling the row does the same to its children, as WinForms controls
            // follow their parent.
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public PropertySheet PropertySheet
        {
            get
            {
                return this.propertySheet;
            }
            set
            {
                this.propertySheet = this.propertySheet = value;
            }
        }

        AssistantPopupControl assistantPopupControl;

        [System.ComponentModel.Browsable(false)]
        public AssistantPopupControl AssistantPopupControl
        {
            get
            {
                return this.assistantPopupControl;
            }
            set
            {
                this.assistantPopupControl = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public Control StatusControl
        {
            get
            {
                return this.statusControl;
            }
            set
            {
                this.statusControl = value;
            }
        }

        private IndicatorType IndicatorDisplayType
        {
            get
            {
                return this.indicatorDisplayType;
            }
            set
            {
                // Only a real change swaps the image, so the repeated enter events from the
                // children do nothing more.
                if (this.indicatorDisplayType != value)
                {
                    this.indicatorDisplayType = value;
                    if (value == IndicatorType.Normal)
                    {
                        this.indicatorLabel.Image = this.normalImage;
                    }
                    else if (value == IndicatorType.Hover)
                    {
                        this.indicatorLabel.Image = this.hoverImage;
                    }
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Paints the ordinary background first; while the sheet is shown it paints again over
            // a clip moved 1 pixel left and made 50 wider, so (0, 0, 200, 40) becomes (-1, 0, 250,
            // 40); otherwise the same area is painted a second time.
            base.OnPaintBackground(e);
            if (PropertySheet != null && PropertySheet.Visible)
            {
                PaintEventArgs newE = new PaintEventArgs(e.Graphics, new Rectangle(e.ClipRectangle.X - 1, e.ClipRectangle.Y,
                                                            e.ClipRectangle.Width + 50, e.ClipRectangle.Height));
                base.OnPaintBackground(newE);
            }
            else
            {
                base.OnPaintBackground(e);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (true)
            {
                using (Pen linePen = new Pen(Color.FromArgb(49, 58, 106)))
                {
                    // Draws a one-pixel line down the left edge at x = 0, over the full height, in
                    // the dark blue RGB 49, 58, 106.
                    e.Graphics.DrawLine(linePen, new Point(0, 0), new
                                                            Point(0, this.Height));
                }
            }
        }

        /// <summary>
        /// Stores only the hover image; the normal image is left as it was.
        /// </summary>
        private void SetIndicatorImages(Image hoveImage)
        {
            this.hoverImage = hoveImage;
        }

        private void subscribeToMouseEvents(Control control)
        {
            control.MouseEnter += new EventHandler(this.control_MouseEnter);
            control.MouseLeave += new EventHandler(this.control_MouseLeave);
        }

        /// <summary>
        /// Removal works because delegates for the same method and target compare equal, so these
        /// new handler objects remove the ones subscribeToMouseEvents added.
        /// </summary>
        private void unsubscribeToMouseEvents(Control control)
        {
            control.MouseEnter -= new EventHandler(this.control_MouseEnter);
            control.MouseLeave -= new EventHandler(this.control_MouseLeave);
        }


        #region EventHandlers

        private void ClickEvent(object sender, EventArgs e)
        {
            // Opens the sheet only when it is hidden, bringing this row forward first; the sheet
            // is brought forward in either case, so a click on an open sheet only raises it.
            Runner.Run(this, () =>
                {
                    if (propertySheet.Visible == false)
                    {
                        this.BringToFront();
                        this.propertySheet.Open();
                    }
                    this.propertySheet.BringToFront();
                });
        }

        private void control_MouseEnter(object sender, EventArgs e)
        {
            Runner.Run(this, () => this.IndicatorDisplayType = IndicatorType.Hover);
        }

        private void control_MouseLeave(object sender, EventArgs e)
        {
            Runner.Run(this, () => this.IndicatorDisplayType = IndicatorType.Normal);
        }


        private void propertySheet_Opened(object sender, EventArgs e)
        {
            // Row first and sheet second, so the sheet ends on top.
            this.BringToFront();
            this.propertySheet.BringToFront();
        }

        private void propertySheet_Closed(object sender, EventArgs e)
        {

        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 40-pixel row: a 32-pixel image column zoomed to fit, a flexible link column
        /// and a 24-pixel indicator column with its image centered.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.propertySheetImage = new System.Windows.Forms.Label();
            this.propertySheetName = new System.Windows.Forms.LinkLabel();
            this.indicatorLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.Controls.Add(this.propertySheetImage, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.propertySheetName, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.indicatorLabel, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(200, 40);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // propertySheetImage
            // 
            this.propertySheetImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.propertySheetImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertySheetImage.Name = "propertySheetImage";
            this.propertySheetImage.TabIndex = 0;
            // 
            // propertySheetName
            // 
            this.propertySheetName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertySheetName.Name = "propertySheetName";
            this.propertySheetName.TabIndex = 1;
            this.propertySheetName.TabStop = true;
            this.propertySheetName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // indicatorLabel
            // 
            this.indicatorLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.indicatorLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.indicatorLabel.Name = "indicatorLabel";
            this.indicatorLabel.TabIndex = 2;
            // 
            // PropertySheetSelector
            // 
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "PropertySheetSelector";
            this.Size = new System.Drawing.Size(200, 40);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
