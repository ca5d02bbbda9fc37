using System.Xml;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    internal static class XmlElementExtensions
    {
        /// <summary>The element's text, or "" when there is no such element.</summary>
        public static string EmptyIfNull(this XmlElement element)
        {
            return element == null ? string.Empty : element.InnerText;
        }
    }
}
