namespace ElteLix.Administrator
{
    using Microsoft.ManagementConsole;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.PrintJobs;
    using ElteLix.Administrator.Query;
    using ElteLix.Administrator.Security;

    public class QueuedPrintJobsNode : AdminLeafScopeNode
    {
        public QueuedPrintJobsNode() : base(Application.LocalizedString.GetString("K013637907B"))
        {
            base.EnabledStandardVerbs = StandardVerbs.Delete | StandardVerbs.Refresh;
            base.Children.Add(new SelectionNode(((AdminSnapIn) base.Scope).SingleSelectionState, Application.LocalizedString.GetString("K014537951Z")));
            FormViewDescription item = base.AddFormViewDescription(base.DisplayName, typeof(DataObjectFormView), typeof(QueuedPrintJobDataView), true);
        }
    }
}
