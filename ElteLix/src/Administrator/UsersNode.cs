namespace ElteLix.Administrator
{
    using Microsoft.ManagementConsole;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.Users;
    using ElteLix.Administrator.Query;
    using ElteLix.Administrator.Security;
    using System.Resources;
    using System.Security.Permissions;

    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:User Accounts", Privileges="Access Context")]
    public class UsersNode : AdminLeafScopeNode
    {
        public UsersNode() : base(Application.LocalizedString.GetString("K014138120B"))
        {
            base.EnabledStandardVerbs = StandardVerbs.Delete | StandardVerbs.Refresh;
            base.Children.Add(new SelectionNode(((AdminSnapIn) base.Scope).SingleSelectionState, Application.LocalizedString.GetString("K014738161Z")));
            FormViewDescription description = base.AddFormViewDescription(base.DisplayName, typeof(DataObjectFormView), typeof(UserDataView), true);
        }
    }
}
