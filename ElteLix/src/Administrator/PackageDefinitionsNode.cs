namespace ElteLix.Administrator
{
    using Microsoft.ManagementConsole;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.Packages;
    using ElteLix.Administrator.Query;
    using ElteLix.Administrator.Security;
    using System.Drawing;
    using System.Resources;
    using System.Security.Permissions;

    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Package Definitions", Privileges="Access Context"), ApplicationRolePermission(SecurityAction.Demand, Role="Evritro Administrator"), ApplicationNamePermission(SecurityAction.Demand, RequiredName="Evritro Administrator", BuiltAs="Evritro Remote"), LicenseFeaturePermission(SecurityAction.Demand, Feature=16384L, FeatureDescription="Printing")]
    public class PackageDefinitionsNode : AdminLeafScopeNode
    {
        public PackageDefinitionsNode() : base(Application.LocalizedString.GetString("K008535281B"))
        {
            base.EnabledStandardVerbs = StandardVerbs.Delete | StandardVerbs.Refresh;
            base.Children.Add(new SelectionNode(((AdminSnapIn) base.Scope).SingleSelectionState, Application.LocalizedString.GetString("K009035320Z")));
            ResourceManager resourceManager = Application.LocalizedString.GetImageResourceManager();
            Bitmap bitmap = (Bitmap) resourceManager.GetObject("K997396475");
            bitmap.MakeTransparent(bitmap.GetPixel(0, 0));
            base.SmallImages.Images.Add(bitmap);
            base.AddFormViewDescription(base.DisplayName, typeof(DataObjectFormView), typeof(PackageDataView), true);
        }
    }
}
