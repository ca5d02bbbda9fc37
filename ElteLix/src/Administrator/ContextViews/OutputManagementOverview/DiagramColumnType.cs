using System.Drawing;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    /// <summary>The column of the overview diagram an element is placed in.</summary>
    public enum DiagramColumnType
    {
        DefaultColumn,
        Column1
    }

    /// <summary>The font of the diagram's headings.</summary>
    public static class StockFonts_Head
    {
        public static readonly FontFamily FontFamily = SystemFonts.DefaultFont.FontFamily;
        public const float Size = 9f;
        public const FontStyle Style = FontStyle.Bold;
    }
}
