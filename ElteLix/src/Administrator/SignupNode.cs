namespace ElteLix.Administrator
{
    using Microsoft.ManagementConsole;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.Query;
    using ElteLix.Administrator.Security;
    using System.Security.Permissions;

    [ApplicationRolePermission(SecurityAction.Demand, Role="Evritro Administrator"), ApplicationNamePermission(SecurityAction.Demand, RequiredName="Evritro Administrator", BuiltAs="Evritro Remote"), LicenseFeaturePermission(SecurityAction.Demand, Feature=8192L, FeatureDescription="Reservations")]
    public class SignupNode : AdminScopeNode
    {
        public SignupNode() : base(Application.LocalizedString.GetString("K009932929B"), true)
        {
            base.EnabledStandardVerbs = StandardVerbs.Refresh;
            NodeHelpUrl = Application.LocalizedString.GetRootUrl("K009932929");
            base.SelectionData = new SelectionData("Context:Signup", "Access Context");
            base.Children.Add(new SelectionNode(base.ScopeSnapIn.SingleSelectionState, Application.LocalizedString.GetString("K002832833")));
        }

        protected override void OnExpand(AsyncStatus status)
        {
            this.ExpandNode();
        }

        public override void ExpandNode()
        {
        }
    }
}
