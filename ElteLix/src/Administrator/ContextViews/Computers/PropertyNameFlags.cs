/*
 * The flags the computer objects set on their property names when they are made: whether a change of the property is
 * tracked, whether it updates the information message, and whether its value is taken over. They are given the
 * name alone, with no object to hold them, and nothing reads them: they do nothing.
 */
namespace ElteLix.Administrator.ContextViews.Computers
{
    internal static class PropertyNameFlags
    {
        public static void TrackChange(this string propertyName, bool track)
        {
        }

        public static void UpdateInformationMessage(this string propertyName, bool update)
        {
        }

        public static void PropertyValue(this string propertyName, bool keep)
        {
        }
    }
}
