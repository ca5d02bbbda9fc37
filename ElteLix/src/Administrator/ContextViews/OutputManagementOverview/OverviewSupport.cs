using System.Drawing;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    /// <summary>The images of the overview diagram, at the size the diagram asks for.</summary>
    internal static class DiagramImages
    {
        public static Image Device(DiagramElementSize size)
        {
            Size imageSize = DiagramElement.ImageSize(size);
            return new Bitmap(ElteLix.Administrator.Resources.DiagramImages.Device, imageSize);
        }
    }

    /// <summary>The lists the overview's texts are loaded from (see Localization.Load).</summary>
    internal static class Utils
    {
        public static readonly object messageList = "OutputManagementOverview.Message";
        public static readonly object nodeTypeList = "OutputManagementOverview.NodeType";
    }

    /// <summary>Where the console keeps the user's preferences in the registry.</summary>
    internal static class Preferences
    {
        public static string ConsoleSubKey
        {
            get { return AdminGlobal.RegistryRoot; }
        }
    }

    /// <summary>Texts of the string table by number, with the caller's text where the table has none.</summary>
    internal class eLocalization
    {
        public static readonly eLocalization Instance = new eLocalization();

        public string GetText(int id, string defaultText, string context)
        {
            string text = StringTable.Get(id);
            return text == id.ToString(System.Globalization.CultureInfo.InvariantCulture) ? defaultText : text;
        }
    }
}
