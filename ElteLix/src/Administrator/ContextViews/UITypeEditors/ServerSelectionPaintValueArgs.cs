using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using ElteLix.Administrator.ContextViews.Servers;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>
    /// Paint request for a server value that ServerSelectionEditor answers with the status of the service the editor
    /// selects for: the value's box is filled with the status colour.
    /// </summary>
    public class ServerSelectionPaintValueArgs : PaintValueEventArgs
    {
        public ServerSelectionPaintValueArgs(ITypeDescriptorContext context, object value, Graphics graphics, Rectangle bounds)
            : base(context, value, graphics, bounds) { }

        /// <summary>The status painted last.</summary>
        public ServerStatusEnum Status { get; private set; }

        public void PaintValueStatus(ServerStatusEnum status)
        {
            Status = status;
            Color color = status == ServerStatusEnum.Running ? Color.Green
                : status == ServerStatusEnum.Paused ? Color.Orange
                : status == ServerStatusEnum.Unknown ? Color.Gray : Color.Red;
            using (Brush brush = new SolidBrush(color))
                Graphics.FillRectangle(brush, Bounds);
        }
    }
}
