using Microsoft.ManagementConsole;

namespace ElteLix.Administrator.ContextViews
{
    public partial class ContextViewHost
    {
        /// <summary>Shows the view of the name among the hosting scope node's views (nothing when the node has none of that name).</summary>
        public void ActivateViewByName(string name)
        {
            ScopeNode scopeNode = control.FromView == null ? null : control.FromView.ScopeNode;
            if (scopeNode == null)
                return;
            for (int index = 0; index < scopeNode.ViewDescriptions.Count; index++)
            {
                if (scopeNode.ViewDescriptions[index].DisplayName == name)
                {
                    scopeNode.ViewDescriptions.DefaultIndex = index;
                    return;
                }
            }
        }
    }
}
