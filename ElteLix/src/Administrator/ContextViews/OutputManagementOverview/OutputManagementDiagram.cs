/*
 * A canvas that lays out queues, print groups and devices in three columns headed Source, Filter
 * and Target. The root element always sits at index 0 of DiagramObjects. OnLayout and
 * OnDrawBackground both copy the requested column widths into VisibleColumnWidths and re-run
 * PositionElements. PositionElements places each element at the right edge of its type's column
 * and stacks children vertically, centred on their parent. DrawConnectors then draws bracket lines
 * along the parent-child links. The class also raises ElementDragDrop through HandleDragDropEvent
 * and builds tooltip text and information items from per-type UI wrappers.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.Controls.Diagram;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    public partial class OutputManagementDiagram : ElteLix.Administrator.Controls.Diagram.Canvas
    {
        /// <summary>
        /// X positions below this value count as header area, where ElementAt returns null. The
        /// default column widths are a third of the control width minus this value.
        /// </summary>
        public const int HeaderWidth = 120;

        private DragDropEventHandler _dragDropEventHandler;

        /// <summary>
        /// The requested widths of the three columns, written by SetColumnWidth. Drawing and offset
        /// calculations read the adjusted copy in VisibleColumnWidths.
        /// </summary>
        int[] columnWidths = new int[3];

        string toolTipTitle;
        string toolTipDescription;
        /// <summary>
        /// Set as a side effect of DiagramObjectToolTip, together with toolTipTitle and
        /// toolTipDescription.
        /// </summary>
        DiagramElement tooltipDiagramElement;

        /// <summary>
        /// Applied to the root only in the constructor. At that point the property still holds its
        /// default of (0,0).
        /// </summary>
        public Point RootLocation { get; set; }
        // The location of the root element
        bool DisplayDevicechainerrormessage;
        /// <summary>
        /// The root is index 0 of DiagramObjects, and Clear keeps that entry.
        /// </summary>
        public DiagramElement Root
        {
            get { return this.DiagramObjects[0]; }
        }

        public bool DisableErrorsWarnings
        {
            get { return DiagramObject.DisableErrorsWarnings; }
            set { DiagramObject.DisableErrorsWarnings = value; }
        }

        // Methods

        public override void Clear()
        {
            // Removes every object after index 0 so the root survives. It then empties the root's
            // children and connections before the base clear runs.
            DiagramObjects.RemoveRange(1, DiagramObjects.Count - 1);
            Root.ChildElements.Clear();
            Root.Connections.Clear();
            base.Clear();
        }

        public override ElteLix.Administrator.Controls.Diagram.Element ElementAt(System.Drawing.Point location)
        {
            // Clicks inside the header strip never hit an element, which also blocks drag targets
            // there.
            if (location.X < HeaderWidth)
                return null;

            return base.ElementAt(location);
        }

        protected override void SetupVerticalScrollBar(System.Windows.Forms.VScrollBar verticalScrollBar)
        {
            verticalScrollBar.Minimum = 0;
            // The vertical range follows the root's height plus bottom padding. LargeChange is one
            // 36th of the client height, so 720 px gives 20.
            verticalScrollBar.Maximum = Root.Height + Padding.Bottom;
            verticalScrollBar.SmallChange = Padding.Bottom;
            verticalScrollBar.LargeChange = (int)(((float)ClientSize.Height / 36));
        }

        protected override void AdjustVerticalScrollBar(System.Windows.Forms.VScrollBar verticalScrollBar)
        {
            verticalScrollBar.Maximum = Padding.Bottom + Root.Height;
        }

        protected override void SetupHorizontalScrollBar(System.Windows.Forms.HScrollBar horizontalScrollBar)
        {
            base.SetupHorizontalScrollBar(horizontalScrollBar);
        }

        protected override void AdjustHorizontalScrollBar(System.Windows.Forms.HScrollBar horizontalScrollBar)
        {
            // Re-runs the base setup so the horizontal range is rebuilt on each adjustment.
            base.SetupHorizontalScrollBar(horizontalScrollBar);
        }

        protected override void OnDrawHeaderBackground(System.Drawing.Graphics graphics, System.Drawing.Rectangle headerArea)
        {
            base.OnDrawHeaderBackground(graphics, headerArea);
        }

        protected override void OnDrawHeaderForeground(System.Drawing.Graphics graphics, System.Drawing.Rectangle headerArea)
        {
            // Each header label fills the bottom header-height strip of its column, less one
            // border width. Column 1 starts after column 0, and column 2 starts after both.
            OnDrawHeaderText(graphics, new Rectangle(
                new Point(headerArea.Left, headerArea.Bottom - Element.GetAttributesHeaderHeight()),
                new Size(GetColumnWidth(0) - Element.GetAttributesBorderSize().Width, Element.GetAttributesHeaderHeight())), eLocalization.Instance.GetText(341, "SOURCE", ""), StringAlignment.Center);

            OnDrawHeaderText(graphics, new Rectangle(
                new Point(headerArea.Left + GetColumnWidth(0), headerArea.Bottom - Element.GetAttributesHeaderHeight()),
                new Size(GetColumnWidth(1) - Element.GetAttributesBorderSize().Width, Element.GetAttributesHeaderHeight())), eLocalization.Instance.GetText(342, "FILTER", ""), StringAlignment.Center);

            OnDrawHeaderText(graphics, new Rectangle(
                new Point(headerArea.Left + GetColumnWidth(0) + GetColumnWidth(1), headerArea.Bottom - Element.GetAttributesHeaderHeight()),
                new Size(GetColumnWidth(2) - Element.GetAttributesBorderSize().Width, Element.GetAttributesHeaderHeight())), eLocalization.Instance.GetText(343, "TARGET", ""), StringAlignment.Center);
        }

        protected override void OnDrawFinalLayer(System.Drawing.Graphics graphics, System.Drawing.Rectangle visibleArea)
        {
            base.OnDrawFinalLayer(graphics, visibleArea);
        }

        protected override void OnDrawBackground(System.Drawing.Graphics graphics, System.Drawing.Rectangle visibleArea)
        {
            // Positions are recomputed on every background paint, before the connectors are drawn,
            // so the lines follow the current locations.
            DiagramObject.DrawHeaders(graphics);
           
            // Resets VisibleColumnWidths to the requested widths, replacing the adjustments made
            // in OnLayout for this paint.
            columnWidths.CopyTo(VisibleColumnWidths, 0);

            Size size = PositionElements(DiagramObjects[0], Padding.Left, Padding.Top, DiagramObjects);

            DrawConnectors(graphics, visibleArea, DiagramObjects[0], DiagramObjects);
            base.OnDrawBackground(graphics, visibleArea);

        }

        protected virtual void OnDrawHeaderText(Graphics graphics, Rectangle headerRectangle, string text, StringAlignment stringAlignment)
        {
            var textRectangle = new Rectangle(
                                new Point(headerRectangle.Left, headerRectangle.Top),
                                new Size(headerRectangle.Width, headerRectangle.Height));

            var textFont = Element.GetAttributesHeaderFont();
            TextRenderer.DrawText(graphics, text, textFont, textRectangle, Color.Black);
        }

        // Object methods

        public override ElteLix.Administrator.Controls.Diagram.Element Add(ElteLix.Administrator.Controls.Diagram.Element element)
        {
            return base.Add(element);
        }

        /// <summary>
        /// Walks the tree depth first from 'from'. It draws a connector for each link whose end
        /// element is in the connections list.
        /// </summary>
        private void DrawConnectors(Graphics graphics, Rectangle visibleArea, DiagramElement from, List<DiagramElement> connections)
        {
            foreach (var link in from.links)
            {
                if (connections.Contains(link.to))
                    OnDrawConnector(graphics, visibleArea, from, link.to);
            }

            foreach (var child in from.children)
                DrawConnectors(graphics, visibleArea, child, connections);
        }

        /// <summary>
        /// Draws a three-segment bracket between the two elements' mid-heights, near the right edge
        /// of column 0 whatever their types. toX lies one border width left of fromX. For example,
        /// a column 0 width of 300 and a border of 4 give fromX 296 and toX 292.
        /// </summary>
        private void OnDrawConnector(Graphics graphics, Rectangle visibleArea, DiagramElement from, DiagramElement to)
        {
            int fromX = GetColumnWidth(0) - Element.GetAttributesBorderSize().Width;
            int fromY = from.LocationParent.Y + (from.Height / 2);
            int toX = fromX - Element.GetAttributesBorderSize().Width;
            int toY = to.LocationParent.Y + (to.Height / 2);

            using (var pen = new System.Drawing.Pen(System.Drawing.Color.Black, 1))
            {
                graphics.DrawLine(pen, fromX, fromY, toX, fromY);
                graphics.DrawLine(pen, toX, fromY, toX, toY);
                graphics.DrawLine(pen, toX, toY, fromX, toY);
            }
        }

        public void AddConnection(DiagramElement from, DiagramElement to)
        {
            from.AddLink(to);
        }

        /// <summary>
        /// Also links parent to child, so the connector between them is drawn.
        /// </summary>
        public void AddChild(DiagramElement parent, DiagramElement child)
        {
            parent.AddChild(child);
            AddConnection(parent, child);
        }

        public OutputManagementDiagram() : base()
        {
            // The left padding of 40 is later taken off the visible source column in OnLayout.
            Padding = new Padding(40, 6, 0, 6);

            // Each column gets a third of the width beyond the header. For example, Width 720
            // gives (720-120)/3 = 200.
            for (int x = 0; x < 3; x++)
                SetColumnWidth(x, (this.Width - HeaderWidth) / 3);


            Root.State = ElteLix.Administrator.Controls.Diagram.ElementState.Unselected;
            Root.Location = RootLocation;
        }

        public event DragDropEventHandler ElementDragDrop
        {
            add { _dragDropEventHandler += value; }
            remove { _dragDropEventHandler -= value; }
        }

        /// <summary>
        /// Raises ElementDragDrop only when there is at least one subscriber.
        /// </summary>
        public void HandleDragDropEvent(DiagramElement target, DiagramElement source)
        {
            if (_dragDropEventHandler != null)
                _dragDropEventHandler(this, new OutputManagementDragDropEventArgs(target, source));
        }

        /// <summary>
        /// Forces a layout pass from outside without naming an affected control.
        /// </summary>
        public void OnLayout()
        {
            OnLayout(new LayoutEventArgs(null, System.String.Empty));
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            // Redefine width to include three columns 
            for (int x = 0; x < 3; x++)
                SetColumnWidth(x, (this.Width - HeaderWidth) / 3);


            // Starts from the requested widths. The source column shrinks by the left padding. The
            // filter column grows by the width PositionElements returns, which is always 0, and
            // that call also places every element. The target column grows by half the control
            // width. For example, Width 720 with padding 40 gives 160, 200 and 560.
            columnWidths.CopyTo(VisibleColumnWidths, 0);

            // source column
            VisibleColumnWidths[0] -= Padding.Left;

            // filter column
            VisibleColumnWidths[1] += PositionElements(DiagramObjects[0], Padding.Left, Padding.Top, DiagramObjects).Width;

            // target column
            VisibleColumnWidths[2] += (int)(this.Width * .5);

            base.OnLayout(e);
        }

        /// <summary>
        /// Returns the adjusted visible width, not the value stored by SetColumnWidth.
        /// </summary>
        public int GetColumnWidth(int index)
        {
            return VisibleColumnWidths[index];
        }

        /// <summary>
        /// Takes effect only at the next copy into VisibleColumnWidths, in OnLayout or in a
        /// background paint.
        /// </summary>
        public void SetColumnWidth(int index, int width)
        {
            columnWidths[index] = width;
        }

        /// <summary>
        /// Sums the visible widths from fromColumn to toColumn inclusive. For example, widths 160,
        /// 200 and 560 give 360 for columns 0 to 1.
        /// </summary>
        private int ColumnSpanWidth(int fromColumn, int toColumn)
        {
            int width = 0;

            for (int index = fromColumn; index <= toColumn; ++index)
                width += VisibleColumnWidths[index];

            return width;
        }

        /// <summary>
        /// Maps a queue to column 0, a print group to column 1, and a device or squash terminal to
        /// column 2. Every other type goes to column 1. It returns the right edge of that column.
        /// </summary>
        private int ColumnOffset(DiagramElement diagramElement)
        {
            // This function computes the object diagram element container and returns the column from 0 to 2 
            // so that the object can be offset to fit the column being displayed.

            int column = 0;

            switch (diagramElement.type)
            {
                case DiagramObjectType.Queue:
                    column = 0;
                    break;

                case DiagramObjectType.Printgroup:
                    column = 1;
                    break;

                case DiagramObjectType.Device:
                case DiagramObjectType.Squashterminal:
                    column = 2;
                    break;

                default:
                    column = 1;
                    break;
            }

            return ColumnSpanWidth(0, column);
        }

        /// <summary>
        /// Returns an X that right-aligns 'to' against its column's right edge, less one border
        /// width. For example, a device 100 wide with widths 160, 200 and 560 and a border of 4
        /// gives 920-100-4 = 816.
        /// </summary>
        private int ParentOffset(DiagramElement from, DiagramElement to)
        {
            int fromColumn = 0;

            switch (from.type)
            {
                case DiagramObjectType.Queue:
                    fromColumn = 0;
                    break;
                case DiagramObjectType.Printgroup:
                    fromColumn = 1;
                    break;
                case DiagramObjectType.Device:
                case DiagramObjectType.Squashterminal:
                    fromColumn = 2;
                    break;
                default:
                    fromColumn = 1;
                    break;
            }
             
            int toColumn = 0;

            switch (to.type)
            {
                case DiagramObjectType.Queue:
                    toColumn = 0;
                    break;
                case DiagramObjectType.Printgroup:
                    toColumn = 1;
                    break;
                case DiagramObjectType.Device:
                case DiagramObjectType.Squashterminal:
                    toColumn = 2;
                    break;
                default:
                    toColumn = 1;
                    break;
            }

            return ColumnSpanWidth(0, toColumn) - to.Size.Width - Element.GetAttributesBorderSize().Width;
        }

        /// <summary>
        /// Places 'from' at its column position plus shiftLeft, and at shiftTop. The children's
        /// block is centred on the parent, and each child advances by its own depth times the
        /// parent's height. For example, height 40, depth 3 and top 100 put three depth-1 children
        /// at 60, 100 and 140. The method returns a zero width and a height of Height times depth.
        /// </summary>
        private Size PositionElements(DiagramElement from, int shiftLeft, int shiftTop, List<DiagramElement> connections)
        {
            from.LocationParent = new Point(ParentOffset(from.parent, from) + shiftLeft, shiftTop);

            int cumulativeDepth = MaximumCumulativeDepth(from, connections);

            int shiftChildTop = shiftTop + (from.Height / 2) - ((cumulativeDepth * from.Size.Height) / 2);

            foreach (var child in from.children)
            {
                int maximumCumulativeDepth = MaximumCumulativeDepth(child, connections);

                PositionElements(child, shiftLeft, shiftChildTop, connections);

                shiftChildTop += maximumCumulativeDepth * from.Size.Height;
            }

            return new Size(0, from.Height * cumulativeDepth);
        }

        /// <summary>
        /// A leaf gives 1. A listed element with children gives its child count. The method then
        /// returns the largest value found anywhere in the subtree. For example, a print group with
        /// three listed queue children gives 3, unless a descendant has more children.
        /// </summary>
        private int MaximumCumulativeDepth(DiagramElement from, List<DiagramElement> connections)
        {
            int maximumCumulativeDepth = 1;

            if (connections.Contains(from) && from.children.Count > 0)
                foreach (var child in from.children)
                    maximumCumulativeDepth = from.children.Count;

            foreach (var child in from.children)
            {
                int value = MaximumCumulativeDepth(child, connections);

                if (value > maximumCumulativeDepth)
                    maximumCumulativeDepth = value;
            }

            return maximumCumulativeDepth;
        }

        /// <summary>
        /// Places elements the same way as PositionElements, except each child advances by the
        /// child's own height rather than the parent's, and no size is returned.
        /// </summary>
        public void ShiftDiagramElementLocation(DiagramElement from, int shiftLeft, int shiftTop, List<DiagramElement> connections)
        {
            from.LocationParent = new Point(ParentOffset(from.parent, from) + shiftLeft, shiftTop);

            int cumulativeDepth = MaximumCumulativeDepth(from, connections);

            int shiftChildTop = shiftTop + (from.Height / 2) - ((cumulativeDepth * from.Size.Height) / 2);

            foreach (var child in from.children)
            {
                int maximumCumulativeDepth = MaximumCumulativeDepth(child, connections);

                ShiftDiagramElementLocation(child, shiftLeft, shiftChildTop, connections);

                shiftChildTop += maximumCumulativeDepth * child.Height;
            }
        }

        /// <summary>
        /// A queue with a non-empty job_control_jdf is never reported. Otherwise the check applies
        /// only to queues with other_pdl set.
        /// </summary>
        bool PrintDriverProcessorMisMatch(ElteLix.Administrator.ContextViews.Queues.Queue queue)
        {
            // if Jobcontrol jdf checked, then do not return error, as default format is J2xp
            if (queue.job_control_jdf != null && queue.job_control_jdf != "")
                return false;
            // Check if adobe ps/pcl and check the following
            // - If connected device has microsoft or pscript or Xrite as driver name set in print server configuration
            // - If queue printing_style PCL but no Pcl device
            if (queue.other_pdl)
            {
                // Reports a mismatch when there is a format conversion but no prepress interface,
                // and the driver name matches one of the listed names. The match is
                // case-insensitive because of ToUpper.
                if (queue.FormatConvert != null && queue.PrepressInterface == null)
                    {
                        if (queue.FormatConvert.driver_name.ToUpper() == "MSXPSDRV" || queue.FormatConvert.driver_name.ToUpper() == "PSCRIPT5" || queue.FormatConvert.driver_name.ToUpper() == "XRITE" || queue.FormatConvert.driver_name.ToUpper() == "ADOBEPS5")
                        {
                            return true;
                        }
                    }
                    if (queue.printing_style == 1 || queue.printing_style == 3)
                    {
                        // For printing style 1 or 3, reports a mismatch when no device has that
                        // style and no queue whose printer is this queue's id has it either.
                        // SingleOrDefault throws if more than one queue matches.
                        var devices = (from device in Office.DataContext.devices
                                       where device.printing_style == queue.printing_style
                                       select device).ToList();
                        if (devices.Count == 0)
                        {
                            var sharedQueue = Office.DataContext.queues.SingleOrDefault(q => q.printer == queue.id);
                            if (sharedQueue == null || sharedQueue.printing_style != queue.printing_style) return true;
                        }
                    }
            }
            return false;
        }
        /// <summary>
        /// Only devices do anything here. A device's chaining error text is shown once in a message
        /// box and then cleared. After that the instance-wide flag stops any other device's message
        /// from being shown.
        /// </summary>
        private void DiagramObjectDrawAdornments(Graphics graphics, DiagramElement diagramElement)
        {
            switch (diagramElement.type)
            {
                case DiagramObjectType.Device:
                    if (diagramElement.DeviceChainingErrorText != "" && !DisplayDevicechainerrormessage)
                    {
                        MessageBox.Show(diagramElement.DeviceChainingErrorText);
                        DisplayDevicechainerrormessage = true;
                        diagramElement.DeviceChainingErrorText = ""; // Display message only once for each device
                    }
                    break;
                case DiagramObjectType.Squashterminal:
                    break;
                case DiagramObjectType.Root:
                default:
                    return;
            }
        }

        /// <summary>
        /// Returns the information item whose ToolTip equals the reason's enum name. It returns
        /// null when the element type has no items or none match.
        /// </summary>
        private System.Drawing.Design.PropertyValueUIItem GetPropertyUIValueItem(DiagramElement diagramElement, InformationReason reason)
        {
            var items = GetPropertyUIValueItems(diagramElement);
            if (items == null || items.Length == 0) return null;
            return items.Where(item => item.ToolTip == reason.ToString()).FirstOrDefault();
        }

        /// <summary>
        /// Wraps the element's queue, print group, device or job in its UI class and returns that
        /// wrapper's information items. Other types return null.
        /// </summary>
        private System.Drawing.Design.PropertyValueUIItem[] GetPropertyUIValueItems(DiagramElement diagramElement)
        {
            switch (diagramElement.type)
            {
                case DiagramObjectType.Queue:
                {
                    ElteLix.Library.PrinterConfiguration.QueueUI queueUI = new ElteLix.Library.PrinterConfiguration.QueueUI(diagramElement.queue);
                    return queueUI.information_items;
                }
                case DiagramObjectType.Printgroup:
                {
                    ElteLix.Library.PrinterConfiguration.PrintGroupUI printGroupUI = new ElteLix.Library.PrinterConfiguration.PrintGroupUI(diagramElement.printgroup);
                    return printGroupUI.information_items;
                }
                case DiagramObjectType.Device:
                {
                    ElteLix.Library.PrinterConfiguration.DeviceUI deviceUI = new ElteLix.Library.PrinterConfiguration.DeviceUI(diagramElement.device);
                    return deviceUI.information_items;
                }
                case DiagramObjectType.Releasestation:
                {
                    ElteLix.Library.PrinterConfiguration.JobConfigurationUI jobControlUI = new ElteLix.Library.PrinterConfiguration.JobConfigurationUI(diagramElement.Job);
                    return jobControlUI.information_items;
                }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Fills toolTipTitle and toolTipDescription as a side effect and returns the tooltip text
        /// for the element's type.
        /// </summary>
        private string DiagramObjectToolTip(DiagramElement diagramElement)
        {
            switch (diagramElement.type)
            {
                case DiagramObjectType.Queue:
                {
                    ElteLix.Library.PrinterConfiguration.QueueUI queueUI = new ElteLix.Library.PrinterConfiguration.QueueUI(diagramElement.queue);
                    toolTipTitle = queueUI.title;
                    toolTipDescription = queueUI.description;
                    return queueUI.tooltip_text;
                }
                case DiagramObjectType.Printgroup:
                {
                    ElteLix.Library.PrinterConfiguration.PrintGroupUI printGroupUI = new ElteLix.Library.PrinterConfiguration.PrintGroupUI(diagramElement.printgroup);
                    toolTipTitle = printGroupUI.title;
                    toolTipDescription = printGroupUI.description;
                    return printGroupUI.tooltip_text;
                }
                case DiagramObjectType.Device:
                {
                    ElteLix.Library.PrinterConfiguration.DeviceUI deviceUI = new ElteLix.Library.PrinterConfiguration.DeviceUI(diagramElement.device);
                    toolTipTitle = deviceUI.title;
                    toolTipDescription = deviceUI.description;

                    // Applies to a device that is the printer of an inserted or modified queue
                    // whose extended-info record is not itself inserted or modified. The
                    // unfiltered-delegation note is appended to the description. If the print
                    // server's message is non-empty, it is appended too, with %%PIN%% shown as
                    // <PIN>.
                    if (Office.DataContext.queues.Where(q=>q.IsInserted || q.IsModified).Select(q => q.printer).Contains(diagramElement.device.id) && !Office.DataContext.device_ext_info.Where(q => q.IsInserted || q.IsModified).Select(q => q.device_id).Contains(diagramElement.device.device_ext_info.device_id))
                    {
                        toolTipDescription += "\r\nFilter - None - any data will be printed as is from delegated queue, please check configuration of encryption and paired device on the device context view. \r\n" + (diagramElement.device.print_server != null && diagramElement.device.print_server.PrimaryKey != null && diagramElement.device.print_server.device_ext_info.value != null && diagramElement.device.print_server.device_ext_info.value != "" ? "Device will display a security message " + diagramElement.device.print_server.device_ext_info.value.Replace("%%PIN%%", "<PIN>") : "");
                    }
                    return deviceUI.tooltip_text;
                }
                case DiagramObjectType.Releasestation:
                {
                    ElteLix.Library.PrinterConfiguration.JobConfigurationUI jobControlUI = new ElteLix.Library.PrinterConfiguration.JobConfigurationUI(diagramElement.Job);
                    toolTipTitle = jobControlUI.title;
                    toolTipDescription = jobControlUI.description;
                    return jobControlUI.tooltip_text;
                }
       
                default:
                    // Other types use the diagram name as both the title and the description.
                    toolTipTitle = diagramElement.DiagramName;
                    toolTipDescription = diagramElement.DiagramName;
                    return "No extended information found";
            }
        }

        public delegate void DragDropEventHandler(object sender, OutputManagementDragDropEventArgs e);
    }

    public partial class OutputManagementDragDropEventArgs : System.EventArgs
    {
        /// <summary>
        /// Holds the dragged source element that is exposed through Source.
        /// </summary>
        private DiagramElement m_target;
        private DiagramElement m_object;

        public OutputManagementDragDropEventArgs(DiagramElement target, DiagramElement source)
        {
            m_target = target;
            m_object = source;
        }

        public DiagramElement Target
        {
            get { return m_target; }
            private set { m_target = value; }
        }

        public DiagramElement Source
        {
            get { return m_object; }
            private set { m_object = value; }
        }
    }
}
