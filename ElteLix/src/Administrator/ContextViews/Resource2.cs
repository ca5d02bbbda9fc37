/*
 * The images and texts of the grid and list designers of the context views. No image ships: each
 * image is a blank placeholder made in code, and a text is its own key.
 */
namespace ElteLix.Administrator.ContextViews
{
    using System.Drawing;

    public static class Resource2
    {
        public static Bitmap ActiveAlert
        {
            get { return new Bitmap(32, 32); }
        }

        public static Bitmap OrangeExclamationMark
        {
            get { return new Bitmap(32, 32); }
        }

        public static Bitmap History_Up
        {
            get { return new Bitmap(16, 16); }
        }

        public static Bitmap History_Down
        {
            get { return new Bitmap(16, 16); }
        }

        public static string NoticeText
        {
            get { return "NoticeText"; }
        }
    }
}
