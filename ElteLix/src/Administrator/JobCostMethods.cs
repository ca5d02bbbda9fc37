namespace ElteLix.Administrator
{
    using Microsoft.ManagementConsole;
    using ElteLix.Administrator.ContentPages;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.JobCostMethods;
    using ElteLix.Administrator.Query;
    using ElteLix.Administrator.Security;
    using System.Collections;
    using System.Drawing;
    using System.Resources;
    using System.Security.Permissions;

    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Discount Rate Schedules", Privileges="Access Context"), ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Job Cost Methods", Privileges="Access Context"), ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Import Profiles", Privileges="Access Context"), ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Export Profiles", Privileges="Access Context"), ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Charging Models", Privileges="Access Context"), ApplicationRolePermission(SecurityAction.Demand, Role="Evritro Administrator"), ApplicationNamePermission(SecurityAction.Demand, RequiredName="Evritro Administrator", BuiltAs="Evritro Remote")]
    public class ChargingNode : AdminScopeNode
    {
        public ChargingNode() : base(Application.LocalizedString.GetString("K007232990B"), true)
        {
            base.EnabledStandardVerbs = StandardVerbs.Refresh;
            ResourceManager resourceManager = Application.LocalizedString.GetImageResourceManager();
            Bitmap bitmap = (Bitmap) resourceManager.GetObject("K007232990");
            base.SmallImages.Images.Add(bitmap);
            base.Children.Add(new SelectionNode(((AdminSnapIn) base.Scope).SingleSelectionState, Application.LocalizedString.GetString("K008233027")));
        }

        protected override void OnExpand(AsyncStatus status)
        {
            this.ExpandNode();
        }

        public override void ExpandNode()
        {
            if ((((Hashtable) CachedDataProvider.DataProvider.GetGlobalSettings()[1])["printsrv/jobcost/enabled"].ToString() == "1") && (Application.GetPrivileges("Context:Job Cost Methods").Length == 1))
            {
                base.Children.Add(new JobCostMethodsNode());
            }
            if (Application.GetPrivileges("Context:Export Profiles").Length == 1)
            {
                base.Children.Add(new ExportProfilesNode());
            }
            if (Application.GetPrivileges("Context:Import Profiles").Length == 1)
            {
                base.Children.Add(new ImportProfilesNode());
            }
            if (Application.GetPrivileges("Context:Charging Models").Length == 1)
            {
                base.Children.Add(new ChargeModelingNode());
            }
            if (Application.GetPrivileges("Context:Discount Rate Schedules").Length == 1)
            {
                base.Children.Add(new DiscountRateSchedulesNode());
            }
        }
    }

    [ApplicationRolePermission(SecurityAction.Demand, Role="Evritro Administrator"), ApplicationNamePermission(SecurityAction.Demand, RequiredName="Evritro Administrator", BuiltAs="Evritro Remote"), LicenseFeaturePermission(SecurityAction.Demand, Feature=16384L, FeatureDescription="Printing"), ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Job Cost Methods", Privileges="Access Context")]
    public class JobCostMethodsNode : AdminLeafScopeNode
    {
        public JobCostMethodsNode() : base(Application.LocalizedString.GetString("K007033020B"))
        {
            base.EnabledStandardVerbs = StandardVerbs.Delete | StandardVerbs.Refresh;
            ResourceManager resourceManager = Application.LocalizedString.GetImageResourceManager();
            Bitmap bitmap = (Bitmap) resourceManager.GetObject("K007033020");
            base.SmallImages.Images.Add(bitmap);
            base.Children.Add(new SelectionNode(((AdminSnapIn) base.Scope).SingleSelectionState, Application.LocalizedString.GetString("K007533056Z")));
            FormViewDescription item = base.AddFormViewDescription(base.DisplayName, typeof(DataObjectFormView), typeof(JobCostMethodDataView), true);
        }
    }
}
