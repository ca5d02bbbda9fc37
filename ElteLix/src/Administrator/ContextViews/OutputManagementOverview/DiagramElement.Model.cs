using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.EvritroStations;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.Queues;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    /// <summary>A connection drawn from one diagram element to another.</summary>
    public class DiagramLink
    {
        public DiagramElement from;
        public DiagramElement to;
    }

    /// <summary>The network address of a device.</summary>
    public class DiagramAddress
    {
        public string ip_address;
    }

    /// <summary>A device as the diagram compares it: its network address.</summary>
    public class DiagramDevice
    {
        public ControlledDevice device;
        public DiagramAddress address_information;

        public static DiagramDevice For(ControlledDevice device)
        {
            return device == null ? null : new DiagramDevice
            {
                device = device,
                address_information = string.IsNullOrEmpty(device.NetworkAddress) ? null : new DiagramAddress { ip_address = device.NetworkAddress }
            };
        }
    }

    /// <summary>A release station and the device it releases to.</summary>
    public class DiagramJob
    {
        public DiagramJob(ReleaseStation station, DiagramDevice deviceid1)
        {
            this.station = station;
            this.deviceid1 = deviceid1;
        }

        public readonly ReleaseStation station;
        public readonly DiagramDevice deviceid1;
    }

    public partial class DeviceDiagramElement
    {
        /// <summary>The device the element shows.</summary>
        public DiagramDevice Device
        {
            get { return DiagramDevice.For(DiagramObjectInterface as ControlledDevice); }
        }

        /// <summary>The device as last shown: the same device, read again.</summary>
        public DiagramDevice Device2
        {
            get { return Device; }
        }
    }

    /// <summary>The diagram tree (kind, parent, children, links) and the layout flags of a diagram element.</summary>
    public partial class DiagramElement
    {
        DiagramObjectType? objectType;

        /// <summary>The kind of object the element stands for; by default taken from the element's class.</summary>
        public DiagramObjectType type
        {
            get
            {
                if (objectType.HasValue) return objectType.Value;
                if (this is QueueDiagramElement) return DiagramObjectType.Queue;
                if (this is PrinterDiagramElement) return DiagramObjectType.Device;
                if (this is PrintGroupDiagramElement) return DiagramObjectType.Printgroup;
                if (this is ReleaseStationDiagramElement) return DiagramObjectType.Releasestation;
                if (this is TerminalDeviceDiagramElement) return DiagramObjectType.Squashterminal;
                return DiagramObjectType.Root;
            }
            set { objectType = value; }
        }

        public DiagramElement parent
        {
            get { return Parent; }
            set { Parent = value; }
        }

        /// <summary>The element this one was placed under in the diagram.</summary>
        public DiagramElement ParentElement
        {
            get { return Parent; }
            set { Parent = value; }
        }

        public List<DiagramElement> children
        {
            get { return ChildElements; }
        }

        public IEnumerable<DiagramLink> links
        {
            get { return Connections.Select(to => new DiagramLink { from = this, to = to }); }
        }

        public void AddLink(DiagramElement to)
        {
            if (!Connections.Contains(to))
                Connections.Add(to);
        }

        public void AddChild(DiagramElement child)
        {
            if (child.Parent != null && child.Parent != this && child.Parent.ChildElements != null)
                child.Parent.ChildElements.Remove(child);
            child.Parent = this;
            if (!ChildElements.Contains(child))
                ChildElements.Add(child);
        }

        /// <summary>This element and its parents up to the root.</summary>
        public IEnumerable<DiagramElement> GetAncestorsAndSelf()
        {
            for (DiagramElement element = this; element != null; element = element.Parent == element ? null : element.Parent)
                yield return element;
        }

        /// <summary>The location of the element as the diagram's layout places it.</summary>
        public Point LocationParent
        {
            get { return Location; }
            set { Location = value; }
        }

        public virtual string name
        {
            get { return DiagramObjectInterface == null ? string.Empty : DiagramObjectInterface.Name; }
        }

        public string DiagramName
        {
            get { return name; }
        }

        public string description
        {
            get
            {
                var toolTip = DiagramObjectInterface as IDiagramObjectInterfaceToolTip;
                return toolTip != null && !string.IsNullOrEmpty(toolTip.ToolTipDescription) ? toolTip.ToolTipDescription : name;
            }
        }

        /// <summary>The data object the element shows, if any.</summary>
        public DataObject DataObject
        {
            get { return DiagramObjectInterface as DataObject; }
        }

        /// <summary>The data object the element stands for (as the drag and drop handler reads it).</summary>
        public DataObject Instance
        {
            get { return DataObject; }
        }

        public DataObject ObjectInstance
        {
            get { return DataObject; }
        }

        /// <summary>The key that links the element to other elements: by default its data object's key.</summary>
        public string AssociativeKey
        {
            get { return associativeKey ?? (DataObject == null ? name : DataObject.Key); }
            set { associativeKey = value; }
        }
        string associativeKey;

        /// <summary>The data objects the selection of this element stands for.</summary>
        public System.Collections.IEnumerable SelectedObjects
        {
            get { return DataObject == null ? new DataObject[0] : new[] { DataObject }; }
        }

        public object SelectedObject
        {
            get { return DataObject; }
        }

        /// <summary>Tells the element that the objects it shows were changed: it recomputes its size.</summary>
        public void ObjectsChanged()
        {
            if (DiagramObjectInterface != null)
                Size = DiagramObjectInterface.CalculateSize(this);
        }

        /// <summary>The object the element shows.</summary>
        public object Data
        {
            get { return DiagramObjectInterface; }
        }

        public Queue queue { get { return DiagramObjectInterface as Queue; } }
        public PrintGroup printgroup { get { return DiagramObjectInterface as PrintGroup; } }
        public ControlledDevice device { get { return DiagramObjectInterface as ControlledDevice; } }

        /// <summary>The release station the element shows, with the device it releases to.</summary>
        public DiagramJob Job
        {
            get
            {
                var station = DiagramObjectInterface as ReleaseStation;
                if (station == null)
                    return null;
                var releaseStationElement = this as ReleaseStationDiagramElement;
                var printer = releaseStationElement == null || releaseStationElement.TerminalDevice == null ? null : releaseStationElement.TerminalDevice.Printer;
                return new DiagramJob(station, printer == null ? null : DiagramDevice.For(printer.DiagramObjectInterface as ControlledDevice));
            }
        }

        /// <summary>A device chaining error to show once when the device is drawn.</summary>
        public string DeviceChainingErrorText { get; set; } = "";

        public int ColumnType { get; set; }
        public bool ColumnTypeRestricted { get; set; }
        public bool Allowed { get; set; }
        public bool Forbidden { get; set; }

        /// <summary>True when the diagram shows the element faded (filtered out or incomplete).</summary>
        public bool IsFaded
        {
            get { return IsFiltered || ConfigurationRequired; }
        }
    }
}
