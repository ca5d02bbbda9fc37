/*
 * Builds a snapshot image that stands for a diagram element while it is being dragged. The
 * constructor temporarily switches the source element to Unselected and fills a bitmap of the same
 * size with transparent. It draws the element's device bitmap, then either its usual foreground or
 * a centred device image with a count badge, and finally restores the element's original state.
 * The result is exposed through Image. The element draws no foreground of its own.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    public class DragnDropDiagramElement : ElteLix.Administrator.Controls.Diagram.Element
    {
        private Image _image;

        public DragnDropDiagramElement(DiagramElement diagramElement, int selectedObjectCount)
        {
            var currentState = diagramElement.State;
            
            // A non-device source adds one to the count for itself. For example, a count of 1 for
            // a queue becomes 2, while a device's count is used as passed.
            if (diagramElement.type != DiagramObjectType.Device)
                selectedObjectCount += 1;

            // The snapshot is drawn in the Unselected state. The saved currentState is put back
            // after the graphics object is disposed.
            diagramElement.State = ElteLix.Administrator.Controls.Diagram.ElementState.Unselected;
            Size = diagramElement.Size;
            Image = new Bitmap(Size.Width, Size.Height);

            var graphics = Graphics.FromImage(Image);

            try
            {
                using (var transparentBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Transparent))
                    graphics.FillRectangle(transparentBrush, Bounds);
                diagramElement.OnDrawDeviceBitmap(graphics);
                // A count of exactly 2 draws the element normally. Any other count draws the
                // device image with the number instead.
                if (selectedObjectCount == 2)
                {
                    diagramElement.OnDrawForeground(graphics);
                }
                else
                {
                    var deviceImage = diagramElement.DeviceImage;
                    // Centres the device image in the element. For a 100x60 element and a 32x32
                    // image, the location is (50-16, 30-16) = (34, 14).
                    var deviceImageLocation = new System.Drawing.Point(Size.Width / 2 - deviceImage.Width / 2, Size.Height / 2 - deviceImage.Height / 2);
                    graphics.DrawImage(deviceImage, deviceImageLocation.X, deviceImageLocation.Y, deviceImage.Width, deviceImage.Height);

                    string text = selectedObjectCount.ToString();
                    var textFont = ElteLix.Administrator.Controls.Diagram.Element.GetAttributesFont();
                    Size textDimension = TextRenderer.MeasureText(text, textFont);
                    // The badge sits 2 px in from the left and bottom edges. It is 8 px wider and
                    // 4 px taller than the measured text.
                    var slectedDevicesCountRectangle = new System.Drawing.Rectangle(2, Size.Height - textDimension.Height - 2, textDimension.Width + 8, textDimension.Height + 4);
                    using (var countBrush = new SolidBrush(ElteLix.Administrator.Controls.Diagram.Element.GetAttributesAlternateBackgroundColor()))
                        graphics.FillRectangle(countBrush, slectedDevicesCountRectangle);
                    using (var countPen = new Pen(ElteLix.Administrator.Controls.Diagram.Element.GetAttributeOutlineColor(), 0.7F))
                        graphics.DrawRectangle(countPen, slectedDevicesCountRectangle);
                    TextRenderer.DrawText(graphics, text, textFont, slectedDevicesCountRectangle, ElteLix.Administrator.Controls.Diagram.Element.GetAttributeOutlineColor(), ElteLix.Administrator.Controls.Diagram.Element.GetAttributesAlternateBackgroundColor(), TextFormatFlags.VerticalCenter);
                }
            }
            finally
            {
                // Disposing in finally releases the Graphics even if one of the drawing calls
                // throws.
                if (graphics != null)
                    graphics.Dispose();
            }

            diagramElement.State = currentState;
        }


        public Image Image
        {
            get { return _image; }
            private set { _image = value; }
        }

        public override void OnDrawForeground(Graphics graphics)
        {
            /* NOOP */
        }

    }
}
