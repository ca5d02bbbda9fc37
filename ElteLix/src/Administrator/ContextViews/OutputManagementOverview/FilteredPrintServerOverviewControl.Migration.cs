using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using ElteLix.Administrator.ConfigurationAssistant;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.Queues;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    /// <summary>The overview as the print migration assistant shows it: its diagram, drawn for one print server.</summary>
    public partial class FilteredPrintServerOverviewControl
    {
        public event EventHandler OnRefreshed;

        public DiagramElementSize OverviewSize
        {
            get { return DiagramElementSize; }
            set { DiagramElementSize = value; }
        }

        public OutputManagementDiagram Diagram
        {
            get { return printServerOverviewControl.Diagram; }
        }

        /// <summary>The print server the overview is drawn for; empty for all.</summary>
        public string PrintServer { get; set; }

        public Point StartPoint { get; set; }

        public new Size DefaultSize { get; set; }

        public Rectangle AvailableSpace { get; set; }

        public Size GridSize { get; set; }

        public bool ShowGridLines { get; set; }

        public int StartingOffSet { get; set; }

        /// <summary>Whether the overview follows changes as they come.</summary>
        public bool UpdatesEnabled { get; set; }

        public Point ScrollPosition
        {
            get { return new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y); }
            set { AutoScrollPosition = value; }
        }

        /// <summary>The overview as it is drawn now; none while it has no size.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image Source
        {
            get { return Diagram.Width > 0 && Diagram.Height > 0 ? Diagram.CreateCanvasImage(Diagram.Size) : null; }
        }

        /// <summary>Reads the print system again and draws it.</summary>
        public void Render()
        {
            OnRefresh(true);
            if (OnRefreshed != null)
                OnRefreshed(this, EventArgs.Empty);
        }

        public void ClearDiagram()
        {
            Diagram.Clear();
        }
    }

    public partial class OutputManagementDiagram
    {
        public void ScrollToShowAllElements()
        {
            VerticalScrollbar.Value = VerticalScrollbar.Minimum;
            HorizontalScrollbar.Value = HorizontalScrollbar.Minimum;
            Invalidate();
        }

        public void CollapseAllLinkLabelGroups()
        {
            ClearContextLabel();
        }

        /// <summary>Highlights the devices of the print group (about to be renamed newName).</summary>
        public void HighlightDevices(string printGroupName, string newName)
        {
            foreach (DeviceDiagramElement device in Devices.OfType<DeviceDiagramElement>())
                device.Highlighted = device.GetAncestorsAndSelf().Any(e => e.printgroup != null && e.printgroup.Name == printGroupName);
            Invalidate();
        }

        public void UnHighlightDevices()
        {
            foreach (DeviceDiagramElement device in Devices.OfType<DeviceDiagramElement>())
                device.Highlighted = false;
            Invalidate();
        }

        public void AddDevice(DeviceDiagramElement device)
        {
            AddElement(device);
        }

        /// <summary>Adds a queue still to be created: its name, driver and path.</summary>
        public void AddPrintQueue(string name, int driverId, string path)
        {
            AddElement(new QueueDiagramElement(new DiagramElementObject { Name = name, SRRootName = path }, DiagramElementSize.Normal));
        }

        /// <summary>Shows the print group under its new name.</summary>
        public void ModifyPrintGroup(string printGroupName, string newName)
        {
            foreach (DataObjectDiagramElement printGroup in PrintGroups.OfType<DataObjectDiagramElement>().Where(e => e.Name == printGroupName))
                printGroup.Name = newName;
            Invalidate();
        }

        public void LayoutDiagram()
        {
            OnLayout();
        }

        public void LayoutFlowchart()
        {
            OnLayout();
        }
    }

    public partial class DeviceDiagramElement
    {
        /// <summary>A device still to be configured: no data object yet, so a null device stands for it.</summary>
        public DeviceDiagramElement()
            : this(DeviceMgr.GetInstance().GetNullDevice())
        {
        }

        public string Id { get; set; }

        public bool Highlighted { get; set; }

        /// <summary>The print option the device is shown with.</summary>
        public Enum HighlightedOption { get; private set; }

        public void Highlight(Enum printOption)
        {
            HighlightedOption = printOption;
            Highlighted = true;
        }

        /// <summary>Shows the device the assistant configures, else reads the element's data object again.</summary>
        public void Setup(DeviceObject device, object queue, object releaseStation)
        {
            if (device != null && device.Device != null)
                DiagramObjectInterface = device.Device;
            if (device != null)
                Name = device.Name;
            UpdateElement();
        }

        /// <summary>Shows a device still to be configured under the name given to the element.</summary>
        public void Setup(object queue, object releaseStation)
        {
            ((Device)DiagramObjectInterface).DataRow[Queues.Queue.ColumnName.name] = Name;
            Setup(null, queue, releaseStation);
        }
    }

    /// <summary>A multi-function device with the product's software built in.</summary>
    public class MultiFunctionPeripheralDiagramElement : DeviceDiagramElement
    {
    }

    /// <summary>A device released through a station on a server.</summary>
    public class ServerEnabledPeripheralDiagramElement : DeviceDiagramElement
    {
    }

    internal static partial class Overview
    {
        /// <summary>The product's printers: every device the assistant offers, with the print option it takes (spooled when released at a station).</summary>
        public static IEnumerable<Printer> ElteLixPrinters
        {
            get
            {
                return PrintMigrationAssistant.DeviceCache.GetDeviceList(DeviceControlType.EvritroControlled, false).Select(d => new Printer
                {
                    DeviceMasterId = d.Id,
                    SlaveId = d.Id,
                    DeviceType = d.ManagedDeviceFunctions,
                    SupportedPrintOption = d.ReleaseStationsExist ? PrintOptionType.Spooled : PrintOptionType.Direct
                }).ToList();
            }
        }
    }
}

namespace ElteLix.Administrator.ContextViews.Queues
{
    using ElteLix.Administrator.ContextViews.Devices;

    /// <summary>A printer of the product: a device (the slave) under its master device, its functions and print option.</summary>
    public class Printer
    {
        public int DeviceMasterId { get; set; }
        public int SlaveId { get; set; }
        public ManagedDeviceFunctionType DeviceType { get; set; }
        public PrintOptionType SupportedPrintOption { get; set; }
    }
}
