using System.Drawing;
using System.ComponentModel;
using ElteLix.Administrator.Controls.Diagram;


namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    public partial class PrinterDiagramElement : DataObjectDiagramElement
    {
        TerminalDeviceDiagramElement terminalDevice;

        /// <summary>
        /// Generic constructor.
        /// </summary>
        public PrinterDiagramElement()
            : this(null)
        {
        }

        /// <summary>
        /// Constructor with a device.
        /// </summary>
        /// <param name="diagramObjectInterface"></param>
        public PrinterDiagramElement(IDiagramObjectInterface diagramObjectInterface)
            : base(diagramObjectInterface)
        {
        }

        /// <summary>
        /// The logical outcome of the position.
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
        /// Get or set the terminal device diagram element.
        /// </summary>
        public TerminalDeviceDiagramElement TerminalDevice
        {
            get { return terminalDevice; }
            set { terminalDevice = value; }
        }
    }

    /// <summary>
    /// Secure release queue.
    /// </summary>
    public partial class QueueDiagramElement : PrinterDiagramElement
    {
        public QueueDiagramElement(IDiagramObjectInterface diagramObjectInterface)
            : base(diagramObjectInterface)
        {
            // Apply default styles to show current configuration.
            ColumnType = (int)DiagramColumnType.Column1;
            ElteLix.Administrator.ContextViews.Queues.Queue queue = diagramObjectInterface as ElteLix.Administrator.ContextViews.Queues.Queue;
            if (queue != null)
            {
                queue.Hidden = false;
                if (queue.GetInformationMessage("RELATED_RELEASE_STATIONS", InformationReason.DisplayIndicator) != null)
                {
                    Warnings |= DiagramElementWarnings.ConfigurationRequired;
                }
                else
                {
                    if (queue.GetInformationMessage("SERVER_NODE_DISALLOWS_USEROUTPUTS", InformationReason.DisplayIndicator) != null)
                    {
                        Warnings |= DiagramElementWarnings.NoUnreleasedOutput;
                    }
                }
            }
        }

        /// <summary>
        /// Override to return a detailed warning message.
        /// </summary>
        /// <param name="warning">What type of warning.</param>
        /// <returns>The warning text.</returns>
        public override string GetWarningMessage(DiagramElementWarnings warning)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// The device hardware.
    /// </summary>
    public partial class DeviceDiagramElement : PrinterDiagramElement
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="diagramObjectInterface"></param>
        public DeviceDiagramElement(IDiagramObjectInterface diagramObjectInterface)
            : base(diagramObjectInterface)
        {
            // Apply default styles to show current configuration.
            Alignment = DiagramElementAlignment.Right;
            ColumnType = (int)DiagramColumnType.DefaultColumn;
            UpdateErrorWarningStatus();
        }

        /// <summary>
        /// Update the 'Error' and 'Warning' states, depending whether the device is inoperable or not, or requires configuration or not.
        /// </summary>
        protected void UpdateErrorWarningStatus()
        {
            Devices.Device device = DiagramObjectInterface as Devices.Device;

            if (!device.DeviceOperable)
            {
                // Inoperable - flag as an error.
                Errors |= DiagramElementErrors.ServerInoperable;
            }
            else
            {
                Errors &= ~DiagramElementErrors.ServerInoperable;
            }
            if (!device.ReleaseStationsExist)
            {
                Warnings |= DiagramElementWarnings.ConfigurationRequired;
            }
            else
            {
                Warnings &= ~DiagramElementWarnings.ConfigurationRequired;
            }
        }

        /// <summary>
        /// When a property changes, change the 'Error' and/or 'Warning' states accordingly.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void DiagramElement_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Update the flags based on element state.
            UpdateErrorWarningStatus();
        }

        /// <summary>
        /// Override to return a detailed error message.
        /// </summary>
        /// <param name="error">What type of error.</param>
        /// <returns>The error text.</returns>
        public override string GetErrorMessage(DiagramElementErrors error)
        {
            switch (error)
            {
                case DiagramElementErrors.ServerInoperable:
                    return Localization.Load("OutputManagementOverview.Message", Utils.messageList, mapCode: "0D390187"/* STR_MSG_DEVICE_INOPERABLE */);

                default:
                    return base.GetErrorMessage(error);
            }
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
                    return Localization.Load("OutputManagementOverview.Message", Utils.messageList, mapCode: "0D390178"/* STR_MSG_DEVICE_NO_RELEASE_STATION_OR_SITE */);

                default:
                    return base.GetWarningMessage(warning);
            }
        }
    }
}
