using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace ElteLix.Library.Utility
{
    /// <summary>How ImageUtility.ResolveDisabledImage draws an image as disabled.</summary>
    [Flags]
    public enum ResolveDisabledFlags
    {
        None = 0,
        /// <summary>Draws the first frame of an image with several frames.</summary>
        FirstLocation = 1,
        /// <summary>Draws with the system's disabled colours rather than in grey tones.</summary>
        UseDisabledColours = 2,
        Default = FirstLocation
    }

    /// <summary>Images drawn as disabled.</summary>
    public static class ImageUtility
    {
        /// <summary>A new image of the rectangle's size holding the image drawn as disabled.</summary>
        public static Image ResolveDisabledImage(Image image, Rectangle rectangle, ResolveDisabledFlags flags)
        {
            if ((flags & ResolveDisabledFlags.FirstLocation) != 0 && image.FrameDimensionsList.Length > 0)
                image.SelectActiveFrame(new FrameDimension(image.FrameDimensionsList[0]), 0);

            Bitmap result = new Bitmap(Math.Max(1, rectangle.Width), Math.Max(1, rectangle.Height));
            using (Bitmap scaled = new Bitmap(image, result.Size))
            using (Graphics graphics = Graphics.FromImage(result))
            {
                if ((flags & ResolveDisabledFlags.UseDisabledColours) != 0)
                {
                    ControlPaint.DrawImageDisabled(graphics, scaled, 0, 0, Color.Transparent);
                }
                else
                {
                    ColorMatrix grey = new ColorMatrix(new[]
                    {
                        new[] { 0.3f, 0.3f, 0.3f, 0f, 0f }, new[] { 0.59f, 0.59f, 0.59f, 0f, 0f },
                        new[] { 0.11f, 0.11f, 0.11f, 0f, 0f }, new[] { 0f, 0f, 0f, 1f, 0f }, new[] { 0f, 0f, 0f, 0f, 1f }
                    });
                    using (ImageAttributes attributes = new ImageAttributes())
                    {
                        attributes.SetColorMatrix(grey);
                        graphics.DrawImage(scaled, new Rectangle(Point.Empty, result.Size), 0, 0, scaled.Width, scaled.Height, GraphicsUnit.Pixel, attributes);
                    }
                }
            }
            return result;
        }
    }

    /// <summary>Fonts scaled from a stock font, made once and kept.</summary>
    public static class FontUtility
    {
        private static readonly Dictionary<string, Font> fonts = new Dictionary<string, Font>();

        /// <summary>The font scaled by the factor, its size given in the unit.</summary>
        public static Font GetFont(Font font, float scale, GraphicsUnit unit)
        {
            float size = unit == GraphicsUnit.Pixel ? font.GetHeight(96f) * scale : font.SizeInPoints * scale;
            string key = font.FontFamily.Name + "|" + font.Style + "|" + size + "|" + unit;
            lock (fonts)
            {
                Font scaled;
                if (!fonts.TryGetValue(key, out scaled))
                    fonts.Add(key, scaled = new Font(font.FontFamily, Math.Max(1f, size), font.Style, unit));
                return scaled;
            }
        }
    }

    /// <summary>Milliseconds from a high-resolution clock.</summary>
    public static class HighPerformanceTimer
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();

        public static long TickCount
        {
            get { return clock.ElapsedMilliseconds; }
        }
    }
}

namespace ElteLix.Library.Items
{
    /// <summary>The client machine the program runs on.</summary>
    public static class xClient
    {
        public static string ComputerName
        {
            get { return Environment.MachineName; }
        }
    }
}
