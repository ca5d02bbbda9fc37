namespace ElteLix.Administrator
{
    using Microsoft.ManagementConsole;
    using ElteLix.Administrator.ContentPages;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.CustomModules;
    using ElteLix.Administrator.Query;
    using ElteLix.Administrator.Security;
    using System.Security.Permissions;

    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Custom Modules", Privileges="Access Context"), ApplicationRolePermission(SecurityAction.Demand, Role="Evritro Administrator"), ApplicationNamePermission(SecurityAction.Demand, RequiredName="Evritro Administrator", BuiltAs="Evritro Remote"), LicenseFeaturePermission(SecurityAction.Demand, Feature=16384L, FeatureDescription="Printing")]
    public class CustomModulesNode : AdminLeafScopeNode
    {
        public CustomModulesNode() : base(Application.LocalizedString.GetString("K008334220B"))
        {
            base.EnabledStandardVerbs = StandardVerbs.Delete | StandardVerbs.Refresh;
            base.Children.Add(new SelectionNode(((AdminSnapIn) base.Scope).SingleSelectionState, Application.LocalizedString.GetString("K008434261Z")));
            FormViewDescription description = base.AddFormViewDescription(base.DisplayName, typeof(DataObjectFormView), typeof(CustomModuleDataView), true);
        }
    }
}
