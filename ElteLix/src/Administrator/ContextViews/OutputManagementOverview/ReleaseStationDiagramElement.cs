using System.Drawing;
using ElteLix.Administrator.Controls.Diagram;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    public partial class ReleaseStationDiagramElement : DataObjectDiagramElement
    {
        TerminalDeviceDiagramElement terminalDevice;

        public ReleaseStationDiagramElement(IDiagramObjectInterface diagramObjectInterface)
            : base(diagramObjectInterface)
        {
            Allowed = true;
            Alignment = DiagramElementAlignment.Left;
            DrawConnectorFrom = true;
            ColumnType = (int)DiagramColumnType.DefaultColumn;
        }

        /// <summary>
        /// Override to return a detailed warning message.
        /// </summary>
        /// <param name="warning">What type of warning.</param>
        /// <returns>The warning text.</returns>
        public override string GetWarningMessage(DiagramElementWarnings warning)
        {
            switch (warning)
            {
                case DiagramElementWarnings.ConfigurationRequired:
                    return Localization.Load("OutputManagementOverview.Message", Utils.messageList, mapCode: "0D390155"/* STR_MSG_RELEASE_STATION_NO_DEVICES */);

                default:
                    return base.GetWarningMessage(warning);
            }
        }

        /// <summary>
        /// The on-diagram position.
        /// </summary>
        public override Point Location
        {
            get
            {
                return base.Location;
            }
            set
            {
                base.Location = value;
            }
        }

        /// <summary>
        /// Whether this release station is attached to a releasable printer.
        /// </summary>
        public bool AttachedToReleasablePrinter
        {
            get;
            set;
        }

        /// <summary>
        /// The logical outcome of the visibility.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
                if (value == false)
                {
                    if (TerminalDevice != null)
                    {
                        TerminalDevice.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Get or set the printer diagram element.
        /// </summary>
        public TerminalDeviceDiagramElement TerminalDevice
        {
            get { return terminalDevice; }
            set { terminalDevice = value; }
        }
    }
}
