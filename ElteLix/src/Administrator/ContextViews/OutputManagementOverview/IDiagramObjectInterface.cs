/*
 * Contracts for objects drawn in the output management diagram, covering name, image, string
 * resource root, size calculation and foreground drawing, plus an optional tooltip title and
 * description.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    public interface IDiagramObjectInterface
    {
        string Name { get; }

        void OnDrawForeground(Graphics graphics, DiagramElement diagramElement);

        Size CalculateSize(DiagramElement diagramElement);

        Image Image { get; }
        string SRRootName { get; }
    }

    public interface IDiagramObjectInterfaceToolTip
    {
        string ToolTipTitle { get; }
        string ToolTipDescription { get; }
    }
}
