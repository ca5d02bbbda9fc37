using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.UITypeEditors;

namespace ElteLix.Administrator.ContextViews.PrintGroups
{
    /// <summary>The look of a queue's connection status in the print-group diagram element.</summary>
    internal static class StatusColor
    {
        /// <summary>The status's icon (a placeholder made in code) and the line and font heights its text takes.</summary>
        public static void GetStatusProperties(string status, out Image image, out int lineHeight, out int fontHeight)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Brush brush = new SolidBrush(GetStatusColor(status)))
            {
                graphics.FillEllipse(brush, 2, 2, 12, 12);
            }
            image = bitmap;
            lineHeight = 18;
            fontHeight = 12;
        }

        /// <summary>Green for a reachable queue, gray when unknown, red otherwise.</summary>
        public static Color GetStatusColor(string status)
        {
            if (status == PrinterDevices.PrinterConnectionState.Available.ToString())
                return Color.Green;
            return status == PrinterDevices.PrinterConnectionState.Unknown.ToString() ? Color.Gray : Color.Red;
        }
    }

    /// <summary>Measures the texts of the diagram element.</summary>
    internal static class SizeAndScale
    {
        public static Size MeasureString(Graphics graphics, string text, Font font)
        {
            return TextRenderer.MeasureText(graphics, text ?? string.Empty, font);
        }

        /// <summary>The text's size on one line, at least the line height tall.</summary>
        public static Size MeasureString(Graphics graphics, string text, Font font, int lineHeight)
        {
            Size size = MeasureString(graphics, text, font);
            return new Size(size.Width, Math.Max(size.Height, lineHeight));
        }
    }

    internal static class PrintGroupDrawingExtensions
    {
        /// <summary>The text cut to at most the length, its end marked with "...".</summary>
        public static string Shortenize(this string text, int length)
        {
            return text == null || text.Length <= length ? text : text.Substring(0, Math.Max(0, length - 3)) + "...";
        }

        /// <summary>Whether a text of that size fits the width.</summary>
        public static bool AllowDrawing(this Font font, Size textSize, int width)
        {
            return textSize.Width <= width;
        }

        /// <summary>Adds the item to the list, making the list when there is none yet.</summary>
        public static void AddTo<T>(this T item, ref List<IListBoxItem> list) where T : IListBoxItem
        {
            (list ?? (list = new List<IListBoxItem>())).Add(item);
        }

        public static void AddTo<T>(this T item, List<IListBoxItem> list) where T : IListBoxItem
        {
            list.Add(item);
        }
    }
}
