namespace ElteLix.Administrator
{
    using Microsoft.ManagementConsole;
    using ElteLix.Administrator.Security;
    using System.Drawing;
    using System.Resources;
    using System.Security.Permissions;

    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Client Installers", Privileges="Access Context"), ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Custom Modules", Privileges="Access Context"), ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Package Definitions", Privileges="Access Context"), ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Packages Global Settings", Privileges="Access Context"), ApplicationNamePermission(SecurityAction.Demand, RequiredName="Evritro Administrator", BuiltAs="Evritro Remote"), ApplicationRolePermission(SecurityAction.Demand, Role="Evritro Administrator")]
    public class PackagesNode : AdminScopeNode
    {
        public PackagesNode() : base(Application.LocalizedString.GetString("K012437681B"), true)
        {
            base.EnabledStandardVerbs = StandardVerbs.Refresh;
            ResourceManager resourceManager = Application.LocalizedString.GetImageResourceManager();
            base.SmallImages.Images.Add((Image) resourceManager.GetObject("K012437675"));
            base.Children.Add(new SelectionNode(((AdminSnapIn) base.Scope).SingleSelectionState, Application.LocalizedString.GetString("K012937730")));
            NodeHelpUrl = Application.LocalizedString.GetRootUrl("K012437675");
            base.SelectionData = new SelectionData("Context:Packages");
        }

        protected override void OnExpand(AsyncStatus status)
        {
            this.ExpandNode();
        }

        public override void ExpandNode()
        {
            if (Application.GetPrivileges("Context:Packages Global Settings").Length == 1)
            {
                base.Children.Add(new PackageGlobalSettingsNode());
            }
            if (Application.GetPrivileges("Context:Package Definitions").Length == 1)
            {
                base.Children.Add(new PackageDefinitionsNode());
            }
            if (Application.GetPrivileges("Context:Client Installers").Length == 1)
            {
                base.Children.Add(new PackageViewNode());
            }
        }
    }
}
