namespace ElteLix.Administrator
{
    using Microsoft.ManagementConsole;
    using ElteLix.Administrator.ContentPages;
    using ElteLix.Administrator.Query;
    using ElteLix.Administrator.Security;
    using System.Drawing;
    using System.Resources;
    using System.Security.Permissions;

    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Knowledge Base", Privileges="Access Context")]
    public class KnowledgeBaseNode : AdminScopeNode
    {
        public KnowledgeBaseNode() : base(Application.LocalizedString.GetString("K015238995B"))
        {
            base.EnabledStandardVerbs = StandardVerbs.Refresh;
            ResourceManager resourceManager = Application.LocalizedString.GetImageResourceManager();
            Bitmap bitmap = (Bitmap) resourceManager.GetObject("K015238995");
            base.SmallImages.Images.Add(bitmap);
            base.Children.Add(new SelectionNode(((AdminSnapIn) base.Scope).SingleSelectionState, Application.LocalizedString.GetString("K015339032")));
            NodeHelpUrl = Application.LocalizedString.GetRootUrl("K015238995");
            base.SelectionData = new SelectionData("Context:Knowledge Base");
            base.AddFormViewDescription(base.DisplayName, typeof(HtmlContentFormView), typeof(HtmlContentControl), true);
        }
    }
}
