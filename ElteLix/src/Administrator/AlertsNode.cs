namespace ElteLix.Administrator
{
    using Microsoft.ManagementConsole;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.Alerts;
    using ElteLix.Administrator.Query;
    using ElteLix.Administrator.Security;
    using System.Resources;
    using System.Security.Permissions;

    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Alerts", Privileges="Access Context")]
    public class AlertsNode : AdminLeafScopeNode
    {
        public AlertsNode() : base(Application.LocalizedString.GetString("K012537742B"))
        {
            base.EnabledStandardVerbs = StandardVerbs.Delete | StandardVerbs.Refresh;
            base.Children.Add(new SelectionNode(((AdminSnapIn) base.Scope).SingleSelectionState, Application.LocalizedString.GetString("K012837788Z")));
            FormViewDescription item = base.AddFormViewDescription(base.DisplayName, typeof(DataObjectFormView), typeof(AlertDataView), true);
        }
    }
}
