namespace ElteLix.Administrator
{
    /// <summary>Selecting a node of the scope tree from the default view.</summary>
    public partial class DefaultNodeFormView
    {
        /// <summary>Selects the node at the path ("parent/child") below the root.</summary>
        public void SelectScopePaneNodeUsingHierarchy(string nodePath)
        {
            Microsoft.ManagementConsole.ScopeNode node = AdminGlobal.adminSnapIn.FindScopeNode(nodePath);
            if (node != null)
                node.PerformDefaultAction();
        }
    }
}

namespace ElteLix.Administrator.ContentPages
{
    /// <summary>Selecting a node of the scope tree from a content page.</summary>
    internal partial class ContentPageFormView
    {
        public void SelectNode(string nodePath)
        {
            Microsoft.ManagementConsole.ScopeNode node = AdminGlobal.adminSnapIn.FindScopeNode(nodePath);
            if (node != null)
                node.PerformDefaultAction();
        }
    }
}
