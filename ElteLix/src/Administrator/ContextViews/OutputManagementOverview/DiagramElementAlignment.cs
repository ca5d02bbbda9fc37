/*
 * Horizontal alignment of a diagram element, from Left at 0 through Right at 2.
 */
namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    public enum DiagramElementAlignment
    {
        Left, Middle, Right
    }
}
