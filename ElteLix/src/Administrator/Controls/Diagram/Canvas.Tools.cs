using System.Collections.Generic;
using System.Drawing;

namespace ElteLix.Administrator.Controls.Diagram
{
    /// <summary>What the selection tools ask of the canvas: removing elements, the element list, the drag tool tip.</summary>
    public partial class Canvas
    {
        public virtual void Remove(Element element)
        {
            elements.Remove(element);
            Invalidate();
        }

        public IEnumerable<Element> GetElements()
        {
            return elements.ToArray();
        }

        /// <summary>Shows a tool tip with a title and a text at a point of the canvas.</summary>
        public void DrawToolTipText(Point location, string title, string text)
        {
            toolTip.ToolTipTitle = title;
            toolTip.Show(text, this, location);
        }

        public void CleanToolTip()
        {
            toolTip.Hide(this);
            toolTip.ToolTipTitle = string.Empty;
        }

        /// <summary>Called by the drag tool when a source element is dropped on a target element.</summary>
        public virtual void HandleDragDropAssociateDevice(Element target, Element source)
        {
        }
    }
}
