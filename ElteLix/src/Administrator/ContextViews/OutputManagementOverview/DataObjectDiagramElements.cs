using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ElteLix.Administrator.Controls.Diagram;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    /// <summary>A diagram element that shows a data object of the print system.</summary>
    public class DataObjectDiagramElement : DiagramElement
    {
        string elementName;

        public DataObjectDiagramElement(IDiagramObjectInterface diagramObjectInterface)
            : base(diagramObjectInterface)
        {
        }

        /// <summary>The name shown for the element; by default the data object's name.</summary>
        public string Name
        {
            get { return elementName ?? name; }
            set { elementName = value; }
        }

        public override string name
        {
            get { return elementName ?? base.name; }
        }

        /// <summary>Reads the data object again: its size and its error and warning state.</summary>
        public virtual void UpdateElement()
        {
            ObjectsChanged();
            DiagramElement_PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(null));
        }

        /// <summary>Places the element at a point, or at an offset along the top of its parent.</summary>
        protected void Place(DiagramElementSize size, Point location, DiagramElement parentElement)
        {
            DiagramElementSize = size;
            Location = location;
            if (parentElement != null)
                parentElement.AddChild(this);
        }
    }

    /// <summary>An alert note shown beside an element: the diagram leaves it as it is on updates.</summary>
    public abstract class AlertNoteDiagramElement : DataObject
    {
    }

    /// <summary>The server at the top of the print system.</summary>
    public class ServerDiagramElement : DataObjectDiagramElement
    {
        public ServerDiagramElement(object server, DiagramElementSize size)
            : base(server as IDiagramObjectInterface)
        {
            DiagramElementSize = size;
            DrawConnectorTo = false;
        }

        public void AttachChildDiagramElement(DiagramElement child)
        {
            AddChild(child);
            AddLink(child);
        }
    }

    public partial class QueueDiagramElement
    {
        public QueueDiagramElement(object queue, DiagramElementSize size)
            : this(queue as IDiagramObjectInterface)
        {
            DiagramElementSize = size;
        }
    }

    public partial class PrinterDiagramElement
    {
        public PrinterDiagramElement(object printer, DiagramElementSize size, Point location)
            : this(printer as IDiagramObjectInterface)
        {
            Place(size, location, null);
        }

        public PrinterDiagramElement(object printer, DiagramElementSize size, int x)
            : this(printer, size, new Point(x, 0))
        {
        }
    }

    public partial class DeviceDiagramElement
    {
        public DeviceDiagramElement(object device, DiagramElementSize size)
            : this(device as IDiagramObjectInterface)
        {
            DiagramElementSize = size;
        }

        public DeviceDiagramElement(object device, DiagramElementSize size, int x)
            : this(device, size)
        {
            Location = new Point(x, 0);
        }

        /// <summary>True when the device is a copier.</summary>
        public bool IsCopier
        {
            get
            {
                var device = DataObject as Devices.ControlledDevice;
                return device != null && device.DataObjectTypeEquals<PrintServerOverviewControl.Copier>();
            }
        }
    }

    public partial class ReleaseStationDiagramElement
    {
        public ReleaseStationDiagramElement(object releaseStation, DiagramElementSize size)
            : this(releaseStation as IDiagramObjectInterface)
        {
            DiagramElementSize = size;
        }

        public ReleaseStationDiagramElement(object releaseStation, DiagramElementSize size, Point location)
            : this(releaseStation, size)
        {
            Location = location;
        }
    }

    /// <summary>A copy station, placed along its print group.</summary>
    public class CopyStationDiagramElement : DataObjectDiagramElement
    {
        public CopyStationDiagramElement(object copyStation, DiagramElementSize size, DiagramElement parentElement, int x)
            : base(copyStation as IDiagramObjectInterface)
        {
            Place(size, new Point(x, 0), parentElement);
            type = DiagramObjectType.Device;
        }
    }

    /// <summary>A device the print system does not control.</summary>
    public class UnknownDeviceDiagramElement : DataObjectDiagramElement
    {
        public UnknownDeviceDiagramElement(object device, DiagramElementSize size, int x)
            : base(device as IDiagramObjectInterface)
        {
            Place(size, new Point(x, 0), null);
            type = DiagramObjectType.Device;
            ConfigurationRequired = true;
        }
    }

    /// <summary>An object whose configuration is not valid for the diagram (a kiosk station).</summary>
    public class InvalidObjectDiagramElement : DataObjectDiagramElement
    {
        public InvalidObjectDiagramElement(object item, DiagramElementSize size, Point location)
            : base(item as IDiagramObjectInterface)
        {
            Place(size, location, null);
            ConfigurationRequired = true;
        }
    }

    /// <summary>A labelled group of elements (queues, copiers, incomplete configurations).</summary>
    public class SetDiagramElement : DiagramElement
    {
        protected SetDiagramElement(string label, DiagramElementSize size, Point location)
            : base(new DiagramElementObject { Name = label, Image = DiagramImages.Device(size) })
        {
            DiagramElementSize = size;
            Location = location;
        }

        public void AttachChildDiagramElement(DiagramElement child)
        {
            AddChild(child);
            AddLink(child);
        }
    }

    public class GlobalQueueSetDiagramElement : SetDiagramElement
    {
        public GlobalQueueSetDiagramElement(DiagramElementSize size, Point location)
            : base(Localization.Load("OutputManagementOverview.NodeType", Utils.nodeTypeList, mapCode: "0D390006"), size, location) { }
    }

    public class GlobalCopierSetDiagramElement : SetDiagramElement
    {
        public GlobalCopierSetDiagramElement(DiagramElementSize size, Point location)
            : base(Localization.Load("OutputManagementOverview.NodeType", Utils.nodeTypeList, mapCode: "0D39000A"), size, location) { }
    }

    public class UncontrolledDevicesDiagramElement : SetDiagramElement
    {
        public UncontrolledDevicesDiagramElement(DiagramElementSize size, Point location)
            : base(Localization.Load("OutputManagementOverview.NodeType", Utils.nodeTypeList, mapCode: "0D390076"), size, location) { }
    }

    public class UnknownCopyStationsDiagramElement : SetDiagramElement
    {
        public UnknownCopyStationsDiagramElement(DiagramElementSize size, Point location)
            : base(Localization.Load("OutputManagementOverview.NodeType", Utils.nodeTypeList, mapCode: "0D39000A"), size, location) { }
    }

    public class UnknownPrintStationsDiagramElement : SetDiagramElement
    {
        public UnknownPrintStationsDiagramElement(DiagramElementSize size, Point location)
            : base(Localization.Load("OutputManagementOverview.NodeType", Utils.nodeTypeList, mapCode: "0D390004"), size, location) { }
    }

    public class InvalidObjectsDiagramElement : SetDiagramElement
    {
        public InvalidObjectsDiagramElement(DiagramElementSize size, Point location)
            : base(Localization.Load("OutputManagementOverview.NodeType", Utils.nodeTypeList, mapCode: "0D39000F"), size, location) { }
    }

    /// <summary>The section of the elements in use.</summary>
    public class InUseSectionDiagramElement : SectionDiagramElement
    {
        public InUseSectionDiagramElement()
            : base(true)
        {
        }
    }

    /// <summary>The size of print group elements.</summary>
    public class PrintGroupDiagramElementSizeRules
    {
        public static readonly PrintGroupDiagramElementSizeRules Instance = new PrintGroupDiagramElementSizeRules();

        public int Width { get { return DiagramElement.CalculateSize(DiagramElementSize.Normal).Width; } }
        public int Height { get { return DiagramElement.CalculateSize(DiagramElementSize.Normal).Height; } }
    }

    /// <summary>A section of a print group element: the elements placed under it.</summary>
    public class TreeSection
    {
        readonly DiagramElement owner;

        public TreeSection(DiagramElement owner, string sectionType, string sectionName)
        {
            this.owner = owner;
            SectionType = sectionType;
            SectionName = sectionName;
        }

        public string SectionType { get; private set; }
        public string SectionName { get; private set; }

        public List<Element> Elements()
        {
            return owner.ChildElements.Cast<Element>().ToList();
        }

        /// <summary>The child section of the type and name, if the owner has elements of that kind.</summary>
        public TreeSection FindChildSection(string sectionType, string sectionName)
        {
            if (sectionType == NamingValues.SectionsTypes.CopyStationSection
                && owner.ChildElements.Any(e => e is CopyStationDiagramElement))
            {
                return new ListSection(owner, sectionType, sectionName);
            }
            return null;
        }
    }

    /// <summary>A section that lists elements of one kind.</summary>
    public class ListSection : TreeSection
    {
        public ListSection(DiagramElement owner, string sectionType, string sectionName)
            : base(owner, sectionType, sectionName)
        {
        }
    }

    public partial class PrintGroupDiagramElement
    {
        public PrintGroupDiagramElement(PrintGroupDiagramElementSizeRules rules, object printGroup)
            : this(printGroup as IDiagramObjectInterface)
        {
            Size = new Size(System.Math.Max(Size.Width, rules.Width), System.Math.Max(Size.Height, rules.Height));
        }

        public PrintGroupDiagramElement(PrintGroupDiagramElementSizeRules rules, object printGroup, Point location, DiagramElement parentElement)
            : this(rules, printGroup)
        {
            Location = location;
            if (parentElement != null)
                parentElement.AddChild(this);
        }

        /// <summary>The elements placed under the print group.</summary>
        public TreeSection SectionElement
        {
            get { return new TreeSection(this, NamingValues.SectionsTypes.PrintGroupSection, name); }
        }

        public List<DiagramElement> QueueElements
        {
            get { return ChildElements.Where(e => e is QueueDiagramElement).ToList(); }
        }
    }

    /// <summary>The names of the diagram's sections and properties.</summary>
    public static class NamingValues
    {
        public const string Name = "Name";

        public static class SectionsTypes
        {
            public const string PrintGroupSection = "PrintGroupSection";
            public const string CopyStationSection = "CopyStationSection";
        }

        public static class SectionsNames
        {
            public const string CopySectionName = "CopySection";
        }
    }
}
