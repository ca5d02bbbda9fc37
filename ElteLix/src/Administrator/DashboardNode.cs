namespace ElteLix.Administrator
{
    using Microsoft.ManagementConsole;
    using ElteLix.Administrator.Dashboard;
    using ElteLix.Administrator.Query;
    using ElteLix.Administrator.Security;
    using System.Drawing;
    using System.Resources;
    using System.Security.Permissions;

    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Dashboard", Privileges="Access Context")]
    public class DashboardNode : AdminScopeNode
    {
        public DashboardNode() : base(Application.LocalizedString.GetString("K015439056B"))
        {
            base.EnabledStandardVerbs = StandardVerbs.Refresh;
            ResourceManager resourceManager = Application.LocalizedString.GetImageResourceManager();
            Bitmap bitmap = (Bitmap) resourceManager.GetObject("K015439056");
            base.SmallImages.Images.Add(bitmap);
            base.Children.Add(new SelectionNode(((AdminSnapIn) base.Scope).SingleSelectionState, Application.LocalizedString.GetString("K015439056")));
            base.AddFormViewDescription(base.DisplayName, typeof(DashBoardFormView), typeof(DashBoardControl), true);
        }
    }
}
