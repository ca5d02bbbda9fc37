/*
 * Draws a left-aligned header element of fixed size 320 by 48, captioned with a localized queues
 * virtual group label in bold 15-point Tahoma. When it is placed, its top is shifted so that its
 * bottom lines up with the cumulative height of its first connection. When faded, it draws a
 * bitmap sized to its width on top of the base background.
 */
using System.Drawing;
using System.Windows.Forms;
using ElteLix.Administrator.Controls.Diagram;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    public class QueueVirtualGroupDiagramElement : DiagramElement
    {
        public QueueVirtualGroupDiagramElement()
            : base()
        {
            Alignment = DiagramElementAlignment.Left;
            Allowed = true;
            ColumnType = (int)DiagramColumnType.DefaultColumn;
            Forbidden = false;
        }

        public override bool IsSelected
        {
            get
            {
                return base.IsSelected;
            }
            set
            {
                base.IsSelected = value;
            }
        }

        public override Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                // The assigned value is ignored, and every set stores 320 by 48.
                base.Size = new Size(320, 48);
            }
        }

        public override Point Location
        {
            get
            {
                return base.Location;
            }
            set
            {
                Point point = new Point(value.X, value.Y);
                // With no connections the location is kept exactly as given.
                if (Connections.Count > 0)
                {
                    // Example: a first connection with cumulative height 120 and an own height of
                    // 48 moves Y down by 72, so the bottom lands 120 below the requested Y.
                    point.Y += Connections[0].CumulativeHeight - Size.Height;
                }
                base.Location = point;
            }
        }

        public override void OnDrawBackground(Graphics graphics)
        {
            base.OnDrawBackground(graphics);

            /*
             * Fade the connected secure release queue.
             */
            if (IsFaded)
            {
                // When there is no Image, the height falls back to ImageSize for the element's
                // size setting.
                using (Bitmap bitmap = new Bitmap(Size.Width, Image == null ? ImageSize(DiagramElementSize).Height : Image.Height))
                {
                    graphics.DrawImage(bitmap, new Point(0, 0));
                }
            }
        }

        public override void OnDrawForeground(Graphics graphics)
        {
            /*
             * Start with left.
             */
            string left = Localization.Load("OutputManagementOverview.NodeType", Utils.nodeTypeList, mapCode: "0D390005"/* STR_SECURE_RELEASE_QUEUES_VIRTUAL_GROUP */);

            using (Font font = new Font("Tahoma", 15, FontStyle.Bold))
            {
                // The caption sits at (4, 7) in black, and no base foreground is drawn.
                graphics.DrawString(left, font, Brushes.Black, new Point(4, 7));
            }
        }
    }
}
