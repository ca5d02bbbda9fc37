namespace ElteLix.Administrator
{
    using Microsoft.ManagementConsole;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.ComputerGroups;
    using ElteLix.Administrator.ContextViews.Computers;
    using ElteLix.Administrator.Query;
    using ElteLix.Administrator.Security;
    using System.Security.Permissions;

    [ApplicationRolePermission(SecurityAction.Demand, Role="Evritro Administrator"), ApplicationNamePermission(SecurityAction.Demand, RequiredName="Evritro Administrator", BuiltAs="Evritro Remote")]
    public class ComputerGroupsNode : AdminLeafScopeNode
    {
        public ComputerGroupsNode() : base(Application.LocalizedString.GetString("K005737422B"))
        {
            base.EnabledStandardVerbs = StandardVerbs.Delete | StandardVerbs.Refresh;
            base.Children.Add(new SelectionNode(((AdminSnapIn) base.Scope).SingleSelectionState, Application.LocalizedString.GetString("K005237454H")));
            FormViewDescription description = base.AddFormViewDescription(base.DisplayName, typeof(DataObjectFormView), typeof(ComputerGroupDataView), true);
        }
    }
}
