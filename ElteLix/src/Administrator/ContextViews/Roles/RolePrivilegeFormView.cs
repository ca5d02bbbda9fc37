/*
 * Form view that holds a RolePrivilegeControl and passes no arguments to its ContextFormView base.
 */
namespace ElteLix.Administrator.ContextViews.Roles {
    using System.Windows.Forms;
    using Microsoft.ManagementConsole;

    internal class RolePrivilegeFormView : ContextFormView
    {
        RolePrivilegeControl rolePrivilegeControl;

        public RolePrivilegeFormView() : base() { }
    }
}
