namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    /// <summary>The kind of object a diagram element stands for.</summary>
    public enum DiagramObjectType
    {
        Root,
        Printgroup,
        Queue,
        Device,
        Releasestation,
        Squashterminal
    }
}
