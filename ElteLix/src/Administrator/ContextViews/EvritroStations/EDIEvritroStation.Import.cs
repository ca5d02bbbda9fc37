/*
 * What an EDI station holds while its configuration is imported from the EDI XML: the connection flags a new
 * station starts with, the properties read per ini section, and the state of the special-case conversion.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    public partial class EDIEvritroStation
    {
        [Browsable(false)]
        public bool IsAutoActivate { get; set; }

        [Browsable(false)]
        public bool IsLocalPort { get; set; }

        [Browsable(false)]
        public bool IsKeepAlive { get; set; }

        [Browsable(false)]
        public bool IsRemote { get; set; }

        [Browsable(false)]
        public bool IsToBeDisplayed { get; set; }

        /// <summary>The EDIEnableForm properties of the imported EDI custom property.</summary>
        protected XmlNodeList _ediSpecialProps;

        /// <summary>The imported properties of the System section, the task modules and the copier modules.</summary>
        protected readonly List<EdiXmlProperty> _systemProps = new List<EdiXmlProperty>();
        protected readonly List<EdiXmlProperty> _taskIniProps = new List<EdiXmlProperty>();
        protected readonly List<EdiXmlProperty> _copierIniProps = new List<EdiXmlProperty>();

        /// <summary>The properties the EDIProperty elements under the node describe.</summary>
        public static IEnumerable<EdiXmlProperty> GetEdiXmlProperties(XmlNode importNode)
        {
            return importNode.SelectNodes("./EDIProperty").Cast<XmlNode>().Select(EdiXmlProperty.CreateXmlProperty).ToList();
        }
    }

    public partial class EDIEvritroStationCreate
    {
        /// <summary>The EDI element being imported.</summary>
        private XmlElement _importNode;

        /// <summary>Whether the imported configuration has an EDIEnableForm property, and whether it is to be converted.</summary>
        [Browsable(false)]
        public bool SpecialCaseEnabled { get; set; }

        [Browsable(false)]
        public bool ConvertSpecialCase { get; set; }

        /// <summary>Whether the EDI XML was changed and is still to be applied.</summary>
        [Browsable(false)]
        public bool XMLUpdated { get; set; }

        [Browsable(false)]
        public bool XMLApply { get; set; }
    }
}
