namespace ElteLix.Administrator
{
    using Microsoft.ManagementConsole;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.ComputerGroups;
    using ElteLix.Administrator.ContextViews.Computers;
    using ElteLix.Administrator.ContextViews.ComputerTypes;
    using ElteLix.Administrator.Query;
    using ElteLix.Administrator.Security;
    using System.Security.Permissions;

    [ApplicationRolePermission(SecurityAction.Demand, Role="Evritro Administrator"), ApplicationNamePermission(SecurityAction.Demand, RequiredName="Evritro Administrator", BuiltAs="Evritro Remote")]
    public class ComputersNode : AdminLeafScopeNode
    {
        public ComputersNode() : base(Application.LocalizedString.GetString("K005137367B"))
        {
            base.EnabledStandardVerbs = StandardVerbs.Delete | StandardVerbs.Refresh;
            base.Children.Add(new SelectionNode(((AdminSnapIn) base.Scope).SingleSelectionState, Application.LocalizedString.GetString("K005537403G")));
            base.AddFormViewDescription(base.DisplayName, typeof(DataObjectFormView), typeof(ComputerDataView), true);
        }
    }
}
