/*
 * Provides a scrollable, double-buffered drawing surface that keeps a list of Element objects and
 * selection tools and paints them in layers: a background hook, a header strip, and a final layer
 * of elements and the active tool clipped below the header. Mouse positions are turned into
 * content coordinates by adding the scroll offsets and subtracting the header height, then
 * hit-tested against the element list to select an element on left-button release and to hide the
 * shared tooltip. Subclasses shape the view by overriding the virtual scrollbar setup and
 * adjustment methods and the drawing hooks; the constructor calls the setup methods before any
 * subclass constructor body has run. The current view can also be rendered into a bitmap scaled to
 * a requested size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews;

namespace ElteLix.Administrator.Controls.Diagram
{
    public partial class Canvas : UserControl
    {
        private GraphicsPainter graphicsPainter;
        /// <summary>
        /// Backing delegate for SelectionChanged, raised after a left-button release over an
        /// element.
        /// </summary>
        private EventHandler selectionChanged;
        private EventHandler scrollToMouse;
        private int _headerHeight;
        private VScrollBar verticalScrollBar;
        private HScrollBar horizontalScrollBar;
        private List<Element> elements;
        private List<ISelectionTool> selectionTools;
        /// <summary>
        /// Drawn last, above all elements, when not null; Add does not set it.
        /// </summary>
        private ISelectionTool activeSelectionTool;
        private bool isReadOnly;

        private ContextViewToolTip toolTip;
        private Point toolTipLocation;
        private Element toolTipElement;

        /// <summary>
        /// UserPaint with AllPaintingInWmPaint and DoubleBuffer routes all painting through the
        /// paint handlers into an off-screen buffer, and ResizeRedraw repaints the whole control on
        /// every resize.
        /// </summary>
        protected Canvas()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            graphicsPainter = new GraphicsPainter();
            Elements = new List<Element>();
            SelectionTools = new List<ISelectionTool>();
            selectionChanged = null;
            verticalScrollBar = new VScrollBar();
            horizontalScrollBar = new HScrollBar();
            Controls.Add(verticalScrollBar);
            Controls.Add(horizontalScrollBar);

            verticalScrollBar.Anchor = AnchorStyles.Right;
            verticalScrollBar.Scroll += VerticalScrollbar_Scroll;
            // A virtual call made before any subclass constructor body runs, so overrides still
            // see their own fields at default values.
            SetupVerticalScrollBar(verticalScrollBar);
            horizontalScrollBar.Anchor = AnchorStyles.Bottom;
            // Both bars share one handler, which only repaints at the new offset.
            horizontalScrollBar.Scroll += VerticalScrollbar_Scroll;
            SetupHorizontalScrollBar(horizontalScrollBar);

            MouseWheel += Canvas_MouseWheel;

            toolTip = new ContextViewToolTip();
            // The tooltip stays up to 30 seconds and appears after half a second of hovering.
            toolTip.AutoPopDelay = 30000;
            toolTip.InitialDelay = 500;
            toolTip.ReshowDelay = 100;
            toolTip.IsBalloon = false;
            toolTip.ShowAlways = false;
            // The handler reads the toolTip field when it runs, so a tooltip swapped in through
            // ToolTipProvider is the one that gets hidden.
            MouseEventHandler mouseDownEvent = (sender, e) => toolTip.Hide(this);
            MouseDown += mouseDownEvent;
        }

        /// <summary>
        /// Height of the strip reserved at the top for the header; content coordinates start below
        /// it. Setting it repaints.
        /// </summary>
        public int HeaderHeight
        {
            get { return _headerHeight; }
            set
            {
                _headerHeight = value;
                Invalidate();
            }
        }

        public VScrollBar VerticalScrollbar
        {
            get { return verticalScrollBar; }
            private set { verticalScrollBar = value; }
        }

        public HScrollBar HorizontalScrollbar
        {
            get { return horizontalScrollBar; }
            private set { horizontalScrollBar = value; }
        }

        public List<Element> Elements
        {
            get { return elements; }
            private set { elements = value; }
        }

        /// <summary>
        /// Filtered lazily, so each enumeration reflects the elements' IsSelected at that moment.
        /// </summary>
        public IEnumerable<Element> SelectedElements
        {
            get { return Elements.Where(element => element.IsSelected); }
        }

        public List<ISelectionTool> SelectionTools
        {
            get { return selectionTools; }
            private set { selectionTools = value; }
        }

        public ISelectionTool ActiveSelectionTool
        {
            get { return activeSelectionTool; }
            set { activeSelectionTool = value; }
        }

        /// <summary>
        /// Client size minus whichever scrollbars are visible, with X and Y left at 0: an 800 x 600
        /// client with a visible 17-pixel vertical bar and hidden horizontal bar gives 783 x 600.
        /// </summary>
        public virtual Rectangle VisibleDisplayArea
        {
            get
            {
                return new Rectangle
                {
                    Width = ClientSize.Width - (verticalScrollBar.Visible ? verticalScrollBar.Width : 0),
                    Height = ClientSize.Height - (horizontalScrollBar.Visible ? horizontalScrollBar.Height : 0),
                };
            }
        }

        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set { isReadOnly = value; }
        }

        public event EventHandler SelectionChanged
        {
            add { selectionChanged += value; }
            remove { selectionChanged -= value; }
        }

        public event EventHandler ScrollToMouse
        {
            add { scrollToMouse += value; }
            remove { scrollToMouse -= value; }
        }

        /// <summary>
        /// Calls AdjustVerticalScrollBar afterwards, so the subclass's visibility rule or the base
        /// repaint runs.
        /// </summary>
        public void ScrollToMousePosition()
        {
            Point mousePosition = PointToClient(MousePosition);
            mousePosition.Y = verticalScrollBar.Value;
            verticalScrollBar.Value = mousePosition.Y;
            AdjustVerticalScrollBar(verticalScrollBar);
        }

        /// <summary>
        /// Sets State to Selected for the element equal to the argument and to Empty for every
        /// other, including any that were ActiveSelected; an element not in the list leaves all of
        /// them Empty.
        /// </summary>
        public void SelectElement(Element selectedElement)
        {
            foreach (Element element in elements)
            {
                if (element == selectedElement)
                    element.State = ElementState.Selected;
                else element.State = ElementState.Empty;
            }
        }

        /// <summary>
        /// Background is drawn with the unscrolled VisibleDisplayArea, so OnDrawBackground works in
        /// control coordinates, unlike the final layer.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            OnDrawBackground(e.Graphics, VisibleDisplayArea);
        }

        /// <summary>
        /// Scrollbars are adjusted before their values are read, then the content rectangle is
        /// offset by the scroll values and pushed down by the header: scroll (0, 320), header 30
        /// and a 783 x 600 area give (0, 350, 783, 570). The clip set before the final layer keeps
        /// elements from drawing over the header.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle visibleControlArea = VisibleDisplayArea;
            AdjustVerticalScrollBar(verticalScrollBar);
            AdjustHorizontalScrollBar(horizontalScrollBar);
            var visibleDisplayArea = new Rectangle(
                horizontalScrollBar.Value, verticalScrollBar.Value + _headerHeight,
                visibleControlArea.Width, visibleControlArea.Height - _headerHeight);
            OnDrawHeaderForeground(e.Graphics, new Rectangle(-horizontalScrollBar.Value + 1, 0, ClientSize.Width, _headerHeight));
            
            e.Graphics.ResetClip();
            e.Graphics.SetClip(new Rectangle(0, _headerHeight, visibleControlArea.Width, visibleControlArea.Height));
            OnDrawFinalLayer(e.Graphics, visibleDisplayArea);
        }

        /// <summary>
        /// Any move or resize repaints, including changes in position that ResizeRedraw does not
        /// cover.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, height, specified);
            Invalidate();
        }

        /// <summary>
        /// Clicks, mouse clicks, double-clicks and leaving all repaint so selection state changes
        /// show at once.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Invalidate();
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            Invalidate();
        }
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            Invalidate();
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            Invalidate();
        }
        
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
        }
        /// <summary>
        /// Leaving the control drops the tooltip element and hides the tooltip.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            ToolTipElement = null;
            toolTip.Hide(this);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Only hides the tooltip, when the pointer in content coordinates is over no element;
        /// nothing here shows it.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            var mouse = MouseAdjustedLocation(e);
            var elementAt = ElementAt(mouse);

            if (elementAt == null)
            {
                toolTip.Hide(this);
                ToolTipElement = null;
            }
        }

        /// <summary>
        /// Only a left-button release over an element changes state: that element alone becomes
        /// Selected, then ActiveSelected, and SelectionChanged fires. Releases elsewhere or with
        /// other buttons leave the selection as it was. base.OnMouseUp runs last, so MouseUp
        /// subscribers see the updated states.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            Element element = ElementAt(MouseAdjustedLocation(e));
            if (element != null)
            {
                switch (e.Button)
                {
                    case MouseButtons.Left:
                        SelectElement(element);
                        if (element.State == ElementState.Selected)
                            element.State = ElementState.ActiveSelected;

                        if (selectionChanged != null)
                            selectionChanged(this, new EventArgs());
                        break;
                }
            }

            base.OnMouseUp(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
        }

        /// <summary>
        /// Clears every selected element's state before the base raises LostFocus, so handlers of
        /// that event see no selection.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            foreach (Element element in SelectedElements)
                element.State = ElementState.Empty;
            base.OnLostFocus(e);
        }

        /// <summary>Whether the diagram has changes not yet saved.</summary>
        public bool IsDirty { get; set; }

        /// <summary>Shows a short text beside the element, such as the time an element is dragged to.</summary>
        public void ShowContextLabel(Element element, string text)
        {
            // Placed at the right edge and top of the element's DisplayRectangle in this control's
            // coordinates, using the same tooltip that mouse movement, mouse down and leaving
            // hide.
            Rectangle bounds = element.DisplayRectangle;
            toolTip.Show(text, this, bounds.Right, bounds.Top);
        }

        public void ClearContextLabel()
        {
            toolTip.Hide(this);
        }

        public ContextViewToolTip ToolTipProvider
        {
            get { return toolTip; }
            set { toolTip = value; }
        }

        public Point ToolTipLocation
        {
            get { return toolTipLocation; }
            set { toolTipLocation = value; }
        }

        public Element ToolTipElement
        {
            get { return toolTipElement; }
            set { toolTipElement = value; }
        }

        /// <summary>
        /// Empties the element list and repaints, which the Add overloads below do not do.
        /// </summary>
        public virtual void Clear()
        {
            Elements.Clear();
            Invalidate();
        }

        /// <summary>
        /// Appends without repainting, so callers invalidate when the change must show; returns the
        /// argument so it can be kept in one expression.
        /// </summary>
        public virtual Element Add(Element element)
        {
            elements.Add(element);
            return element;
        }

        /// <summary>
        /// Appends to SelectionTools; it does not make the tool active.
        /// </summary>
        public virtual ISelectionTool Add(ISelectionTool selectionTool)
        {
            selectionTools.Add(selectionTool);
            return selectionTool;
        }

        /// <summary>
        /// Called when a selection tool finishes; the base does nothing, and subclasses override it
        /// to react.
        /// </summary>
        public virtual void SelectionToolComplete(object sender, EventArgs e)
        {            
        }
        
        /// <summary>
        /// The default hides the bar; subclasses that scroll override it and, since it runs from
        /// the constructor, may need to call it again once their sizes are set.
        /// </summary>
        protected virtual void SetupVerticalScrollBar(VScrollBar verticalScrollBar)
        {
            verticalScrollBar.Visible = false;
        }

        /// <summary>
        /// Called from OnPaint and ScrollToMousePosition; the base version only invalidates.
        /// </summary>
        protected virtual void AdjustVerticalScrollBar(VScrollBar verticalScrollBar)
        {
            Invalidate();
        }
        
        protected virtual void SetupHorizontalScrollBar(HScrollBar horizontalScrollBar)
        {
            horizontalScrollBar.Visible = false;
        }

        protected virtual void AdjustHorizontalScrollBar(HScrollBar horizontalScrollBar)
        {
        }


        protected virtual void OnDrawBackground(Graphics graphics, Rectangle visibleArea)
        {
            graphics.FillRectangle(Brushes.White, visibleArea);
        }

        /// <summary>
        /// Elements are drawn in list order, so later ones cover earlier ones, and the active tool
        /// is drawn above them all; visibleArea is in content coordinates, offset by scrolling and
        /// the header.
        /// </summary>
        protected virtual void OnDrawFinalLayer(Graphics graphics, Rectangle visibleArea)
        {
            foreach (Element element in elements)
                element.Draw(graphics, visibleArea);
            if (activeSelectionTool != null)
                activeSelectionTool.Draw(graphics);
        }


        /// <summary>
        /// White fill plus a divider on the header's last pixel row.
        /// </summary>
        protected virtual void OnDrawHeaderBackground(Graphics graphics, Rectangle headerArea)
        {
            graphics.FillRectangle(Brushes.White, headerArea);
            graphics.DrawLine(Pens.LightGray, 0, _headerHeight - 1, ClientSize.Width, _headerHeight - 1);
        }

        /// <summary>
        /// The base header shows a single "Days" caption starting at the horizontal scroll position
        /// across the width left of the vertical bar, and a divider just left of it.
        /// </summary>
        protected virtual void OnDrawHeaderForeground(Graphics graphics, Rectangle headerArea)
        {
            using (var font = new Font("Arial", 10))
            using (var brush = new SolidBrush(Color.FromArgb(50, 50, 50)))
            {
                OnDrawHeaderText(graphics, new Rectangle(
                    horizontalScrollBar.Value, 0,
                    ClientSize.Width - verticalScrollBar.Width, _headerHeight - 2), "Days");
                graphics.DrawLine(Pens.LightGray, horizontalScrollBar.Value - 1, 0, horizontalScrollBar.Value - 1,
                                  _headerHeight - 2);
                OnDrawHeaderBackground(graphics, headerArea);
            }
        }
        /// <summary>
        /// Centers text in textArea from its measured size: in a 100-pixel-wide area, text 40
        /// pixels wide starts 30 pixels in. The font and brush are created and disposed on every
        /// call.
        /// </summary>
        protected virtual void OnDrawHeaderText(Graphics graphics, Rectangle textArea, string text)
        {   
            using (var font = new Font("Arial", 10))
            using (var brush = new SolidBrush(Color.FromArgb(50, 50, 50)))
            {
                var size = graphics.MeasureString(text, font);
                var x = textArea.X + (textArea.Width - size.Width)/2f;
                var y = textArea.Y + (textArea.Height - size.Height)/2f;
                graphics.DrawString(text, font, brush, x, y);
            }
        }

        /// <summary>
        /// Renders the header and final layer for the current scroll position into a bitmap of the
        /// visible area, without the background hook, then resamples it into a bitmap fitted to the
        /// requested size with high-quality settings. The caller owns the returned Bitmap.
        /// </summary>
        public virtual Image CreateCanvasImage(Size size)
        {
            Rectangle visibleControlArea = VisibleDisplayArea;

            Image image = new Bitmap(visibleControlArea.Width, visibleControlArea.Height);
            using (Graphics graphics = Graphics.FromImage(image))
            {
                var visibleDisplayArea = new Rectangle(horizontalScrollBar.Value, verticalScrollBar.Value + _headerHeight,
                                                      visibleControlArea.Width,
                                                      visibleControlArea.Height - _headerHeight);
                OnDrawHeaderBackground(graphics, new Rectangle(0, 0, ClientSize.Width, _headerHeight));
                OnDrawHeaderForeground(graphics, new Rectangle(-horizontalScrollBar.Value+1, 0, ClientSize.Width, _headerHeight));
                OnDrawFinalLayer(graphics, visibleDisplayArea);
            }

            Rectangle rectangle = AdjustToFitInside(new Rectangle(0, 0, image.Width, image.Height),
                                                    new Rectangle(new Point(), size));
            if (image.Width > image.Height)
                rectangle.Height = (int) (rectangle.Height*((double) image.Height/image.Width));
            else
                rectangle.Width = (int) (rectangle.Width*((double) image.Width/image.Height));

            var resizedImage = new Bitmap(rectangle.Width, rectangle.Height);
            using (Graphics graphics = Graphics.FromImage(resizedImage))
            {
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.DrawImage(image, rectangle, new Rectangle(0, 0, image.Width, image.Height),
                                   GraphicsUnit.Pixel);
            }

            return resizedImage;
        }
        
        /// <summary>
        /// Scales source uniformly by the smaller of the width and height ratios so it fits inside
        /// destination, then offsets it so its Center() matches the destination's: a 400 x 200
        /// source in a 100 x 100 destination scales by 0.25 to 100 x 50.
        /// </summary>
        public static Rectangle AdjustToFitInside(Rectangle source, Rectangle destination)
        {
            Point sourceCenter = source.Center();
            Point destinationCenter = destination.Center();
            Point difference = new Point(destinationCenter.X - sourceCenter.X, destinationCenter.Y - sourceCenter.Y);
            double scale = Math.Min(((float) destination.Width)/source.Width,
                                    ((float) destination.Height)/source.Height);

            Rectangle newSource = source;
            newSource.Offset(difference);

            newSource.Height = (int) (newSource.Height*scale);
            newSource.Width = (int) (newSource.Width*scale);
            newSource.Offset(destinationCenter.X - newSource.Center().X, destinationCenter.Y - newSource.Center().Y);

            return newSource;
        }

        /// <summary>
        /// Lazily yields, in list order, every element whose Contains accepts the point; the point
        /// must already be in content coordinates, as MouseAdjustedLocation produces.
        /// </summary>
        public IEnumerable<Element> ElementsAt(Point location)
        {
            foreach (Element element in elements)
            {
                if (element.Contains(location))
                    yield return element;
            }
        }

        /// <summary>
        /// First hit in list order, or null when no element contains the point.
        /// </summary>
        public virtual Element ElementAt(Point location)
        {
            return ElementsAt(location).FirstOrDefault();
        }



        /// <summary>
        /// Unlike Control.PointToClient, which maps screen coordinates, this only subtracts the
        /// control's Left and Top, mapping a point in the parent's coordinates to this control's.
        /// </summary>
        public Point PointToClient(Point location)
        {
            return new Point(location.X - Left, location.Y - Top);
        }

        /// <summary>
        /// Client to content coordinates: adds the scroll offsets and removes the header; with
        /// scroll (0, 320) and header 30, client (120, 80) becomes (120, 370).
        /// </summary>
        public Point MouseAdjustedLocation(Point location)
        {
            return new Point(horizontalScrollBar.Value + location.X, verticalScrollBar.Value + location.Y - HeaderHeight);
        }

        /// <summary>
        /// Maps through Control.PointToScreen and then subtracts Left and Top via the PointToClient
        /// above.
        /// </summary>
        public Point ScreenToClient(Point location)
        {
            return PointToClient(PointToScreen(location));
        }

        public Point MouseAdjustedLocation(MouseEventArgs e)
        {
            return MouseAdjustedLocation(e.Location);
        }

        public Element ElementAt(MouseEventArgs e)
        {
            return ElementAt(MouseAdjustedLocation(e));
        }

        private void VerticalScrollbar_Scroll(object sender, ScrollEventArgs e)
        {
            Invalidate();
        }

        private void Canvas_MouseWheel(object sender, MouseEventArgs e)
        {
        }
    }
}
