using System.Drawing;
using System.Windows.Forms;
using ElteLix.Administrator.Controls.Diagram;
using ElteLix.Library.Utility;
using ElteLix.SecureRelease.Contracts;
using ElteLix.Communications.Extensions;
using Microsoft.Win32;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    public partial class PrintGroupDiagramElement : DataObjectDiagramElement
    {
        public PrintGroupDiagramElement(IDiagramObjectInterface diagramObjectInterface)
            : base(diagramObjectInterface)
        {
            // Apply default styles to show current configuration.
            IsFiltered = DiagramObjectInterface != null;
            ColumnType = (int)DiagramColumnType.DefaultColumn;
            Alignment = DiagramElementAlignment.Left;
            DrawConnectorFrom = false;
            DrawConnectorTo = true;

            // Enable 'Configuration Required' warning to start with.
            Warnings = DiagramElementWarnings.ConfigurationRequired;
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
                    return Localization.Load("OutputManagementOverview.Message", Utils.messageList, mapCode: "0D390172"/* STR_MSG_GROUP_NO_DEVICES */);

                default:
                    return base.GetWarningMessage(warning);
            }
        }

        public override void OnDrawBackground(Graphics graphics)
        {
            base.OnDrawBackground(graphics); // Note this paints the entire background, so don't paint any borders here.
        }

        public override void OnDrawForeground(Graphics graphics)
        {
            base.OnDrawForeground(graphics);
        }
    }
}
