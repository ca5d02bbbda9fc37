/*
 * Edits a user's roles in a list box, taking the privilege names from User.RolePrivileges and
 * checking each role against the current scope.
 */
using ElteLix.Administrator.ContextViews.Roles;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using System.ComponentModel;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.Users
{
    public partial class RoleListBoxEditor : ListBoxEditor<Role>
    {
        public RoleListBoxEditor()
            : base(typeof(ListBoxEditorControl)) { }

        protected override string[] Privileges(ITypeDescriptorContext context)
        {
            return User.RolePrivileges;
        }

        public override bool PrivilegeCheck(DataObject item, string privilege)
        {
            // True when the current scope does not permit this privilege on the item's resource
            // object.
            return! Scope.CurrentScope.IsPermittedFor(item.GetResourceObject(), privilege);
        }
    }
}
