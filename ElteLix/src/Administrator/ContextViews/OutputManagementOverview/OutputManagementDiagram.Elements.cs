using System;
using System.Collections.Generic;
using System.Linq;
using ElteLix.Administrator.Controls.Diagram;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    /// <summary>The diagram's element tree: the root, the elements added under it, their connections and the selection.</summary>
    public partial class OutputManagementDiagram
    {
        // The root (its own parent) comes first; the layout starts from it.
        readonly List<DiagramElement> diagramObjects = new List<DiagramElement> { NewRoot() };

        // The column widths after the layout has adjusted them.
        int[] VisibleColumnWidths = new int[3];

        static DiagramElement NewRoot()
        {
            var root = new DiagramElement { type = DiagramObjectType.Root, Visible = false };
            root.Parent = root;
            return root;
        }

        /// <summary>Every element of the diagram tree, the root first.</summary>
        public List<DiagramElement> DiagramObjects
        {
            get { return diagramObjects; }
        }

        /// <summary>Adds an element to the diagram; an element without a parent goes under the root.</summary>
        public DiagramElement AddElement(DiagramElement element)
        {
            if (element.Parent == null)
                AddChild(Root, element);
            if (!diagramObjects.Contains(element))
                diagramObjects.Add(element);
            if (!Elements.Contains(element))
                Add(element);
            Invalidate();
            return element;
        }

        /// <summary>Connects two elements of the diagram: the second is placed under the first.</summary>
        public void AddConnector(DiagramElement from, DiagramElement to)
        {
            AddChild(from, to);
            Invalidate();
        }

        public override void Remove(Element element)
        {
            var diagramElement = element as DiagramElement;
            if (diagramElement != null && diagramElement != Root)
            {
                diagramObjects.Remove(diagramElement);
                if (diagramElement.Parent != null && diagramElement.Parent.ChildElements != null)
                    diagramElement.Parent.ChildElements.Remove(diagramElement);
                foreach (var other in diagramObjects)
                    other.Connections.Remove(diagramElement);
            }
            base.Remove(element);
        }

        public override void HandleDragDropAssociateDevice(Element target, Element source)
        {
            HandleDragDropEvent(target as DiagramElement, source as DiagramElement);
        }

        /// <summary>Raised when the user selects another element.</summary>
        public event EventHandler ElementSelectionChanged
        {
            add { SelectionChanged += value; }
            remove { SelectionChanged -= value; }
        }

        /// <summary>The element the user selected last.</summary>
        public DiagramElement SelectedElement
        {
            get
            {
                return Elements.OfType<DiagramElement>().FirstOrDefault(e =>
                    e.State == ElementState.Selected || e.State == ElementState.ActiveSelected);
            }
            set
            {
                SelectElement(value);
                Invalidate();
            }
        }

        List<DiagramElement> OfKind(DiagramObjectType kind)
        {
            return diagramObjects.Where(e => e != Root && e.type == kind).ToList();
        }

        public List<DiagramElement> PrintGroups { get { return OfKind(DiagramObjectType.Printgroup); } }
        public List<DiagramElement> Queues { get { return OfKind(DiagramObjectType.Queue); } }
        public List<DiagramElement> ReleaseStations { get { return OfKind(DiagramObjectType.Releasestation); } }
        public List<DiagramElement> Devices { get { return OfKind(DiagramObjectType.Device); } }

        /// <summary>The element that shows the data object, if any.</summary>
        public DiagramElement GetDiagramElement(object dataObject)
        {
            return diagramObjects.FirstOrDefault(e => e != Root && e.DiagramObjectInterface != null && Equals(e.DiagramObjectInterface, dataObject));
        }
        public List<DiagramElement> Servers { get { return diagramObjects.Where(e => e is ServerDiagramElement).ToList(); } }
        public List<DiagramElement> Copiers { get { return diagramObjects.Where(e => e is DeviceDiagramElement && ((DeviceDiagramElement)e).IsCopier).ToList(); } }
        public List<DiagramElement> CopyAndStatisticsStations { get { return diagramObjects.Where(e => e is CopyStationDiagramElement).ToList(); } }
        public List<DiagramElement> UncontrolledDevices { get { return diagramObjects.Where(e => e is UnknownDeviceDiagramElement).ToList(); } }

        /// <summary>The diagram's own element, the root of its tree.</summary>
        public DiagramElement MainCanvas
        {
            get { return Root; }
        }

        /// <summary>The plug-ins shown on the diagram (none are loaded by the console).</summary>
        public IEnumerable<Plugin> Plugins
        {
            get { return diagramObjects.Select(e => e.DataObject).OfType<Plugin>(); }
        }

        /// <summary>True once the diagram shows the print system.</summary>
        public bool IsOperational
        {
            get { return diagramObjects.Count > 1; }
        }

        /// <summary>True while the diagram fades the elements that a filter left out.</summary>
        public bool ObscurityMode
        {
            get { return obscurityMode; }
            set { obscurityMode = value; Invalidate(); }
        }
        bool obscurityMode;

        /// <summary>True when dragging an element onto another is allowed.</summary>
        public bool InheritDrag { get; set; }

        /// <summary>The diagram's filter menu: one checkable node per diagram object.</summary>
        public DiagramMenu Menu
        {
            get { return menu; }
        }
        readonly DiagramMenu menu = new DiagramMenu();

        /// <summary>Called when the filter grid's rows change; an empty result fades the diagram.</summary>
        public void RaiseOnDemandPrintDependenciesChanged(bool noRows)
        {
            ObscurityMode = noRows;
        }

        public int FindElementIndexBy<T>(Func<T, bool> predicate) where T : DiagramElement
        {
            return diagramObjects.FindIndex(e => e is T && predicate((T)e));
        }

        /// <summary>Links an element to the element whose associative key is given.</summary>
        public void AddAssociativeKey(DiagramElement element, string key)
        {
            var other = diagramObjects.FirstOrDefault(e => e != element && e.AssociativeKey == key);
            if (other != null)
                AddConnection(element, other);
        }

        /// <summary>The element that shows the data object.</summary>
        public DiagramElement GetBySelector(DataObject dataObject)
        {
            return GetDiagramElement(dataObject);
        }
    }

    /// <summary>The filter menu of the diagram.</summary>
    public class DiagramMenu
    {
        readonly System.Windows.Forms.TreeNode objectFilterSectionActionNode = new System.Windows.Forms.TreeNode();

        public System.Windows.Forms.TreeNode ObjectFilterSectionActionNode
        {
            get { return objectFilterSectionActionNode; }
        }
    }

    /// <summary>A node of the diagram's filter menu for one diagram object.</summary>
    public class FilterTreeNode : System.Windows.Forms.TreeNode
    {
        public DataObject diagramObject;

        public FilterTreeNode(DataObject diagramObject, string text) : base(text)
        {
            this.diagramObject = diagramObject;
            Checked = true;
        }
    }

    public partial class OutputManagementDragDropEventArgs
    {
        /// <summary>The element that was dragged.</summary>
        public DiagramElement DropElement
        {
            get { return Source; }
        }

        /// <summary>The element it was dropped on.</summary>
        public DiagramElement ElementDataBound
        {
            get { return Target; }
        }

        public DiagramElement TargetElement
        {
            get { return Target; }
        }
    }
}
