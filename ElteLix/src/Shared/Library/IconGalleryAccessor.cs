using System.Windows.Forms;

namespace ElteLix.Shared.Library
{
    /// <summary>
    /// The shared icon gallery, its icons keyed by name. The gallery's images are not part of this repository,
    /// so it holds none and a lookup by key returns null.
    /// </summary>
    public static class IconGalleryAccessor
    {
        public static readonly ImageList IconCollection = new ImageList();
    }
}
