namespace ElteLix.Administrator
{
    using Microsoft.ManagementConsole;
    using ElteLix.Administrator.ContentPages;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.Devices;
    using ElteLix.Administrator.ContextViews.OutputManagement;
    using ElteLix.Administrator.Query;
    using ElteLix.Administrator.Security;
    using System.Drawing;
    using System.Resources;
    using System.Security.Permissions;

    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Popup Questions", Privileges="Access Context"), ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Package Definitions", Privileges="Access Context"), LicenseFeaturePermission(SecurityAction.Demand, Feature=16384L, FeatureDescription="Printing"), ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Queues", Privileges="Access Context"), ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Devices", Privileges="Access Context"), ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Output Management Overview", Privileges="Access Context"), ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Uniprint Global Settings", Privileges="Access Context")]
    public class PrintingNode : AdminScopeNode
    {
        public PrintingNode() : base(Application.LocalizedString.GetString("K013338401B"), true)
        {
            base.EnabledStandardVerbs = StandardVerbs.Refresh;
            ResourceManager resourceManager = Application.LocalizedString.GetImageResourceManager();
            Bitmap bitmap = (Bitmap) resourceManager.GetObject("K012938326");
            base.SmallImages.Images.Add(bitmap);
            base.Children.Add(new SelectionNode(((AdminSnapIn) base.Scope).SingleSelectionState, Application.LocalizedString.GetString("K013338428")));
        }

        protected override void OnExpand(AsyncStatus status)
        {
            this.ExpandNode();
        }

        public override void ExpandNode()
        {
            if (Application.GetPrivileges("Context:Popup Questions").Length == 1)
            {
                base.Children.Add(new PopupsNode());
            }
            if (Application.GetPrivileges("Context:Output Management Overview").Length == 1)
            {
                base.Children.Add(new OverviewNode());
            }
            if (Application.GetPrivileges("Context:Devices").Length == 1)
            {
                base.Children.Add(new DevicesNode());
            }
            if (Application.GetPrivileges("Context:Queues").Length == 1)
            {
                base.Children.Add(new QueuesNode());
            }
            if (Application.GetPrivileges("Context:Uniprint Global Settings").Length == 1)
            {
                base.Children.Add(new UniprintGlobalSettingsNode());
            }
        }
    }
}
