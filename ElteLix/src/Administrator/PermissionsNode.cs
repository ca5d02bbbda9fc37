namespace ElteLix.Administrator
{
    using Microsoft.ManagementConsole;
    using ElteLix.Administrator.ContentPages;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.Roles;
    using ElteLix.Administrator.Query;
    using ElteLix.Administrator.Security;
    using System.Drawing;
    using System.Resources;
    using System.Security.Permissions;

    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Roles", Privileges="Access Context"), ApplicationRolePermission(SecurityAction.Demand, Role="Evritro Administrator"), ApplicationNamePermission(SecurityAction.Demand, RequiredName="Evritro Administrator", BuiltAs="Evritro Remote")]
    public class PermissionsNode : AdminScopeNode
    {
        public PermissionsNode() : base(Application.LocalizedString.GetString("K014438363B"))
        {
            base.EnabledStandardVerbs = StandardVerbs.Delete;
            base.Children.Add(new SelectionNode(((AdminSnapIn) base.Scope).SingleSelectionState, Application.LocalizedString.GetString("K014938404Z")));
            base.AddFormViewDescription(base.DisplayName, typeof(RolePrivilegeFormView), typeof(RolePrivilegeControl), true);
            base.SmallImages.Images.Add((Image) Application.LocalizedString.GetImageResourceManager().GetObject("K014438363"));
        }
    }
}
