using System.Drawing;

namespace ElteLix.Administrator.Controls.Diagram
{
    /// <summary>The shared drawing attributes of diagram elements (fonts, colours, header and border sizes).</summary>
    public partial class Element
    {
        static readonly Font attributesFont = new Font("Tahoma", 8f);
        static readonly Font attributesHeaderFont = new Font("Tahoma", 9f, FontStyle.Bold);

        /// <summary>The bounds of the element within the diagram.</summary>
        public Rectangle Bounds
        {
            get { return DisplayRectangle; }
        }

        public static Font GetAttributesFont()
        {
            return attributesFont;
        }

        public static Font GetAttributesHeaderFont()
        {
            return attributesHeaderFont;
        }

        public static int GetAttributesHeaderHeight()
        {
            return 24;
        }

        public static Size GetAttributesBorderSize()
        {
            return new Size(8, 8);
        }

        public static Color GetAttributesAlternateBackgroundColor()
        {
            return Color.FromArgb(255, 255, 225);
        }

        public static Color GetAttributeOutlineColor()
        {
            return Color.DimGray;
        }
    }
}
