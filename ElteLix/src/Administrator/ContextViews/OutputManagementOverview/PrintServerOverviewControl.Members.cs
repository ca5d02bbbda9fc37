using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.EvritroStations;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.Queues;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    /// <summary>
    /// The overview's rows (print group - queue - release station - device) in a grid beside the diagram,
    /// the refresh that builds both from the print system, and the selection the console's actions read.
    /// </summary>
    public partial class PrintServerOverviewControl
    {
        readonly DevExpress.XtraGrid.GridControl gridControl = new DevExpress.XtraGrid.GridControl();
        readonly FilteredGridView gridView = new FilteredGridView();
        uint _LastDataUpdateCount;

        /// <summary>Raised when the user selects another element of the diagram.</summary>
        public event EventHandler SelectionChanged;

        public DevExpress.XtraGrid.GridControl GridControl
        {
            get
            {
                if (gridControl.MainView == null)
                {
                    gridControl.MainView = gridView;
                    gridView.GridControl = gridControl;
                    foreach (string field in new[] { "PrintGroup", "UserFormattedString", "QueueFormattedString", "IPHostName", "DeviceIPHostName" })
                        gridView.Columns.Add(new GridColumn { FieldName = field, Caption = field, Visible = true });
                    gridControl.DataSource = new BindingList<DiagramObject>();
                }
                return gridControl;
            }
        }

        public FilteredGridView GridView
        {
            get { return (FilteredGridView)GridControl.MainView; }
        }

        /// <summary>The rows the console's editor owns; the refresh fills them.</summary>
        public BindingList<DiagramObject> EditorOwner
        {
            get { return GridControl.DataSource as BindingList<DiagramObject>; }
            set { GridControl.DataSource = value ?? new BindingList<DiagramObject>(); }
        }

        public OutputManagementDiagram DiagramDesignControl
        {
            get { return Diagram; }
        }

        public OutputManagementDiagram OutputManagementOverview
        {
            get { return Diagram; }
        }

        public PrintServerOverviewControl PrintServerOverview
        {
            get { return this; }
        }

        public DiagramElement SelectedElement
        {
            get { return Diagram.SelectedElement; }
            set { Diagram.SelectedElement = value; }
        }

        /// <summary>The size of the diagram's elements; setting it builds the diagram again.</summary>
        public DiagramElementSize OutputManagementOverviewSize
        {
            get { return DiagramElementSize; }
            set
            {
                DiagramElementSize = value;
                OnRefresh(false);
            }
        }

        /// <summary>The size in pixels of an element at the diagram's element size.</summary>
        Size ElementSize
        {
            get { return DiagramElement.CalculateSize(DiagramElementSize); }
        }

        /// <summary>Builds the diagram of the print system again and lists its paths in the grid.</summary>
        public void OnRefresh(bool repopulate)
        {
            if (repopulate)
            {
                DataCache<Servers.Server>.Instance.RemoveAll();
                DataCache<PrintGroup>.Instance.RemoveAll();
                DataCache<Queue>.Instance.RemoveAll();
                DataCache<ReleaseStation>.Instance.RemoveAll();
                DataCache<ControlledDevice>.Instance.RemoveAll();
            }
            Diagram.Clear();
            CreateDiagramOfPrintSystem();

            var rows = EditorOwner;
            rows.Clear();
            foreach (DiagramElement printGroup in Diagram.PrintGroups)
            {
                var queues = printGroup.ChildElements.Where(e => e is QueueDiagramElement).DefaultIfEmpty(null).ToList();
                var devices = printGroup.ChildElements.Where(e => e is PrinterDiagramElement && !(e is QueueDiagramElement)).DefaultIfEmpty(null).ToList();
                var stations = printGroup.ChildElements.Where(e => e is ReleaseStationDiagramElement).DefaultIfEmpty(null).ToList();
                foreach (var queue in queues)
                    foreach (var station in stations)
                        foreach (var device in devices)
                            rows.Add(new DiagramObject(printGroup, queue, station, device) { RowId = rows.Count });
            }
            Diagram.OnLayout();
            Diagram.Invalidate();
        }

        void OnDiagramSelectionChange(EventArgs e)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, e);
        }

        void Diagram_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && ContextMenuAction != null)
                ContextMenuAction.Show(Diagram, e.Location);
        }

        // The kinds of device the overview places apart. The console's data layer creates none of them:
        // their lists stay empty and their devices show as plain devices.
        public class Printer : ControlledDevice { }
        public class Copier : ControlledDevice { }
        public class CopyStation : ControlledDevice { }
        public class DiscoveredDevice : ControlledDevice { }

        public class UncontrolledDevice : ControlledDevice
        {
            public static bool IsUncontrolledDevice(ControlledDevice device)
            {
                return device is UncontrolledDevice;
            }
        }

        public class KioskStation : ControlledDevice
        {
            public static IEnumerable<KioskStation> GetKioskStations()
            {
                return DataCache<KioskStation>.Instance;
            }
        }

        void AddElementToElementCollection(DiagramElement element, List<DiagramElement> collection)
        {
            if (!collection.Contains(element))
                collection.Add(element);
        }

        /// <summary>Records an element with the elements it is connected to.</summary>
        void AddElementToElementCollection<T>(DiagramElement element, Dictionary<T, IEnumerable<DiagramElement>> collection) where T : DiagramElement
        {
            collection[(T)element] = element.Connections.ToList();
        }

        /// <summary>Connects each recorded element to the elements recorded with it.</summary>
        void AddConnectionsToDiagram<T>(Dictionary<T, IEnumerable<DiagramElement>> collection, bool invalidate) where T : DiagramElement
        {
            foreach (var entry in collection)
                foreach (var to in entry.Value)
                    Diagram.AddConnection(entry.Key, to);
            if (invalidate)
                Diagram.Invalidate();
        }

        /// <summary>Connects the given elements to an element placed under them.</summary>
        void AddConnectionsToDiagram(DiagramElement element, IEnumerable<DiagramElement> fromElements, bool invalidate)
        {
            foreach (var from in fromElements)
                Diagram.AddConnection(from, element);
            if (invalidate)
                Diagram.Invalidate();
        }
    }
}
