/*
 * Reads the attributes and child elements of the terminal-type XML that describes a release station's settings.
 */
namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    using System.Xml;

    internal static class DOMUtilities
    {
        /// <summary>
        /// The first child element of the given name, else null.
        /// </summary>
        public static XmlElement SelectSingleChild(XmlNode xmlNode, string name)
        {
            if (xmlNode == null)
            {
                return null;
            }
            foreach (XmlNode child in xmlNode.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element && child.Name == name)
                {
                    return (XmlElement)child;
                }
            }
            return null;
        }

        public static string GetStringAttributeValue(XmlNode xmlNode, string name)
        {
            XmlAttribute attribute = xmlNode == null || xmlNode.Attributes == null ? null : xmlNode.Attributes[name];
            return attribute == null ? null : attribute.Value;
        }

        public static bool GetBooleanAttributeValue(XmlNode xmlNode, string name, bool defaultValue)
        {
            bool value;
            return bool.TryParse(GetStringAttributeValue(xmlNode, name), out value) ? value : defaultValue;
        }

        /// <summary>
        /// The text of the child element of the given name, else null.
        /// </summary>
        public static string GetStringValue(XmlNode xmlNode, string name)
        {
            XmlElement element = SelectSingleChild(xmlNode, name);
            return element == null ? null : element.InnerText;
        }
    }
}
