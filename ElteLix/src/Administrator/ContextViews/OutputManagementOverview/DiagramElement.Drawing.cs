using System.Drawing;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    /// <summary>The drawing services a diagram element gives to the objects it shows (text, images, scaled fonts).</summary>
    public partial class DiagramElement
    {
        /// <summary>The colour of the element's text.</summary>
        public Color ForeColor
        {
            get { return DiagramTextColor(this); }
        }

        /// <summary>A rectangle given in diagram coordinates.</summary>
        public Rectangle AbsoluteDisplayRectangle(int x, int y, int width, int height)
        {
            return new Rectangle(x, y, width, height);
        }

        /// <summary>Draws text word-wrapped into the rectangle, indented by the margin.</summary>
        public void DrawText(Graphics graphics, string text, Font font, Color color, Rectangle rectangle, int margin)
        {
            var bounds = new Rectangle(rectangle.X + margin, rectangle.Y, rectangle.Width - margin, rectangle.Height);
            TextRenderer.DrawText(graphics, text, font, bounds, color, TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
        }

        /// <summary>Draws a marker image at the element's top right corner.</summary>
        public void DrawImage(Graphics graphics, Image image)
        {
            if (image != null)
                graphics.DrawImage(image, new Rectangle(Right - image.Width - 4, Top + 4, image.Width, image.Height));
        }

        /// <summary>The element's text font, scaled to the element's size.</summary>
        public Font GetScaledFont()
        {
            float scale = DiagramElementSize == DiagramElementSize.Small ? 0.8f : DiagramElementSize == DiagramElementSize.Large ? 1.2f : 1f;
            return new Font(StockFonts[0].FontFamily, StockFonts[0].Size * scale, StockFonts[0].Style);
        }

        /// <summary>A graphics to measure text with.</summary>
        public Graphics CreateGraphics()
        {
            return Graphics.FromImage(new Bitmap(1, 1));
        }

        /// <summary>The image of the device the element shows.</summary>
        public Image DeviceImage
        {
            get { return Image ?? DiagramImages.Device(DiagramElementSize); }
        }

        /// <summary>Draws the device image in the middle of the element.</summary>
        public void OnDrawDeviceBitmap(Graphics graphics)
        {
            Image deviceImage = DeviceImage;
            graphics.DrawImage(deviceImage, (Width - deviceImage.Width) / 2, 0, deviceImage.Width, deviceImage.Height);
        }
    }

    /// <summary>Draws a data object (its image and name) into its diagram element.</summary>
    public static class DiagramDrawingHelper
    {
        public static readonly Font StationFont = new Font("Tahoma", 8f);
        public static readonly Font PrinterFont = new Font("Tahoma", 8f, FontStyle.Bold);
        public static readonly Size DefaultObjectElementSize = new Size(90, 75);

        public static void DrawObject(Graphics graphics, DiagramElement diagramElement, object data, Font font, Size size)
        {
            var diagramObject = data as IDiagramObjectInterface;
            if (diagramObject == null)
                return;
            int imageSide = System.Math.Min(size.Width, size.Height - font.Height * 2);
            if (diagramObject.Image != null)
                graphics.DrawImage(diagramObject.Image, new Rectangle((size.Width - imageSide) / 2, 0, imageSide, imageSide));
            TextRenderer.DrawText(graphics, diagramObject.Name, font, new Rectangle(0, imageSide, size.Width, size.Height - imageSide),
                DiagramElement.DiagramTextColor(diagramElement), TextFormatFlags.HorizontalCenter | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
        }
    }

    /// <summary>Draws and measures the image-and-text elements of the output management diagram.</summary>
    public static class OutputManagementDiagramElement
    {
        public static void DrawImageAndText(Graphics graphics, DiagramElement diagramElement, IDiagramObjectInterface diagramObject, string text, string subText)
        {
            string label = string.IsNullOrEmpty(subText) ? text : text + " " + subText;
            DiagramElement.OnDrawForeground(graphics, diagramElement.DiagramElementSize, diagramObject.Image, label ?? string.Empty,
                DiagramElement.DiagramTextColor(diagramElement), diagramElement.Enabled);
        }

        public static Size CalculateSize(string text)
        {
            return DiagramElement.CalculateSize(DiagramElementSize.Normal);
        }
    }
}
