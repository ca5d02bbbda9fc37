/*
 * What a new EDI station's import of its EDI XML goes through: the document held by its XmlData custom property,
 * the schema check of the imported element, the special-case properties (EDIConfigType, -File, -Data, EDIEnableForm)
 * and the EDI section's properties it takes as its own custom properties.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    public partial class EDIEvritroStationCreate
    {
        /// <summary>The custom properties the grid shows, with the EDI XML document they hold.</summary>
        private class EdiCustomProperties
        {
            private readonly EDIEvritroStationCreate owner;

            public EdiCustomProperties(EDIEvritroStationCreate owner) { this.owner = owner; }

            /// <summary>The document of the XmlData property (read once), null while it holds none.</summary>
            public XmlDocument EdiXMLDocument
            {
                get
                {
                    if (owner.ediXmlDocument == null)
                    {
                        DataObjectCustomProperty xmlData = owner.CustomProperties.FirstOrDefault(p => p.PropertyName == "XmlData");
                        string xml = xmlData == null ? null : xmlData.Value as string;
                        if (!string.IsNullOrEmpty(xml))
                        {
                            owner.ediXmlDocument = new XmlDocument();
                            owner.ediXmlDocument.LoadXml(xml);
                        }
                    }
                    return owner.ediXmlDocument;
                }
            }
        }

        private XmlDocument ediXmlDocument;

        private EdiCustomProperties PropertyGridCustomProperties
        {
            get { return new EdiCustomProperties(this); }
        }

        /// <summary>Checks the imported EDI element against the station terminal configuration schema.</summary>
        private static void EDIXMLCheck(XmlElement importNode)
        {
            IniSchemaValidation validation = new IniSchemaValidation();
            if (!validation.ValidateFromString(importNode.OuterXml))
                throw new XMLSchemaException(validation.ErrorMessages);
        }

        /// <summary>Keeps a special-case property's value; an EDIConfigType given marks the configuration for conversion.</summary>
        private void AssignSpecialCaseProperty(XmlElement propElement)
        {
            string name = propElement.GetAttribute("Name");
            this.SetValue(name, propElement.InnerText);
            if (name == "EDIConfigType" && !string.IsNullOrEmpty(propElement.InnerText))
                this.ConvertSpecialCase = true;
        }

        /// <summary>Takes the EDI section's property as the station's custom property of its name.</summary>
        private void ApplyEdiXmlProperty(EdiXmlProperty property)
        {
            this.CustomProperties.RemoveAll(p => p.PropertyName == property.PropertyName);
            this.CustomProperties.Add(property);
        }
    }

    internal static class CustomPropertyListExtensions
    {
        /// <summary>Forgets the value the named EDI properties were read with: their current value stands as saved.</summary>
        public static void ClearOriginalValue(this List<DataObjectCustomProperty> properties, string propertyName)
        {
            foreach (EdiXmlProperty property in properties.OfType<EdiXmlProperty>().Where(p => p.PropertyName == propertyName))
                property.OriginalValue = null;
        }
    }
}
