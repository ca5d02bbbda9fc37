using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    /// <summary>
    /// The desired size of an element in the diagram.
    /// </summary>
    public enum DiagramElementSize
    {
        Element,
        Large,
        Medium,
        Small,
        Minimum = Small,
        MinSize = Small,
        Normal = Medium
    }
}
