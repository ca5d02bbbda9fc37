namespace ElteLix.Administrator
{
    using Microsoft.ManagementConsole;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.Transactions;
    using ElteLix.Administrator.Query;
    using ElteLix.Administrator.Security;
    using System.Drawing;
    using System.Security.Permissions;

    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Transactions", Privileges="Access Context")]
    public class TransactionsNode : AdminLeafScopeNode
    {
        public TransactionsNode() : base(Application.LocalizedString.GetString("K012938350B"))
        {
            base.EnabledStandardVerbs = StandardVerbs.Delete | StandardVerbs.Refresh;
            base.Children.Add(new SelectionNode(((AdminSnapIn) base.Scope).SingleSelectionState, Application.LocalizedString.GetString("K013238394Z")));
            base.AddFormViewDescription(base.DisplayName, typeof(DataObjectFormView), typeof(TransactionDataView), true);
            base.SmallImages.Images.Add((Image) Application.LocalizedString.GetImageResourceManager().GetObject("K012938350"));
        }
    }
}
