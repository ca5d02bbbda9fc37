namespace ElteLix.Administrator.ContextViews.Groups
{
    /// <summary>The list of user groups that the user groups node shows.</summary>
    internal class GroupDataView : DataObjectView
    {
        public GroupDataView()
            : base(typeof(Group))
        {
        }
    }
}
