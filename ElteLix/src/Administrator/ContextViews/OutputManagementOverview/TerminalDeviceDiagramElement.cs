/*
 * Combines a release station element and a printer element into one diagram element 320 pixels
 * wide. Background drawing lays them out: the station goes at the top and the printer is indented
 * 32 pixels below it, and Size grows to their summed heights. Foreground drawing then paints their
 * images at those locations. Extra marks are added for modified stations or devices, a translucent
 * shade covers the printer when the element is not selected, and marker text is drawn for
 * large-marker devices. Selecting the element refreshes the station's ConfigurationRequired flag
 * from its dirty state and asks the device to update its operability.
 */
using System.Drawing;
using System.Windows.Forms;
using ElteLix.Administrator.Controls.Diagram;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Library.Utility;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    /// <summary>
    /// For holding a release station/device combo.
    /// </summary>
    public class TerminalDeviceDiagramElement : DiagramElement
    {
        /// <summary>
        /// Either child may be null, and every use below checks for that.
        /// </summary>
        ReleaseStationDiagramElement releaseStation;
        PrinterDiagramElement printer;

        /// <summary>
        /// Constructor.
        /// </summary>
        public TerminalDeviceDiagramElement()
        {
            Allowed = true;
            ColumnType = (int)DiagramColumnType.DefaultColumn;
            Alignment = DiagramElementAlignment.Left;
            DrawConnectorFrom = true;
            DrawConnectorTo = true;
            // Starts false, so the white blanking in OnDrawForeground happens only after something
            // sets it.
            ConfigurationRequired = false;
        }

        public override bool IsSelected
        {
            get
            {
                return base.IsSelected;
            }
            set
            {
                base.IsSelected = value;
                // Only selection, not deselection, triggers the refresh. The station's
                // ConfigurationRequired copies IsDirty at that moment and is not kept in step
                // afterwards.
                if (value)
                {
                    if (ReleaseStation != null && ReleaseStation.DiagramObjectInterface is EvritroStations.ReleaseStation)
                    {
                        ReleaseStation.ConfigurationRequired = ((EvritroStations.ReleaseStation)ReleaseStation.DiagramObjectInterface).IsDirty;
                    }
                    if (Printer != null && Printer.DiagramObjectInterface is Devices.Device)
                    {
                        ((Devices.Device)Printer.DiagramObjectInterface).UpdateDeviceOperability(true);
                    }
                }
            }
        }

        /// <summary>
        /// The release station.
        /// </summary>
        public ReleaseStationDiagramElement ReleaseStation
        {
            get { return releaseStation; }
            set
            {
                releaseStation = value;
            }
        }


        /// <summary>
        /// The printer.
        /// </summary>
        public PrinterDiagramElement Printer
        {
            get { return printer; }
            set
            {
                printer = value;
            }
        }

        /// <summary>
        /// Update the location of the group.
        /// </summary>
        public void UpdatePosition()
        {
            // Match cumulative size of children.
            CumulativeSize = new Size(320, 0);

            // The printer goes below the station only when the station is visible. Example: a
            // visible station 64 high puts the printer at (32, 64), and a hidden one puts it at
            // (32, 0).
            int top = 0;
            if (this.ReleaseStation != null && ReleaseStation.Visible)
            {
                top = ReleaseStation.Size.Height;
            }
            if (this.Printer != null)
            {
                Printer.Location = new Point(32, top);
            }
            if (this.ReleaseStation != null)
            {
                ReleaseStation.Location = new Point(0, 0);
            }
        }

        /// <summary>
        /// Called when the element is drawn in the normal state.
        /// </summary>
        /// <param name="graphics">The device context.</param>
        public override void OnDrawBackground(Graphics graphics)
        {
            // Size is reset to zero height on each paint and regrown, so it follows the children's
            // current heights. Example: a station 48 high and a printer 64 high give the station Y
            // 0, the printer (32, 48) and a Size of 320 by 112. Unlike UpdatePosition, this does
            // not check the station's Visible flag.
            Size = new Size(320, 0);

            if (ReleaseStation != null)
            {
                ReleaseStation.Location = new Point(0, Size.Height);
                Size = new Size(320, Size.Height + ReleaseStation.Size.Height);
            }

            if (Printer != null)
            {
                Printer.Location = new Point(32, Size.Height);
                Size = new Size(320, Size.Height + Printer.Size.Height);
            }
        }

        /// <summary>
        /// Called to draw the element in the foreground in the normal state.
        /// </summary>
        /// <param name="graphics">The device context.</param>
        public override void OnDrawForeground(Graphics graphics)
        {
            // Blanks the whole element first, so that the children are painted over white.
            if (ConfigurationRequired && IsFaded)
            {
                graphics.FillRectangle(Brushes.White, new Rectangle(0, 0, Size.Width, Size.Height));
            }

            // Paint the release station first.
            if (ReleaseStation != null)
            {
                // Y offsets come from the last layout in OnDrawBackground or UpdatePosition. The
                // station image is always drawn at X 0.
                graphics.DrawImage(ReleaseStation.Image, new Point(0, ReleaseStation.Location.Y));

                if (ReleaseStation.DiagramObjectInterface is EvritroStations.ReleaseStation && ((EvritroStations.ReleaseStation)ReleaseStation.DiagramObjectInterface).IsDirty)
                {
                    // The modified mark for a dirty station is placed 8 pixels above the station's
                    // bottom edge, 40 from the left.
                    graphics.DrawImage(Resources.DiagramImages.DeviceSecureReleaseTerminalModified, new Point(32+8, ReleaseStation.Size.Height-8));
                }
            }
            // Paint the printer second.
            if (Printer != null)
            {
                graphics.DrawImage(Printer.Image, new Point(32, Printer.Location.Y));

                // Indicate not-selected state by shading.
                if (!IsSelected)
                {
                    // Alpha 128 gives a half-transparent white over exactly the printer image's
                    // bounds.
                    using (SolidBrush shadeBrush = new SolidBrush(Color.FromArgb(128, Color.White))) graphics.FillRectangle(shadeBrush, new Rectangle(32, Printer.Location.Y, Printer.Image.Width, Printer.Image.Height));
                }

                if (Printer.DiagramObjectInterface is Devices.Device && ((Devices.Device)Printer.DiagramObjectInterface).LargeMarker)
                {
                    // The marker text is drawn at the fixed point (40, 48), not relative to
                    // Printer.Location.
                    using (Font markerFont = new Font("Tahoma", 10, FontStyle.Bold)) graphics.DrawString("36", markerFont, Brushes.Black, new PointF(40, 48));
                }

                if (Printer.DiagramObjectInterface is Devices.Device && ((Devices.Device)Printer.DiagramObjectInterface).IsDirty)
                {
                    // The device's modified mark is drawn at the fixed point (84, 35).
                    graphics.DrawImage(Resources.DiagramImages.DevicePrinterModified, new Point(72+12, 48-13));
                }
            }
        }
    }
}
