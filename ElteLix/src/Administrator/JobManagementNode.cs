namespace ElteLix.Administrator
{
    using Microsoft.ManagementConsole;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.PrintJobs;
    using ElteLix.Administrator.Query;
    using ElteLix.Administrator.Security;
    using System.Drawing;
    using System.Resources;
    using System.Security.Permissions;

    [LicenseFeaturePermission(SecurityAction.Demand, Feature=16384L, FeatureDescription="Printing"), ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Job Management", Privileges="Access Context")]
    public class JobManagementNode : AdminScopeNode
    {
        public JobManagementNode() : base(Application.LocalizedString.GetString("K013438904B"), true)
        {
            base.EnabledStandardVerbs = StandardVerbs.Refresh;
            ResourceManager resourceManager = Application.LocalizedString.GetImageResourceManager();
            Bitmap bitmap = (Bitmap) resourceManager.GetObject("K012938326");
            base.SmallImages.Images.Add(bitmap);
            base.Children.Add(new SelectionNode(((AdminSnapIn) base.Scope).SingleSelectionState, Application.LocalizedString.GetString("K013538935")));
        }

        protected override void OnExpand(AsyncStatus status)
        {
            this.ExpandNode();
        }

        public override void ExpandNode()
        {
            if (Application.GetPrivileges("Context:Print Jobs").Length == 1)
            {
                base.Children.Add(new QueuedPrintJobsNode());
                base.Children.Add(new PrintedPrintJobsNode());
            }
        }
    }
}
