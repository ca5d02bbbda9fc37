using System.Drawing;
using ElteLix.Shared.Library;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    /// <summary>The pictures a station is drawn with on the output-management diagram.</summary>
    public partial class EvritroStation
    {
        private static readonly Image screenMachinesImage = StationImage("ScreenMachines");
        private static readonly Image semaphoreImage = StationImage("Semaphore");
        private static readonly Image copierMachineImage = StationImage("CopierMachine");

        /// <summary>The gallery's image of the key; a blank one where the gallery holds none.</summary>
        protected static Image StationImage(string key)
        {
            return IconGalleryAccessor.IconCollection.Images[key] ?? new Bitmap(16, 16);
        }
    }

    internal static class ImageExtensions
    {
        public static void Draw(this Image image, Graphics graphics, Rectangle rectangle)
        {
            graphics.DrawImage(image, rectangle);
        }
    }
}
