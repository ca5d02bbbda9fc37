/*
 * A diagram element with no foreground that marks the rubber-band area. UpdateSizeLocation turns
 * any two corner points into a top-left location and a non-negative size.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    public class GroupSelectionDiagramElement : ElteLix.Administrator.Controls.Diagram.Element
    {
        public GroupSelectionDiagramElement(System.Drawing.Point location)
        {
            Location = location;
            Size = new Size(0, 0);
        }

        public override void OnDrawForeground(Graphics graphics)
        {
            /* NOOP */
        }
   
        /// <summary>
        /// Point is a struct, so swapping here does not change the caller's points. For example,
        /// from (50,80) to (20,100) gives Location (20,80) and Size 30x20.
        /// </summary>
        public void UpdateSizeLocation(Point from, Point to)
        {
            if (from.X > to.X)
            {
                var x = to.X;
                to.X = from.X;
                from.X = x;
            }
            if (from.Y > to.Y)
            {
                var y = to.Y;
                to.Y = from.Y;
                from.Y = y;
            }
            Location = from;
            Size = new Size(to.X - from.X, to.Y - from.Y);
        }
    }
}
