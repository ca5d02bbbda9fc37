/*
 * Paints a soft drop shadow for a double-buffered panel: the RenderSence override passes the panel
 * size less 11 to DrawDropShadow, which fills a path-gradient rectangle fading from translucent
 * gray at its center to transparent at its edge.
 */
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.Systems;
using System.Drawing;
using System.Drawing.Drawing2D;
using static ElteLix.Administrator.Resources;

namespace ElteLix.Administrator.Controls
{
    public class PanelWithShadow:DoubleBufferPanelEx
    {
        int shadowSize = 10;
        int shadowMargin = 2;
        public PanelWithShadow()
            : base()
        {
            this.Padding = new Padding(1, 2, 2, 2);
            this.BackColor = SystemColors.Control;
        }

        protected override void RenderSence(PaintEventArgs e)
        {
            // For a 200 by 100 panel this passes width 189 and height 89.
            DrawDropShadow(e.Graphics, this.Width - 11, this.Height - 11);
        }

        private void DrawDropShadow(Graphics graphics, int width, int height)
        {
            GraphicsPath gp = new GraphicsPath(FillMode.Winding);
            // With shadowSize 10 the path starts at (11, 11) and, for width 189, is 178 wide.
            gp.AddRectangle(new Rectangle(1 + shadowSize, 1 + shadowSize, width - 1 - shadowSize, height - 1 - shadowSize));

            PathGradientBrush gpb = new PathGradientBrush(gp);
            gpb.CenterPoint = new PointF(width / 2, height / 2);

            gpb.CenterColor = Color.FromArgb(40, 100, 100, 100);
            gpb.SurroundColors = new Color[] { Color.FromArgb(0, 0, 0, 0) };


            gpb.FocusScales = new PointF((width + (2 * shadowSize)) / (float)width * 0.5f, (height + (2 * shadowSize)) / (float)height * 0.5f);
            graphics.SmoothingMode = SmoothingMode.HighSpeed;
            // The filled area is 2 * shadowSize larger than width and height, 209 by 109 in the
            // example above.
            graphics.FillRectangle(gpb, new Rectangle(0, 0, width + (2 * shadowSize), height + (2 * shadowSize)));
            gpb.Dispose();
            gp.Dispose();
        }
    }
}
