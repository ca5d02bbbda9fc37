using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ElteLix.Administrator.Controls.Diagram
{
    /// <summary>Provides an abstract model for a graphical Element on the drawing surface.</summary>
    public partial class Element
    {
        private bool isSelectable;
        private EventHandler click;
        private EventHandler doubleClick;
        private Point location;
        private Size size;
        private int zOrder;
        private ElementState state;
        private bool isSelected;
        private bool visible;
        private bool enabled;
        private bool heightResizable;
        private Color baseColor;

        /// <summary>Creates a new instance of the ElteLix.Administrator.Controls.Diagram.Element class.</summary>
        public Element()
        {
            State = ElementState.Normal;
            Visible = true;
            BaseColor = Color.Gainsboro;
            Enabled = true;
            HeightResizable = false;
        }
        /// <summary>Creates a new instance of the ElteLix.Administrator.Controls.Diagram.Element class.</summary>
        /// <param name="location">The System.Drawing.Point that represents the upper-left corner of the Element in the Diagram.</param>
        /// <param name="size">The System.Drawing.Size that represents the width and height of the Element.</param>
        public Element(Point location, Size size) : this()
        {
            Location = location;
            Size = size;
        }
        /// <summary>Gets or sets the coordinates of the upper-left corner of the diagram element.</summary>
        public virtual Point Location { get { return location; } set { location = value; } }
        /// <summary>Gets or sets the Size of the diagram element. The default is based on the control's specific implementation.</summary>
        public virtual Size Size { get { return size; } set { size = value; } }

        /// <summary>Gets the rectangle that represents the client bounds of the diagram element.</summary>
        public Rectangle ClientRectangle { get { return new Rectangle(0, 0, Size.Width, Size.Height); } }
        /// <summary>Gets the rectangle that represents the bounds of the diagram element within the diagram.</summary>
        public Rectangle DisplayRectangle { get { return new Rectangle(Location.X, Location.Y, Size.Width, Size.Height); } }
        /// <summary>Gets or sets the width of the diagram element.</summary>
        public int Width { get { return Size.Width; } set { Size = new Size(value, Size.Height); } }
        /// <summary>Gets or sets the height of the diagram element.</summary>
        public int Height { get { return Size.Height; } set { Size = new Size(Width, value); } }
        /// <summary>Gets or sets the x-coordinate of the diagram element.</summary>
        public int X { get { return Location.X; } set { Location = new Point(value, Location.Y); } }
        /// <summary>Gets or sets the y-coordinate of the diagram element.</summary>
        public int Y { get { return Location.Y; } set { Location = new Point(Location.X, value); } }
        /// <summary>Gets the left edge of the diagram element.</summary>
        public int Left { get { return DisplayRectangle.Left; } }
        /// <summary>Gets the right edge of the diagram element.</summary>
        public int Right { get { return DisplayRectangle.Right; } }
        /// <summary>Gets the top edge of the diagram element.</summary>
        public int Top { get { return DisplayRectangle.Top; } }
        /// <summary>Gets the Bottom edge of the diagram element.</summary>
        public int Bottom { get { return DisplayRectangle.Bottom; } }
        /// <summary>Gets or sets the z-order for the diagram element.</summary>
        public int Z { get { return zOrder; } set { zOrder = value; } }
        /// <summary>Gets or sets the current element state.</summary>
        public ElementState State { get { return state; } set { state = value; } }
        /// <summary>Gets or sets a value indicating whether the diagram element is selected.</summary>
        public virtual bool IsSelected { get { return isSelected; } set { isSelected = value; } }
        /// <summary>Gets or sets a value indication whether the diagram element is selectable.</summary>
        public bool IsSelectable { get { return isSelectable; } set { isSelectable = value; } }
        /// <summary>Gets or sets a value indicating whether the diagram element is visible or hidden.</summary>
        public virtual bool Visible { get { return visible; } set { visible = value; } }
        /// <summary>Gets or sets a value indicating whether the diagram element is enabled.</summary>
        public bool Enabled { get { return enabled; } set { enabled = value; } }
        /// <summary>Gets or sets a value indicating whether the diagram element can be resized.</summary>
        public bool HeightResizable { get { return heightResizable; } set { heightResizable = value; } }

        /// <summary>Gets the tool tip text to display when the mouse cursor hovers over a diagram element.</summary>
        /// <returns>The tool tip text to display when the mouse cursor hovers over the diagram element.</returns>
        public virtual string ToolTip()
        {
            return String.Empty;
        }

        /// <summary>Occurs when the mouse cursor clicks within the bounds of a diagram element.</summary>
        public event EventHandler Click { add { click += value; } remove { click -= value; } }
        /// <summary>Occurs when the mouse cursor double clicks within the bounds of a diagram element.</summary>
        public event EventHandler DoubleClick { add { doubleClick += value; } remove { doubleClick -= value; } }
        /// <summary>Resets the element event handler.</summary>
        public virtual void ResetHandlers()
        {
            click = null;
            doubleClick = null;
        }

        /// <summary>Raises the Click event.</summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        public virtual void OnClick(EventArgs e)
        {
            if (click != null) click(this, e);
        }
        /// <summary>Raises the DoubleClick event.</summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        public virtual void OnDoubleClick(EventArgs e)
        {
            if (doubleClick != null) doubleClick(this, e);
        }

        /// <summary>Gets or sets the Color code that is the diagram elements' base color.</summary>
        public Color BaseColor { get { return baseColor; } set { baseColor = value; } }

        /// <summary>Draws an overlay for the corresponding state.</summary>
        /// <remarks>By Default it applies SystemColors.Highlight with transparency 32/255.</remarks>
        /// <param name="graphics">A System.Drawing.Graphics This is used to draw the diagram element.</param>
        public virtual void OnDrawHighlight(Graphics graphics)
        {
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(32, SystemColors.Highlight)))
            using (SolidBrush brush2 = new SolidBrush(Color.FromArgb(72, SystemColors.Highlight))) {
                graphics.FillRectangle(brush, ClientRectangle);
                graphics.FillRectangle(brush2, TopCover);
            }
        }
        /// <summary>Draws an overlay for the corresponding state.</summary>
        /// <remarks>By Default it applies SystemColors.Highlight with transparency 32/255.</remarks>
        /// <param name="graphics">A System.Drawing.Graphics This is used to draw the diagram element.</param>
        public virtual void OnDrawHover(Graphics graphics)
        {
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(32, SystemColors.Highlight))) {
                graphics.FillRectangle(brush, ClientRectangle);
            }
        }
        /// <summary>Draws an overlay for the corresponding state.</summary>
        /// <remarks>By Default it applies SystemColors.Highlight with transparency 32/255.</remarks>
        /// <param name="graphics">A System.Drawing.Graphics This is used to draw the diagram element.</param>
        public virtual void OnDrawPushed(Graphics graphics)
        {
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(32, SystemColors.Highlight))) {
                graphics.FillRectangle(brush, ClientRectangle);
            }
        }

        /// <summary>Draws an overlay for the corresponding state.</summary>
        /// <param name="graphics">A System.Drawing.Graphics This is used to draw the diagram element.</param>
        public virtual void OnDrawNormal(Graphics graphics)
        {
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(160, BaseColor))) {
                using (Pen pen = new Pen(Color.FromArgb(160, BaseColor))) {
                    using (GraphicsPath path = RoundedRect(Width, Height, 3, 1)) {
                        graphics.SmoothingMode = SmoothingMode.AntiAlias;
                        graphics.FillPath(brush, path);
                        graphics.DrawPath(pen, path);
                    }
                }
            }
        }
        /// <summary>Draws the required number of rectangles which defines borders.</summary>
        /// <param name="graphics">System.Drawing.Graphics Draws Lines and curves.</param>
        internal void OnDrawDiagramElementBorder(Graphics graphics)
        {
            using (Pen pen = new Pen(Color.FromArgb(255, BaseColor))) {
                using (GraphicsPath path = RoundedRect(Width, Height, 3, 0)) {
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    graphics.DrawPath(pen, path);
                }
                using (LinearGradientBrush brush7 = new LinearGradientBrush(this.BottomHighLight, Color.FromArgb(50, 0, 0, 0xff), Color.FromArgb(100, 0, 0, 0xff), LinearGradientMode.Vertical)) {
                    graphics.FillRectangle(brush7, this.BottomHighLight);
                }
            }
            using (Pen pen3 = new Pen(Color.FromArgb(255, BaseColor))) {
                graphics.DrawLine(pen3, ClientRectangle.Left + 1, ClientRectangle.Top + 1, ClientRectangle.Left + ((ClientRectangle.Width - 1) / 2), ClientRectangle.Top + 1);
                graphics.DrawLine(pen3, ClientRectangle.Left, ClientRectangle.Top + 1, ClientRectangle.Left, ClientRectangle.Bottom - 1);
                graphics.DrawLine(pen3, ClientRectangle.Left + 1, ClientRectangle.Bottom - 2, (ClientRectangle.Left + (ClientRectangle.Width - 1)) - 1, ClientRectangle.Bottom - 2);
                graphics.DrawLine(pen3, (ClientRectangle.Right - 1) - 1, ClientRectangle.Top - 1, (ClientRectangle.Right - 1) - 1, ClientRectangle.Bottom - 1);
            }
        }
        /// <summary>Draws an overlay for the corresponding state.</summary>
        /// <param name="graphics">A System.Drawing.Graphics This is used to draw the diagram element.</param>
        public virtual void OnDrawDragSource(Graphics graphics)
        {
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(32, Color.Red))) {
                graphics.FillRectangle(brush, ClientRectangle);
            }
        }
        /// <summary>Draws an overlay for the corresponding state.</summary>
        /// <param name="graphics">A System.Drawing.Graphics This is used to draw the diagram element.</param>
        public virtual void OnDrawDragTarget(Graphics graphics)
        {
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(32, Color.Blue))) {
                graphics.FillRectangle(brush, ClientRectangle);
            }
        }

        /// <summary>Draws the diagram element background image for the corresponding state.</summary>
        /// <param name="graphics">A System.Drawing.Graphics This is used to draw the diagram element.</param>
        public virtual void OnDrawBackground(Graphics graphics)
        {
        }
        /// <summary>Draws the diagram element foreground image for the corresponding state.</summary>
        /// <param name="graphics">A System.Drawing.Graphics This is used to draw the diagram element.</param>
        public virtual void OnDrawForeground(Graphics graphics)
        {
        }

        /// <summary>Represents a Round Rectangle Shape for Diagram Elements</summary>
        /// <param name="width">A int that represents the width of the Round Rectangle.</param>
        /// <param name="height">A int that represents the height of the Round Rectangle.</param>
        /// <param name="radius">A int that represents the radius of the Round Rectangle.</param>
        /// <param name="shift">A int that represents the shift of the Round Rectangle.</param>
        /// <returns>The System.Drawing.Drawing2D.GraphicsPath that defines the shape of the Round Rectangle</returns>
        protected static GraphicsPath RoundedRect(int width, int height, int radius, int shift)
        {
            GraphicsPath path = new GraphicsPath(FillMode.Winding);
            Rectangle rect = new Rectangle(0, 0, width, height);
            System.Drawing.Point location = new System.Drawing.Point() {
                X = rect.Location.X + shift,
                Y = rect.Location.Y + shift
            };
            System.Drawing.Size size = new System.Drawing.Size() {
                Width = rect.Size.Width - (shift * 2),
                Height = rect.Size.Height - (shift * 2)
            };
            Rectangle adjusted = new Rectangle(location, size);
            path.AddArc(adjusted.X, adjusted.Y, radius, radius, 180, 90);
            path.AddArc(((adjusted.X + adjusted.Width) - radius) - 1, adjusted.Y, radius, radius, 270, 90);
            path.AddArc(((adjusted.X + adjusted.Width) - radius) - 1, ((adjusted.Y + adjusted.Height) - radius) - 1, radius, radius, 0, 90);
            path.AddArc(adjusted.X, ((adjusted.Y + adjusted.Height) - radius) - 1, radius, radius, 90, 90);
            path.CloseFigure();
            return path;
        }
    }
}
