using System;
using System.Linq;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    public partial class XmlTerminalType
    {
        /// <summary>The known terminal type of the name a release station stores, else none.</summary>
        public static implicit operator XmlTerminalType(string name)
        {
            return TerminalTypeDataSource.GetFilteredTerminalTypes(null).FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public partial class TerminalTypeListBoxEditor
    {
        /// <summary>Stands for several terminal types at once (a device with release stations of more than one type).</summary>
        public static XmlTerminalType DefaultLabel = new XmlTerminalType { Name = "Multiple" };
    }
}
