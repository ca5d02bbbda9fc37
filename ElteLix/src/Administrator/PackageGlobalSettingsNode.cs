namespace ElteLix.Administrator
{
    using Microsoft.ManagementConsole;
    using ElteLix.Administrator.ContextViews.PackageGlobal;
    using ElteLix.Administrator.Query;
    using ElteLix.Administrator.Security;
    using System.Drawing;
    using System.Resources;
    using System.Security.Permissions;

    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Packages Global Settings", Privileges="Access Context"), ApplicationRolePermission(SecurityAction.Demand, Role="Evritro Administrator"), ApplicationNamePermission(SecurityAction.Demand, RequiredName="Evritro Administrator", BuiltAs="Evritro Remote"), LicenseFeaturePermission(SecurityAction.Demand, Feature=16384L, FeatureDescription="Printing")]
    public class PackageGlobalSettingsNode : AdminScopeNode
    {
        public PackageGlobalSettingsNode() : base(Application.LocalizedString.GetString("K008635329B"))
        {
            base.EnabledStandardVerbs = StandardVerbs.Refresh;
            ResourceManager resourceManager = Application.LocalizedString.GetImageResourceManager();
            Bitmap bitmap = (Bitmap) resourceManager.GetObject("K997396475");
            bitmap.MakeTransparent(bitmap.GetPixel(0, 0));
            base.SmallImages.Images.Add(bitmap);
            FormViewDescription description = base.AddFormViewDescription(base.DisplayName, typeof(PackagesGlobalFormView), typeof(PackagesGlobal), true);
            base.Children.Add(new SelectionNode(((AdminSnapIn) base.Scope).SingleSelectionState, Application.LocalizedString.GetString("K008835339")));
        }
    }
}
