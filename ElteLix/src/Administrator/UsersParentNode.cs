namespace ElteLix.Administrator
{
    using Microsoft.ManagementConsole;
    using ElteLix.Administrator.ContentPages;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.Users;
    using ElteLix.Administrator.Security;
    using System.Security.Permissions;

    [XmlPermission(SecurityAction.Demand, Xml="<permissions><permission><resource name=\"\" type=\"Context:User Groups\" privileges=\"Access Context\"/><resource name=\"Evritro Administrator\" type=\"Application Role\" privileges=\"Any Privilege\"/></permission><permission><resource name=\"\" type=\"Context:User Accounts\" privileges=\"Access Context\"/></permission></permissions>")]
    public class UsersParentNode : AdminScopeNode
    {
        public UsersParentNode() : base(Application.LocalizedString.GetString("K014238166B"), true)
        {
            base.EnabledStandardVerbs = StandardVerbs.Refresh;
            base.Children.Add(new SelectionNode(((AdminSnapIn) base.Scope).SingleSelectionState, Application.LocalizedString.GetString("K014638202")));
            NodeHelpUrl = Application.LocalizedString.GetRootUrl("K014238166");
            base.SelectionData = new SelectionData("Context:Users");
        }

        protected override void OnExpand(AsyncStatus status)
        {
            this.ExpandNode();
        }

        public override void ExpandNode()
        {
            if (Application.GetPrivileges("Context:User Accounts").Length == 1)
            {
                base.Children.Add(new UsersNode());
            }
            if (Application.GetPrivileges("Context:User Groups").Length == 1)
            {
                base.Children.Add(new UserGroupsNode());
            }
        }
    }
}
