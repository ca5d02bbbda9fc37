using System.Drawing;

namespace ElteLix.Administrator.Controls.Diagram
{
    /// <summary>Drawing and hit-testing of a diagram element.</summary>
    public partial class Element
    {
        /// <summary>The top band of the element (its highlight cover).</summary>
        protected Rectangle TopCover
        {
            get { return new Rectangle(0, 0, Width, Height / 4); }
        }

        /// <summary>The bottom band of the element.</summary>
        protected Rectangle BottomHighLight
        {
            get { return new Rectangle(0, Height - Height / 4, Width, System.Math.Max(1, Height / 4)); }
        }

        /// <summary>True when the point of the diagram lies on the element.</summary>
        public bool Contains(Point location)
        {
            return Visible && DisplayRectangle.Contains(location);
        }

        /// <summary>Draws the element (background, state overlay, foreground, border) when it is in the visible area.</summary>
        public virtual void Draw(Graphics graphics, Rectangle visibleArea)
        {
            if (!Visible || !visibleArea.IntersectsWith(DisplayRectangle))
                return;
            System.Drawing.Drawing2D.GraphicsState saved = graphics.Save();
            graphics.TranslateTransform(Location.X, Location.Y);
            OnDrawDiagramElementBorder(graphics);
            OnDrawBackground(graphics);
            OnDrawNormal(graphics);
            switch (State) {
                case ElementState.Hover: OnDrawHover(graphics); break;
                case ElementState.Pushed: OnDrawPushed(graphics); break;
                case ElementState.DragSource: OnDrawDragSource(graphics); break;
                case ElementState.DragTarget: OnDrawDragTarget(graphics); break;
                case ElementState.Selected:
                case ElementState.ActiveSelected: OnDrawHighlight(graphics); break;
            }
            OnDrawForeground(graphics);
            graphics.Restore(saved);
        }
    }
}
