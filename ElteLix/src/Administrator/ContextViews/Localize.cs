/*
 * Localization of the context views' dialogs: their text comes from resources (none ship, so a
 * key is its own text) and their layout follows the reading order of the language.
 */
namespace ElteLix.Administrator.ContextViews
{
    using System.Windows.Forms;

    public static class Localize
    {
        public static string ResourceString(string name)
        {
            return name;
        }

        /// <summary>
        /// Lays a dialog's panel out for the language's reading order.
        /// </summary>
        public static void EvritroFixPanel1(Control panel, bool rightToLeft)
        {
            panel.RightToLeft = rightToLeft ? RightToLeft.Yes : RightToLeft.No;
        }

        public static class General
        {
            public const string DefaultPageAttribute = "DefaultPageAttribute";
        }

        public static class GeneralSettings
        {
            public const string NotApplicable = "NotApplicable";
        }
    }
}
