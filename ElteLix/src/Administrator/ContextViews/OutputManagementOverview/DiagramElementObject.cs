/*
 * Holds a name, an image and an SRRootName as a diagram object, and draws and sizes itself through
 * the static DiagramElement helpers, taking the size setting, text colour and enabled state from
 * the element it is drawn for.
 */
using System.Drawing;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    public partial class DiagramElementObject : IDiagramObjectInterface
    {
        string name;
        Image image;
        string srRootName;

        public DiagramElementObject()
        {
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public Image Image
        {
            get { return image; }
            set { image = value; }
        }

        public string SRRootName
        {
            get { return srRootName; }
            set { srRootName = value; }
        }

        public void OnDrawForeground(Graphics graphics, DiagramElement diagramElement)
        {
            // Passes the element's own size setting, its colour from DiagramTextColor and its
            // Enabled flag together with this object's image and name.
            DiagramElement.OnDrawForeground(graphics, diagramElement.DiagramElementSize, Image, Name, DiagramElement.DiagramTextColor(diagramElement), diagramElement.Enabled);
        }

        public Size CalculateSize(DiagramElement diagramElement)
        {
            // The element argument is not read, so the size is always computed for
            // DiagramElementSize.Normal.
            return DiagramElement.CalculateSize(DiagramElementSize.Normal);
        }

        /// <summary>
        /// Returns message unless it is empty, in which case text is wrapped in angle brackets:
        /// MakeMessage("", "x") gives "&lt;x&gt;". message must not be null, because its Length is
        /// read.
        /// </summary>
        public static string MakeMessage(string message, string text)
        {
            if (message.Length == 0)
            {
                return "<" + text + ">";
            }
            return message;
        }
    }
}
