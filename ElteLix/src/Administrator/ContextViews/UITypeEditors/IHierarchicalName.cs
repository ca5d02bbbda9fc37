namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>A list item that has a full (path-like) name besides its name.</summary>
    public interface IHierarchicalName
    {
        string FullName { get; }
    }
}
